namespace Garvatec.Server.Configuration
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// Represents the <multitenant></multitenant> configuration section within a configuration file.
    /// </summary>
    public class MultitenantElement : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets the value of the 'enabled' attribute.
        /// </summary>
        /// <value>The enabled value for multitenant setup.</value>
        [ConfigurationProperty("enabled", DefaultValue = false, IsRequired = true)]
        public bool Enabled
        {
            // The cast is unboxing, so the stored value must be a bool; the default false applies
            // when the attribute is absent from the section.
            get { return (bool)this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'managementConnectionString' attribute.
        /// </summary>
        /// <value>The management connection string used to retrieve license information.</value>
        [ConfigurationProperty("managementConnectionString", DefaultValue = "", IsRequired = true)]
        public string ManagementConnectionString
        {
            // IsRequired with an empty default means a present attribute may still hold an empty
            // string, so callers cannot assume a usable connection string.
            get { return (string)this["managementConnectionString"]; }
            set { this["managementConnectionString"] = value; }
        }
    }
}
