using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace OPH3.Helper
{
	/// <summary>
	/// The wizard's buttons and images.
	/// </summary>
	public static class Resource
	{
		/// <summary>
		/// A button titled with its name.
		/// </summary>
		public static Button GetButton(string name, Action<object> click)
		{
			Button button = new Button();
			button.Content = name;
			button.MinWidth = 75;
			button.Margin = new Thickness(10, 0, 0, 0);
			button.Click += (sender, e) => click(sender);
			return button;
		}

		public static BitmapImage GetBitmapImage(string uri)
		{
			return new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
		}

		/// <summary>
		/// An image of the Images folder, for a hosted Windows Forms control.
		/// </summary>
		public static System.Drawing.Image GetDrawingImage(string name)
		{
			return System.Drawing.Image.FromStream(Application.GetResourceStream(new Uri("pack://application:,,,/Images/" + name)).Stream);
		}
	}
}
