using OPH3.Framework;
using OPH3.Helper;
using OPH3.Properties;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page that tells to the user that the OWA option has been choosed.
    /// </summary>
    public partial class OWAPage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the OWA page.
        /// </summary>
        public OWAPage()
        {
            InitializeComponent();

            // GO BACK returns to the direct RPC upgrade page that routes here.
            AddButton("GO BACK", sender => PageContainer.ShowPage(typeof(UpgradeDirectRPCPage)));
            // OK is the default and launches web access.
            DefaultControl = AddButton("OK", sender => BusinessLogic.LaunchesOWAandClose(PageContainer));
            AddButton("CLOSE", sender => PageContainer.Exit(true));
        }
    }
}
