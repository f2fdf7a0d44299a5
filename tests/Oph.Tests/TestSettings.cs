using System;
using System.Collections;
using System.Reflection;
using MapiAdminTest;
using Xunit;

// The wizard keeps its state in statics and runs on one UI thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Oph.Tests
{
    /// <summary>
    /// Gives one setting another value for the length of a test (Mono does not reload a changed
    /// config file); Dispose re-reads the test assembly's appSettings.
    /// </summary>
    sealed class TestSettings : IDisposable
    {
        public TestSettings(SettingType setting, string value)
        {
            Hashtable settings = (Hashtable)typeof(SettingsManager)
                .GetField("settings", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(SettingsManager.Instance);
            settings[setting] = value;
        }

        public void Dispose()
        {
            SettingsManager.Initialize();
        }
    }
}
