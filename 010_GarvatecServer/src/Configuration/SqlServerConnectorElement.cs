using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Garvatec.Server.Configuration
{
    /// <summary>
    /// Configuration element for SQL Server connector
    /// </summary>
    public class SqlServerConnectorElement : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets whether the SQL Server connector is enabled or not.
        /// </summary>
        [ConfigurationProperty("enabled", DefaultValue = false, IsRequired = true)]
        public bool Enabled
        {
            // The attribute is required, so the section must state enabled explicitly even though
            // the default is false.
            get { return (bool) this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Gets or sets the SQL database connection settings.
        /// </summary>
        [ConfigurationProperty("connectionString", DefaultValue = "", IsRequired = true)]
        public string ConnectionString
        {
            // Also required; the empty default only applies when the attribute exists but the
            // value is absent.
            get { return (string) this["connectionString"]; }
            set { this["connectionString"] = value; }
        }
    }
}
