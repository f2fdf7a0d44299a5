using System;
using Microsoft.Win32;

namespace OPH3.Helper
{
	/// <summary>
	/// Reads and writes Outlook profiles in the current user's MAPI profile store in the registry.
	/// </summary>
	public static class Mapi
	{
		private const string ProfilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";

		/// <summary>
		/// Set at start when the installed Outlook is a 32-bit program.
		/// </summary>
		public static bool IsMapi32 { get; set; }

		public static bool MapiProfileExists(string profileName)
		{
			using (RegistryKey profile = Registry.CurrentUser.OpenSubKey(ProfilesKey + "\\" + profileName))
			{
				return profile != null;
			}
		}

		/// <summary>
		/// Writes the profile, replacing one of the same name, and makes it the default profile when
		/// setDefault is true. The password is not stored. Returns the error text, empty on success.
		/// </summary>
		public static string CreateProfile(string profileName, string exchangeServer, string mailboxServerFqdn,
			string rpcHttpsServerFqdn, string rpcHttpsCertSubjName, string mailbox, string userName, string password,
			string userSamAccountName, string domainNetbiosName, bool enableCachedMode, bool rememberPassword,
			bool rpcOverHttps, bool setDefault)
		{
			try
			{
				using (RegistryKey profiles = Registry.CurrentUser.CreateSubKey(ProfilesKey))
				{
					using (RegistryKey old = profiles.OpenSubKey(profileName))
					{
						if (old != null)
							profiles.DeleteSubKeyTree(profileName);
					}

					using (RegistryKey profile = profiles.CreateSubKey(profileName))
					{
						profile.SetValue("ExchangeServer", exchangeServer ?? string.Empty);
						profile.SetValue("MailboxServer", mailboxServerFqdn ?? string.Empty);
						profile.SetValue("RpcHttpsServer", rpcHttpsServerFqdn ?? string.Empty);
						profile.SetValue("RpcHttpsCertSubjName", rpcHttpsCertSubjName ?? string.Empty);
						profile.SetValue("Mailbox", mailbox ?? string.Empty);
						profile.SetValue("UserName", userName ?? string.Empty);
						profile.SetValue("UserSamAccountName", userSamAccountName ?? string.Empty);
						profile.SetValue("DomainNetbiosName", domainNetbiosName ?? string.Empty);
						profile.SetValue("EnableCachedMode", enableCachedMode ? 1 : 0);
						profile.SetValue("RememberPassword", rememberPassword ? 1 : 0);
						profile.SetValue("RpcOverHttps", rpcOverHttps ? 1 : 0);
					}

					if (setDefault)
						profiles.SetValue("DefaultProfile", profileName);
				}
				Logging.WriteLine("Profile [{0}] created.", profileName);
				return string.Empty;
			}
			catch (Exception e)
			{
				Logging.WriteException(e);
				return e.Message;
			}
		}
	}
}
