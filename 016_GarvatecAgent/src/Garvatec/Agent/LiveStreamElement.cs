using System.Configuration;

namespace Garvatec.Agent
{
    /// <summary>
    /// The live stream section of the configuration: whether the hub relays live sessions and on which
    /// ports. Every value is optional.
    /// </summary>
    public class LiveStreamElement : ConfigurationSection
    {
        /// <summary>True when live sessions are relayed.</summary>
        [ConfigurationProperty("enabled", DefaultValue = false, IsRequired = false)]
        public bool Enabled
        {
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>The port agents send their live sessions to (29971 unless configured, the default Server Admin shows).</summary>
        [ConfigurationProperty("agentPort", DefaultValue = 29971, IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 65535)]
        public int AgentPort
        {
            get { return (int)this["agentPort"]; }
            set { this["agentPort"] = value; }
        }

        /// <summary>The port viewers connect to (29970 unless configured, the default Server Admin shows).</summary>
        [ConfigurationProperty("clientPort", DefaultValue = 29970, IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 65535)]
        public int ClientPort
        {
            get { return (int)this["clientPort"]; }
            set { this["clientPort"] = value; }
        }

        /// <summary>True to secure the connections with SSL.</summary>
        [ConfigurationProperty("useSsl", DefaultValue = false, IsRequired = false)]
        public bool UseSsl
        {
            get { return (bool)this["useSsl"]; }
            set { this["useSsl"] = value; }
        }

        /// <summary>The certificate used for SSL, by its thumbprint.</summary>
        [ConfigurationProperty("certificateName", DefaultValue = "", IsRequired = false)]
        public string CertificateName
        {
            get { return (string)this["certificateName"]; }
            set { this["certificateName"] = value; }
        }
    }
}
