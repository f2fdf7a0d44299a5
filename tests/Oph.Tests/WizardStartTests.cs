using System;
using System.Diagnostics;
using System.Windows.Forms;
using MapiAdminTest;
using Microsoft.Win32;
using OPH3.Helper;
using WELVILIA.Helper;
using WELVILIA.Pages;
using Xunit;

namespace Oph.Tests
{
    /// <summary>
    /// Each test starts with the Outlook 2013 stand-in registered and no test profile, and leaves
    /// the store's default profile as it was; the pages are reached as the program reaches them,
    /// from a new main window.
    /// </summary>
    public abstract class WizardTestBase : IDisposable
    {
        /// <summary>
        /// The base deletes this profile both before and after every test.
        /// </summary>
        protected const string TestProfile = "Test Profile";
        /// <summary>
        /// A field initializer runs before the constructor body, so this records the default before
        /// any test changes it.
        /// </summary>
        readonly object defaultProfile = Profiles.Default(null);

        protected WizardTestBase()
        {
            TestSettings.Initialize();
            OutlookStandIn.Register(15);
            // Any leftover test profile would send the wizard to the overwrite page instead.
            Profiles.Delete(TestProfile);
            BusinessLogic.ProfileName = TestProfile;
        }

        protected static void CreateTestProfile()
        {
            // An empty return string means the profile was created.
            Assert.Equal(string.Empty, Mapi.CreateProfile(TestProfile, "*.hosted.local", "localhost", "localhost:8443",
                "msstd:localhost", "jdoe@example.com", "jdoe@example.com", "secret", "", "HOSTED", true, false, true, false));
        }

        public void Dispose()
        {
            // When there was no default before the test, the DefaultProfile value is removed.
            // Passing false means a missing value does not throw.
            if (defaultProfile != null)
                Profiles.Default(defaultProfile);
            else
                using (RegistryKey profiles = Registry.CurrentUser.CreateSubKey(Profiles.Key))
                    profiles.DeleteValue("DefaultProfile", false);
            Profiles.Delete(TestProfile);
            // Registering again undoes the Unregister and the older-version registrations made by
            // some tests.
            OutlookStandIn.Register(15);
        }
    }

