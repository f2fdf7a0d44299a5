/*
 * Shows a page reporting a failed profile configuration, with buttons to go back, try OWA or
 * close. The designer sets a generic label, but OnVisibleChanged replaces it with text built
 * around BusinessLogic.Error. GO BACK returns to EnterCredentialsPage, and GO passes PageContainer
 * to BusinessLogic.LaunchesOWAandClose.
 */
using System;

using WELVILIA.Helper;
using WELVILIA.Framework;
using MapiAdminTest;

namespace WELVILIA.Pages
{
	public class ErrorPage : Page
	{
        #region Members

		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		public ErrorPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// AddButton returns the button it creates, which is kept as DefaultButton.
			this.DefaultButton = this.AddButton("GO BACK", new EventHandler(OnGoBackClick));
            AddButton("GO", new EventHandler(OnGoClick));
			AddButton("CLOSE", new EventHandler(OnCloseClicked));
		}

		private void OnGoClick(object sender, EventArgs e)
		{
			BusinessLogic.LaunchesOWAandClose(PageContainer);
		}

		private void OnGoBackClick(object sender, EventArgs e)
		{
            // Show EnterCredentialsPage
			this.PageContainer.ShowPage(typeof(EnterCredentialsPage));
		}

		/// <summary>
		/// Releases the designer container only on an explicit dispose, then lets the base page
		/// clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 184);
			this.label1.TabIndex = 1;
			this.label1.Text = "There was an error configuring your profile which may be caused by [COMMON ERRORS]. \r\n\r\nPlease either attempt to resolve these issues and try again, or contact your admin for further assistance. \r\n\r\nNote: You can also click the \"Go\" button to attempt to access your mail via Outlook Web Access (OWA), which is a web-based version of Outlook, however, you must know your correct email address and password.";
			// 
			// ErrorPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "ErrorPage";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs when the page is hidden as well as shown, re-reading BusinessLogic.Error each time
		/// so the message reflects the current error.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			this.label1.Text = String.Format("There was an error configuring your profile which may be caused by:\r\n\r\n{0} \r\n\r\nPlease either attempt to resolve these issues and try again, or contact your admin for further assistance. \r\n\r\nNote: You can also click the \"Go\" button to attempt to access your mail via Outlook Web Access (OWA), which is a web-based version of Outlook, however, you must know your correct email address and password.", BusinessLogic.Error);
		}
	}
}
