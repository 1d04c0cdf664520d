using daltaTo.Common.Configuration;
using System.Configuration;
using System.Web.Configuration;

namespace daltaTo.Common.Web.Configuration
{
    /// <summary>
    /// Represents a source of <see cref="ConfigurationSection"/> objects for a Web application or service.
    /// </summary>
    public class WebConfigurationSource : IConfigurationSource
    {
        /// <summary>
        /// Opened once and reused, so changes made to returned sections persist until Save writes
        /// them.
        /// </summary>
        private readonly System.Configuration.Configuration configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebConfigurationSource"/> class.
        /// </summary>
        public WebConfigurationSource()
        {
            // "~" opens the web.config at the application root.
            this.configuration = WebConfigurationManager.OpenWebConfiguration("~");
        }

        /// <summary>
        /// Gets the configuration section with the named, or null if the configuration section cannot be located.
        /// </summary>
        /// <param name="name">The name of the required configuration section.</param>
        /// <returns>
        /// A <see cref="ConfigurationSection"/> instance.
        /// </returns>
        public ConfigurationSection GetSection(string name)
        {
            return this.configuration.GetSection(name);
        }

        /// <summary>
        /// Gets the configuration section with the named, or null if the configuration section cannot be located.
        /// </summary>
        /// <param name="name">The name of the required configuration section.</param>
        /// <returns>
        /// A <see cref="ConfigurationSection"/> instance.
        /// </returns>
        public T GetSection<T>(string name) where T : ConfigurationSection
        {
            // A missing section gives null. A section of another type throws InvalidCastException.
            return (T)this.configuration.GetSection(name);
        }

        /// <summary>
        /// Saves any changes to the configuration file.
        /// </summary>
        public void Save()
        {
            // Minimal writes only properties that differ from inherited values.
            this.configuration.Save(ConfigurationSaveMode.Minimal);
        }
    }
}
