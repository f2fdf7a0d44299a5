using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Asks to run the wizard again after the upgrade or the hotfix; GO opens the hotfix page when
	/// that was chosen, then exits.
	/// </summary>
	public class ReturnAfterUpgradeHotfixPage : Page
	{
		private System.Windows.Forms.Label label1;

		public ReturnAfterUpgradeHotfixPage()
		{
			InitializeComponent();

			AddButton("GO BACK", new EventHandler(OnGoBackClick));
			this.DefaultButton = AddButton("GO", new EventHandler(OnGoClick));
		}

		private void OnGoBackClick(object sender, EventArgs e)
		{
			// GO BACK returns to the page where the action was chosen.
			this.PageContainer.ShowPage(typeof(UpgradeOL2003Page));
		}

		private void OnGoClick(object sender, EventArgs e)
		{
			// Only the hotfix choice opens a page. For Upgrade, GO just exits.
			if (BusinessLogic.Action == BusinessLogic.UpgradeAction.Hotfix)
				BusinessLogic.LaunchesHotfixPage();
			this.PageContainer.Exit(false);
		}

		/// <summary>
		/// The text follows the action chosen on the upgrade page.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			// UpgradeOL2003Page sets Action before showing this page. For any other value the
			// label keeps its old text, which is empty on the first showing because the designer
			// sets none.
			switch (BusinessLogic.Action)
			{
				case BusinessLogic.UpgradeAction.Upgrade:
					this.label1.Text = "Once you have upgraded your system, please run this application again to set up your computer connecting Microsoft Outlook to our hosted Exchange email service.";
					break;
				case BusinessLogic.UpgradeAction.Hotfix:
					this.label1.Text = "You will now be directed to the Microsoft site to apply the hot fix. Once you have applied the hot fix, please run this application again " +
						"to set up your computer connecting Microsoft Outlook to our hosted Exchange email service. \r\n\r\n" +
						"Note: You may be prompted to restart your machine after the install.";
					break;
			}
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
			this.label1.Size = new System.Drawing.Size(392, 150);
			this.label1.TabIndex = 1;
			// 
			// ReturnAfterUpgradeHotfixPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "ReturnAfterUpgradeHotfixPage";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
