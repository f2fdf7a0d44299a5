using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MapiAdminTest;
using OPH3.Helper;
using WELVILIA;
using WELVILIA.Pages;
using Xunit;

namespace Oph.Tests
{
    /// <summary>
    /// The credentials check and the profile's creation against the hosted Exchange stand-in.
    /// </summary>
    public class CredentialsTests : WizardTestBase
    {
        /// <summary>
        /// This is the pair the OwaStandIn server accepts. The tests below expect it to succeed and
        /// any other password to fail.
        /// </summary>
        const string Address = "jdoe@example.com";
        const string Password = "Welcome-2026";

        /// <summary>
        /// Types the credentials and clicks NEXT; tells whether the wait view showed meanwhile.
        /// </summary>
        static bool SignIn(Wizard wizard, string address, string password)
        {
            Label wait = wizard.Control<Label>("labelWait");
            bool waited = false;
            wizard.Control<TextBox>("textBoxEmail").Text = address;
            wizard.Control<TextBox>("textBoxPassword").Text = password;
            // A 1 ms forms timer samples the wait label during NEXT. It can only tick while the
            // click pumps messages.
            Timer timer = new Timer();
            timer.Interval = 1;
            // |= keeps true once the label has been seen, whatever it shows later.
            timer.Tick += delegate { waited |= wait.Visible; };
            timer.Start();
            wizard.Click("NEXT");
            // Disposed right after the click, so no later tick can change the result.
            timer.Dispose();
            return waited;
        }

