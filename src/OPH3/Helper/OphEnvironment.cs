/*
 * Finds the Outlook executable and reports Windows and Outlook facts for the yes/no checks. The
 * executable path comes from a registry chain: the Outlook.Application current version, then its
 * CLSID, then that CLSID's LocalServer32 path. The path is then used to read the product major
 * version and to parse the PE header for bitness. Most checks pass their computed value through
 * Answer.Ask. Each check re-reads the registry and the file, and chained checks call Answer.Ask
 * one after another. IsProfileExists may first rewrite the mailto handler and default mail client
 * registry values so that they point at Outlook.
 */
#region using Directive...
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OPH3.Testing;
using OPH3.Properties;
using WELVILIA;
#endregion

namespace OPH3.Helper
{
	public class OphEnvironment
	{
		
		[DllImport("kernel32.Dll", EntryPoint = "GetVersionEx")]
		private static extern short GetVersionEx(ref OSVERSIONINFO o);

		/// <summary>
		/// Field order must match the native OSVERSIONINFO layout, because marshaling fills the
		/// private fields by position; only the size and CSDVersion are read here.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct OSVERSIONINFO
		{
			public int OSVersionInfoSize;
			private readonly int majorVersion;
			private readonly int minorVersion;
			private readonly int buildNumber;
			private readonly int platformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public readonly string CSDVersion;
		}

		public static string GetOutlookExecutable()
		{
			// Stays empty when any key in the chain is missing; the missing key is logged, and
			// callers then see File.Exists fail and report 0.
			var result = string.Empty;
			using (var keyCurVer = Registry.ClassesRoot.OpenSubKey("Outlook.Application\\CurVer"))
			{
				if (keyCurVer != null)
				{
					var curVerValue = keyCurVer.GetValue(string.Empty) as string;
					using (var keyClsId = Registry.ClassesRoot.OpenSubKey(curVerValue + "\\CLSID"))
					{
						if (keyClsId != null)
						{
							var clsIdValue = keyClsId.GetValue(string.Empty) as string;
							using (var keyLocalServer32 = Registry.LocalMachine.OpenSubKey(string.Format(@"SOFTWARE\Classes\CLSID\{0}\LocalServer32", clsIdValue)))
							{
								if (keyLocalServer32 != null)
								{
									result = keyLocalServer32.GetValue(string.Empty) as string;
									Logging.WriteLine("Outlook executable: " + result);
								}
								else
									Logging.WriteRegistryKeyNotFound("HKEY_LOCAL_MACHINE", string.Format(@"SOFTWARE\Classes\CLSID\{0}\LocalServer32", clsIdValue));
							}
						}
						else
							Logging.WriteRegistryKeyNotFound("HKEY_CLASSES_ROOT", curVerValue + "\\CLSID");
					}
				}
				else
					Logging.WriteRegistryKeyNotFound("HKEY_CLASSES_ROOT", "Outlook.Application\\CurVer");
			}

			return result;
		}

		public static int GetOutlookVersion()
		{
			var executable = GetOutlookExecutable();
			if (File.Exists(executable))
			{
				var versionInfo = FileVersionInfo.GetVersionInfo(executable);
				return versionInfo.ProductMajorPart;
			}

			Logging.WriteLine(string.Format("Outlook executable ({0}) not found.", executable));
			// 0 means "not found" and drives IsOutlookInstalled to a false computed value.
			return 0;
		}

		public static int GetOutlookBitness()
		{
			var executable = GetOutlookExecutable();
			if (File.Exists(executable))
			{
				var buffer = new Byte[4];
				using (var fs = File.OpenRead(executable))
				{
					// Offset 0x3C holds the little-endian file offset of the PE signature. Adding
					// 0x18 skips the 4-byte signature and the 20-byte COFF header to reach the
					// optional-header magic. Example: bytes 80 00 00 00 give 0x80 + 0x18 = 0x98.
					fs.Seek(0x3C, SeekOrigin.Begin);
					if (fs.Read(buffer, 0, 4) == 4)
					{
						int peHeader = (((((buffer[3]*0x100) + buffer[2])*0x100) + buffer[1])*0x100) + buffer[0] + 0x18;

						fs.Seek(peHeader, SeekOrigin.Begin);

						if (fs.Read(buffer, 0, 2) == 2)
						{
							// The magic is read little-endian: 0x20B (PE32+) means 64-bit and
							// 0x10B (PE32) means 32-bit.
							if (buffer[0] == 0x0b && buffer[1] == 0x02)
							{
								Logging.WriteLine("Outlook executable: 64 bit.");
								return 64;
							}
							else if (buffer[0] == 0x0b && buffer[1] == 0x01)
							{
								Logging.WriteLine("Outlook executable: 32 bit.");
								return 32;
							}
						}
					}
				}
			}

			// Also returned for a missing file, a short read or any other magic value.
			return 0;
		}

