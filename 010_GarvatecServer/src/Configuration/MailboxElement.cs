using System.Configuration;

namespace Garvatec.Server.Configuration
{
    /// <summary>
    /// Connection settings for a mailbox; every value is optional, so the defaults below apply when
    /// the attribute is missing.
    /// </summary>
    public class MailboxElement : ConfigurationSection
    {
        /// <summary>
        /// True to connect to a secure network connection
        /// </summary>
        [ConfigurationProperty("useSsl", DefaultValue = false, IsRequired = false)]
        public bool UseSsl
        {
            get
            {
                return (bool)this["useSsl"];
            }
            set
            {
                this["useSsl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the internet address of the server to connect to
        /// </summary>
        [ConfigurationProperty("server", DefaultValue = "", IsRequired = false)]
        public string Server
        {
            get
            {
                // Defaults to an empty string, so an unset server reads as empty rather than null.
                return this["server"].ToString();
            }
            set
            {
                this["server"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the network port on which to connect to the server
        /// </summary>
        [ConfigurationProperty("port", DefaultValue = 0, IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 65535)]
        public int Port
        {
            // The validator bounds the port to the valid TCP range; the default of 0 is the value
            // read when no port is configured.
            get
            {
                return (int)this["port"];
            }
            set
            {
                this["port"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the user name used to authenticate during the connection to the host.
        /// </summary>
        [ConfigurationProperty("userName", DefaultValue = "", IsRequired = false)]
        public string UserName
        {
            get
            {
                return this["userName"].ToString();
            }
            set
            {
                this["userName"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the secret password used to authenticate during the connection to the host.
        /// </summary>
        [ConfigurationProperty("password", DefaultValue = "", IsRequired = false)]
        public string Password
        {
            // The password is stored in the configuration file as plain text.
            get
            {
                return this["password"].ToString();
            }
            set
            {
                this["password"] = value;
            }
        }

    }//MailboxElement
}
