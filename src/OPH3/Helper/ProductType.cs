namespace OPH3.Helper
{
	/// <summary>
	/// The Windows edition that GetProductInfo reports, with the values of the PRODUCT_* constants.
	/// </summary>
	public enum ProductType : uint
	{
		/// <summary>
		/// Undefined is 0, the enum's default value, so an unset field reads as Undefined.
		/// </summary>
		Undefined = 0x00000000,
		Ultimate = 0x00000001,
		HomeBasic = 0x00000002,
		HomePremium = 0x00000003,
		Enterprise = 0x00000004,
		HomeBasicN = 0x00000005,
		Business = 0x00000006,
		StandardServer = 0x00000007,
		DatacenterServer = 0x00000008,
		SmallbusinessServer = 0x00000009,
		EnterpriseServer = 0x0000000A,
		Starter = 0x0000000B,
		DatacenterServerCore = 0x0000000C,
		StandardServerCore = 0x0000000D,
		EnterpriseServerCore = 0x0000000E,
		EnterpriseServerIa64 = 0x0000000F,
		BusinessN = 0x00000010,
		WebServer = 0x00000011,
		ClusterServer = 0x00000012,
		HomeServer = 0x00000013,
		StorageExpressServer = 0x00000014,
		StorageStandardServer = 0x00000015,
		StorageWorkgroupServer = 0x00000016,
		StorageEnterpriseServer = 0x00000017,
		ServerForSmallbusiness = 0x00000018,
		SmallbusinessServerPremium = 0x00000019,
		/// <summary>
		/// The members are the raw PRODUCT_* numbers, so a cast of the native result matches them.
		/// No value may be renumbered.
		/// </summary>
		Unlicensed = 0xABCDABCD
	}
}
