/*
 * Hosts the page container: the constructor picks a sidebar image from the PlrVersion setting,
 * then shows the first page, which depends on IsEXCHcapableOLKinstalled. The window also drags on
 * a left click, minimises, and closes through a button that asks for confirmation unless
 * ReadyToClose is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MapiAdminTest;
using OPH3.Helper;
using OPH3.Pages;

namespace OPH3
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow
	{
		public MainWindow()
		{
			InitializeComponent();
			pictureBoxLeft.BeginInit();
			// Only "0" and "1" set an image; any other value leaves Source unset.
			switch (SettingsManager.Instance[SettingType.PlrVersion])
			{
			case "0":
				pictureBoxLeft.Source = Resource.GetBitmapImage("pack://application:,,/Images/sidebar_im.png");
				break;
			case "1":
				pictureBoxLeft.Source = Resource.GetBitmapImage("pack://application:,,/Images/sidebar_plr.png");
				break;
            }

			pictureBoxLeft.EndInit();

			OphEnvironment.GetOutlookVersionName();
			OphEnvironment.GetWindowsVersionName();
			OphEnvironment.GetServicePack();
			if (OphEnvironment.IsEXCHcapableOLKinstalled())
			{
                BusinessLogic.FromCheckIfOutlookClosed(Container);
			}
			else
			{
				Container.ShowPage(typeof (EXCHcapableOLnotInstalledPage));
			}
		}

		public bool ReadyToClose { get; set; }

		public void EnableClose(bool enable)
		{
			this.CloseButton.IsEnabled = enable;
		}

		public void CloseMe()
		{
			ConfirmClosePopup confirm = new ConfirmClosePopup();
			confirm.Owner = this;
			// ReadyToClose skips the dialog. Otherwise the window closes only if ShowDialog
			// returns true, so a cancelled or dismissed popup keeps it open.
			if ((ReadyToClose == false) && confirm.ShowDialog() != true)
			{
				return;
			}
			Logging.WriteLine("OPH close.");
			Close();
		}

		#region Event Handlers

		private void OnWindowMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				DragMove();
			}
		}

		private void MinButton_MouseDown(object sender, MouseButtonEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e)
		{
            var uiElement = sender as UIElement;
			// Clicks are ignored while EnableClose(false) is in effect.
			if (uiElement != null && uiElement.IsEnabled)
			{
				CloseMe();
			}
		}

		#endregion
	}
}
