using System;

namespace Garvatec.Server.Security
{
    /// <summary>
    /// Represents the Garvatec version and license dates best known to the web service.
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// True if it is a Garvatec Trial Edition license.
        /// </summary>
        public bool IsTrial { get; set; }

        /// <summary>
        /// True if it is a Garvatec MultiTenant license.
        /// </summary>
        public bool MultiTenant { get; set; }

        /// <summary>
        /// The date the license expires.
        /// </summary>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// The name of the company for whom this license was issued.
        /// </summary>
        public string Licensee { get; set; }

        /// <summary>
        /// The version of Garvatec as returned by build assembly (may not match the web service)
        /// </summary>
        public string LoupeVersion { get; set; }
    }
}