        [Fact]
        public void GoodCredentialsCreateTheProfileAsChosenAndShowSuccess()
        {
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    // Checked before signing in, so RememberPassword = 1 below comes from this
                    // box.
                    wizard.Control<CheckBox>("checkBoxRememberPassword").Checked = true;
                    Assert.True(SignIn(wizard, Address, Password));
                    Assert.IsType<SuccessPage>(wizard.Page);
                }
            });

            // The version 15 build prints the written profile, read outside the wizard.
            string profile = OutlookStandIn.Run(15, "/profile \"" + TestProfile + "\"");
            Assert.Contains("Profile \"" + TestProfile + "\" (default profile)", profile);
            Assert.Contains("RpcHttpsServer = localhost:8443", profile);
            Assert.Contains("ExchangeServer = *.hosted.local", profile);
            Assert.Contains("Mailbox = " + Address, profile);
            Assert.Contains("EnableCachedMode = 1", profile);
            Assert.Contains("RememberPassword = 1", profile);
            // The password must not appear in any field of the stored profile.
            Assert.DoesNotContain(Password, profile);
        }

        [Fact]
        public void WrongPasswordShowsTheErrorWritesNoProfileAndGoBackLetsTheRightOneSucceed()
        {
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    SignIn(wizard, Address, "wrong");
                    Assert.IsType<ErrorPage>(wizard.Page);
                    Assert.Contains("User name and/or password are incorrect.", wizard.Control<Label>("label1").Text);
                    // A failed check must write no profile at all.
                    Assert.False(Mapi.MapiProfileExists(TestProfile));

                    wizard.Click("GO BACK");
                    Assert.IsType<EnterCredentialsPage>(wizard.Page);
                    // GO BACK brings back the credentials page with the address kept.
                    Assert.True(wizard.Control<TextBox>("textBoxEmail").Visible);
                    Assert.Equal(Address, wizard.Control<TextBox>("textBoxEmail").Text);

                    SignIn(wizard, Address, Password);
                    Assert.IsType<SuccessPage>(wizard.Page);
                    Assert.True(Mapi.MapiProfileExists(TestProfile));
                }
            });
        }

        [Fact]
        public void ServerNotRunningShowsTheConnectionError()
        {
            // Nothing listens on port 1, so the connection is refused.
            using (new TestSettings(SettingType.RpcHttpsServerFqdn, "localhost:1"))
            {
                Ui.Run(delegate
                {
                    using (Wizard wizard = new Wizard())
                    {
                        SignIn(wizard, Address, Password);
                        Assert.IsType<ErrorPage>(wizard.Page);
                        // The error text comes from the connection failure and is matched without
                        // case.
                        Assert.Contains("refused", BusinessLogic.Error, StringComparison.OrdinalIgnoreCase);
                        Assert.Contains(BusinessLogic.Error, wizard.Control<Label>("label1").Text);
                    }
                });
            }
        }

        [Fact]
        public void ErrorPageGoOpensWebMailOverHttps()
        {
            using (LogCapture log = new LogCapture())
            {
                Ui.Run(delegate
                {
                    using (Wizard wizard = new Wizard())
                    {
                        // ErrorPage is shown directly, without signing in first.
                        wizard.Container.ShowPage(typeof(ErrorPage));
                        // Mono cannot open a URL: the job is checked up to the URL that is logged.
                        Assert.Throws<Win32Exception>(delegate { wizard.Click("GO"); });
                    }
                });
                // The URL must end the logged line, so a longer path would not match.
                Assert.Contains(" https://localhost:8443/owa/" + Environment.NewLine, log.ToString());
            }
        }

        [Fact]
        public void AutodiscoverAcceptsAnAccountAndThrowsOnARefusal()
        {
            Assert.True(Autodiscover.Authenticate(OwaStandIn.Server, Address, Password));
            // A refusal is thrown as a WebException that carries the 401; it is not returned as
            // false.
            WebException refusal = Assert.Throws<WebException>(delegate { Autodiscover.Authenticate(OwaStandIn.Server, Address, "wrong"); });
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refusal.Response).StatusCode);
        }

        [Fact]
        public void OwaAuthFallsBackFromThe404AndTakesAReasonAsARefusal()
        {
            // The space, colon and @ in the password check that the form body is escaped.
            NetworkCredential good = new NetworkCredential("mary.major@example.com", "p@ss word:2");
            string requests = OwaStandIn.RequestsDuring(delegate
            {
                Assert.True(OwaAuth.IsCredentialValid(OwaStandIn.Server, good, TimeSpan.FromSeconds(30)));
            });
            // The old path answers 404, then the newer path's 302 is followed to a 200 page. The
            // three requests must come in this order.
            Assert.Matches(new Regex("POST /exchweb/bin/auth/owaauth.dll \\S+ 404.*\\n.*POST /owa/auth/owaauth.dll \\S+ 302.*\\n.*GET /owa/ \\S+ 200"), requests);

            // Unlike Autodiscover, a refused login returns false instead of throwing.
            Assert.False(OwaAuth.IsCredentialValid(OwaStandIn.Server, new NetworkCredential("mary.major@example.com", "wrong"), TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void OwaFormsLoginSendsANonAsciiPasswordAsUtf8()
        {
            // A session cookie only comes back if the non-ASCII password reached the server as
            // UTF-8 bytes.
            CookieCollection cookies = OwaAuth.Authenticate("https://" + OwaStandIn.Server + "/owa/auth/owaauth.dll", "https://" + OwaStandIn.Server + "/owa/",
                new NetworkCredential("anna.mueller@example.com", "Grüße-2026"), TimeSpan.FromSeconds(30));
            Assert.NotNull(cookies["sessionid"]);
        }

        [Fact]
        public void CredentialCheckFallsBackFromAutodiscoverToOwa()
        {
            string requests = OwaStandIn.RequestsDuring(delegate
            {
                Assert.False(OphEnvironment.IsCredentialValid(OwaStandIn.Server, new NetworkCredential(Address, "wrong"), TimeSpan.FromSeconds(30)));
            });
            // On a wrong password, Autodiscover's 401 is followed by the OWA form login.
            Assert.Matches(new Regex("POST /autodiscover/autodiscover.xml \\S+ 401.*\\n(.*\\n)*.*POST /owa/auth/owaauth.dll \\S+ 302"), requests);

            requests = OwaStandIn.RequestsDuring(delegate
            {
                Assert.True(OphEnvironment.IsCredentialValid(OwaStandIn.Server, new NetworkCredential(Address, Password), TimeSpan.FromSeconds(30)));
            });
            // With a good pair, Autodiscover alone answers and no OWA request is made.
            Assert.DoesNotContain("/owa/", requests);
        }
    }
}
