/*
 * Collects an e-mail address and password, checking each as it changes and copying accepted values
 * into static BusinessLogic properties. NEXT, or Return on the last visible input, runs GoNext.
 * GoNext checks both fields, swaps the form for a wait view via SwitchVisible and calls
 * BusinessLogic.FromCheckAuthentication. It then pumps the dispatcher until
 * BusinessLogic.ThreadEvent is signalled and shows SuccessPage or ErrorPage depending on
 * BusinessLogic.Error. The remember-password checkbox writes BusinessLogic.RememberPassword, and
 * each visibility change of the page restores the form and picks the default control.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using MapiAdminTest;
using OPH3.Framework;
using OPH3.Helper;
using OPH3.Properties;
using PageContainer = OPH3.Framework.PageContainer;

namespace OPH3.Pages
{
    public sealed partial class EnterCredentialsPage : OPH3.Framework.Page
    {
        #region Variables

        private static readonly Regex RegexEmail = new Regex(@"^[\w\._\'%+-]+@[\w.-]+\.[\w-]+$",
                                                             RegexOptions.ECMAScript);

        /// <summary>
        /// Both buttons are kept so SwitchVisible can hide them while authentication runs.
        /// </summary>
        private readonly UIElement closeButton;
        private readonly UIElement nextButton;
        private readonly bool rememberPasswordSupported;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the EnterCredentialsPage class.
        /// </summary>
        public EnterCredentialsPage()
        {
            InitializeComponent();
            PictureBoxProcessing.Image = Resource.GetDrawingImage("process.gif");

            // This flag sets the visibility of the remember-password controls, here and in
            // SwitchVisible, and also gates the stored preference.
            rememberPasswordSupported = OphEnvironment.GetOutlookVersion() > 5 && OphEnvironment.IsSupportSaveCredential();
            // Collapsed here removes the controls from layout entirely, whereas SwitchVisible
            // later uses Hidden, which keeps their space.
            CheckBoxRememberPassword.Visibility = LinkLabelRememberPassword.Visibility = rememberPasswordSupported
                                                                                              ? Visibility.Visible
                                                                                              : Visibility.Collapsed;

            // Starts checked only when the feature is supported and the stored preference is on.
            CheckBoxRememberPassword.IsChecked = rememberPasswordSupported && BusinessLogic.RememberPassword;

            // A PlrVersion of "0" selects TEMPLATE_AD and any other value selects TEMPLATE_AD_PLR;
            // the company name fills the chosen template.
            LabelAd.Text = String.Format(
                SettingsManager.Instance[SettingType.PlrVersion] == "0"
                    ? Properties.Resources.TEMPLATE_AD
                    : Properties.Resources.TEMPLATE_AD_PLR,
                SettingsManager.Instance[SettingType.CompanyName]);

            this.closeButton = this.AddButton("CLOSE",
                                              delegate(object sender)
                                              {
                                                  this.OnCloseClicked(sender, EventArgs.Empty);
                                              });
            this.nextButton = this.AddButton("NEXT",
                                             delegate
                                             {
                                                 this.GoNext();
                                             });

            // Prefilled from the stored user name; the border is only the initial default control,
            // and Page_IsVisibleChanged replaces it with one of the input boxes.
            TextBoxEmail.Text = BusinessLogic.UserName;
            DefaultControl = TextBoxEmailBorder;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Shared by the Checked and Unchecked handlers; a null IsChecked (indeterminate) is stored
        /// as false.
        /// </summary>
        private static void OnRememberPasswordChanged(object sender)
        {
            var chkRememberPassword = sender as CheckBox;
            if (chkRememberPassword != null)
            {
                BusinessLogic.RememberPassword = chkRememberPassword.IsChecked != null && (bool)chkRememberPassword.IsChecked;
            }
        }

        private void GoNext()
        {
            // Both checks run before either result is tested so that both borders and tooltips are
            // refreshed; focus then goes to the first invalid field, e-mail before password.
            var isValidEmail = this.CheckEmail();
            var isValidPassword = this.CheckPassword();

            if (!isValidEmail)
            {
                TextBoxEmail.Focus();
                return;
            }

            if (!isValidPassword)
            {
                TextBoxPassword.Focus();
                return;
            }

            // The form is hidden before authentication starts, so the user cannot resubmit while
            // it runs.
            this.SwitchVisible(false);
            BusinessLogic.FromCheckAuthentication(this.PageContainer);

            // Keeps the UI responsive while waiting: each pass polls the event with a zero
            // timeout, and if it is not yet signalled, pushes a nested DispatcherFrame that ends
            // when a Background-priority callback runs, after queued higher-priority work such as
            // input and rendering.
            while (true)
            {
                try
                {
                    if (BusinessLogic.ThreadEvent.WaitOne(0, false))
                    {
                        // A null or empty Error selects SuccessPage; any text selects ErrorPage.
                        PageContainer.ShowPage(String.IsNullOrEmpty(BusinessLogic.Error)
                                                   ? typeof(SuccessPage)
                                                   : typeof(ErrorPage));
                        break;
                    }

                    var frame = new DispatcherFrame();
                    Dispatcher.CurrentDispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        new SendOrPostCallback(arg =>
                        {
                            var f = arg as DispatcherFrame;
                            if (f != null)
                            {
                                f.Continue = false;
                            }
                        }),
                        frame);
                    Dispatcher.PushFrame(frame);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and the loop carries on; the only exit is the break
                    // after the event is seen.
                    Logging.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// true shows the form and hides the wait view; false does the reverse. Hidden keeps each
        /// control's layout space, so the page does not reflow between the two states.
        /// </summary>
        private void SwitchVisible(bool visible)
        {
            this.LabelWelcome.Visibility =
                this.LabelGuide.Visibility =
                this.LinkLabelEmail.Visibility =
                this.TextBoxEmail.Visibility =
                this.LabelPassword.Visibility =
                this.TextBoxPassword.Visibility =
                this.closeButton.Visibility =
                this.nextButton.Visibility = visible ? Visibility.Visible : Visibility.Hidden;

            // The remember-password controls reappear only when the feature is also supported,
            // matching their constructor state.
            this.LinkLabelRememberPassword.Visibility = this.CheckBoxRememberPassword.Visibility = visible &&
                                                        rememberPasswordSupported
                                                            ? Visibility.Visible
                                                            : Visibility.Hidden;

            this.LabelWait.Visibility =
                this.PictureBoxProcessingContainer.Visibility =
                this.LabelAd.Visibility = visible ? Visibility.Hidden : Visibility.Visible;

            // Set separately from its container's Visibility, and is true only while the wait view
            // is shown.
            PictureBoxProcessing.Visible = !visible;
        }

        /// <summary>
        /// An invalid address gets a 1-pixel border and an explanatory tooltip; a valid one clears
        /// both. Returns the regex result.
        /// </summary>
        private bool CheckEmail()
        {
            var isValid = RegexEmail.IsMatch(TextBoxEmail.Text);

            if (isValid)
            {
                TextBoxEmailBorder.BorderThickness = new Thickness(0);
                TextBoxEmailBorder.ToolTip = null;
            }
            else
            {
                TextBoxEmailBorder.BorderThickness = new Thickness(1);
                TextBoxEmailBorder.ToolTip = "It appears as if the e-mail address you entered is \r\n" +
                                             "not in a proper format (e.g., jdoe@company.com). \r\n" +
                                             "Please re-enter and select “NEXT” again below.";
            }

            return isValid;
        }

        /// <summary>
        /// Valid means non-empty and at most 127 characters: 127 characters pass, while 128 shows
        /// the too-long tooltip. An empty box gets its own prompt.
        /// </summary>
        private bool CheckPassword()
        {
            var isValid = false;

            if (TextBoxPassword.Password != String.Empty)
            {
                if (TextBoxPassword.Password.Length <= 127)
                {
                    TextBoxPasswordBorder.BorderThickness = new Thickness(0);
                    TextBoxPasswordBorder.ToolTip = null;
                    isValid = true;
                }
                else
                {
                    TextBoxPasswordBorder.BorderThickness = new Thickness(1);
                    TextBoxPasswordBorder.ToolTip = @"Password too long. Maximum 127 characters.";
                }
            }
            else
            {
                TextBoxPasswordBorder.BorderThickness = new Thickness(1);
                TextBoxPasswordBorder.ToolTip = @"Please enter your password.";
            }

            return isValid;
        }

        /// <summary>
        /// Only a valid password is copied to BusinessLogic, so an empty or over-long entry leaves
        /// the previously stored value unchanged.
        /// </summary>
        private void TextBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var textBoxPassword = sender as PasswordBox;
            if (textBoxPassword != null && CheckPassword())
            {
                BusinessLogic.Password = textBoxPassword.Password;
            }
        }

        /// <summary>
        /// The user name is stored even when invalid; CheckEmail only updates the border and
        /// tooltip.
        /// </summary>
        private void TextBoxEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBoxEmail = sender as TextBox;
            if (textBoxEmail != null)
            {
                BusinessLogic.UserName = textBoxEmail.Text;
                this.CheckEmail();
            }
        }

        private void CheckBoxRememberPassword_Checked(object sender, RoutedEventArgs e)
        {
            OnRememberPasswordChanged(sender);
        }

        private void CheckBoxRememberPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            OnRememberPasswordChanged(sender);
        }

        /// <summary>
        /// Runs on both showing and hiding. The e-mail box is the default when it is empty or when
        /// a password is already present; only a filled e-mail with an empty password targets the
        /// password box.
        /// </summary>
        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.SwitchVisible(true);
            if (String.IsNullOrEmpty(TextBoxEmail.Text) || !String.IsNullOrEmpty(TextBoxPassword.Password))
            {
                DefaultControl = TextBoxEmail;
            }
            else
            {
                DefaultControl = TextBoxPassword;
            }
        }

        private void OnLinkLabelEmailMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Modal dialog owned by the main window; unlike the remember-password dialog, it
            // carries a knowledge-base link taken from settings.
            var tooltipForm = new TooltipForm
            {
                TooltipTitle = "Main/Primary Email Address",
                TooltipDescription =
                    "Your main/primary email address is the email address associated with your mailbox set-up by your admin which you will use to both send and receive messages. You will be able to receive, but not send messages using other email addresses.",
                TooltipLink = SettingsManager.Instance[SettingType.KbLinkPrimaryEmail],
                Owner = PageContainer.FindMainWindow(this)
            };
            tooltipForm.ShowDialog();
        }

        private void Underline_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same modal dialog pattern, without a link.
            var tooltipForm = new TooltipForm
            {
                TooltipTitle = "Remember Password",
                TooltipDescription =
                    "Remember Password functionality will automatically store your Outlook password in your Windows system thus preventing the need for you to enter in a password every time you run Outlook. Note: If multiple users will be using your computer under the same Windows profile, you may want to disable this feature to ensure that other users do not have access to your email.",
                Owner = PageContainer.FindMainWindow(this)
            };
            tooltipForm.ShowDialog();
        }

        private void TextBoxEmail_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in the e-mail box only moves focus on; it never submits.
            if (e.Key == Key.Return)
            {
                TextBoxPassword.Focus();
            }
        }

        private void TextBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // When the checkbox is visible, focus moves to it and its own Return handler
                // submits; otherwise Return submits directly from the password box.
                if (CheckBoxRememberPassword.IsVisible)
                {
                    CheckBoxRememberPassword.Focus();
                }
                else
                {
                    this.GoNext();
                }
            }
        }

        private void CheckBoxRememberPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.GoNext();
            }
        }

        /// <summary>
        /// SelectAll is deferred to a Background dispatcher callback, so it runs after
        /// higher-priority work queued by the focus change. The box is passed as the callback state
        /// and cast again inside the callback.
        /// </summary>
        private void TextBoxEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            sender.CastIfNotNullRun<TextBoxBase>(instance0 => instance0.Dispatcher.BeginInvoke(
                                                                  DispatcherPriority.Background,
                                                                  new SendOrPostCallback(state =>
                                                                      state.CastIfNotNullRun<TextBoxBase>(
                                                                          instance => instance.SelectAll())),
                                                                  instance0));
        }

        /// <summary>
        /// Same deferred select-all as the e-mail box, applied to the PasswordBox.
        /// </summary>
        private void TextBoxPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            sender.CastIfNotNullRun<PasswordBox>(instance0 => instance0.Dispatcher.BeginInvoke(
                                                                   DispatcherPriority.Background,
                                                                   new SendOrPostCallback(state =>
                                                                       state.CastIfNotNullRun<PasswordBox>(
                                                                           instance => instance.SelectAll())),
                                                                   instance0));
        }

        #endregion
    }
}
