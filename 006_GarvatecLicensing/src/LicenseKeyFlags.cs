using System;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Flags a license key can hold.
    /// </summary>
    [Flags]
    internal enum LicenseKeyFlags : int
    {
        /// <summary>
        /// The values are separate bits, so a key can combine them. For example, Trial | Expiring
        /// is 0x06.
        /// </summary>
        None = 0,
        Production = 0x01,
        Trial = 0x02,
        Expiring = 0x04,
    }
}
