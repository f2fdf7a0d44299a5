// Stand-in for Microsoft Outlook, for running the wizard where Outlook cannot be installed. It is not
// Outlook: it registers itself where the wizard looks for Outlook, prints a profile of the MAPI
// profile store in the registry, and otherwise stays open as a running mail client would.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace OutlookStandIn
{
	static class Program
	{
		const string ApplicationClsid = "{0006F03A-0000-0000-C000-000000000046}";
		const string ProfilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";

		/// <summary>
		/// /regserver registers this executable as Outlook; /profile NAME prints that profile; with no
		/// switch it runs until its standard input ends. Each start is written to OUTLOOK.exe.log.txt,
		/// each argument in brackets.
		/// </summary>
		static int Main(string[] args)
		{
			string path = Assembly.GetExecutingAssembly().Location;
			File.AppendAllText(path + ".log.txt", DateTime.Now + " started with: [" + string.Join("] [", args) + "]" + Environment.NewLine);

			if (args.Length == 1 && string.Equals(args[0], "/regserver", StringComparison.OrdinalIgnoreCase))
			{
				Register(path);
				return 0;
			}
			if (args.Length == 2 && string.Equals(args[0], "/profile", StringComparison.OrdinalIgnoreCase))
				return PrintProfile(args[1]);

			Console.In.ReadToEnd();
			return 0;
		}

		static void Register(string path)
		{
			int major = FileVersionInfo.GetVersionInfo(path).ProductMajorPart;
			string progId = "Outlook.Application." + major;
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"Outlook.Application\CurVer"))
				key.SetValue(string.Empty, progId);
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\CLSID"))
				key.SetValue(string.Empty, ApplicationClsid);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Classes\CLSID\" + ApplicationClsid + @"\LocalServer32"))
				key.SetValue(string.Empty, path);
			Console.WriteLine("Registered {0} as {1}.", path, progId);
		}

		static int PrintProfile(string name)
		{
			using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(ProfilesKey))
			using (RegistryKey profile = profiles == null ? null : profiles.OpenSubKey(name))
			{
				if (profile == null)
				{
					Console.WriteLine("There is no profile named \"{0}\".", name);
					return 1;
				}
				bool isDefault = name == profiles.GetValue("DefaultProfile") as string;
				Console.WriteLine("Profile \"{0}\"{1}", name, isDefault ? " (default profile)" : string.Empty);
				foreach (string valueName in profile.GetValueNames())
					Console.WriteLine("  {0} = {1}", valueName, profile.GetValue(valueName));
				return 0;
			}
		}
	}
}
