using System.Windows;

using OPH3.Framework;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for exiting after one or more upgrades or hotfix.
    /// </summary>
    public partial class ReturnAfterUpgradeHotfixPage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the return after upgrade page.
        /// </summary>
        public ReturnAfterUpgradeHotfixPage()
        {
            InitializeComponent();

            AddButton("GO BACK", sender => PageContainer.ShowPage(typeof(UpgradeOL2003Page)));
            DefaultControl = AddButton("GO", sender =>
            {
                // Only the hotfix path opens a page; the upgrade path just exits.
                if (BusinessLogic.Action == BusinessLogic.UpgradeAction.Hotfix)
                    BusinessLogic.LaunchesHotfixPage();
                PageContainer.Exit(false);
            });
        }

        /// <summary>
        /// This event is raised when the page is made visible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The text is picked each time the page shows because Action can change between
            // visits. Any other Action leaves the text already there.
            switch (BusinessLogic.Action)
            {
                case BusinessLogic.UpgradeAction.Upgrade:
                    LabelDescription.Text = "Once you have upgraded your system, please run this application again to set up your computer connecting Microsoft Outlook to our hosted Exchange email service.";
                    break;
                case BusinessLogic.UpgradeAction.Hotfix:
                    // The "\r\n\r\n" puts a blank line before the restart note.
                    LabelDescription.Text = "You will now be directed to the Microsoft site to apply the hot fix. Once you have applied the hot fix, please run this application again " +
                                            "to set up your computer connecting Microsoft Outlook to our hosted Exchange email service. \r\n\r\n" +
                                            "Note: You may be prompted to restart your machine after the install.";
                    break;
            }
        }
    }
}
