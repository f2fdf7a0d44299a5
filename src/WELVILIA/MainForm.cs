using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using OPH3.Helper;
using WELVILIA.Framework;
using WELVILIA.Pages;

namespace WELVILIA
{
	/// <summary>
	/// The wizard's window. Its PageContainer is its direct child; the checks that pick the first
	/// page run when it is created.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private const string ConfirmCloseQuestion = "Are you sure you want to exit?";

		private PageContainer container;
		private bool readyToClose;
		private bool closeEnabled = true;
		private bool closeConfirmed;

		public MainForm()
		{
			InitializeComponent();

			if (OphEnvironment.IsEXCHcapableOLKinstalled())
				BusinessLogic.FromCheckIfOutlookClosed(container);
			else
				container.ShowPage(typeof(EXCHcapableOLnotInstalledPage));
		}

		/// <summary>
		/// When true, closing needs no confirmation.
		/// </summary>
		public bool ReadyToClose
		{
			get { return readyToClose; }
			set { readyToClose = value; }
		}

		public void EnableClose(bool enable)
		{
			closeEnabled = enable;
		}

		public void CloseMe()
		{
			if (!readyToClose && !ConfirmClose())
				return;
			Logging.WriteLine("WELVILIA close.");
			closeConfirmed = true;
			Close();
		}

		private bool ConfirmClose()
		{
			return MessageBox.Show(this, ConfirmCloseQuestion, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// Closing from the title bar asks as CLOSE does, and is refused while closing is disabled.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			if (!closeConfirmed)
				e.Cancel = !closeEnabled || !(readyToClose || ConfirmClose());
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.container = new WELVILIA.Framework.PageContainer();
			this.SuspendLayout();
			// 
			// container
			// 
			this.container.Dock = System.Windows.Forms.DockStyle.Fill;
			this.container.Location = new System.Drawing.Point(0, 0);
			this.container.Name = "container";
			this.container.Size = new System.Drawing.Size(552, 368);
			this.container.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(552, 368);
			this.Controls.Add(this.container);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Outlook Profile Helper";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
