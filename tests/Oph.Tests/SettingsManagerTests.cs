using System;
using MapiAdminTest;
using Xunit;

namespace Oph.Tests
{
    public class SettingsManagerTests
    {
        public SettingsManagerTests()
        {
            // Each test first builds the manager from the test config, because Instance throws
            // before Initialize.
            TestSettings.Initialize();
        }

        [Fact]
        public void ReadsTheValuesOfTheAppSettings()
        {
            Assert.Equal("Hosted Exchange", SettingsManager.Instance[SettingType.ProfileName]);
            Assert.Equal("localhost:8443", SettingsManager.Instance[SettingType.RpcHttpsServerFqdn]);
            // The default passed is false, so true proves the config value was read.
            Assert.True(SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, false));
        }

        [Theory]
        [InlineData("true", true)]
        [InlineData("On", true)]
        [InlineData("1", true)]
        [InlineData("YES", true)]
        [InlineData("no", false)]
        [InlineData("enabled", false)]
        public void GetSettingBoolAcceptsOnlyTrueOnOneAndYes(string word, bool expected)
        {
            using (new TestSettings(SettingType.CompanyName, word))
            {
                // The default passed is the opposite of the expected result, so a fallback to it
                // fails the case.
                Assert.Equal(expected, SettingsManager.Instance.GetSettingBool(SettingType.CompanyName, !expected));
            }
        }

        [Fact]
        public void InstanceBeforeInitializeThrowsAndMissingSettingsGiveNullOrTheDefault()
        {
            // A fresh application domain, with no config file, holds a SettingsManager that nobody
            // has initialized.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = "missing.config";
            // A separate domain has its own static SettingsManager, so the one initialized here is
            // untouched.
            AppDomain domain = AppDomain.CreateDomain("uninitialized", null, setup);
            try
            {
                // Results come back through SetData and GetData, so what is stored must cross the
                // domain boundary.
                domain.DoCallBack(ReadSettings);
                // Instance before Initialize throws ArgumentNullException.
                Assert.IsType<ArgumentNullException>(domain.GetData("error"));
                Assert.Null(domain.GetData("ProfileName"));
                // A missing setting gives back whichever default is passed.
                Assert.Equal(true, domain.GetData("EnableCachedMode default true"));
                Assert.Equal(false, domain.GetData("EnableCachedMode default false"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void ReadSettings()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            try
            {
                SettingsManager manager = SettingsManager.Instance;
            }
            catch (Exception e)
            {
                // Caught so that Initialize below still runs in this domain.
                domain.SetData("error", e);
            }
            SettingsManager.Initialize();
            domain.SetData("ProfileName", SettingsManager.Instance[SettingType.ProfileName]);
            domain.SetData("EnableCachedMode default true", SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, true));
            domain.SetData("EnableCachedMode default false", SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, false));
        }
    }
}
