using System;
using MapiAdminTest;
using Xunit;

namespace Oph.Tests
{
    public class SettingsManagerTests
    {
        public SettingsManagerTests()
        {
            SettingsManager.Initialize();
        }

        [Fact]
        public void ReadsTheValuesOfTheAppSettings()
        {
            Assert.Equal("Hosted Exchange", SettingsManager.Instance[SettingType.ProfileName]);
            // The names are matched without regard to case.
            Assert.True(SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, false));
            Assert.False(SettingsManager.Instance.GetSettingBool(SettingType.SetProfileDefault, true));
        }

        [Fact]
        public void MissingSettingGivesNullOrTheDefault()
        {
            Assert.Null(SettingsManager.Instance[SettingType.DomainNetbiosName]);
            Assert.True(SettingsManager.Instance.GetSettingBool(SettingType.DomainNetbiosName, true));
            Assert.False(SettingsManager.Instance.GetSettingBool(SettingType.DomainNetbiosName, false));
        }

        [Theory]
        [InlineData("true", true)]
        [InlineData("On", true)]
        [InlineData("1", true)]
        [InlineData("YES", true)]
        [InlineData("no", false)]
        [InlineData("0", false)]
        [InlineData("enabled", false)]
        public void GetSettingBoolAcceptsOnlyTrueOnOneAndYes(string word, bool expected)
        {
            using (new TestSettings(SettingType.CompanyName, word))
            {
                Assert.Equal(expected, SettingsManager.Instance.GetSettingBool(SettingType.CompanyName, !expected));
            }
        }

        [Fact]
        public void InstanceBeforeInitializeThrows()
        {
            // A fresh application domain holds a SettingsManager that nobody has initialized.
            AppDomain domain = AppDomain.CreateDomain("uninitialized", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ReadInstance);
                Assert.IsType<ArgumentNullException>(domain.GetData("error"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void ReadInstance()
        {
            try
            {
                SettingsManager manager = SettingsManager.Instance;
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("error", e);
            }
        }
    }
}
