/*
 * Side panel with getting-started help links and, for trial licenses, a purchase offer. The
 * constructor builds the designer layout; Initialize must then be called to apply the license
 * state, read from LicensingContext for the LoupeHub feature. Each link's Click handler opens a
 * topic in the help file named by the help provider.
 */
using System;
using System.Windows.Forms;
using Garvatec.Licensing;
using Garvatec.Licensing.Windows;

namespace Garvatec.Server.Admin.Controls
{
    public partial class GettingStartedTaskPanel : DevExpress.XtraEditors.XtraUserControl
    {
        #region Public Methods

        public GettingStartedTaskPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Do non-designer initialization of this control
        /// </summary>
        public void Initialize()
        {
            DisplayLicense();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Open the help for getting started
        /// </summary>
        private void ActionHelpGarvatec()
        {
            // The topic is looked up inside the file set as the provider's HelpNamespace, which
            // all three help actions share.
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "GettingStarted_Introduction.html");
        }

        /// <summary>
        /// Open the help for the Hub
        /// </summary>
        private void ActionHelpGarvatecHub()
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "Hub_Introduction.html");
        }

        /// <summary>
        /// Open the help for connecting to the hub
        /// </summary>
        private void ActionHelpHubSubscription()
        {
            Help.ShowHelp(this, garvatecHelpProvider.HelpNamespace, HelpNavigator.Topic, "Hub_ConnectionWizard.html");
        }

        /// <summary>
        /// Show the right licensing state in the display
        /// </summary>
        private void DisplayLicense( )
        {
            //only show the trial offer if we are a trial.
            bool isTrial = true;

            // If no LoupeHub license is found, the variable stays null and isTrial keeps its
            // default of true, so the offer is shown.
            ApplicationFeatureLicense loupeLicense;
            LicensingContext.TryGetValue(FeatureType.LoupeHub, out loupeLicense);
            if (loupeLicense != null)
            {
                buyNowPanel.ExpirationDt = loupeLicense.ExpirationDt;
                isTrial = loupeLicense.IsTrial;
            }

            // Resizing runs only when visibility changes, so repeated calls leave the layout
            // alone.
            if (buyNowPanel.Visible != isTrial)
            {
                buyNowPanel.Visible = isTrial;
                if (buyNowPanel.Visible)
                {
                    // Ends the link list just above the offer. With the offer at Top 360 and the
                    // list at Top 0, the height is 360 minus the list's bottom margin.
                    documentationFlowPanel.Height = (buyNowPanel.Top - buyNowPanel.Margin.Top - documentationFlowPanel.Margin.Bottom) - documentationFlowPanel.Top;
                }
                else
                {
                    // With the offer hidden, the list reaches down to the bottom-docked logo, at
                    // Top 510 in the designer layout.
                    documentationFlowPanel.Height = (garvatecLogoPanel.Top - garvatecLogoPanel.Margin.Top - documentationFlowPanel.Margin.Bottom) - documentationFlowPanel.Top;
                }
            }
        }

        private void btnHelpHubSubscription_Click(object sender, EventArgs e)
        {
            ActionHelpHubSubscription();
        }

        private void btnGarvatecHubHelp_Click(object sender, EventArgs e)
        {
            ActionHelpGarvatecHub();
        }

        private void btnGarvatecHelp_Click(object sender, EventArgs e)
        {
            ActionHelpGarvatec();
        }

        #endregion
    }
}
