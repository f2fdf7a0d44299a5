using OPH3.Framework;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for exiting after an upgrade.
    /// </summary>
    public partial class ReturnAfterUpgradePage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the return after upgrade page.
        /// </summary>
        public ReturnAfterUpgradePage()
        {
            InitializeComponent();

            AddButton("GO BACK", sender => PageContainer.ShowPage(typeof(UpgradeDirectRPCPage)));
            // GO exits with false and launches nothing.
            AddButton("GO", sender => PageContainer.Exit(false));
        }
    }
}
