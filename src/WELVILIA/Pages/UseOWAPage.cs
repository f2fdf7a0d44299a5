using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Offers web access in place of RPC/HTTP; NO offers trying RPC/HTTP at the office.
	/// </summary>
	public class UseOWAPage : Page
	{
		private System.Windows.Forms.Label label1;

		public UseOWAPage()
		{
			InitializeComponent();

			AddButton("GO BACK", new EventHandler(OnGoBackClick));
			// YES is the default, so Enter takes web access, as OWAPage's OK does.
			this.DefaultButton = AddButton("YES", new EventHandler(OnYesClick));
			AddButton("NO", new EventHandler(OnNoClick));
		}

		private void OnGoBackClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(typeof(UpgradeDirectRPCPage));
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			BusinessLogic.LaunchesOWAandClose(PageContainer);
		}

		private void OnNoClick(object sender, EventArgs e)
		{
			// NO does not give up RPC/HTTP. It leads to UseRPCConnectionPage.
			this.PageContainer.ShowPage(typeof(UseRPCConnectionPage));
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
			this.label1.Text = "RPC/HTTP is not available without a local connection to the corporate network (Direct-RPC), so we recommend that you use Exchange Web Access (OWA), when working away from the corporate network.  Would you like to use Exchange Web Access instead? You will be brought to your mailbox in a web browser - we will also provide easy-to-use instructions you can follow to${€}set up Outlook Web Access (OWA) for future connections.";
			// 
			// UseOWAPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "UseOWAPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
