/*
 * A panel that hosts pages, shows one at a time and keeps the current page's buttons in a strip
 * docked at its bottom. Pages are registered by name. ShowPage by type creates and registers a
 * page on first use, keyed by the type's full name. Switching pages hides the old page and removes
 * its buttons, then moves in the new page's buttons and right-aligns them. Exit and EnableClose
 * forward to the parent form when it is a MainForm.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using OPH3.Helper;

namespace WELVILIA.Framework
{
	public class PageContainer : System.Windows.Forms.Panel
	{
		private System.Windows.Forms.Panel buttonPanel;
		private System.ComponentModel.Container components;
		private Page currentPage;
		private Hashtable pages = new System.Collections.Hashtable ();

		public PageContainer()
		{
			InitializeComponent();
		}

		public Page CurrentPage {
			get { return currentPage; }
		}

		public void AddPage (string name, Page page)
		{
			page.Visible = false;
			this.Controls.Add (page);
			page.Name = name;
			page.Location = new System.Drawing.Point (0, 0);
			page.Dock = System.Windows.Forms.DockStyle.Fill;
			page.PageContainer = this;
			// Hashtable.Add throws when the name is already registered.
			pages.Add (name, page);
		}

		public void ShowPage (Type type)
		{
			if (! pages.ContainsKey (type.FullName))
				AddPage (type.FullName, Activator.CreateInstance (type, true) as Page);
			ShowPage (type.FullName);
		}

		public void ShowPage (string name)
		{
			this.SuspendLayout();
			if (currentPage != null) {
				currentPage.Hide ();
				foreach (Control c in buttonPanel.Controls) {
					System.Windows.Forms.Button button = c as System.Windows.Forms.Button;
					// Unhooking keeps handlers from piling up, since each showing of a page
					// subscribes its buttons again.
					if (button != null) button.VisibleChanged -= new System.EventHandler(OnButtonVisibleChanged);
				}
				buttonPanel.Controls.Clear ();
			}

			// With an unknown name, the old page stays hidden and the button strip stays empty.
			if (pages.ContainsKey (name)) {
				Page page = pages[name] as Page;
				if (page != null) {
					foreach (System.Windows.Forms.Button b in page.Buttons) {
						b.VisibleChanged += new System.EventHandler(OnButtonVisibleChanged);
						buttonPanel.Controls.Add (b);
					}
					ArrangeButtons ();
					if (page.DefaultButton != null) page.DefaultButton.Select ();
					currentPage = page;
					page.Show ();
					Logging.WriteLine ("Page [{0}] display", page.Name);

					page.Focus ();
				}
			}
			this.ResumeLayout ();
		}

		private void OnButtonVisibleChanged (object sender, EventArgs e)
		{ 
			ArrangeButtons ();
		}
		
		private void ArrangeButtons()
		{
			// Buttons are right-aligned with a 10-pixel gap after each one. With Width 552 and two
			// visible 75-wide buttons, left becomes 552-85-85=382, so they sit at 382 and 467.
			// Each is centred vertically, e.g. (48-23)/2=12.
			int left = this.Width;
			
			foreach (Control c in buttonPanel.Controls) {
				System.Windows.Forms.Button button = c as System.Windows.Forms.Button;
				if (button != null && button.Visible) left -= button.Width + 10;
			}
			foreach (Control c in buttonPanel.Controls) {
				System.Windows.Forms.Button button = c as System.Windows.Forms.Button;
				if (button != null && button.Visible) {
					button.Location = new System.Drawing.Point (left, (buttonPanel.Height - button.Height) / 2);
					left += button.Width + 10;
				}
			}
		}

		public void Exit(bool prompt)
		{
			MainForm mainForm = this.Parent as MainForm;
			if (mainForm != null) {
				// Exit(true) sets ReadyToClose to false before CloseMe, and Exit(false) sets it to
				// true.
				mainForm.ReadyToClose = ! prompt;
				mainForm.CloseMe ();
			}
		}

		public void EnableClose (bool enable)
		{
			MainForm mainForm = this.Parent as MainForm;
			if (mainForm != null) mainForm.EnableClose (enable);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}
	
		private void InitializeComponent()
		{
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 320);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(552, 48);
			this.buttonPanel.TabIndex = 0;
			// 
			// PageContainer
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.buttonPanel);
			this.Name = "PageContainer";
			this.Size = new System.Drawing.Size(552, 368);
			this.ResumeLayout(false);

		}
		private delegate void DelegateCloseMe ();
	}
}
