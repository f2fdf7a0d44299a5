/*
 * Asks the user to upgrade for direct RPC, with a description built from the direct RPC state and
 * the Windows and Outlook version names. YES leads to ReturnAfterUpgradePage and NO leads to an
 * OWA page picked by a setting. Each time the page is shown,
 * BusinessLogic.FromCheckIfUpgradeAlreadyDone gets the container.
 */
using System.Windows;

using MapiAdminTest;
using OPH3.Framework;
using OPH3.Helper;
using OPH3.Properties;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for upgrating direct RPC.
    /// </summary>
    public partial class UpgradeDirectRPCPage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the upgrade direct RPC page.
        /// </summary>
        public UpgradeDirectRPCPage()
        {
            InitializeComponent();

            // The template depends on whether direct RPC is enabled, and its placeholder receives
            // the two version names joined by "/".
            LabelDescription.Text = string.Format((OphEnvironment.IsDirectRPCEnabled() ? OPH3.Properties.Resources.TEMPLATE_UPGRADEDIRECTRPC_ENABLED : OPH3.Properties.Resources.TEMPLATE_UPGRADEDIRECTRPC_DISABLED),
                OphEnvironment.GetWindowsVersionName() + "/" + OphEnvironment.GetOutlookVersionName()
            );
            DefaultControl = AddButton("YES", sender => PageContainer.ShowPage(typeof(ReturnAfterUpgradePage)));
            // Only the exact setting value "1" leads to UseOWAPage; any other value leads to
            // OWAPage.
            AddButton("NO", sender => PageContainer.ShowPage(SettingsManager.Instance[SettingType.DirectRpcEnabled] == "1" ? typeof(UseOWAPage) : typeof(OWAPage)));
        }

        private void OnUpgradeDirectRPCPageVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The visibility event also fires when the page is hidden, so the check runs only when
            // it becomes visible.
            if (IsVisible)
            {
                BusinessLogic.FromCheckIfUpgradeAlreadyDone(PageContainer);
            }
        }
    }
}
