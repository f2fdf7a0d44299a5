using System;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Tells that web access will be used; OK opens it and closes the wizard.
	/// </summary>
	public class OWAPage : Page
	{
		private System.Windows.Forms.Label label1;

		public OWAPage()
		{
			InitializeComponent();

			AddButton("GO BACK", new EventHandler(OnGoBackClick));
			// OK is the default button, so Enter opens web access.
			this.DefaultButton = AddButton("OK", new EventHandler(OnOKClick));
			AddButton("CLOSE", new EventHandler(OnCloseClicked));
		}

		private void OnGoBackClick(object sender, EventArgs e)
		{
			// GO BACK goes to UpgradeDirectRPCPage. UseOWAPage and ReturnAfterUpgradePage go back
			// to the same page.
			this.PageContainer.ShowPage(typeof(UpgradeDirectRPCPage));
		}

		private void OnOKClick(object sender, EventArgs e)
		{
			BusinessLogic.LaunchesOWAandClose(PageContainer);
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
			this.label1.Text = "You will now be directed to Outlook Web Access to use your email.";
			// 
			// OWAPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "OWAPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
