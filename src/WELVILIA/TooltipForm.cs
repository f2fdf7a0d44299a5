using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using OPH3.Helper;

namespace WELVILIA
{
	/// <summary>
	/// A borderless help box with a title, a description and, when a link is set, a Details link.
	/// A click anywhere else closes it.
	/// </summary>
	public class TooltipForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.LinkLabel linkLabelDetail;
		/// <summary>
		/// Starts empty, so Details stays hidden until a link is set.
		/// </summary>
		private string tooltipLink = string.Empty;

		public TooltipForm()
		{
			InitializeComponent();
		}

		public string TooltipTitle
		{
			get { return labelTitle.Text; }
			set { labelTitle.Text = value; }
		}

		public string TooltipDescription
		{
			get { return labelDescription.Text; }
			set { labelDescription.Text = value; }
		}

		/// <summary>
		/// Details shows only while the link is set.
		/// </summary>
		public string TooltipLink
		{
			get { return tooltipLink; }
			set
			{
				tooltipLink = value;
				// Null and empty both hide Details, so OnDetailClicked can only run with a link
				// set.
				linkLabelDetail.Visible = tooltipLink != null && tooltipLink != string.Empty;
			}
		}

		/// <summary>
		/// Wired to the form and to both plain labels. The Details link has no Click handler, so
		/// clicking it does not close the box.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			Close();
		}

		private void OnDetailClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Logging.WriteLine(tooltipLink);
			// The link is logged before the start, so it is in the log even when Process.Start
			// throws.
			Process.Start(tooltipLink);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.linkLabelDetail = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.Color.Navy;
			this.labelTitle.Location = new System.Drawing.Point(12, 10);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(400, 23);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Warning:";
			this.labelTitle.Click += new System.EventHandler(this.OnClick);
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(12, 40);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(400, 110);
			this.labelDescription.TabIndex = 1;
			this.labelDescription.Click += new System.EventHandler(this.OnClick);
			// 
			// linkLabelDetail
			// 
			this.linkLabelDetail.AutoSize = true;
			this.linkLabelDetail.Location = new System.Drawing.Point(12, 154);
			this.linkLabelDetail.Name = "linkLabelDetail";
			this.linkLabelDetail.Size = new System.Drawing.Size(45, 18);
			this.linkLabelDetail.TabIndex = 2;
			this.linkLabelDetail.TabStop = true;
			this.linkLabelDetail.Text = "Details";
			this.linkLabelDetail.Visible = false;
			this.linkLabelDetail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnDetailClicked);
			// 
			// TooltipForm
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(424, 180);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.linkLabelDetail);
			this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TooltipForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Warning";
			this.Click += new System.EventHandler(this.OnClick);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
