using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// An extra information panel to appear to the left of the manual activation view.
    /// </summary>
    internal partial class ManualActivationInfoView : UserControl
    {
        /// <summary>
        /// This text is the same for every license, so the status label never depends on the
        /// license passed in.
        /// </summary>
        private const string GetSupport = "You can manually activate a license and get answers to questions about licensing at www.vendor.example.";

        /// <summary>
        /// Instantiate a new instance of the control.
        /// </summary>
        public ManualActivationInfoView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Initialize the view with the appropriate information about licensing and activation.
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            // currentLicense is not read, and a null value is accepted.
            lblStatusMessage.Text = GetSupport;
        }
    }
}
