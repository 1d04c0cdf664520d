/*
 * Explains why activation is needed: Initialize picks one of two message templates, the trial one
 * when the license is missing or a trial, fills in the product and application names from
 * LicensingContext, and shows the result in the status label.
 */
using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// This control is used to explain elegantly to the user why activation is required
    /// </summary>
    internal partial class ExpiredInfoView : UserControl
    {
        /// <summary>
        /// {0} receives LicensingContext.ProductName and {1} LicensingContext.ApplicationName when
        /// Initialize formats it.
        /// </summary>
        private const string TrialExpired = "Thank you for evaluating {0}.\r\nTo continue to use {1}, you need a license key.  Click Buy Now to go online and purchase a key to immediately unlock the {1}!";
        /// <summary>
        /// Only {1} appears here, so String.Format uses the application name and ignores the
        /// product name passed as {0}.
        /// </summary>
        private const string KeyExpired = "If you've already extended your key, just try to activate it again to update your expiration date.  Otherwise, click Buy Now to go online and purchase a key extension immediately to unlock the {1}!";

        public ExpiredInfoView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            string message = string.Empty;
            // A null license gets the trial wording, the same as a trial license.
            if ((currentLicense == null) || (currentLicense.IsTrial))
            {
                message = TrialExpired;
            }
            else
            {
                message = KeyExpired;
            }

            //insert the product and feature names in the right places
            message = String.Format(message, LicensingContext.ProductName, LicensingContext.ApplicationName);

            lblStatusMessage.Text = message;
        }
    }
}
