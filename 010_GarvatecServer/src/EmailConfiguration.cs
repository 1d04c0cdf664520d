using System;
using System.Text;
using System.Xml;
using Garvatec.Agent;

namespace Garvatec.Server
{
    /// <summary>
    /// The mail server the hub sends its messages through.
    /// </summary>
    public class EmailConfiguration
    {
        /// <summary>
        /// Creates the configuration from a configuration section element.
        /// </summary>
        public EmailConfiguration(EmailElement configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Creates the configuration from the email element under the given server configuration node;
        /// values it does not give keep the element defaults.
        /// </summary>
        public EmailConfiguration(XmlNode garvatecNode)
        {
            EmailElement defaultSettings = new EmailElement();
            Initialize(defaultSettings);

            XmlNode thisNode = garvatecNode.SelectSingleNode("email");
            if (thisNode != null)
            {
                Server = ServerConfiguration.ReadValue(thisNode, "server", defaultSettings.Server);
                Port = ServerConfiguration.ReadValue(thisNode, "port", defaultSettings.Port);
                UseSsl = ServerConfiguration.ReadValue(thisNode, "useSsl", defaultSettings.UseSsl);
                FromAddress = ServerConfiguration.ReadValue(thisNode, "fromAddress", defaultSettings.FromAddress);
                User = ServerConfiguration.ReadValue(thisNode, "user", defaultSettings.User);
                Password = ServerConfiguration.ReadValue(thisNode, "password", defaultSettings.Password);
            }
        }

        /// <summary>The host name or address of the mail server.</summary>
        public string Server { get; set; }

        /// <summary>The port of the mail server; 0 for the default port.</summary>
        public int Port { get; set; }

        /// <summary>True to connect to the mail server over SSL.</summary>
        public bool UseSsl { get; set; }

        /// <summary>The address messages are sent from.</summary>
        public string FromAddress { get; set; }

        /// <summary>The user to authenticate as; null or empty to send without credentials.</summary>
        public string User { get; set; }

        /// <summary>The password of the user.</summary>
        public string Password { get; set; }

        /// <summary>
        /// Copies every value from another configuration.
        /// </summary>
        public void Load(EmailConfiguration configuration)
        {
            Server = configuration.Server;
            Port = configuration.Port;
            UseSsl = configuration.UseSsl;
            FromAddress = configuration.FromAddress;
            User = configuration.User;
            Password = configuration.Password;
        }

        /// <summary>
        /// Writes the values that differ from the defaults into an email element under the given node.
        /// </summary>
        public void Save(XmlNode garvatecNode)
        {
            EmailElement defaultSettings = new EmailElement();
            XmlNode thisNode = garvatecNode.OwnerDocument.CreateElement("email");

            ServerConfiguration.WriteValue(thisNode, "server", Server, defaultSettings.Server);
            ServerConfiguration.WriteValue(thisNode, "port", Port, defaultSettings.Port);
            ServerConfiguration.WriteValue(thisNode, "useSsl", UseSsl, defaultSettings.UseSsl);
            ServerConfiguration.WriteValue(thisNode, "fromAddress", FromAddress, defaultSettings.FromAddress);
            ServerConfiguration.WriteValue(thisNode, "user", User, defaultSettings.User);
            ServerConfiguration.WriteValue(thisNode, "password", Password, defaultSettings.Password);

            if (thisNode.Attributes.Count > 0)
                garvatecNode.AppendChild(thisNode);
        }

        /// <summary>
        /// Returns the configuration as text, without the password.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(512);
            builder.AppendLine("Email Configuration:");
            builder.AppendFormat("  Server: {0}\r\n", Server);
            builder.AppendFormat("  Port: {0}\r\n", Port);
            builder.AppendFormat("  Use SSL: {0}\r\n", UseSsl);
            builder.AppendFormat("  From Address: {0}\r\n", FromAddress);
            builder.AppendFormat("  User: {0}\r\n", User);
            return builder.ToString();
        }

        /// <summary>
        /// Removes values that would make the configuration unusable: a port outside the valid range
        /// falls back to the default port.
        /// </summary>
        internal void Sanitize()
        {
            if ((Port < 0) || (Port > 65535))
                Port = 0;

            if (Server != null)
                Server = Server.Trim();
        }

        private void Initialize(EmailElement configuration)
        {
            Server = configuration.Server;
            Port = configuration.Port;
            UseSsl = configuration.UseSsl;
            FromAddress = configuration.FromAddress;
            User = configuration.User;
            Password = configuration.Password;
        }
    }
}
