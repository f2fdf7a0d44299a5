using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Offers trying RPC/HTTP over the office network; YES goes on with a Direct-RPC profile.
	/// </summary>
	public class UseRPCConnectionPage : Page
	{
		private System.Windows.Forms.Label label1;

		public UseRPCConnectionPage()
		{
			InitializeComponent();

			AddButton("NO", new EventHandler(OnNoClick));
			AddButton("YES", new EventHandler(OnYesClick));
		}

		private void OnNoClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(typeof(UseOWAPage));
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			// Set before the profile check, which leads on to the profile's creation.
			BusinessLogic.ProfileType = "Direct-RPC";
			BusinessLogic.FromCheckProfileExist(this.PageContainer);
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
			this.label1.Text = "RPC/HTTP is not available without a local connection to the corporate network (Direct-RPC), but you may use it at your office to test your connection before trying to use it at home or while traveling.  Would you like to try out RPC/HTTP now?";
			// 
			// UseRPCConnectionPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "UseRPCConnectionPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
