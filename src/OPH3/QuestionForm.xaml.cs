/*
 * Dialog that shows a question with two radio-button options. Its properties read and write the
 * label and buttons directly, and OK only closes it.
 */
using System.Windows;

namespace OPH3
{
	/// <summary>
	/// Interaction logic for QuestionForm.xaml
	/// </summary>
	public partial class QuestionForm
	{
		public QuestionForm()
		{
            InitializeComponent();
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		public string Question
		{
			get { return labelQuestion.Text; }
			set { labelQuestion.Text = value; }
		}

		public string Option1
		{
			get { return radioButton1.Content as string; }
			set { radioButton1.Content = value; }
		}

		public string Option2
		{
			get { return radioButton2.Content as string; }
			set { radioButton2.Content = value; }
		}

		public string SelectedOption
		{
			get
			{
				if (radioButton1.IsChecked == true) return radioButton1.Content as string;
				// Returns an empty string when neither option is checked.
				return radioButton2.IsChecked == true ? (radioButton2.Content as string) : "";
			}
			set
			{
				// A value that matches neither option leaves the selection unchanged, and if both
				// options have the same text, the first one is chosen.
				if ((radioButton1.Content as string) == value)
				{
					radioButton1.IsChecked = true;
				}
				else if ((radioButton2.Content as string) == value)
				{
					radioButton2.IsChecked = true;
				}
			}
		}
	}
}
