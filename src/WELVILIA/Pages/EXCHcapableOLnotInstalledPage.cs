using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Tells that no Outlook able to use Exchange is installed; OK exits.
	/// </summary>
	public class EXCHcapableOLnotInstalledPage : Page
	{
		private System.Windows.Forms.Label label1;

		public EXCHcapableOLnotInstalledPage()
		{
			InitializeComponent();

			// OK is the only button and also the default, so Enter exits as well.
			this.DefaultButton = AddButton("OK", new EventHandler(OnOKClick));
		}

		private void OnOKClick(object sender, EventArgs e)
		{
			this.PageContainer.Exit(false);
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
			this.label1.Text = "Microsoft Outlook is not installed on this computer.";
			// 
			// EXCHcapableOLnotInstalledPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "EXCHcapableOLnotInstalledPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
