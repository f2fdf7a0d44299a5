using System.Windows;

using OPH3.Framework;

namespace OPH3.Pages
{
	public partial class UpgradeDirectRPCPage : Page
	{
		public UpgradeDirectRPCPage()
		{
			InitializeComponent();

			#region Buttons

			DefaultControl = AddButton("YES", delegate
			{
				BusinessLogic.FromCheckAdvancedSecuritySettings(PageContainer);
			});

			AddButton("NO", delegate
			{
				PageContainer.ShowPage(typeof(UseOWAPage));
			});

			#endregion
		}

		/// <summary>
		/// IsVisibleChanged fires on hide as well as show; the already-done check runs only on each
		/// show.
		/// </summary>
		private void OnUpgradeDirectRPCPageVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
                BusinessLogic.FromCheckIfUpgradeAlreadyDone(PageContainer);
			}
		}
	}
}
