using OPH3.Framework;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page that tells the user that no Exchange capable Outlook is installed.
    /// </summary>
    public partial class EXCHcapableOLnotInstalledPage : OPH3.Framework.Page
    {
        /// <summary>
        /// Constructor of the EXCHcapableOLnotInstalledPage class.
        /// </summary>
        public EXCHcapableOLnotInstalledPage()
        {
            InitializeComponent();

            // This page has only one way out, which exits the wizard with false.
            DefaultControl = AddButton("OK", sender => PageContainer.Exit(false));
        }
    }
}
