/*
 * Shows a repository subscription in two labels: one for the server or service account, one for
 * the details. Setting Subscription redraws both through DisplaySubscription, which the
 * constructor also calls, so a new control starts out reading as not connected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Core.Windows.UI
{
    /// <summary>
    /// Shows the server a repository subscription connects to, and whether it is connected.
    /// </summary>
    public partial class UIRepositorySubscription : UserControl
    {
        private RepositorySubscription m_Subscription;

        /// <summary>
        /// Create the control, showing no subscription.
        /// </summary>
        public UIRepositorySubscription()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            DisplaySubscription();
        }

        /// <summary>
        /// The subscription shown; null shows that there is none.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RepositorySubscription Subscription
        {
            get { return m_Subscription; }
            set
            {
                // There is no equality check, so assigning the same object again redraws the
                // labels and picks up any changes made to it since.
                m_Subscription = value;
                DisplaySubscription();
            }
        }

        private void DisplaySubscription()
        {
            // A subscription that exists but is not connected is shown the same as none. The
            // details label is cleared so no text stays from an earlier subscription.
            if (m_Subscription == null || m_Subscription.IsConnected == false)
            {
                lblServer.Text = "Not connected to a server";
                lblDetails.Text = string.Empty;
                return;
            }

            if (m_Subscription.UseGarvatecSds)
            {
                lblServer.Text = "Service account: " + m_Subscription.CustomerName;
                lblDetails.Text = string.Empty;
            }
            else
            {
                lblServer.Text = "Server: " + m_Subscription.HostName;
                // For example, path "/hub", port 8080 and SSL give "Path: /hub  Port: 8080
                // (SSL)". A port of zero is left out.
                string details = string.IsNullOrEmpty(m_Subscription.ApplicationBaseDirectory) ? string.Empty : "Path: " + m_Subscription.ApplicationBaseDirectory + "  ";
                if (m_Subscription.Port != 0)
                {
                    details += "Port: " + m_Subscription.Port + "  ";
                }
                if (m_Subscription.UseSsl)
                {
                    details += "(SSL)";
                }
                // Trim drops the two spaces left after the last part when SSL is off. With no
                // path, no port and no SSL the label is empty.
                lblDetails.Text = details.Trim();
            }
        }
    }
}
