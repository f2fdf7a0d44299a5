using System;
using System.Collections;
using System.Collections.Specialized;

namespace MapiAdminTest
{
    /// <summary>
    /// Holds one value per SettingType name, read from appSettings. Initialize must run before
    /// Instance is used.
    /// </summary>
    public class SettingsManager
    {
        static readonly object syncLock = new object();

        static SettingsManager instance = null;

        Hashtable settings = CollectionsUtil.CreateCaseInsensitiveHashtable();

        private SettingsManager()
        {
            // A name missing from the config is stored as null, so the indexer returns null
            // instead of throwing.
            foreach (string settingName in Enum.GetNames(typeof(SettingType)))
            {
                string value = System.Configuration.ConfigurationSettings.AppSettings[settingName];
                try
                {
                    SettingType setting =
                        (SettingType)Enum.Parse(typeof(SettingType), settingName, true);
                    settings.Add(setting, value);
                }
                catch (Exception e)
                {
                    throw new ArgumentException(String.Format("Invalid argument: {0}", settingName), e);
                }
            }
        }

        public string this[SettingType setting]
        {
            get
            {
                return (string)settings[setting];
            }
        }

        /// <summary>
        /// A null value gives the default. Otherwise, after lowercasing, only "true", "on", "1" and
        /// "yes" are true: "YES" gives true, "no" gives false.
        /// </summary>
        public bool GetSettingBool(SettingType setting, bool defaultValue)
        {
            if (!settings.Contains(setting))
            {
                return defaultValue;
            }

            string value = (string)settings[setting];
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                value = value.ToLower();
                return value.Equals("true") || value.Equals("on") || value.Equals("1") || value.Equals("yes");
            }
        }

        public static void Initialize()
        {
            lock (syncLock)
            {
                // Calling this again replaces the instance and re-reads the config.
                instance = new SettingsManager();
            }
        }

        public static SettingsManager Instance
        {
            get
            {
                lock (syncLock)
                {
                    if (instance == null)
                    {
                        throw new ArgumentNullException("Please call Initialize first.");
                    }
                    else
                    {
                        return instance;
                    }
                }
            }
        }
    }

}
