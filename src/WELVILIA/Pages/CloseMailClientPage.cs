using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WELVILIA.Framework;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Summary description for CloseMailClientPage.
	/// </summary>
	public class CloseMailClientPage : Page
	{
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CloseMailClientPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// OK is the default button; it reruns the whole check chain, so this page can be shown
			// again if a mail client is still open.
			DefaultButton = AddButton("OK", new EventHandler(OnOKClicked));
			AddButton("CLOSE", new EventHandler(OnCloseClicked));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			this.label1.Size = new System.Drawing.Size(392, 86);
			this.label1.TabIndex = 1;
			this.label1.Text = "It appears as if you currently have a mail application such as Outlook open. In " +
				"order to proceed, please close all mail applications.\r\n\r\nPlease select OK once a" +
				"ll mail applications are closed or CLOSE if you’d prefer to return to re-run thi" +
				"s application at a later date.";
			// 
			// CloseMailClientPage
			// 
			this.Controls.Add(this.label1);
			this.Name = "CloseMailClientPage";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The re-check starts at the mail client test, so the RPC/HTTPS and version checks are
		/// repeated as well.
		/// </summary>
		private void OnOKClicked(object sender, EventArgs e)
		{
			BusinessLogic.FromCheckIfOutlookClosed(PageContainer);
		}
	}
}