    public class WizardStartTests : WizardTestBase
    {
        [Fact]
        public void WithoutOutlookTheNotInstalledPageShowsAndOkExits()
        {
            OutlookStandIn.Unregister();
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    Assert.IsType<EXCHcapableOLnotInstalledPage>(wizard.Page);
                    wizard.Click("OK");
                    Assert.False(wizard.IsOpen);
                }
            });
        }

        [Fact]
        public void WithOutlookAndNoProfileTheCredentialsPageShows()
        {
            // Another mail client is the default: the profile check makes Outlook the default.
            using (RegistryKey mail = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Clients\Mail"))
                mail.SetValue(string.Empty, "Other Mail");
            // The mailto handler points at another client, so the rewrite checked below must come
            // from the wizard.
            using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@"mailto\shell\open\command"))
                command.SetValue(string.Empty, "other.exe %1");
            try
            {
                Ui.Run(delegate
                {
                    using (Wizard wizard = new Wizard())
                    {
                        Assert.IsType<EnterCredentialsPage>(wizard.Page);
                        Assert.Equal("RPC/HTTPS", BusinessLogic.ProfileType);
                    }
                });
                // After the run, mailto launches Outlook's executable to compose a note.
                using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"mailto\shell\open\command"))
                    Assert.Equal("\"" + OphEnvironment.GetOutlookExecutable() + "\" -c IPM.Note /m \"%1\"", command.GetValue(string.Empty));
            }
            finally
            {
                // Both trees are removed whole. Passing false tolerates a tree that is already
                // gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Clients", false);
                Registry.ClassesRoot.DeleteSubKeyTree("mailto", false);
            }
        }

        [Fact]
        public void AnOpenOutlookIsToBeClosedAndOkMovesOnOnceItEnds()
        {
            Process outlook = OutlookStandIn.StartOpen();
            try
            {
                Ui.Run(delegate
                {
                    using (Wizard wizard = new Wizard())
                    {
                        Assert.IsType<CloseMailClientPage>(wizard.Page);
                        // While Outlook still runs, OK leaves the wizard on the same page.
                        wizard.Click("OK");
                        Assert.IsType<CloseMailClientPage>(wizard.Page);

                        outlook.StandardInput.Close();
                        outlook.WaitForExit();
                        wizard.Click("OK");
                        Assert.IsType<EnterCredentialsPage>(wizard.Page);
                    }
                });
            }
            finally
            {
                // Still running only if the test failed before closing its input.
                if (!outlook.HasExited)
                    outlook.Kill();
            }
        }

        [Fact]
        public void AnExistingProfileIsToBeOverwrittenOrRenamed()
        {
            CreateTestProfile();
            string question = null;
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    Assert.IsType<OverwriteProfilePage>(wizard.Page);
                    Assert.Equal(string.Format(Resource.GetString("IDS_PROFILEEXISTS"), TestProfile), wizard.Control<Label>("label1").Text);
                    wizard.Click("YES");
                    Assert.IsType<EnterCredentialsPage>(wizard.Page);
                }
                // Second run: NO and then CANCEL lead back to the overwrite question.
                using (Wizard wizard = new Wizard())
                {
                    wizard.Click("NO");
                    Assert.IsType<EnterProfileNamePage>(wizard.Page);
                    wizard.Click("CANCEL");
                    Assert.IsType<OverwriteProfilePage>(wizard.Page);

                    // CLOSE asks for confirmation, and the handler's No keeps the window open.
                    wizard.Click("CLOSE");
                    Assert.True(wizard.IsOpen);
                }
            }, delegate(Form dialog)
            {
                question = dialog.Text;
                Ui.Click(dialog, "No");
            });
            // The confirmation carries the program's title.
            Assert.Equal("Outlook Profile Helper", question);
        }

        [Fact]
        public void Outlook2003IsToBeUpgradedOrUsedAsItIs()
        {
            OutlookStandIn.Register(11);
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    Assert.IsType<UpgradeOL2003Page>(wizard.Page);
                    Assert.Contains("you are using Outlook 2003 or newer", wizard.Control<Label>("label1").Text);
                    // This version gets no hotfix button.
                    Assert.False(wizard.IsShown("HOTFIX"));
                    wizard.Click("YES");
                    Assert.IsType<ReturnAfterUpgradeHotfixPage>(wizard.Page);
                    Assert.StartsWith("Once you have upgraded your system", wizard.Control<Label>("label1").Text);
                    // GO ends the wizard, leaving the user to upgrade and then return.
                    wizard.Click("GO");
                    Assert.False(wizard.IsOpen);
                }
                using (Wizard wizard = new Wizard())
                {
                    wizard.Click("NO");
                    Assert.IsType<EnterCredentialsPage>(wizard.Page);
                }
            });
        }

        [Fact]
        public void Outlook2000IsToBeUpgradedOrLeftForWebAccess()
        {
            OutlookStandIn.Register(9);
            Ui.Run(delegate
            {
                using (Wizard wizard = new Wizard())
                {
                    Assert.IsType<UpgradeDirectRPCPage>(wizard.Page);
                    // The message combines the Windows version name with "/Outlook 2000".
                    Assert.Equal(string.Format(Resource.GetString("TEMPLATE_UPGRADEDIRECTRPC_ENABLED"), OphEnvironment.GetWindowsVersionName() + "/Outlook 2000"),
                        wizard.Control<Label>("label1").Text);
                    wizard.Click("YES");
                    Assert.IsType<ReturnAfterUpgradePage>(wizard.Page);
                    // GO BACK returns to the upgrade question. Without direct RPC, NO there leads
                    // only to the web-access page.
                    wizard.Click("GO BACK");
                    wizard.Click("NO");
                    Assert.IsType<OWAPage>(wizard.Page);
                }
            });
        }

        [Fact]
        public void Outlook2000WithDirectRpcOffersWebAccessThenRpcOverTheOfficeNetwork()
        {
            OutlookStandIn.Register(9);
            // The setting applies only inside this block, so the whole wizard run must stay within
            // it.
            using (new TestSettings(SettingType.DirectRpcEnabled, "1"))
            {
                Ui.Run(delegate
                {
                    using (Wizard wizard = new Wizard())
                    {
                        wizard.Click("NO");
                        Assert.IsType<UseOWAPage>(wizard.Page);
                        wizard.Click("NO");
                        Assert.IsType<UseRPCConnectionPage>(wizard.Page);
                        wizard.Click("YES");
                        // The profile type is switched from the default RPC/HTTPS before
                        // credentials are asked for.
                        Assert.Equal("Direct-RPC", BusinessLogic.ProfileType);
                        Assert.IsType<EnterCredentialsPage>(wizard.Page);
                    }
                });
            }
        }
    }
}
