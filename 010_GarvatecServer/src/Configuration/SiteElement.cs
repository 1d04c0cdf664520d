namespace Garvatec.Server.Configuration
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// Represents the <site></site> configuration section within a configuration file.
    /// </summary>
    public class SiteElement : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets the value of the 'enabled' attribute.
        /// </summary>
        /// <value>A value that corresponds to the configuration setting specifying whether the site is enabled.</value>
        [ConfigurationProperty("enabled", DefaultValue = true, IsRequired = false)]
        public bool Enabled
        {
            // Defaults to true, so a site section without the attribute counts as enabled.
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'useSsl' attribute.
        /// </summary>
        /// <value>All pages require an SSL connection.</value>
        [ConfigurationProperty("useSsl", DefaultValue = false, IsRequired = false)]
        public bool UseSsl
        {
            get { return (bool)this["useSsl"]; }
            set { this["useSsl"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'requireSsl' attribute.
        /// </summary>
        /// <value>All pages except the login page may use an SSL connection.</value>
        [ConfigurationProperty("requireSsl", DefaultValue = false, IsRequired = false)]
        public bool RequireSsl
        {
            get { return (bool)this["requireSsl"]; }
            set { this["requireSsl"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'hostName' attribute.
        /// </summary>
        /// <value>The host name for the Loupe Server Web application.</value>
        [ConfigurationProperty("hostName", DefaultValue = "", IsRequired = false)]
        public string HostName
        {
            // ToString never sees null here because the property has an empty-string default.
            get { return this["hostName"].ToString(); }
            set { this["hostName"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'port' attribute.
        /// </summary>
        /// <value>The port number for the Loupe Server Web application.</value>
        [ConfigurationProperty("port", DefaultValue = 0, IsRequired = false)]
        public int Port
        {
            // Zero is the default when no port is configured; callers need to treat zero as unset
            // rather than as a real port.
            get { return (int)this["port"]; }
            set { this["port"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'applicationBaseDirectory' attribute.
        /// </summary>
        /// <value>The application base directory of the Web site.</value>
        [ConfigurationProperty("applicationBaseDirectory", DefaultValue = "", IsRequired = false)]
        public string ApplicationBaseDirectory
        {
            // An empty string, not null, is returned when the directory is not configured.
            get { return this["applicationBaseDirectory"].ToString(); }
            set { this["applicationBaseDirectory"] = value; }
        }
    }
}
