/*
 * Works out which Windows edition is installed and turns it into a display name.
 * GetProductTypeName calls the public GetProductType, which asks the Kernel32 GetProductInfo
 * function for the edition as of OS version 6.0 with service pack 0.0. It then maps the resulting
 * ProductType to text in a switch. Every name starts with a space, and an edition that has no case
 * yields an empty string.
 */
namespace OPH3.Helper
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// VistaSystemInfo contains some vista version detecting stuff.
    /// </summary>
    class VistaSystemInfo
    {
        /// <summary>
        /// The out value from GetProductInfo is written straight into a ProductType. Any value it
        /// returns that has no case in GetProductTypeName comes back as an empty name.
        /// </summary>
        [DllImport("Kernel32.dll")]
        internal static extern
            bool GetProductInfo(
            int osMajorVersion, int osMinorVersion,
            int spMajorVersion, int spMinorVersion,
            out ProductType edition);

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        /// <returns>Product Type.</returns>
        public static ProductType GetProductType()
        {
            // Normally connection is realized in current vista client.
            // In current vista client, system summary -> OS name displays "Microsoft Windows Vista ...... edition";
            return GetProductType(6, 0, 0, 0);
        }

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        /// <param name="osMajorVersion">The os major version.</param>
        /// <param name="osMinorVersion">The os minor version.</param>
        /// <param name="spMajorVersion">The sp major version.</param>
        /// <param name="spMinorVersion">The sp minor version.</param>
        /// <returns>Product Type.</returns>
        private static ProductType GetProductType(
            int osMajorVersion, int osMinorVersion,
            int spMajorVersion, int spMinorVersion)
        {
            // Undefined stays the result whenever the native call is skipped. GetProductTypeName
            // turns it into " Unknown".
            ProductType productType = ProductType.Undefined;

            // GetProductInfo exists in Kernel32 only from Windows Vista on, which is major version
            // 6. This check keeps the P/Invoke from being attempted on older systems, where the
            // entry point is missing. For example, on major version 5 the method returns Undefined
            // without touching the native code.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // The version numbers the caller passed go through unchanged; the public overload
                // always supplies 6, 0, 0, 0. The boolean result is not looked at, so productType
                // is returned as the call leaves it.
                GetProductInfo(
                    osMajorVersion, osMinorVersion,
                    spMajorVersion, spMinorVersion,
                    out productType);
            }

            return productType;
        }

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        /// <returns>Product Type.</returns>
        public static string GetProductTypeName()
        {
            // The OS is queried again on every call, because nothing is cached. On a system older
            // than version 6 this switch always lands on the Undefined case.
            switch (GetProductType())
            {
                // An edition reported as unlicensed gets a name of its own, separate from the
                // Undefined " Unknown".
                case ProductType.Unlicensed:
                    return " Unknown non-activated version";
                case ProductType.Business:
                    return " Business Edition";
                case ProductType.BusinessN:
                    return " Business N Edition";
                case ProductType.ClusterServer:
                    return " Cluster Server Edition";
                case ProductType.DatacenterServer:
                    return " Server Datacenter Edition (full installation)";
                case ProductType.DatacenterServerCore:
                    return " Server Datacenter Edition (core installation)";
                case ProductType.Enterprise:
                    return " Enterprise Edition";
                case ProductType.EnterpriseServer:
                    return " Server Enterprise Edition (full installation)";
                case ProductType.EnterpriseServerCore:
                    return " Server Enterprise Edition (core installation)";
                case ProductType.EnterpriseServerIa64:
                    return " Server Enterprise Edition for Itanium-based Systems";
                case ProductType.HomeBasic:
                    return " Home Basic Edition";
                case ProductType.HomeBasicN:
                    return " Home Basic N Edition";
                case ProductType.HomePremium:
                    return " Home Premium Edition";
                case ProductType.HomeServer:
                    return " Home Server Edition";
                case ProductType.ServerForSmallbusiness:
                    return " Server for Small Business Edition";
                case ProductType.SmallbusinessServer:
                    return " Small Business Server";
                case ProductType.SmallbusinessServerPremium:
                    return " Small Business Server Premium Edition";
                case ProductType.StandardServer:
                    return " Server Standard Edition (full installation)";
                case ProductType.StandardServerCore:
                    return " Server Standard Edition (core installation)";
                case ProductType.Starter:
                    return " Starter Edition";
                case ProductType.StorageEnterpriseServer:
                    return " Storage Server Enterprise Edition";
                case ProductType.StorageExpressServer:
                    return " Storage Server Express Edition";
                case ProductType.StorageStandardServer:
                    return " Storage Server Standard Edition";
                case ProductType.StorageWorkgroupServer:
                    return " Storage Server Workgroup Edition";
                case ProductType.Ultimate:
                    return " Ultimate Edition";
                // This is the value reached when the OS major version is below 6 and no query was
                // made.
                case ProductType.Undefined:
                    return " Unknown";
                case ProductType.WebServer:
                    return " Web Server Edition";
                // An edition with no case here gives String.Empty rather than " Unknown". A caller
                // that appends the result therefore adds nothing for it.
                default:
                    return String.Empty;
            }
        }
    }
}
