using System;
using System.ComponentModel;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events such as LicenseChange that pass a feature license.
    /// </summary>
    public delegate void LicenseEventHandler(object sender, LicensingEventArgs e);

    /// <summary>
    /// LicensingEventArgs
    /// </summary>
    /// <remarks>Pre-Release</remarks>
    public class LicensingEventArgs : EventArgs
    {
        /// <summary>
        /// The license may be null; handlers such as UserEvent_LicenseChange take it as it is.
        /// </summary>
        public LicensingEventArgs(ApplicationFeatureLicense license)
        {
            License = license;
        }

        /// <summary>
        /// The license that is currently being provided by this event.
        /// </summary>
        public ApplicationFeatureLicense License { get; private set; }
    }
}
