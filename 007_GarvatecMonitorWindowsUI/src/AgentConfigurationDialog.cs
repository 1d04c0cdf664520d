using System;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Garvatec.Messaging;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Shows the agent configuration an application needs to send its sessions to the server this
    /// computer is connected to, ready to be copied into the application's configuration file.
    /// </summary>
    public partial class AgentConfigurationDialog : Form
    {
        /// <summary>
        /// Create the dialog.
        /// </summary>
        public AgentConfigurationDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            txtConfiguration.Font = FormTools.FixedWidthFont;
        }

        /// <summary>
        /// Show the agent configuration for the server given.
        /// </summary>
        public DialogResult ConfigureApplication(ServerConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            txtConfiguration.Text = FormatConfiguration(configuration);
            return ShowDialog();
        }

        /// <summary>
        /// The configuration section for the server given, as an application's configuration file holds it.
        /// </summary>
        internal static string FormatConfiguration(ServerConfiguration configuration)
        {
            StringBuilder text = new StringBuilder();
            text.Append("<garvatec>\r\n  <server enabled=\"true\" autoSendSessions=\"true\"");
            if (configuration.UseGarvatecService)
            {
                AppendAttribute(text, "useGarvatecService", "true");
                AppendAttribute(text, "customerName", configuration.CustomerName);
            }
            else
            {
                AppendAttribute(text, "useGarvatecService", "false");
                AppendAttribute(text, "server", configuration.Server);
                if (configuration.Port != 0)
                {
                    AppendAttribute(text, "port", configuration.Port.ToString(CultureInfo.InvariantCulture));
                }
                AppendAttribute(text, "useSsl", configuration.UseSsl ? "true" : "false");
                if (string.IsNullOrEmpty(configuration.ApplicationBaseDirectory) == false)
                {
                    AppendAttribute(text, "applicationBaseDirectory", configuration.ApplicationBaseDirectory);
                }
            }
            text.Append(" />\r\n</garvatec>\r\n");
            return text.ToString();
        }

        private static void AppendAttribute(StringBuilder text, string name, string value)
        {
            text.AppendFormat(" {0}=\"{1}\"", name, SecurityElement.Escape(value ?? string.Empty));
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(txtConfiguration.Text);
        }
    }
}
