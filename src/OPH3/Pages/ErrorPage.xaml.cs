using System;

using OPH3.Framework;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for displaying errors.
    /// </summary>
    public partial class ErrorPage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the login error page.
        /// </summary>
        public ErrorPage()
        {
            InitializeComponent();

            // GO BACK is the default and returns to credential entry.
            DefaultControl = AddButton("GO BACK", sender => PageContainer.ShowPage(typeof(EnterCredentialsPage)));
            AddButton("GO", sender => BusinessLogic.LaunchesOWAandClose(PageContainer));
            AddButton("CLOSE", sender => OnCloseClicked(sender, System.EventArgs.Empty));
        }

        /// <summary>
        /// This event is raised when the page is made visible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The message is read on each visibility change rather than in the constructor, so it
            // shows Error as it is when the page appears.
            Label1.Text = BusinessLogic.Error;
        }
    }
}
