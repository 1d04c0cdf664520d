using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A user-control that offers the UI for the user to better understand their licensing state and
    /// to take action to improve their licensing state.
    /// </summary>
    internal partial class ManualActivationView : UserControl
    {
        private ApplicationFeatureLicense m_CurrentLicense;

        /// <summary>
        /// Construct the control
        /// </summary>
        public ManualActivationView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            // Both links stay hidden until Initialize receives a non-null license, so a view that
            // is never initialized shows only the instructions.
            cmdLinkGenerateRequest.Visible = false;
            cmdLinkImportActivation.Visible = false;
        }

        /// <summary>
        /// The user has requested to save a maunal activation request form
        /// </summary>
        public event System.EventHandler RequestManualActivation;

        /// <summary>
        /// The user has requested to import an activation
        /// </summary>
        public event System.EventHandler ImportActivation;

        /// <summary>
        /// Configure the user-interface with the given (optional) license information.
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            m_CurrentLicense = currentLicense;
            //we can make manual activation available if there is any license information at all, that
            //way we can show the user what request was last generated if there is a need.
            if (currentLicense != null)
            {
                // Links are only ever shown here and never hidden again, so a later call with null
                // leaves them visible.
                cmdLinkGenerateRequest.Visible = true;
                cmdLinkImportActivation.Visible = true;
            }
        }

        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        private void ActionRequestManualActivation()
        {
            // Copying the delegate first means the null check and the call see the same subscriber
            // list, even if the last handler unsubscribes in between.
            System.EventHandler handler = RequestManualActivation;
            if (handler != null)
            {
                // The sender is always this view, and the arguments carry no data.
                handler(this, new System.EventArgs());
            }
        }

        private void ActionImportActivation()
        {
            System.EventHandler handler = ImportActivation;
            if (handler != null)
            {
                handler(this, new System.EventArgs());
            }
        }

        private void cmdLinkGenerateRequest_Click(object sender, System.EventArgs e)
        {
            ActionRequestManualActivation();
        }

        private void cmdLinkImportActivation_Click(object sender, System.EventArgs e)
        {
            ActionImportActivation();
        }
    }
}
