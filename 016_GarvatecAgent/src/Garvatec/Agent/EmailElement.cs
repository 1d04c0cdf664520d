using System.Configuration;

namespace Garvatec.Agent
{
    /// <summary>
    /// The email section of the configuration: the mail server messages are sent through. Every value
    /// is optional.
    /// </summary>
    public class EmailElement : ConfigurationSection
    {
        /// <summary>The host name or address of the mail server.</summary>
        [ConfigurationProperty("server", DefaultValue = "", IsRequired = false)]
        public string Server
        {
            get { return (string)this["server"]; }
            set { this["server"] = value; }
        }

        /// <summary>The port of the mail server; 0 for the default port.</summary>
        [ConfigurationProperty("port", DefaultValue = 0, IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 65535)]
        public int Port
        {
            get { return (int)this["port"]; }
            set { this["port"] = value; }
        }

        /// <summary>True to connect to the mail server over SSL.</summary>
        [ConfigurationProperty("useSsl", DefaultValue = false, IsRequired = false)]
        public bool UseSsl
        {
            get { return (bool)this["useSsl"]; }
            set { this["useSsl"] = value; }
        }

        /// <summary>The address messages are sent from.</summary>
        [ConfigurationProperty("fromAddress", DefaultValue = "", IsRequired = false)]
        public string FromAddress
        {
            get { return (string)this["fromAddress"]; }
            set { this["fromAddress"] = value; }
        }

        /// <summary>The user to authenticate as; empty to send without credentials.</summary>
        [ConfigurationProperty("user", DefaultValue = "", IsRequired = false)]
        public string User
        {
            get { return (string)this["user"]; }
            set { this["user"] = value; }
        }

        /// <summary>The password of the user.</summary>
        [ConfigurationProperty("password", DefaultValue = "", IsRequired = false)]
        public string Password
        {
            get { return (string)this["password"]; }
            set { this["password"] = value; }
        }
    }
}
