using System;
using System.Windows.Forms;
using Garvatec.Windows.UI;


namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// A user control that shows the trial information for customers who are currently running unlicensed 
    /// </summary>
    internal partial class MarketingInfoView : UserControl
    {
        private string[] m_MarketingMessages;
        private const string ThankYouText = "Thank you for trying {0}.";
        private const string DefaultMessage = "Visit vendorsite.example for exceptional customer support including Live Chat to get your questions answered during your {0} evaluation.";

        /// <summary>
        /// Constructor
        /// </summary>
        public MarketingInfoView()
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

            // With no messages set this stays empty, so the header becomes the thank-you line and
            // the body falls back to DefaultMessage.
            string message = string.Empty;
            //initialize a marketing message string.
            if ((m_MarketingMessages != null) && (m_MarketingMessages.Length > 0))
            {
                System.Random random = new System.Random();
                // The upper bound of Next is exclusive, so index runs from 0 to Length - 1.
                int index = random.Next(0,m_MarketingMessages.Length);
                if (index < m_MarketingMessages.Length)
                {
                    message = m_MarketingMessages[index];
                }
            }

            //split the string into the main message and the optional attention header.
            string attentionHeader;
            string bodyContents;

            // The first "##" wins: "Try it now##Full text" gives the header "Try it now" and the
            // body "Full text". A message starting with the separator gets an empty header.
            int separatorIndex = message.IndexOf("##");
            //allow for space-space in place of ## (since '#' is also the hash tag for twitter)
            if (separatorIndex < 0)
            {
                // Without "##", any double space splits the message, so body text must not contain
                // one.
                separatorIndex = message.IndexOf("  ");
            }

            if (separatorIndex < 0) //no separator
            {
                attentionHeader = string.Format(ThankYouText, LicensingContext.ApplicationCaption);
                bodyContents = message;
            }
            else
            {
                attentionHeader = message.Substring(0, separatorIndex);
                // Both separators are two characters long, so +2 skips either one. A separator at
                // the very end leaves an empty body, which the default below replaces.
                bodyContents = message.Substring(separatorIndex + 2);
            }

            //ensure we always have the standard body contents in place.
            if (string.IsNullOrEmpty(bodyContents))
            {
                bodyContents = string.Format(DefaultMessage, LicensingContext.ProductName);
            }

            lblAttentionHeader.Text = attentionHeader;
            lblMarketingMessage.Text = bodyContents;
        }

        /// <summary>
        /// Sets the marketing messages to display on the UI.
        /// </summary>
        /// <param name="messages">An array of marketing messages to choose from.</param>
        internal void SetMarketingMessages(string[] messages)
        {
            if (messages != null)
            {
                // A null argument is ignored and the previous list is kept. The array is held by
                // reference, not copied.
                m_MarketingMessages = messages;
            }
        }

        private void btnSupportLink_Click(object sender, EventArgs e)
        {
            LicensingContext.DisplaySupportPage();
        }

        private void btnRegisterNow_Click(object sender, EventArgs e)
        {
        }

    }
}
