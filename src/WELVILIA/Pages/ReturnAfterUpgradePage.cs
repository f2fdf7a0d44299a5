using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Asks to run the wizard again once the system is upgraded; GO exits.
	/// </summary>
	public class ReturnAfterUpgradePage : Page
	{
		private System.Windows.Forms.Label label1;

		public ReturnAfterUpgradePage()
		{
			InitializeComponent();

			AddButton("GO BACK", new EventHandler(OnGoBackClick));
			// Unlike the other pages, GO is not made the default button, so Enter does nothing
			// here.
			AddButton("GO", new EventHandler(OnGoClick));
		}

		private void OnGoBackClick(object sender, EventArgs e)
		{
			// GO BACK goes to UpgradeDirectRPCPage, not to UpgradeOL2003Page.
			this.PageContainer.ShowPage(typeof(UpgradeDirectRPCPage));
		}

		private void OnGoClick(object sender, EventArgs e)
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
			this.label1.Text = "Once you have upgraded your system, please run this application again to set up your computer.";
			// 
			// ReturnAfterUpgradePage
			// 
			this.Controls.Add(this.label1);
			this.Name = "ReturnAfterUpgradePage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
