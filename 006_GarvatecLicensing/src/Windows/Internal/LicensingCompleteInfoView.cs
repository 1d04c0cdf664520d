using System.Windows.Forms;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// An extra information panel to appear to the left of the licensing complete view.
    /// </summary>
    internal partial class LicensingCompleteInfoView : UserControl
    {
        /// <summary>
        /// Instantiate a new instance of the control
        /// </summary>
        public LicensingCompleteInfoView()
        {
            // This view shows only its designer background image and needs no initialization from
            // the license.
            InitializeComponent();
        }
    }
}
