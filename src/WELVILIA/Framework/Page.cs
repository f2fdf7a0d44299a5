/*
 * A white user control that stands for one page, holding the buttons it wants shown and a link
 * back to the container that displays it. Buttons made by AddButton are kept in a list that the
 * container reads through Buttons when the page is shown, and moves into its own bottom strip.
 * Each button writes a log line naming itself and this page on every click.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using OPH3.Helper;

namespace WELVILIA.Framework
{
	public class Page : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button defaultButton;
		private PageContainer container;
		private ArrayList buttons = new ArrayList();

		public Page()
		{
			InitializeComponent();
		}
		
		public System.Windows.Forms.Button[] Buttons { 
			// ToArray copies the list into a new array on each call, so changing the returned
			// array leaves the page's buttons as they are.
			get { return buttons.ToArray (typeof(System.Windows.Forms.Button)) as System.Windows.Forms.Button[]; }
		}

		public System.Windows.Forms.Button DefaultButton
		{
			get { return defaultButton; }
			set { defaultButton = value; }
		}

		public PageContainer PageContainer {
			get { return container; }
			set { container = value; }
		}

		public System.Windows.Forms.Button AddButton (string name, EventHandler click)
		{
			System.Windows.Forms.Button b;
			b = Helper.Resource.GetButton (name);
			b.Name = name;
			// The logging handler is attached before the caller's handler, so the click is logged
			// before the caller's code runs.
			b.Click += new EventHandler(this.OnButtonClick4Log);
			b.Click += new EventHandler (click);
			buttons.Add (b);
			return b;
		}

		private void OnButtonClick4Log (object sender, EventArgs e)
		{
			System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
			if (b != null) {
				Logging.WriteLine ("User click [{0}] button on page [{1}]", b.Name, this.Name);
			}
		}

		protected void OnCloseClicked (object sender, EventArgs e)
		{
			// Needs PageContainer to be set first, which PageContainer.AddPage does.
			this.PageContainer.Exit (true);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}
	
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.White;
			this.Font = new System.Drawing.Font("Tahoma", 12, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((Byte)(0)));
			this.Name = "Page";
			this.Size = new System.Drawing.Size(417, 320);
		}
	}
}
