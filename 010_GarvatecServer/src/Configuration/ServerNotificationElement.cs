using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Garvatec.Server.Configuration
{
    /// <summary>
    /// Configuration element for Email Notifications
    /// </summary>
    public class ServerNotificationElement : ConfigurationSection
    {
        /// <summary>
        /// Gets or sets whether notifications are enabled or not.
        /// </summary>
        [ConfigurationProperty("enabled", DefaultValue = true, IsRequired = false)]
        public bool Enabled
        {
            // A missing attribute yields the default of true, so notifications are on unless
            // explicitly turned off.
            get { return (bool) this["enabled"]; }
            set { this["enabled"] = value; }
        }

        /// <summary>
        /// Gets or sets the default destinationEmail for notifications.
        /// </summary>
        [ConfigurationProperty("destinationEmail", DefaultValue = "", IsRequired = false)]
        public string DestinationEmail
        {
            // An empty default means no destination is configured until one is set.
            get { return (string) this["destinationEmail"]; }
            set { this["destinationEmail"] = value; }
        }

        /// <summary>
        /// Minimum delay, in minutes, before sending event notifications for a given monitored application
        /// </summary>
        [IntegerValidator(MinValue = 0, MaxValue = 24 * 60)]
        [ConfigurationProperty("minimumDelay", DefaultValue = 5, IsRequired = false)]
        public int MinimumDelay
        {
            get { return (int) this["minimumDelay"]; }
            set { this["minimumDelay"] = value; }
        }
    }
}
