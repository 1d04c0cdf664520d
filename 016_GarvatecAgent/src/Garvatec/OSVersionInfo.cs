using System;

namespace Garvatec
{
    /// <summary>
    /// Names an operating system for people from the codes a session records about it
    /// (platform, version, service pack, suite mask and product type).
    /// </summary>
    public class OSVersionInfo
    {
        // Product types and suite bits as Windows reports them in its version information.
        private const int ProductTypeWorkstation = 1;
        private const int SuiteEnterprise = 0x0002;
        private const int SuiteEmbedded = 0x0040;
        private const int SuiteDataCenter = 0x0080;
        private const int SuitePersonal = 0x0200;
        private const int SuiteBlade = 0x0400;

        private readonly string m_FamilyName;
        private readonly string m_EditionName;

        /// <summary>
        /// Names the operating system described by the codes given.
        /// </summary>
        /// <param name="platformCode">A <see cref="PlatformID"/> value.</param>
        /// <param name="version">The operating system's version.</param>
        /// <param name="servicePack">The service pack, or null.</param>
        /// <param name="suiteMask">The suite mask Windows reports (0 elsewhere).</param>
        /// <param name="productType">The product type Windows reports (0 elsewhere).</param>
        public OSVersionInfo(int platformCode, Version version, string servicePack, int suiteMask, int productType)
        {
            Version = version ?? new Version(0, 0);
            ServicePack = string.IsNullOrEmpty(servicePack) ? null : servicePack;
            m_FamilyName = GetFamilyName((PlatformID)platformCode, Version, productType);
            m_EditionName = GetEditionName((PlatformID)platformCode, suiteMask, productType);
        }

        /// <summary>The operating system's version.</summary>
        public Version Version { get; private set; }

        /// <summary>The service pack, or null when there is none.</summary>
        public string ServicePack { get; private set; }

        /// <summary>The family of the operating system (e.g. Windows 10).</summary>
        public string FamilyName
        {
            get { return m_FamilyName; }
        }

        /// <summary>The edition within the family (e.g. Professional), or null when unknown.</summary>
        public string EditionName
        {
            get { return m_EditionName; }
        }

        /// <summary>The family and edition together.</summary>
        public string FullName
        {
            get { return string.IsNullOrEmpty(m_EditionName) ? m_FamilyName : m_FamilyName + " " + m_EditionName; }
        }

        /// <summary>The full name followed by the service pack, if any.</summary>
        public string FullNameWithServicePack
        {
            get { return ServicePack == null ? FullName : FullName + " " + ServicePack; }
        }

        private static string GetFamilyName(PlatformID platform, Version version, int productType)
        {
            bool workstation = productType == 0 || productType == ProductTypeWorkstation;
            switch (platform)
            {
                case PlatformID.Win32NT:
                    return GetWindowsNTFamilyName(version, workstation);
                case PlatformID.Win32Windows:
                    return version.Minor >= 90 ? "Windows Me" : (version.Minor >= 10 ? "Windows 98" : "Windows 95");
                case PlatformID.Win32S:
                    return "Windows 3.1";
                case PlatformID.WinCE:
                    return "Windows CE";
                case PlatformID.Unix:
                    return "Unix";
                case PlatformID.MacOSX:
                    return "Mac OS X";
                case PlatformID.Xbox:
                    return "Xbox";
                default:
                    return "Unknown";
            }
        }

        private static string GetWindowsNTFamilyName(Version version, bool workstation)
        {
            int major = version.Major;
            int minor = version.Minor;
            if (major < 5)
            {
                return "Windows NT " + major + "." + minor;
            }

            if (major == 5)
            {
                if (minor == 0)
                {
                    return "Windows 2000";
                }

                return (minor == 1 || workstation) ? "Windows XP" : "Windows Server 2003";
            }

            if (major == 6)
            {
                switch (minor)
                {
                    case 0:
                        return workstation ? "Windows Vista" : "Windows Server 2008";
                    case 1:
                        return workstation ? "Windows 7" : "Windows Server 2008 R2";
                    case 2:
                        return workstation ? "Windows 8" : "Windows Server 2012";
                    default:
                        return workstation ? "Windows 8.1" : "Windows Server 2012 R2";
                }
            }

            // Windows 10 and later share version 10.0 and differ only by build number.
            int build = version.Build;
            if (workstation)
            {
                return build >= 22000 ? "Windows 11" : "Windows 10";
            }

            if (build >= 20348)
            {
                return "Windows Server 2022";
            }

            return build >= 17763 ? "Windows Server 2019" : "Windows Server 2016";
        }

        private static string GetEditionName(PlatformID platform, int suiteMask, int productType)
        {
            if (platform != PlatformID.Win32NT)
            {
                return null;
            }

            if ((suiteMask & SuiteDataCenter) != 0)
            {
                return "Datacenter";
            }

            if ((suiteMask & SuiteEnterprise) != 0)
            {
                return "Enterprise";
            }

            if ((suiteMask & SuiteBlade) != 0)
            {
                return "Web";
            }

            if ((suiteMask & SuiteEmbedded) != 0)
            {
                return "Embedded";
            }

            if ((suiteMask & SuitePersonal) != 0)
            {
                return "Home";
            }

            if (productType == 0)
            {
                return null;
            }

            return productType == ProductTypeWorkstation ? "Professional" : "Standard";
        }
    }
}
