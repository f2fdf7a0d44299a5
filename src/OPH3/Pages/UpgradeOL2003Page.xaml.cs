/*
 * Shows the upgrade choice. YES and HOTFIX record the upgrade action in BusinessLogic and move on
 * to ReturnAfterUpgradeHotfixPage, and NO goes on to the profile check. Each time the page's
 * visibility changes, it decides whether to show the hotfix button and link, and it shows NO only
 * when they are hidden.
 */
using System;
using System.Windows;

using OPH3.Framework;
using OPH3.Helper;

namespace OPH3.Pages
{
	public partial class UpgradeOL2003Page : Page
	{
		private readonly UIElement hotfixButton, noButton;

		public UpgradeOL2003Page()
		{
			InitializeComponent();
			// Binding to the page itself lets the XAML read OutlookVersionName.
			DataContext = this;

			#region Buttons

			DefaultControl = AddButton("YES", delegate
			{
				BusinessLogic.Action = BusinessLogic.UpgradeAction.Upgrade;
				PageContainer.ShowPage(typeof(ReturnAfterUpgradeHotfixPage));
			});

			hotfixButton = AddButton("HOTFIX", delegate
			{
				BusinessLogic.Action = BusinessLogic.UpgradeAction.Hotfix;
				PageContainer.ShowPage(typeof(ReturnAfterUpgradeHotfixPage));
			});

			noButton = AddButton("NO", delegate
			{
				BusinessLogic.FromCheckProfileExist(PageContainer);
			});

			#endregion
		}

		/// <summary>
		/// The installed Outlook's name, which the description names.
		/// </summary>
		public string OutlookVersionName
		{
			get { return OphEnvironment.GetOutlookVersionName(); }
		}

		private void OnHotfixLinkMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			BusinessLogic.LaunchesHotfixPage();
		}

		private void OnPageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// These lines are to enable Outlook hotfix
			string sp = OphEnvironment.GetServicePack();
			// The hotfix is offered only when it is not installed, Windows reports version 5.1
			// with "Service Pack 1", and Outlook is newer than 2003 but not newer than 2007.
			hotfixButton.Visibility = LinkLabel.Visibility = (!OphEnvironment.IsOutlookHotfixInstalled() &&
				Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1 &&
				sp == "Service Pack 1" && OphEnvironment.IsOutlookVersionGreaterThan2003() && !OphEnvironment.IsOutlookVersionGreaterThan2007()) ? Visibility.Visible : Visibility.Collapsed;

			// NO and the hotfix controls are never shown together.
			noButton.Visibility = LinkLabel.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
