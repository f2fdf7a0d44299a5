using System;
using System.Runtime.InteropServices;

namespace OPH3.Helper
{
	/// <summary>
	/// The parts of the operating system's name that OphEnvironment.GetWindowsVersionName joins.
	/// The native calls are made on Windows NT only.
	/// </summary>
	public static class OSInfo
	{
		private const int VER_SUITE_PERSONAL = 0x0200;
		private const byte VER_NT_WORKSTATION = 1;

		[DllImport("kernel32.dll")]
		private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct OSVERSIONINFOEX
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
			public short wServicePackMajor;
			public short wServicePackMinor;
			public short wSuiteMask;
			public byte wProductType;
			public byte wReserved;
		}

		/// <summary>
		/// "Windows XP" for 5.1, "Windows 7" for 6.1; another system gives its own version string.
		/// </summary>
		public static string GetOSName()
		{
			return GetOSName(Environment.OSVersion);
		}

		internal static string GetOSName(OperatingSystem os)
		{
			if (os.Platform != PlatformID.Win32NT)
				return os.VersionString;

			Version v = os.Version;
			switch (v.Major * 10 + v.Minor)
			{
				case 50: return "Windows 2000";
				case 51: return "Windows XP";
				case 52: return "Windows Server 2003";
				case 60: return "Windows Vista";
				case 61: return "Windows 7";
				case 62: return "Windows 8";
				case 63: return "Windows 8.1";
				case 100: return "Windows 10";
				default: return "Windows NT " + v.Major + "." + v.Minor;
			}
		}

		/// <summary>
		/// The edition, with a leading space: from GetProductInfo on Vista and later, from the suite
		/// and product type before; empty off Windows NT.
		/// </summary>
		public static string GetOSProductType()
		{
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform != PlatformID.Win32NT)
				return string.Empty;
			if (os.Version.Major >= 6)
				return VistaSystemInfo.GetProductTypeName();

			OSVERSIONINFOEX info = new OSVERSIONINFOEX();
			info.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
			if (!GetVersionEx(ref info))
				return string.Empty;
			return GetNT5ProductType(os.Version, info.wSuiteMask, info.wProductType);
		}

		internal static string GetNT5ProductType(Version version, int suiteMask, byte productType)
		{
			if (productType != VER_NT_WORKSTATION)
				return " Server";
			if (version.Minor >= 1 && (suiteMask & VER_SUITE_PERSONAL) != 0)
				return " Home Edition";
			return " Professional";
		}

		public static string GetOSServicePack()
		{
			return Environment.OSVersion.ServicePack ?? string.Empty;
		}
	}
}
