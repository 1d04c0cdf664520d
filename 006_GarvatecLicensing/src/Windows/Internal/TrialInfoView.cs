using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;


namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A user control that shows the trial information for customers who are currently running unlicensed 
    /// </summary>
    internal partial class TrialInfoView : UserControl
    {

        public const string RegisterNowStatus = "Register and you will receive exceptional customer support that ensures all your questions get answered during your {0} evaluation.";
        public const string SupportLinkStatus = "Visit vendorsite.example for exceptional customer support including Live Chat to get your questions answered during your {0} evaluation.";
        public const string RegisterNowHint = "Register now for priority customer support.";
        public const string SupportLinkHint = "For customer support email support@vendorsite.example";

        /// <summary>
        /// Constructor
        /// </summary>
        public TrialInfoView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// (Re)apply licensing information to the form.
        /// </summary>
        /// <param name="currentLicense">The current license or null if there is none</param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            //manage the main presentation based on whether we have a license key
            if ((currentLicense == null) || (string.IsNullOrEmpty(currentLicense.Key))) //no license = evaluation state
            {
                // An empty key counts the same as no license: this is the evaluation state, which
                // offers registration.
                lblStatusMessage.Text = string.Format(RegisterNowStatus,LicensingContext.ProductName);
                lblRegisterNow.Text = RegisterNowHint;
                // Both buttons sit at the same location, so exactly one may be visible. Each
                // branch must keep them exclusive.
                btnRegisterNow.Visible = true;
                btnSupportLink.Visible = false;
            }
            else //user registered but not activated
            {
                lblStatusMessage.Text = string.Format(SupportLinkStatus, LicensingContext.ProductName);
                // The hint label is shared. It reads RegisterNowHint during evaluation and
                // SupportLinkHint once a key exists.
                lblRegisterNow.Text = SupportLinkHint;
                btnRegisterNow.Visible = false;
                btnSupportLink.Visible = true;
            }
        }

        private void btnRegisterNow_Click(object sender, EventArgs e)
        {
            LicensingContext.DisplayRegisterNow();
        }

        private void btnSupportLink_Click(object sender, EventArgs e)
        {
            LicensingContext.DisplaySupportPage();
        }

    }
}
