using System;

using OPH3.Helper;
using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Recommends upgrading the profile of an Outlook older than 2010, or the hotfix on Windows XP
	/// Service Pack 1.
	/// </summary>
	public class UpgradeOL2003Page : Page
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkLabelHotfix;
		private System.Windows.Forms.Button hotfixButton;
		private System.Windows.Forms.Button noButton;

		public UpgradeOL2003Page()
		{
			InitializeComponent();

			// The version name is read only once, at construction. The text does not follow a
			// later change of Outlook.
			this.label1.Text = String.Format("It seems that you are using {0} or newer version. We recommend Microsoft Outlook 2010 RPC/HTTP settings, which allow you to add an Exchange server to Outlook profile through RPC over HTTP, an improvement over previously used Outlook Anywhere. These settings require new version of your existing profile. Would you like to upgrade your existing profile?", OphEnvironment.GetOutlookVersionName());

			this.DefaultButton = AddButton("YES", new EventHandler(OnYesClick));
			// HOTFIX and NO are kept in fields so that OnVisibleChanged can show or hide them.
			hotfixButton = AddButton("HOTFIX", new EventHandler(OnHotfixClick));
			noButton = AddButton("NO", new EventHandler(OnNoClick));
		}

		private void OnYesClick(object sender, EventArgs e)
		{
			// Action must be set before the page is shown, because ReturnAfterUpgradeHotfixPage
			// picks its text from it when it becomes visible.
			BusinessLogic.Action = BusinessLogic.UpgradeAction.Upgrade;
			this.PageContainer.ShowPage(typeof(ReturnAfterUpgradeHotfixPage));
		}

		private void OnHotfixClick(object sender, EventArgs e)
		{
			// Same order as YES: set Action first, then show the page.
			BusinessLogic.Action = BusinessLogic.UpgradeAction.Hotfix;
			this.PageContainer.ShowPage(typeof(ReturnAfterUpgradeHotfixPage));
		}

		private void OnNoClick(object sender, EventArgs e)
		{
			BusinessLogic.FromCheckProfileExist(this.PageContainer);
		}

		private void OnHotfixLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			BusinessLogic.LaunchesHotfixPage();
		}

		/// <summary>
		/// HOTFIX and the link show only without the hotfix, on Windows 5.1 with exactly "Service
		/// Pack 1", for Outlook 2003; NO shows otherwise. The service pack is read only after the
		/// Windows version test, as its native call exists only on Windows.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			// The Outlook test admits versions above 2003 up to and including 2007.
			bool hotfix = !OphEnvironment.IsOutlookHotfixInstalled() &&
				Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1 &&
				OphEnvironment.GetServicePack() == "Service Pack 1" &&
				OphEnvironment.IsOutlookVersionGreaterThan2003() && !OphEnvironment.IsOutlookVersionGreaterThan2007();
			// HOTFIX and NO never show together. Exactly one of them is visible.
			hotfixButton.Visible = linkLabelHotfix.Visible = hotfix;
			noButton.Visible = !hotfix;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabelHotfix = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 150);
			this.label1.TabIndex = 1;
			// 
			// linkLabelHotfix
			// 
			this.linkLabelHotfix.AutoSize = true;
			this.linkLabelHotfix.LinkArea = new System.Windows.Forms.LinkArea(22, 32);
			this.linkLabelHotfix.LinkColor = System.Drawing.Color.Blue;
			this.linkLabelHotfix.Location = new System.Drawing.Point(10, 190);
			this.linkLabelHotfix.Name = "linkLabelHotfix";
			this.linkLabelHotfix.Size = new System.Drawing.Size(320, 18);
			this.linkLabelHotfix.TabIndex = 2;
			this.linkLabelHotfix.TabStop = true;
			this.linkLabelHotfix.Text = "We recommend that you download and install this hotfix";
			this.linkLabelHotfix.Visible = false;
			this.linkLabelHotfix.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHotfixLinkClicked);
			// 
			// UpgradeOL2003Page
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkLabelHotfix);
			this.Name = "UpgradeOL2003Page";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
