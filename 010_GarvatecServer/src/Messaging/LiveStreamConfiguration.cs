using System;
using System.Text;
using System.Xml;
using Garvatec.Agent;

namespace Garvatec.Server.Messaging
{
    /// <summary>
    /// The live stream listener of the hub: the ports agents and viewers connect to.
    /// </summary>
    public class LiveStreamConfiguration
    {
        /// <summary>
        /// Creates the configuration from a configuration section element.
        /// </summary>
        public LiveStreamConfiguration(LiveStreamElement configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Creates the configuration from the liveStream element under the given server configuration
        /// node; values it does not give keep the element defaults.
        /// </summary>
        public LiveStreamConfiguration(XmlNode garvatecNode)
        {
            LiveStreamElement defaultSettings = new LiveStreamElement();
            Initialize(defaultSettings);

            XmlNode thisNode = garvatecNode.SelectSingleNode("liveStream");
            if (thisNode != null)
            {
                Enabled = ServerConfiguration.ReadValue(thisNode, "enabled", defaultSettings.Enabled);
                AgentPort = ServerConfiguration.ReadValue(thisNode, "agentPort", defaultSettings.AgentPort);
                ClientPort = ServerConfiguration.ReadValue(thisNode, "clientPort", defaultSettings.ClientPort);
                UseSsl = ServerConfiguration.ReadValue(thisNode, "useSsl", defaultSettings.UseSsl);
                CertificateName = ServerConfiguration.ReadValue(thisNode, "certificateName", defaultSettings.CertificateName);
            }
        }

        /// <summary>True when the hub accepts live streams.</summary>
        public bool Enabled { get; set; }

        /// <summary>The port agents send their live sessions to.</summary>
        public int AgentPort { get; set; }

        /// <summary>The port viewers connect to.</summary>
        public int ClientPort { get; set; }

        /// <summary>True to secure the connections with SSL.</summary>
        public bool UseSsl { get; set; }

        /// <summary>The name of the certificate used for SSL.</summary>
        public string CertificateName { get; set; }

        /// <summary>
        /// Copies every value from another configuration.
        /// </summary>
        public void Load(LiveStreamConfiguration configuration)
        {
            Enabled = configuration.Enabled;
            AgentPort = configuration.AgentPort;
            ClientPort = configuration.ClientPort;
            UseSsl = configuration.UseSsl;
            CertificateName = configuration.CertificateName;
        }

        /// <summary>
        /// Writes the values that differ from the defaults into a liveStream element under the given node.
        /// </summary>
        public void Save(XmlNode garvatecNode)
        {
            LiveStreamElement defaultSettings = new LiveStreamElement();
            XmlNode thisNode = garvatecNode.OwnerDocument.CreateElement("liveStream");

            ServerConfiguration.WriteValue(thisNode, "enabled", Enabled, defaultSettings.Enabled);
            ServerConfiguration.WriteValue(thisNode, "agentPort", AgentPort, defaultSettings.AgentPort);
            ServerConfiguration.WriteValue(thisNode, "clientPort", ClientPort, defaultSettings.ClientPort);
            ServerConfiguration.WriteValue(thisNode, "useSsl", UseSsl, defaultSettings.UseSsl);
            ServerConfiguration.WriteValue(thisNode, "certificateName", CertificateName, defaultSettings.CertificateName);

            if (thisNode.Attributes.Count > 0)
                garvatecNode.AppendChild(thisNode);
        }

        /// <summary>
        /// Returns the configuration as text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(512);
            builder.AppendLine("Live Stream Configuration:");
            builder.AppendFormat("  Enabled: {0}\r\n", Enabled);
            builder.AppendFormat("  Agent Port: {0}\r\n", AgentPort);
            builder.AppendFormat("  Client Port: {0}\r\n", ClientPort);
            builder.AppendFormat("  Use SSL: {0}\r\n", UseSsl);
            builder.AppendFormat("  Certificate Name: {0}\r\n", CertificateName);
            return builder.ToString();
        }

        /// <summary>
        /// Turns live streams off when the ports cannot work: out of range, or both the same.
        /// </summary>
        internal void Sanitize()
        {
            if ((AgentPort <= 0) || (AgentPort > 65535) || (ClientPort <= 0) || (ClientPort > 65535) || (AgentPort == ClientPort))
                Enabled = false;
        }

        private void Initialize(LiveStreamElement configuration)
        {
            Enabled = configuration.Enabled;
            AgentPort = configuration.AgentPort;
            ClientPort = configuration.ClientPort;
            UseSsl = configuration.UseSsl;
            CertificateName = configuration.CertificateName;
        }
    }
}
