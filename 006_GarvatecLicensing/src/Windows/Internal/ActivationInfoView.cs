using System.Windows.Forms;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// UI for activated license information
    /// </summary>
    internal partial class ActivationInfoView : UserControl
    {
        private const string PurchaseThanks = "We appreciate the support of users like you.\r\nIf there is something we can do to make the product better, please let us know online at www.vendorsite.example.";
        private const string TrialThanks = "We know it takes time to properly evaluate a product.\r\nIf there is something we can do to help you, please let us know online at www.vendorsite.example.";

        /// <summary>
        /// Create a new instance of the control
        /// </summary>
        public ActivationInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the control for display
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            // Trial licenses get the evaluation-help text, and every other license gets the
            // purchase thanks. currentLicense must not be null.
            if (currentLicense.IsTrial)
            {
                lblStatusMessage.Text = TrialThanks;
            }
            else
            {
                lblStatusMessage.Text = PurchaseThanks;
            }
        }
    }
}
