using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A view that allows the user to import the license activation or complete a manual activation.
    /// </summary>
    internal partial class ManualImportView : UserControl
    {
        /// <summary>
        /// Initialize stores the license here and no other member reads it.
        /// </summary>
        private ApplicationFeatureLicense m_CurrentLicense;

        /// <summary>
        /// Fires when the manual activation page link is clicked to get the user to that page.
        /// </summary>
        public event EventHandler ManualActivationPage;
        /// <summary>
        /// Fires when the dialog is used to import a license activation file.
        /// </summary>
        public event EventHandler ImportActivation;


        /// <summary>
        /// Instantiate a new control.
        /// </summary>
        public ManualImportView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Initialize the view with the status of the current license.
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            // Only the license is stored. Both labels keep their designer text whatever license is
            // passed, including null.
            m_CurrentLicense = currentLicense;
        }

        private void ActionManualActivationPage()
        {
            // The handler is copied before the null check so that a concurrent unsubscribe cannot
            // leave a null delegate to invoke. Opening the page is left to the subscriber.
            EventHandler handler = ManualActivationPage;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void ActionImportActivation()
        {
            // With no subscriber, clicking the import link does nothing.
            EventHandler handler = ImportActivation;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void lblManualActivationLink_Click(object sender, EventArgs e)
        {
            ActionManualActivationPage();
        }

        private void cmdLinkImportActivation_Click(object sender, EventArgs e)
        {
            ActionImportActivation();
        }
    }
}
