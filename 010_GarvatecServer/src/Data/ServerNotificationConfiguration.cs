using System;
using System.IO;
using System.Text;
using System.Xml;
using Garvatec.Server.Configuration;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Describes the valid and usable configuration for server notifications.
    /// </summary>
    public class ServerNotificationConfiguration
    {
        /// <summary>
        /// Create a notification configuration from the supplied configuration object
        /// </summary>
        public ServerNotificationConfiguration(ServerNotificationElement configuration)
        {
            // A null element is rejected here rather than failing later inside Initialize.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Create a notification configuration from the notification section of the given XML node.
        /// </summary>
        public ServerNotificationConfiguration(XmlNode garvatecNode)
        {
            //We're deserializing from a file which is hard-core versioned.

            //Load the default, defined configuration
            ServerNotificationElement defaultSettings = new ServerNotificationElement();

            //Initialize to setup the defaults and set up all the properties
            Initialize(defaultSettings);

            //And now look for just the portions for this section which are specified on this node.
            XmlNode thisNode = garvatecNode.SelectSingleNode("serverNotification");
            // With no serverNotification element, every property keeps the defaults set by
            // Initialize.
            if (thisNode != null)
            {
                // Each attribute missing from the node falls back to the default from a new
                // ServerNotificationElement.
                Enabled = ServerConfiguration.ReadValue(thisNode, "enabled", defaultSettings.Enabled);

                DestinationEmail = ServerConfiguration.ReadValue(thisNode, "destinationEmail", defaultSettings.DestinationEmail);
                MinimumDelay = ServerConfiguration.ReadValue(thisNode, "minimumDelay", defaultSettings.MinimumDelay);
            }
        }

        /// <summary>
        /// True if notifications via email are enabled
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// The destination email to notify
        /// </summary>
        public string DestinationEmail { get; set; }
        /// <summary>
        /// The minimum delay between each message being sent
        /// </summary>
        public int MinimumDelay { get; set; }

        /// <summary>
        /// Save the current notification configuration to a file updated as necessary in the supplied XML node.
        /// </summary>
        public void Save(XmlNode garvatecNode)
        {
            //Create an instance of the global settings, we use that to apply any default values against.
            ServerNotificationElement defaultSettings = new ServerNotificationElement();

            //Write the data portion of our config file as an XML datafile.
            XmlNode thisNode = garvatecNode.OwnerDocument.CreateElement("serverNotification");

            //Write File Settings
            ServerConfiguration.WriteValue(thisNode, "enabled", Enabled, defaultSettings.Enabled);
            // Each value is passed along with its default, so the writer can leave out values
            // equal to the default.
            ServerConfiguration.WriteValue(thisNode, "destinationEmail", DestinationEmail, defaultSettings.DestinationEmail);
            ServerConfiguration.WriteValue(thisNode, "minimumDelay", MinimumDelay, defaultSettings.MinimumDelay);

            // The element is appended only when at least one attribute was written, so a
            // configuration that is all defaults leaves no serverNotification element, and loading
            // it back gives the same defaults.
            if(thisNode.Attributes.Count > 0)
                garvatecNode.AppendChild(thisNode);
        }

        /// <summary>
        /// Return the configuration as a formatted string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(1024);

            builder.AppendLine("Server Notification Configuration:");

            // Lines end with an explicit CR LF instead of Environment.NewLine.
            builder.AppendFormat("  Enabled: {0}\r\n", Enabled);
            builder.AppendFormat("  Destination Email: {0}\r\n", DestinationEmail);
            builder.AppendFormat("  Minimum Delay: {0}\r\n", MinimumDelay);

            return builder.ToString();
        }

        /// <summary>
        /// Examining the configuration, identifying any problems, and then removing any properties
        /// that would generate an invalid configuration if loaded.
        /// </summary>
        internal void Sanitize()
        {
        }

        //Initialize the configuration to the default values
        private void Initialize(ServerNotificationElement configuration)
        {
            // Copies every property, so each constructor starts from a complete set of values.
            Enabled = configuration.Enabled;
            DestinationEmail = configuration.DestinationEmail;
            MinimumDelay = configuration.MinimumDelay;
        }
    }
}
