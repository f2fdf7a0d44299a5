using System;
using System.ComponentModel;
using Microsoft.Win32;
using OPH3.Helper;
using WELVILIA.Pages;
using Xunit;

namespace Oph.Tests
{
    public class RulesTests : WizardTestBase
    {
        [Fact]
        public void MapiWritesTheProfileWithoutThePasswordReplacesItAndSetsTheDefaultWhenAsked()
        {
            // Another profile is made the default first, so the test can tell whether
            // CreateProfile takes it over.
            Profiles.Default("Other");
            Assert.False(Mapi.MapiProfileExists(TestProfile));
            // An empty string means success. With the last flag false, the default stays Other.
            Assert.Equal("", Mapi.CreateProfile(TestProfile, "*.hosted.local", "localhost", "localhost:8443", "msstd:localhost",
                "jdoe@example.com", "jdoe@example.com", "secret", "jdoe", "HOSTED", true, true, true, false));
            Assert.True(Mapi.MapiProfileExists(TestProfile));
            Assert.Equal("Other", Profiles.Default(null));
            using (RegistryKey profile = Profiles.Open(TestProfile))
            {
                Assert.Equal("localhost:8443", profile.GetValue("RpcHttpsServer"));
                Assert.Equal("HOSTED", profile.GetValue("DomainNetbiosName"));
                Assert.Equal(1, profile.GetValue("EnableCachedMode"));
                // No value of the profile key may hold the password.
                foreach (string name in profile.GetValueNames())
                    Assert.NotEqual("secret", profile.GetValue(name));
            }

            // Same name again: the profile is replaced, and the last flag true makes it the
            // default.
            Assert.Equal("", Mapi.CreateProfile(TestProfile, "*.hosted.local", "localhost", "localhost:8443", "msstd:localhost",
                "other@example.com", "other@example.com", "secret", null, null, false, false, false, true));
            Assert.Equal(TestProfile, Profiles.Default(null));
            using (RegistryKey profile = Profiles.Open(TestProfile))
            {
                Assert.Equal("other@example.com", profile.GetValue("Mailbox"));
                // A null account name is stored as an empty string.
                Assert.Equal("", profile.GetValue("UserSamAccountName"));
                // EnableCachedMode is 1 with the first call's flags and 0 with the second call's.
                Assert.Equal(0, profile.GetValue("EnableCachedMode"));
            }
        }

        [Fact]
        public void OSInfoNamesWindowsXPHomeAndNamesThisSystemWithoutNativeCalls()
        {
            OperatingSystem xp = new OperatingSystem(PlatformID.Win32NT, new Version(5, 1, 2600));
            // Passing 0x0200 gives Home, while 0 gives Professional, as the next assert shows.
            Assert.StartsWith("Windows XP Home", OSInfo.GetOSName(xp) + OSInfo.GetNT5ProductType(xp.Version, 0x0200, 1));
            Assert.Equal(" Professional", OSInfo.GetNT5ProductType(xp.Version, 0, 1));
            Assert.Equal("Windows 7", OSInfo.GetOSName(new OperatingSystem(PlatformID.Win32NT, new Version(6, 1))));

            // On this system the name is the runtime's version string, so no native call is
            // needed.
            Assert.Equal(Environment.OSVersion.VersionString, OphEnvironment.GetWindowsVersionName());
            Assert.True(OphEnvironment.IsSupportSaveCredential());
        }

        [Fact]
        public void LaunchUrlAddsAScheme_HttpsWhenAsked_OnlyWhereThereIsNone()
        {
            using (LogCapture log = new LogCapture())
            {
                // Leading spaces are trimmed and https is added. An existing scheme keeps its
                // case, and false gives http.
                Launch("  localhost:8443/owa/", true);
                Launch("HTTP://localhost/kb", true);
                Launch("localhost/kb", false);
                Assert.Contains(" https://localhost:8443/owa/" + Environment.NewLine, log.ToString());
                Assert.Contains(" HTTP://localhost/kb" + Environment.NewLine, log.ToString());
                Assert.Contains(" http://localhost/kb" + Environment.NewLine, log.ToString());
            }
        }

        static void Launch(string url, bool https)
        {
            // Mono cannot open a URL: the rule is checked up to the URL that is logged.
            try
            {
                BusinessLogic.LaunchUrl(url, https);
            }
            catch (Win32Exception)
            {
            }
        }
    }
}
