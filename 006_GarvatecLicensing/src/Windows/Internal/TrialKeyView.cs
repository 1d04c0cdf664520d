using System;
using System.Drawing;
using System.Windows.Forms;
using Garvatec.Windows.UI;

namespace Garvatec.Licensing.Windows.Internal
{
    /// <summary>
    /// The licensing dialog's page for a running evaluation: how long it has left, a marketing
    /// message and the ways to buy or enter a license key.
    /// </summary>
    internal class TrialKeyView : UserControl
    {
        private const string TrialRemainingText = "Your evaluation of {0} ends on {1:d} ({2:N0} day{3} left).";
        private const string TrialOpenText = "You are evaluating {0}.";

        private readonly Label m_StatusMessage;
        private readonly Label m_MarketingMessage;
        private readonly UICommandLink m_BuyNowLink;
        private readonly UICommandLink m_EnterKeyLink;
        private string[] m_MarketingMessages;

        /// <summary>
        /// Raised when the user chooses to buy a license.
        /// </summary>
        public event EventHandler BuyNow;

        /// <summary>
        /// Raised when the user chooses to enter a license key.
        /// </summary>
        public event EventHandler EnterKey;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public TrialKeyView()
        {
            m_StatusMessage = new Label();
            m_StatusMessage.Location = new Point(3, 11);
            m_StatusMessage.Size = new Size(329, 39);
            m_StatusMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_MarketingMessage = new Label();
            m_MarketingMessage.Location = new Point(3, 55);
            m_MarketingMessage.Size = new Size(329, 90);
            m_MarketingMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_BuyNowLink = new UICommandLink();
            m_BuyNowLink.Label = "Buy a License Now - Online";
            m_BuyNowLink.Location = new Point(10, 150);
            m_BuyNowLink.Size = new Size(296, 52);
            m_BuyNowLink.Click += BuyNowLink_Click;

            m_EnterKeyLink = new UICommandLink();
            m_EnterKeyLink.Label = "Enter a License Key";
            m_EnterKeyLink.Location = new Point(10, 205);
            m_EnterKeyLink.Size = new Size(296, 52);
            m_EnterKeyLink.Click += EnterKeyLink_Click;

            Controls.Add(m_StatusMessage);
            Controls.Add(m_MarketingMessage);
            Controls.Add(m_BuyNowLink);
            Controls.Add(m_EnterKeyLink);
            Size = new Size(335, 292);

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Sets the messages one of which is shown; null keeps the current ones.
        /// </summary>
        public void SetMarketingMessages(string[] messages)
        {
            if (messages != null)
                m_MarketingMessages = messages;
        }

        /// <summary>
        /// Shows the evaluation's state and picks a marketing message.
        /// </summary>
        /// <param name="currentLicense">The evaluation license, or null.</param>
        public void Initialize(ApplicationFeatureLicense currentLicense)
        {
            if (currentLicense != null && currentLicense.ExpirationDt.HasValue)
            {
                DateTimeOffset expiration = currentLicense.ExpirationDt.Value;
                // Part of a day left counts as a day, so the last day shows as one day left.
                int daysLeft = Math.Max(0, (int)Math.Ceiling((expiration - DateTimeOffset.Now).TotalDays));
                m_StatusMessage.Text = string.Format(TrialRemainingText, LicensingContext.ApplicationCaption, expiration.LocalDateTime, daysLeft,
                                                     daysLeft == 1 ? string.Empty : "s");
            }
            else
            {
                m_StatusMessage.Text = string.Format(TrialOpenText, LicensingContext.ApplicationCaption);
            }

            string message = string.Empty;
            if (m_MarketingMessages != null && m_MarketingMessages.Length > 0)
            {
                message = m_MarketingMessages[new Random().Next(m_MarketingMessages.Length)] ?? string.Empty;
            }

            // A message may carry a heading before "##"; it goes on its own line here.
            m_MarketingMessage.Text = message.Replace("##", Environment.NewLine);
        }

        private void BuyNowLink_Click(object sender, EventArgs e)
        {
            EventHandler handler = BuyNow;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void EnterKeyLink_Click(object sender, EventArgs e)
        {
            EventHandler handler = EnterKey;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
