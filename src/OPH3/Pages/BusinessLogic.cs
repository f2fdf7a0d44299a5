namespace OPH3.Pages
{
    using System;
    using System.Threading;

    using MapiAdminTest;
    using OPH3.Framework;
    using OPH3.Helper;

    /// <summary>
    /// BusinessLogic contains business logic stuff.
    /// </summary>
    public static class BusinessLogic
    {
        /// <summary>
        /// Whether enable-cached-mode is checked.
        /// </summary>
        private static bool enablecachedmode = true;

        /// <summary>
        /// Profile name.
        /// </summary>
        private static string profilename = string.Empty;

        /// <summary>
        /// Profile type.
        /// </summary>
        private static string profiletype = string.Empty;

        /// <summary>
        /// Whether remember-password is checked.
        /// </summary>
        private static bool rememberpassword = false;

        /// <summary>
        /// SetDefaultProfile
        /// </summary>
        private static bool setDefaultProfile = false;

        /// <summary>
        /// Recording the error message if throw Exception.
        /// </summary>
        private static string error = string.Empty;

        /// <summary>
        /// UpgradeAction type
        /// </summary>
        private static UpgradeAction action = UpgradeAction.None;

        /// <summary>
        /// Initializes static members of the <see cref="BusinessLogic"/> class. 
        /// Static constructor.
        /// </summary>
        static BusinessLogic()
        {
            // Clear password
            Password = string.Empty;

            // Creates an instance to hold background thread operate data.
            ThreadEvent = new AutoResetEvent(false);

            // Initial default setting
            EnableCachedMode = OphEnvironment.IsOutlookVersionGreaterThan2003()
                    && SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, true);

            // Profile name
            ProfileName = SettingsManager.Instance[SettingType.ProfileName];

            // User name
            UserName = SettingsManager.Instance[SettingType.UserPrincipalName];

            // SetDefaultProfile
            SetDefaultProfile = SettingsManager.Instance.GetSettingBool(SettingType.SetProfileDefault, true);
        }

        /// <summary>
        /// Upgrade actions
        /// </summary>
        public enum UpgradeAction
        {
            /// <summary>
            /// None
            /// </summary>
            None,

            /// <summary>
            /// Upgrade
            /// </summary>
            Upgrade, 

            /// <summary>
            /// Hotfix
            /// </summary>
            Hotfix
        }

        /// <summary>
        /// Gets a value indicating whether [cache mode available] regarding local version.
        /// </summary>
        /// <value><c>true</c> if [cache mode available]; otherwise, <c>false</c>.</value>
        public static bool CacheModeAvailable
        {
            // This is re-queried on every read rather than stored.
            get { return OphEnvironment.IsOutlookVersionGreaterThan2003(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable cached mode].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [enable cached mode]; otherwise, <c>false</c>.
        /// </value>
        public static bool EnableCachedMode
        {
            get
            {
                // The stored flag is ANDed with availability, so setting true on a client not
                // newer than 2003 still reads back false. The setter's log line records the
                // requested value, not the effective one.
                return (enablecachedmode && CacheModeAvailable);
            }

            set
            {
                enablecachedmode = value;
                Logging.WriteLine("Enable-cached-mode set to: " + value);
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public static string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the profile.
        /// </summary>
        /// <value>The name of the profile.</value>
        public static string ProfileName
        {
            get
            { 
                return profilename; 
            }
                
            set 
            { 
                profilename = value;
                Logging.WriteLine("Profile name set to: " + value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the profile.
        /// </summary>
        /// <value>The type of the profile.</value>
        public static string ProfileType
        {
            get 
            { 
                return profiletype; 
            }

            set 
            { 
                profiletype = value;
                Logging.WriteLine("Profile type set to: " + value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [remember password].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [remember password]; otherwise, <c>false</c>.
        /// </value>
        public static bool RememberPassword
        {
            get 
            {
                return rememberpassword; 
            }
                
            set 
            { 
                rememberpassword = value;
                Logging.WriteLine("Remember-password set to: " + value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to set profile as default profile
        /// </summary>
        public static bool SetDefaultProfile
        {
            get
            {
                return setDefaultProfile;
            }

            set
            {
                setDefaultProfile = value;
                Logging.WriteLine("SetDefaultProfile set to: " + setDefaultProfile);
            }
        }

        /// <summary>
        /// Gets or sets the name of the user principal.
        /// </summary>
        /// <value>The name of the user principal.</value>
        public static string UserName { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>The error.</value>
        public static string Error
        {
            get
            {
                return error;
            }
            
            set
            {
                error = value;
                // A null or empty value clears the error without writing to the log.
                if (!string.IsNullOrEmpty(error))
                {
                    Logging.WriteLine("Error: " + error);
                }
            }
        }

        /// <summary>
        /// Gets or sets the thread event.
        /// </summary>
        /// <value>The thread event.</value>
        public static AutoResetEvent ThreadEvent { get; private set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public static UpgradeAction Action
        {
            get
            {
                return action;
            }

            set
            {
                action = value;
                Logging.WriteLine("Upgrade-action set to: " + value);
            }
        }

        /// <summary>
        /// Determines whether outlook is closed.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void FromCheckIfOutlookClosed(PageContainer container)
        {
            // The order matters: open mail clients are checked first, then RPC/HTTPS capability,
            // then the client version. The first failing check shows its own page and the rest are
            // not run.
            if (!OphEnvironment.IsMailClientsClosed())
            {
                container.ShowPage(typeof(CloseMailClientPage));
            }
            else
            {
                if (!OphEnvironment.IsAbleCreateRPCHTTPS())
                {
                    container.ShowPage(typeof(UpgradeDirectRPCPage));
                    return;
                }
                
                // This must be set before the profile pages run. CreateProfileThread compares this
                // exact string to decide the RPC/HTTPS flag passed to Mapi.CreateProfile.
                ProfileType = "RPC/HTTPS";

                // Only clients newer than 2007 go on to the profile check. All others are sent to
                // UpgradeOL2003Page.
                if (OphEnvironment.IsOutlookVersionGreaterThan2007())
                {
                    FromCheckProfileExist(container);
                }
                else
                {
                    container.ShowPage(typeof(UpgradeOL2003Page));
                }
            }
        }

        /// <summary>
        /// Runs the checks again once RPC/HTTPS can be set up, as after an upgrade; otherwise does
        /// nothing.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void FromCheckIfUpgradeAlreadyDone(PageContainer container)
        {
            if (OphEnvironment.IsAbleCreateRPCHTTPS())
            {
                FromCheckIfOutlookClosed(container);
            }
        }

        /// <summary>
        /// Determines whether profile exist.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void FromCheckProfileExist(PageContainer container)
        {
            // An existing profile with this name leads to the overwrite page before any
            // credentials are asked for.
            if (OphEnvironment.IsProfileExists(ProfileName))
            {
                container.ShowPage(typeof(OverwriteProfilePage));
            }
            else
            {
                container.ShowPage(typeof(EnterCredentialsPage));
            }
        }

        /// <summary>
        /// Determines whether authentication is good.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void FromCheckAuthentication(PageContainer container)
        {
            // This runs on its own STA thread so the credential check, which may take up to a
            // minute, does not block the UI. The thread is not a background thread, so it keeps
            // the process alive until it ends. The outcome is only available through Error once
            // ThreadEvent is set.
            Thread tp = new Thread(CreateProfileThread);
            tp.SetApartmentState(ApartmentState.STA);
            tp.Start();
        }

        /// <summary>
        /// Launches the web access.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void LaunchesOWAandClose(PageContainer container)
        {
            // To avoid the profile locked, launch OWA befor Wizard close!
            LaunchUrl(SettingsManager.Instance[SettingType.OwaUrl], true);

            // Close OPH3 window
            container.Exit(false);
        }

        /// <summary>
        /// Launches the web page for the hotfix.
        /// </summary>
        public static void LaunchesHotfixPage()
        {
            // launching a web brower
            LaunchUrl("http://support.microsoft.com/kb/331320");
        }

        /// <summary>
        /// Launches the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="https">if set to <c>true</c> [https].</param>
        public static void LaunchUrl(string url, bool https = false)
        {
            string tempUrl = url.TrimStart(new char[] { ' ' });
            if (!tempUrl.ToLower().StartsWith("http://")
                && !tempUrl.ToLower().StartsWith("https://"))
            {
                tempUrl = string.Format(
                    "http{0}://{1}",
                    https ? "s" : string.Empty,
                    tempUrl);
            }

            Logging.WriteLine(tempUrl);
            // Process.Start with a URL opens it through the shell, normally in the default
            // browser.
            System.Diagnostics.Process.Start(tempUrl);
        }

        /// <summary>
        /// Creates the profile thread.
        /// </summary>
        private static void CreateProfileThread()
        {
            // The error is cleared first so a message from an earlier attempt is not read as this
            // attempt's result.
            Error = string.Empty;

            try
            {
                // Check password before continue
                string rpcHTTPSServerFqdn = SettingsManager.Instance[SettingType.RpcHttpsServerFqdn];
                string username = UserName;

                // The credentials are checked against the RPC/HTTPS server, with a one-minute
                // limit, before anything is created. On failure no profile is created.
                if (OphEnvironment.IsCredentialValid(
                        rpcHTTPSServerFqdn, 
                        new System.Net.NetworkCredential(username, Password),
                        TimeSpan.FromMinutes(1)))
                {
                    // Server names and the certificate subject name are lowercased. The user name
                    // and SAM account name keep their case, and the user name is passed twice.
                    string errMsg = Mapi.CreateProfile(
                        ProfileName, 
                        rpcHTTPSServerFqdn.ToLower(), 
                        SettingsManager.Instance[SettingType.MailboxServerFqdn].ToLower(),
                        SettingsManager.Instance[SettingType.RpcHttpsServerFqdn].ToLower(), 
                        SettingsManager.Instance[SettingType.RpcHttpsCertSubjName].ToLower(), 
                        username, 
                        username, 
                        Password,
                        SettingsManager.Instance[SettingType.UserSamAccountName], 
                        SettingsManager.Instance[SettingType.DomainNetbiosName],
                        EnableCachedMode, 
                        RememberPassword, 
                        ProfileType == "RPC/HTTPS",
                        SetDefaultProfile);

                    // Whatever Mapi.CreateProfile returns becomes Error, so an empty result leaves
                    // Error empty.
                    Error = errMsg;
                }
                else
                {
                    Error = "User name and/or password are incorrect.";
                }
            }
            catch (Exception ex)
            {
                // Every exception is caught so ThreadEvent is always set afterwards. An exception
                // escaping this thread would skip that signal.
                Error = ex.Message;
                Logging.WriteException(ex);
            }

            // Active the event - whether success or faild
            ThreadEvent.Set();
        }
    }
}
