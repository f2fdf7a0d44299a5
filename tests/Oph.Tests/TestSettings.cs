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
    /// Gives one setting another value for the length of a test; Dispose puts the old one back.
    /// </summary>
    sealed class TestSettings : IDisposable
    {
        static bool initialized;

        readonly SettingType setting;
        readonly string oldValue;

        /// <summary>
        /// Reads the test assembly's appSettings, once a run, as the program reads them once at its
        /// start: under Mono they read empty once System.Web has been used (OwaAuth does).
        /// </summary>
        public static void Initialize()
        {
            if (!initialized)
                SettingsManager.Initialize();
            initialized = true;
        }

        public TestSettings(SettingType setting, string value)
        {
            Initialize();
            this.setting = setting;
            oldValue = SettingsManager.Instance[setting];
            Settings()[setting] = value;
        }

        public void Dispose()
        {
            Settings()[setting] = oldValue;
        }

        static Hashtable Settings()
        {
            return (Hashtable)typeof(SettingsManager)
                .GetField("settings", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(SettingsManager.Instance);
        }
    }
}
