using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A simple screen that shows that the license activation is complete and information about the license.
    /// </summary>
    internal partial class LicensingCompleteView : UserControl
    {
        private const string PermanentActivated = "Your license is now activated.  Thank you for using Garvatec Sofware!  If you need any assistance, you can find us online at www.vendor.example.";
        private const string TrialActivated = "Your evaluation license is now activated.  You can purchase a full license at any time during your evaluation at www.vendor.example.";

        /// <summary>
        /// Instantiate a new instance of the control.
        /// </summary>
        public LicensingCompleteView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }


        /// <summary>
        /// Initialize the view with the current license.
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            // currentLicense must not be null, because IsTrial is read without a check.
            if (currentLicense.IsTrial)
            {
                lblStatusMessage.Text = TrialActivated;
            }
            else
            {
                lblStatusMessage.Text = PermanentActivated;
            }
            // The summary gets the same license object, so the message and the summary always
            // describe one license.
            licenseSummaryView.License = currentLicense;
        }
    }
}
