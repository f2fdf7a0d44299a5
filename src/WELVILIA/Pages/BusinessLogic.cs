using System;
using System.Net;
using System.Management;
using System.Threading;
using WELVILIA.Framework;
using MapiAdminTest;
using WELVILIA.Helper;
using OPH3.Helper;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Provides business rule checking logic
	/// </summary>
	public class BusinessLogic
	{
		#region enum UpgradeAction
		public enum UpgradeAction
		{
			None,
			Upgrade,
			Hotfix
		}
		#endregion

		#region Property
		#region CacheModeAvailable
		public static bool CacheModeAvailable
		{
            get
            {
                return OphEnvironment.IsOutlookVersionGreaterThan2003();
            }
		}
		#endregion
		#region EnableCachedMode
		/// <summary>
		/// The getter returns false whenever cached mode is unavailable, whatever this flag holds.
		/// </summary>
		private static bool enablecachedmode = true;
		public static bool EnableCachedMode
		{
			get
			{
				return enablecachedmode && CacheModeAvailable;
			}
			set
			{
				enablecachedmode = value;
				Logging.WriteLine("Enable-cached-mode set to: " + value.ToString());
			}
		}
		#endregion
		#region Password
		/// <summary>
		/// Unlike the other setters, this one does not log its value.
		/// </summary>
		private static string password = string.Empty;
		public static string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}
		#endregion
		#region ProfileName
		private static string profilename = string.Empty;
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
		#endregion
		#region ProfileType
		private static string profiletype = string.Empty;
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
		#endregion
		#region RememberPassword
		private static bool rememberpassword = false;
		public static bool RememberPassword
		{
			get
			{
				return rememberpassword;
			}
			set
			{
				rememberpassword = value;
				Logging.WriteLine("Remember-password set to: " + value.ToString());
			}
		}
		#endregion
		#region SetDefaultProfile
		private static bool setDefaultProfile = false;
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
		#endregion
		#region UserName
		private static string username = string.Empty;
		public static string UserName
		{
			get
			{
				return username;
			}
			set
			{
				username = value;
			}
		}
		#endregion
		#region Error
		private static string error = string.Empty;
		public static string Error
		{
			get
			{
				return error;
			}
			set
			{
				error = value;
				if (error != string.Empty)
				{
					Logging.WriteLine("Error: " + error);
				}
			}
		}
		#endregion
		#region ThreadEvent
		/// <summary>
		/// Set once at the end of every CreateProfileThread run, after Error is final; an empty
		/// Error then means success. It releases one waiter and resets itself.
		/// </summary>
		private static AutoResetEvent threadevent = new AutoResetEvent(false);
		public static AutoResetEvent ThreadEvent
		{
			get
			{
				return threadevent;
			}
		}
		#endregion
		#region Action
		private static UpgradeAction action = UpgradeAction.None;
		public static UpgradeAction Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
				Logging.WriteLine("Upgrade-action set to: " + value.ToString());
			}
		}
		#endregion
		#region PageContainer
		static private PageContainer myContainer;
		#endregion // PageContainer
		#endregion // Property

		#region Constructor
		/// <summary>
		/// Runs on first use of BusinessLogic and reads SettingsManager.Instance, so
		/// SettingsManager.Initialize must already have run, or type initialization fails.
		/// </summary>
		static BusinessLogic()
		{
            EnableCachedMode = OphEnvironment.IsOutlookVersionGreaterThan2003() && SettingsManager.Instance.GetSettingBool(SettingType.EnableCachedMode, true);
            ProfileName = SettingsManager.Instance[SettingType.ProfileName];
            UserName = SettingsManager.Instance[SettingType.UserPrincipalName];
            SetDefaultProfile = SettingsManager.Instance.GetSettingBool(SettingType.SetProfileDefault, true);
        }
		private BusinessLogic()
		{}
		#endregion // Constructor
		#region delegate DelegateShowPage
		private delegate void DelegateShowPage( Type type );
		#endregion // DelegateShowPage

		/// <summary>
		/// Checks run in order: mail clients closed, then RPC/HTTPS possible, then Outlook newer
		/// than 2007, then whether the profile exists.
		/// </summary>
		public static void FromCheckIfOutlookClosed(PageContainer container)
		{
			if (OphEnvironment.IsMailClientsClosed())
			{
                if (OphEnvironment.IsAbleCreateRPCHTTPS())
                {
                    ProfileType = "RPC/HTTPS";
                    if (OphEnvironment.IsOutlookVersionGreaterThan2007())
                    {
                        FromCheckProfileExist(container);
                    }
                    else
                    {
                        container.ShowPage(typeof(UpgradeOL2003Page));
                    }
                }
                else
                {
                    container.ShowPage(typeof(UpgradeDirectRPCPage));
                }
			}
			else
			{
				container.ShowPage(typeof(CloseMailClientPage));
			}
		}
	
        /// <summary>
		/// Changes to a new page depending on the status of the checking.
		/// </summary>
		/// <param name="container">A PageContainer</param>
		public static void FromCheckProfileExist(PageContainer container)
		{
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
		/// The container is kept in a static field, and the work runs on a new STA thread; callers
		/// learn the result by waiting on ThreadEvent.
		/// </summary>
		public static void FromCheckAuthentication(PageContainer container)
		{
			myContainer = container;
			Thread thread = new Thread(new ThreadStart(CreateProfileThread));
			thread.ApartmentState = ApartmentState.STA;
			thread.Start();
		}

		private static void CreateProfileThread()
		{
			// Cleared first so a failure from an earlier run is not reported again.
			Error = string.Empty;
			try
			{
                if (OphEnvironment.IsCredentialValid(SettingsManager.Instance[SettingType.RpcHttpsServerFqdn], new NetworkCredential(BusinessLogic.UserName, BusinessLogic.Password), TimeSpan.FromMinutes(1)))
                {
                    // The mailbox name becomes a wildcard over the internal domain: "Corp.Local"
                    // gives "*.corp.local".
                    string tmpMailboxServerFqdn = "*." + MapiAdminTest.SettingsManager.Instance[SettingType.InternalDomainFqdn].ToLower();
                    string createProfileErrorResult = Mapi.CreateProfile(BusinessLogic.ProfileName, tmpMailboxServerFqdn,
                         SettingsManager.Instance[SettingType.MailboxServerFqdn].ToLower(),
                         SettingsManager.Instance[SettingType.RpcHttpsServerFqdn].ToLower(),
                         SettingsManager.Instance[SettingType.RpcHttpsCertSubjName].ToLower(),
                         BusinessLogic.UserName, BusinessLogic.UserName, BusinessLogic.Password,
                         SettingsManager.Instance[SettingType.UserSamAccountName],
                         SettingsManager.Instance[SettingType.DomainNetbiosName],
                         BusinessLogic.EnableCachedMode,
                         BusinessLogic.RememberPassword && OphEnvironment.IsSupportSaveCredential(),
                         BusinessLogic.ProfileType == "RPC/HTTPS", BusinessLogic.SetDefaultProfile);
                    // Whatever CreateProfile returns becomes Error.
                    BusinessLogic.Error = createProfileErrorResult;
                }
                else
                {
                    BusinessLogic.Error = "User name and/or password are incorrect.";
                }
			}
			catch (Exception exception)
			{
				// Every exception is turned into Error so that the event below is still set and
				// the waiter is not left blocked.
				BusinessLogic.Error = exception.Message;
                Logging.WriteException(exception);
			}

			BusinessLogic.ThreadEvent.Set();
		}

        public static void LaunchesOWAandClose(PageContainer container)
        {
            // A web mail URL with no scheme is opened as https.
            LaunchUrl(SettingsManager.Instance[SettingType.OwaUrl], true);
            container.Exit(false);
        }

        public static void LaunchesHotfixPage()
        {
            LaunchUrl("http://support.microsoft.com/kb/331320");
        }

        public static void LaunchUrl(string url)
        {
            LaunchUrl(url, false);
        }

        public static void LaunchUrl(string url, bool https)
        {
            string url1 = url.TrimStart(' ');
            if (!(url1.ToLower().StartsWith("http://") || url1.ToLower().StartsWith("https://")))
            {
                url1 = string.Format("http{0}://{1}", https ? "s" : "", url1);
            }
            Logging.WriteLine(url1);
            System.Diagnostics.Process.Start(url1);
        }
	}	
}
