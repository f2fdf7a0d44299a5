using System.Windows;

using OPH3.Framework;
using OPH3.Properties;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for comfirming a profile overwriting.
    /// </summary>
    public partial class OverwriteProfilePage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the confirm profile overwrite page.
        /// </summary>
        public OverwriteProfilePage()
        {
            InitializeComponent();

            AddButton("CLOSE", sender => PageContainer.Exit(true));
            AddButton("YES", sender =>
            {
                PageContainer.ShowPage(typeof(EnterCredentialsPage));
            });
            // NO is the default so that pressing the default button never overwrites; it returns
            // to name entry.
            DefaultControl = AddButton("NO", sender => PageContainer.ShowPage(typeof(EnterProfileNamePage)));

        }

        /// <summary>
        /// This event is raised when the page is made visible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The text is rebuilt on each visibility change so it names the current ProfileName,
            // which IDS_PROFILEEXISTS receives as {0}.
            LabelDescription.Text = string.Format(OPH3.Properties.Resources.IDS_PROFILEEXISTS, BusinessLogic.ProfileName);
        }
    }
}
