using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A simple screen that shows information about an expired license and available actions.
    /// </summary>
    internal partial class ExpiredKeyView : UserControl
    {
        /// <summary>
        /// Each status message is formatted with two arguments: {0} takes the application caption
        /// and {1} the application name.
        /// </summary>
        private const string NoLicenseFound = "No License for {0} was found.  You can begin a trial of {1} or enter a valid License Key.";
        private const string TrialExpired = "Your trial of {0} has expired.  To keep running the {1}, you'll need a valid License Key.";
        private const string KeyExpired = "Your License to {0} has expired.  To keep running the {1}, you'll need a valid License Key.";
        /// <summary>
        /// {0} takes the number of keyless grace days. With 30 days available the label reads
        /// "Start a 30-day Anonymous Trial Now".
        /// </summary>
        private const string KeylessStartText = "Start a {0}-day Anonymous Trial Now";
        private const string ExtendTrialText = "Extend your Trial - Online at Garvatec Software";
        private const string GetTrialKeyText = "Get a Trial Key - Online at Garvatec Software";

        /// <summary>
        /// Fires when the Buy Now action occurs (click Buy Now or take the appropriate menu action)
        /// </summary>
        public event EventHandler BuyNow;
        /// <summary>
        /// Fires when the Extend Trial action occurs (click Extend Trial or take the appropriate menu action)
        /// </summary>
        public event EventHandler ExtendTrial;
        /// <summary>
        /// Fires when the Enter License Key action occurs (click Enter License Key or take the appropriate menu action)
        /// </summary>
        public event EventHandler EnterKey;
        /// <summary>
        /// Fires when the Start Keyless Trial action occurs (click Start Keyless Trial or take the appropriate menu action)
        /// </summary>
        public event EventHandler StartKeylessTrial;


        /// <summary>
        /// Instantiate the control.
        /// </summary>
        public ExpiredKeyView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The ASF feature code that this license is enforcing.
        /// </summary>
        [Browsable(false), DefaultValue(0)]
        public int FeatureCode { get; set; }


        /// <summary>
        /// Initialize the view with the appropriate status information.
        /// </summary>
        /// <param name="currentLicense"></param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            int graceDaysAvailable;
            String statusMessage = String.Empty;

            // The start-trial link and the get-trial-key label are reset on every call, so a view
            // that is initialized again does not keep the state from an earlier license.
            cmdLinkStartTrial.Visible = false;
            cmdLinkGetTrialKey.Label = ExtendTrialText;

            if(currentLicense == null)
            {
                statusMessage = NoLicenseFound;
                cmdLinkGetTrialKey.Visible = true;

                //see if we are allowed to start a keyless trial
                graceDaysAvailable = LicensingContext.QueryKeylessGraceDaysAvailable(FeatureCode);
                // A positive count offers a keyless trial of that many days. Zero changes the
                // wording from "extend" to "get" a trial key. Any other value keeps the extend
                // wording and shows no keyless trial link.
                if(graceDaysAvailable > 0)
                {
                    cmdLinkStartTrial.Label = String.Format(KeylessStartText, graceDaysAvailable);
                    cmdLinkStartTrial.Visible = true;
                }
                else if (graceDaysAvailable==0)
                {
                    cmdLinkGetTrialKey.Label = GetTrialKeyText;
                }
            }
            else if (currentLicense.IsTrial)
            {
                statusMessage = TrialExpired;
                cmdLinkGetTrialKey.Visible = true;
                // This branch never offers a keyless trial, even though the link was already
                // hidden above.
                cmdLinkStartTrial.Visible = false;
            }
            else
            {
                statusMessage = KeyExpired;
                // An expired full license gets no trial-key link. Only a keyless trial can be
                // offered in this branch.
                cmdLinkGetTrialKey.Visible = false;

                //see if we are allowed to start a keyless trial
                graceDaysAvailable = LicensingContext.QueryKeylessGraceDaysAvailable(FeatureCode);
                if (graceDaysAvailable > 0)
                {
                    cmdLinkStartTrial.Label = String.Format(KeylessStartText, graceDaysAvailable);
                    cmdLinkStartTrial.Visible = true;
                }
            }

            // The message is formatted only after a branch has picked the template, so every
            // template must accept exactly these two arguments.
            lblStatusMessage.Text = String.Format(statusMessage,
                                                  LicensingContext.ApplicationCaption,
                                                  LicensingContext.ApplicationName);

            // This runs after the branches above so that it can hide a trial-key link they made
            // visible. A null license counts as having no key.
            if (currentLicense == null || String.IsNullOrEmpty(currentLicense.Key))
            {
                //if this feature has a bad trial lock-in, don't offer to extend or get the trial again since we can't put the key in
                if (FeatureCode == (int)AsfFeature.Trial && LicensingContext.TrialKeyLockedIn == "BAD")
                {
                    cmdLinkGetTrialKey.Visible = false;
                }
            }
        }

        private void ActionBuyNow()
        {
            // The handler is copied to a local first so that a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler handler = BuyNow;
            if (handler != null)
                handler(this, new EventArgs());
        }
        
        private void ActionGetTrialKey()
        {
            // This raises ExtendTrial, whether the link reads "Extend" or "Get a Trial Key".
            EventHandler handler = ExtendTrial;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void ActionEnterKey()
        {
            EventHandler handler = EnterKey;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void ActionStartKeylessTrial()
        {
            EventHandler handler = StartKeylessTrial;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void cmdLinkBuyNow_Click(object sender, EventArgs e)
        {
            ActionBuyNow();
        }

        private void cmdLinkGetTrialKey_Click(object sender, EventArgs e)
        {
            ActionGetTrialKey();
        }

        private void cmdLinkEnterKey_Click(object sender, EventArgs e)
        {
            ActionEnterKey();
        }

        private void cmdLinkStartTrial_Click(object sender, EventArgs e)
        {
            ActionStartKeylessTrial();
        }
    }
}