		public static Version GetWindowsVersion()
		{
			return Environment.OSVersion.Version;
		}

		public static string GetServicePack()
		{
			// GetVersionEx needs the structure size set before the call, so the size is filled in
			// here.
			var osVersion = new OSVERSIONINFO
			              	{
			              		OSVersionInfoSize = Marshal.SizeOf(typeof (OSVERSIONINFO))
			              	};
			GetVersionEx(ref osVersion);

			return osVersion.CSDVersion;
		}

		public static string GetWindowsVersionName()
		{
			return (OSInfo.GetOSName()+ OSInfo.GetOSProductType() + " " + OSInfo.GetOSServicePack().Trim()).Trim();
		}

		public static String GetOutlookVersionName()
		{
			string result = "Outlook ";
			// Major versions map to release names, so 14 gives "Outlook 2010". Any other value,
			// including 0 when Outlook is not found, leaves "Outlook " unchanged.
			switch (GetOutlookVersion())
			{
				case 15:
					result += "2013";
					break;
				case 14:
					result += "2010";
					break;
				case 12:
					result += "2007";
					break;
				case 11:
					result += "2003";
					break;
				case 10:
					result += "2002";
					break;
				case 9:
					result += "2000";
					break;
				case 8:
					result += "97/98";
					break;
			}
			
			Logging.WriteLine("Outlook Version: " + result);

			return result;
		}

		public static bool IsAbleCreateRPCHTTPS()
		{
			// Short-circuits, so the Outlook questions are only asked when the Windows check
			// passes.
			return IsWindowsVersionXPGreater()
			       && IsOutlookVersionGreaterThan2003();
		}

		public static bool IsMailClientsClosed()
		{
			// Only OUTLOOK processes in the current session count, so an instance in another
			// user's session does not block the check.
			var session = Process.GetCurrentProcess().SessionId;
			return Answer.Ask("Mail Clients Closed?", "Yes", "No",
			                  !Array.Exists(Process.GetProcessesByName("OUTLOOK"), p => p.SessionId == session), false);
		}

		public static bool IsDirectRPCEnabled()
		{
			return Answer.Ask("Direct RPC-enabled?", "Yes", "No", 
							IsWindowsVersionXPGreater() || IsOutlookVersionGreaterThan2007(), false);
		}
		
		public static bool IsEXCHcapableOLKinstalled()
		{
			return IsOutlookInstalled();
		}

		public static bool IsOutlookInstalled()
		{
			return Answer.Ask("Outlook installed?", "Yes", "No", GetOutlookVersion()>0);
		}

		public static bool IsOutlookVersionGreaterThan2003()
		{
			// Outlook 2003 is major version 11, so this means "2003 or later", and likewise 12 for
			// 2007. Each level re-asks the checks below it, in order.
			return IsOutlookInstalled() && Answer.Ask("Outlook version?", ">= 2003", "< 2003", GetOutlookVersion() >= 11);
		}

		public static bool IsOutlookVersionGreaterThan2007()
		{
			return IsOutlookVersionGreaterThan2003() && Answer.Ask("Outlook version?", ">= 2007", "< 2007", GetOutlookVersion() >= 12);
		}

		public static bool IsOutlookHotfixInstalled()
		{
			return Answer.Ask("Outlook hotfix installed?", "Yes", "No", 
			                         Registry.LocalMachine.OpenSubKey(Resources.IDS_OUTLOOKHOTFIXREG) != null);
		}

		public static bool IsProfileExists(string profilename)
		{
			try
			{
				// A registry failure, such as missing write access to HKLM, is logged and
				// swallowed so that the profile check still runs.
				SetOutlookDefaultMailClient();
			}
			catch (Exception e)
			{
				Logging.WriteException(e);
			}

			return Answer.Ask("Profile exists?", "Yes", "No", Mapi.MapiProfileExists(profilename),false);
		}

