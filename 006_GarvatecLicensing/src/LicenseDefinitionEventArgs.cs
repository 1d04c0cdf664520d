using System;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events that pass a license definition.
    /// </summary>
    public delegate void LicenseDefinitionEventHandler(object sender, LicenseDefinitionEventArgs e);

    /// <summary>
    /// LicenseDefinitionEventArgs
    /// </summary>
    /// <remarks>Pre-Release</remarks>
    public class LicenseDefinitionEventArgs : EventArgs
    {
        /// <summary>
        /// The definition is stored as given; null is not rejected.
        /// </summary>
        public LicenseDefinitionEventArgs(LicenseDefinition definition)
        {
            Definition = definition;
        }

        /// <summary>
        /// The DisplayFeatureKey that is currently being provided by this event.
        /// </summary>
        public LicenseDefinition Definition { get; private set; }
    }
}
