using System;
using System.Diagnostics;
using System.IO;

using OPH3.Helper;
using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Tells that the profile is set up; OPENOL starts Outlook with it and closes the wizard.
	/// </summary>
	public class SuccessPage : Page
	{
		private System.Windows.Forms.Label label1;

		public SuccessPage()
		{
			InitializeComponent();

			AddButton("CLOSE", new EventHandler(OnCloseClicked));
			this.DefaultButton = AddButton("OPENOL", new EventHandler(OnOpenOutlookClick));
		}

		/// <summary>
		/// Quotes in the name are backslash-escaped so it stays one /profile argument. Without an
		/// Outlook executable the wizard still closes.
		/// </summary>
		private void OnOpenOutlookClick(object sender, EventArgs e)
		{
			string path = OphEnvironment.GetOutlookExecutable();
			if (File.Exists(path))
			{
				string profileName = (BusinessLogic.ProfileName == null ? String.Empty : BusinessLogic.ProfileName).Replace("\"", "\\\"");
				Process.Start(path, String.Format("/profile \"{0}\"", profileName));
			}
			PageContainer.Exit(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 86);
			this.label1.TabIndex = 1;
			this.label1.Text = "Your Outlook profile has been set up successfully.";
			// 
			// SuccessPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "SuccessPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