		public static bool IsCredentialValid(string server, NetworkCredential credential, TimeSpan timeout)
		{
			var result = false;
			try
			{
				// Autodiscover is tried first and any exception counts as a failure. OWA is then
				// tried as a fallback, and it is the only step that uses the timeout.
				result = Autodiscover.Authenticate(server, credential.UserName, credential.Password);
			}
			catch
			{
				result = false;
			}
			
			if (!result)
				result = OwaAuth.IsCredentialValid(server, credential, timeout);

			return Answer.Ask("Credentials check succeed?", "Yes", "No", result);
		}

		public static bool IsWindowsVersionXPGreater()
		{
			// Version 5.1 is Windows XP: 6.1 passes, while 5.0 fails.
			return Answer.Ask("Windows XP or above?", "Yes", "No", GetWindowsVersion() >= new Version(5, 1));
		}

		public static bool IsSupportSaveCredential()
		{
			// The name check relies on the string built by GetWindowsVersionName, compared in
			// upper case.
			return IsWindowsVersionXPGreater() && !GetWindowsVersionName().ToUpper().StartsWith("WINDOWS XP HOME");
		}

		/// <summary>
		/// First reads whether Outlook is already the registered mail client and the mailto
		/// handler. Only when that is not confirmed does it rewrite both values. Exceptions from
		/// opening the keys for writing reach the caller.
		/// </summary>
		private static void SetOutlookDefaultMailClient()
		{
			var executable = GetOutlookExecutable();
			var isDefault = false;

			using (var lmMailSubkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail"))
			{
				if (lmMailSubkey != null)
				{
					var mailClientName = lmMailSubkey.GetValue(string.Empty) as string;
					Logging.WriteLine("Mail client name: " + mailClientName);
					if (string.CompareOrdinal("Microsoft Outlook", mailClientName) == 0)
					{
						using (
							var classesCommandSubkey = Registry.ClassesRoot.OpenSubKey(@"mailto\shell\open\command"))
						{
							if (classesCommandSubkey != null)
							{
								var path = classesCommandSubkey.GetValue(string.Empty) as string;
								Logging.WriteLine("Default mail client: " + path);

								if (!string.IsNullOrEmpty(path))
								{
									// Takes the first token of the command, skipping a leading
									// quote. Example: "\"C:\OL\OUTLOOK.EXE\" /m \"%1\"" gives
									// startIndex 1 and ends at the first space, which leaves
									// C:\OL\OUTLOOK.EXE once the trailing quote is trimmed.
									path = path.TrimStart();
									var startIndex = path.StartsWith("\"") ? 1 : 0;
									var endIndex = path.IndexOf(" ", startIndex, StringComparison.Ordinal);
									if (endIndex == -1)
										endIndex = path.Length;
									path = path.Substring(startIndex, endIndex - startIndex).Trim(new[] { '"' });
									// The ordinal comparison is case-sensitive, so a path that
									// differs only in letter case counts as not the default.
									isDefault = String.Compare(executable, path, StringComparison.Ordinal) == 0;
								}
								
							}
							else
								Logging.WriteRegistryKeyNotFound("HKEY_CLASSES_ROOT",  @"mailto\shell\open\command");
						}	
					}					
				}
				else
					Logging.WriteRegistryKeyNotFound("HKEY_LOCAL_MACHINE", @"SOFTWARE\Clients\Mail");	
			}

			if (!isDefault)
			{
				using (var lmMailSubkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail", true))
				{
					if (lmMailSubkey == null)
						Logging.WriteRegistryKeyNotFound("HKEY_LOCAL_MACHINE",  @"SOFTWARE\Clients\Mail");

					using (var classesCommandSubkey = Registry.ClassesRoot.OpenSubKey(@"mailto\shell\open\command", true))
					{
						if (classesCommandSubkey == null)
							Logging.WriteRegistryKeyNotFound("HKEY_CLASSES_ROOT",  @"mailto\shell\open\command");

						// Both values are written together, and only when both keys opened, so
						// that the handler command and the client name stay consistent.
						if (lmMailSubkey != null && classesCommandSubkey != null)
						{
							classesCommandSubkey.SetValue(string.Empty,
								                          string.Format("\"{0}\" -c IPM.Note /m \"%1\"", executable));
							lmMailSubkey.SetValue(string.Empty, "Microsoft Outlook");
						}
					}
				}
			}
		}
	}
}
