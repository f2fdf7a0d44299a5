using System;

using WELVILIA.Helper;
using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Asks whether the existing profile of the same name is to be overwritten.
	/// </summary>
	public class OverwriteProfilePage : Page
	{
		private System.Windows.Forms.Label label1;

		public OverwriteProfilePage()
		{
			InitializeComponent();

			AddButton("CLOSE", new EventHandler(OnCloseClicked));
			AddButton("YES", new EventHandler(OnYesClick));
			// NO is the default so that the default button never overwrites.
			this.DefaultButton = AddButton("NO", new EventHandler(OnNoClick));
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(typeof(EnterCredentialsPage));
		}

		private void OnNoClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(typeof(EnterProfileNamePage));
		}

		/// <summary>
		/// Rebuilt on each visibility change so that it names the current profile.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			this.label1.Text = String.Format(Resource.GetString("IDS_PROFILEEXISTS"), BusinessLogic.ProfileName);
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
			this.label1.Size = new System.Drawing.Size(392, 120);
			this.label1.TabIndex = 1;
			// 
			// OverwriteProfilePage
			// 
			this.Controls.Add(this.label1);
			this.Name = "OverwriteProfilePage";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
