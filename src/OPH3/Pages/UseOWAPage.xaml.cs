/*
 * Asks whether to use OWA. GO BACK returns to UpgradeDirectRPCPage, YES hands off to
 * LaunchesOWAandClose, and NO moves to UseRPCConnectionPage.
 */
using OPH3.Framework;

namespace OPH3.Pages
{
	public partial class UseOWAPage : Page
	{
		public UseOWAPage()
		{
			InitializeComponent();

			#region Buttons

			AddButton("GO BACK", delegate
			{
				PageContainer.ShowPage(typeof(UpgradeDirectRPCPage));
			});

			DefaultControl = AddButton("YES", delegate
			{
				BusinessLogic.LaunchesOWAandClose(PageContainer);
			});

			AddButton("NO", delegate
			{
				PageContainer.ShowPage(typeof(UseRPCConnectionPage));
			});

			#endregion
		}
	}
}
