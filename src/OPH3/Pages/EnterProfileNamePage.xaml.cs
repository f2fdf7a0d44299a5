using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using MapiAdminTest;
using OPH3.Framework;
using OPH3.Helper;
using OPH3.Properties;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for entering the profile name.
    /// </summary>
    public partial class EnterProfileNamePage : OPH3.Framework.Page
    {
        /// <summary>
        /// This method implements the constructor for the enter profile name page.
        /// </summary>
        public EnterProfileNamePage()
        {
            InitializeComponent();

            // Cancel does not close the wizard; it returns to the overwrite confirmation page.
            AddButton("CANCEL", sender => PageContainer.ShowPage(typeof(OverwriteProfilePage)));
            AddButton("PROCEED", sender => GoNext());

            DefaultControl = TextBoxProfileName;

            // Setting Text here raises TextChanged, so the label and border are validated before
            // the page shows; an empty name changes nothing and keeps the one-pixel red border
            // from the XAML.
            TextBoxProfileName.Text = BusinessLogic.ProfileName;

            // hide the choice of the user if the option is disabled
            TextBlockCacheMode.Visibility = CheckBoxCachedExchangeMode.Visibility = BusinessLogic.CacheModeAvailable ? Visibility.Visible : Visibility.Hidden;
            CheckBoxCachedExchangeMode.IsChecked = BusinessLogic.EnableCachedMode;
        }

        /// <summary>
        /// This method raise the next page when the profile name is correct.
        /// </summary>
        private void GoNext()
        {
            // The name is checked again here because Return and PROCEED both reach this point
            // without a prior check.
            if (CheckProfileName())
            {
                // The trimmed text is stored, the form the length check above used.
                BusinessLogic.ProfileName = TextBoxProfileName.Text.Trim();
                BusinessLogic.FromCheckProfileExist(PageContainer);
            }
        }

        /// <summary>
        /// This event is raised when the text box has been modified.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxProfileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckProfileName();
        }

        /// <summary>
        /// This method checks the name stored in the text box.
        /// </summary>
        private bool CheckProfileName()
        {
            // Returns true only for a trimmed length from 1 to 63; the red border and tooltip are
            // set on every path.
            var result = false;

            var ProfileName = TextBoxProfileName.Text.Trim();

            // 63 trimmed characters pass and 64 fail with the "too long" tooltip.
            if (ProfileName.Length < 64)
            {
                // An empty name ends the sentence with "."; a 40-character name shows its first 32
                // characters followed by "...".
                RunLabelName.Text = ProfileName.Length == 0 ? "." : string.Format(" entitled, “{0}”.", ProfileName.Length <= 32 ? ProfileName : ProfileName.Substring(0, 32) + "...");

                if (ProfileName.Length == 0)
                {
                    // A thickness of 1 shows the red border from the XAML, and 0 hides it.
                    TextBoxProfileNameBorder.BorderThickness = new Thickness(1.0);
                    TextBoxProfileNameBorder.ToolTip = OPH3.Properties.Resources.IDS_PROFILENAME_ENTER;
                }
                else
                {
                    TextBoxProfileNameBorder.BorderThickness = new Thickness(0.0);
                    TextBoxProfileNameBorder.ToolTip = null;
                    result = true;
                }
            }
            else
            {
                TextBoxProfileNameBorder.BorderThickness = new Thickness(1.0);
                TextBoxProfileNameBorder.ToolTip = OPH3.Properties.Resources.IDS_PROFILENAME_TOOLONG;
            }

            return result;
        }

        /// <summary>
        /// This event is raised when the user has checked the cached exchange mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxCachedExchangeMode_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so an indeterminate state is stored as false.
            BusinessLogic.EnableCachedMode = CheckBoxCachedExchangeMode.IsChecked == true;
        }

        /// <summary>
        /// This event is raised when the user has uncheck the cache mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxCachedExchangeMode_Unchecked(object sender, RoutedEventArgs e)
        {
            BusinessLogic.EnableCachedMode = CheckBoxCachedExchangeMode.IsChecked == true;
        }

        /// <summary>
        /// This method has been entered when the key return has been pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxProfileName_KeyDown(object sender, KeyEventArgs e)
        {
            // Return takes the same path as PROCEED, including validation.
            if (e.Key == Key.Return)
                GoNext();
        }

        /// <summary>
        /// This method is called when the user has clicked the hyperlink.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProfileNameMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal and owned by the main window, so it stays in front of the
            // wizard.
            var dlg = new TooltipForm()
            {
                TooltipTitle = "Profile Name",
                TooltipDescription = "A profile is what Outlook uses to remember which email accounts you use and where the data " +
                                     "for each account is stored. This name will only be viewable by you.",
                Owner = OPH3.Framework.PageContainer.FindMainWindow(this)
            };
            dlg.ShowDialog();
        }

        /// <summary>
        /// This method is called when the user has clicked the hyperlink.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCacheModeMouseDown(object sender, MouseButtonEventArgs e)
        {
            var dlg = new TooltipForm()
            {
                TooltipTitle = "Cached Exchange Mode",
                TooltipDescription = "Cached Exchange Mode may improve the performance of Outlook on some internet connections. Cached Exchange Mode creates a local copy of the data " +
                                     "stored on the Exchange Server. Outlook accesses this cached copy for most operations, speeding response times. Outlook and the Exchange Server synchronize the local and " +
                                     "server data periodically.",
                TooltipLink = SettingsManager.Instance[SettingType.KbLinkCachedMode],
                Owner = OPH3.Framework.PageContainer.FindMainWindow(this)
            };
            dlg.ShowDialog();
        }

        /// <summary>
        /// This method is called when the TextBox gets the focus, to select all the content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxProfileName_GotFocus(object sender, RoutedEventArgs e)
        {
            // SelectAll is queued at Background priority so it runs after the pending input for
            // the click that gave focus; selecting at once can be undone by that input.
            Func.CastIfNotNullRun<TextBoxBase>(sender, instance0 =>
            {
                instance0.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new System.Threading.SendOrPostCallback(delegate(object state)
                    {
                        Func.CastIfNotNullRun<TextBoxBase>(state, instance => instance.SelectAll());
                    }),
                    instance0
                );
            });
        }
    }
}
