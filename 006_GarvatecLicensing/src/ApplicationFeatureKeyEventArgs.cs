using System;

namespace Garvatec.Licensing
{
    /// <summary>
    /// Used for events that pass an application feature key.
    /// </summary>
    public delegate void ApplicationFeatureKeyEventHandler(object sender, ApplicationFeatureKeyEventArgs e);

    /// <summary>
    /// ApplicationFeatureKeyEventArgs
    /// </summary>
    /// <remarks>Pre-Release</remarks>
    public class ApplicationFeatureKeyEventArgs : EventArgs
    {
        /// <summary>
        /// The key may be null; it is stored as given, without checks.
        /// </summary>
        public ApplicationFeatureKeyEventArgs(ApplicationFeatureKey key)
            : base()
        {
            AppFeatureLicense = key;
        }

        /// <summary>
        /// The license that is currently being provided by this event.
        /// </summary>
        public ApplicationFeatureKey AppFeatureLicense { get; private set; }
    }
}
