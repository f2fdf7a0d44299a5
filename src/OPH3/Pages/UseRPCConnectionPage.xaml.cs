/*
 * Asks about a Direct-RPC connection. NO leads to UseOWAPage, and YES sets ProfileType to
 * "Direct-RPC" before the profile check.
 */
using OPH3.Framework;

namespace OPH3.Pages
{
	public partial class UseRPCConnectionPage : Page
	{
		public UseRPCConnectionPage()
		{
			InitializeComponent();

			#region Buttons

			AddButton("NO", delegate
			{
				PageContainer.ShowPage(typeof(UseOWAPage));
			});

			AddButton("YES", delegate
			{
                BusinessLogic.ProfileType = "Direct-RPC";
				BusinessLogic.FromCheckProfileExist(PageContainer);
			});

			#endregion
		}
	}
}
