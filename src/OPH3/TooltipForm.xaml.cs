/*
 * Tooltip-style window on the system info background that shows a title, a description and an
 * optional link. Clicking the image closes it with DialogResult true, and clicking the detail
 * label opens the link through Process.Start.
 */
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;

namespace OPH3
{
	/// <summary>
	/// Interaction logic for TooltipForm.xaml
	/// </summary>
	public partial class TooltipForm
	{
		string tooltiplink_ = string.Empty;

		public TooltipForm()
		{
			InitializeComponent();
			Background = SystemColors.InfoBrush;
		}
		
		private void Image_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}
		
		public string TooltipTitle
		{
			get { return TooltipTitleRun.Text; }
			set { TooltipTitleRun.Text = value; }
		}
		public string TooltipDescription
		{
			get { return TooltipDescriptionRun.Text; }
			set { TooltipDescriptionRun.Text = value; }
		}
		public string TooltipLink
		{
			get { return tooltiplink_; }
			set
			{
				tooltiplink_ = value;
				// The detail label is shown only when a link is set, so null or empty hides it.
				LabelDetail.Visibility = string.IsNullOrEmpty(tooltiplink_) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

        private void ClickableLabelDetail_MouseDown(object sender, MouseButtonEventArgs e)
        {
			// This check keeps Process.Start from getting an empty target.
			if (string.IsNullOrEmpty(TooltipLink)) return;
			Process.Start(TooltipLink);
        }
    }
}
