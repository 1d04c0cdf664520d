using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// UI for the prompt to enter a license key
    /// </summary>
    internal partial class EnterKeyInfoView : UserControl
    {
        private const string GetSupport = "You can find your key and get answers to questions about licensing at www.vendorsite.example.";

        /// <summary>
        /// Create a new instance of the control
        /// </summary>
        public EnterKeyInfoView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);

        }

        /// <summary>
        /// Initialize the control for display
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            // The text is the same for every license. currentLicense is not read, so null is
            // accepted here.
            lblStatusMessage.Text = GetSupport;
        }
    }
}
