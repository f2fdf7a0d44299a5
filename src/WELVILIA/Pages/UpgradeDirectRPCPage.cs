using System;

using MapiAdminTest;
using OPH3.Helper;
using WELVILIA.Helper;
using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Shown when this system cannot use RPC/HTTP: recommends an upgrade, or web access instead.
	/// </summary>
	public class UpgradeDirectRPCPage : Page
	{
		private System.Windows.Forms.Label label1;

		public UpgradeDirectRPCPage()
		{
			InitializeComponent();

			// The template follows the direct RPC state; {0} receives "<Windows name>/<Outlook name>".
			this.label1.Text = String.Format(Resource.GetString(OphEnvironment.IsDirectRPCEnabled() ? "TEMPLATE_UPGRADEDIRECTRPC_ENABLED" : "TEMPLATE_UPGRADEDIRECTRPC_DISABLED"),
				OphEnvironment.GetWindowsVersionName() + "/" + OphEnvironment.GetOutlookVersionName());

			this.DefaultButton = AddButton("YES", new EventHandler(OnYesClick));
			AddButton("NO", new EventHandler(OnNoClick));
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(typeof(ReturnAfterUpgradePage));
		}

		/// <summary>
		/// Only the exact setting "1" leads to UseOWAPage; any other value leads to OWAPage.
		/// </summary>
		private void OnNoClick(object sender, EventArgs e)
		{
			this.PageContainer.ShowPage(SettingsManager.Instance[SettingType.DirectRpcEnabled] == "1" ? typeof(UseOWAPage) : typeof(OWAPage));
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
			// UpgradeDirectRPCPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "UpgradeDirectRPCPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
