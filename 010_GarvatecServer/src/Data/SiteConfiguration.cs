using System;
using System.Text;
using System.Xml;
using Garvatec.Server.Configuration;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Server level configuration related to the Loupe website.
    /// </summary>
    public class SiteConfiguration
    {
        /// <summary>
        /// Constructs and initializes an instance of SiteConfiguration using the specified configuration element instance.
        /// </summary>
        /// <param name="configuration"></param>
        public SiteConfiguration(SiteElement configuration)
        {
            // Both the constructor and Load reject null before Initialize reads it.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Constructs and initializes an instance of SiteConfiguration from the site node of the specified "garvatecNode" XmlNode.
        /// </summary>
        /// <param name="garvatecNode"></param>
        public SiteConfiguration(XmlNode garvatecNode)
        {
            // Defaults come first, so a missing "site" node or a missing attribute keeps the
            // SiteElement default.
            SiteElement defaults = new SiteElement();
            Initialize(defaults);

            // Reads only the first "site" child. garvatecNode must not be null.
            XmlNode node = garvatecNode.SelectSingleNode("site");

            //if the expected configuration information is not there, that is A-OK
            if (node != null)
            {
                //load whatever we have from the config file, using defaults if we don't have data there
                Enabled = ServerConfiguration.ReadValue(node, "enabled", defaults.Enabled);
                UseSsl = ServerConfiguration.ReadValue(node, "useSsl", defaults.UseSsl);
                RequireSsl = ServerConfiguration.ReadValue(node, "requireSsl", defaults.RequireSsl);
                HostName = ServerConfiguration.ReadValue(node, "hostName", defaults.HostName);
                Port = ServerConfiguration.ReadValue(node, "port", defaults.Port);
                ApplicationBaseDirectory = ServerConfiguration.ReadValue(node, "applicationBaseDirectory", defaults.ApplicationBaseDirectory);
            }
        }

        /// <summary>
        /// True if the Loupe website should be enabled. 
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// True if HTTPS should be used when creating or serving out URLs with http(s) in them. 
        /// </summary>
        public bool UseSsl { get; set; }

        /// <summary>
        /// True if the Loupe website should be enforcing SSL requirement on all pages. 
        /// </summary>
        public bool RequireSsl { get; set; }

        /// <summary>
        /// Host name of server for the Loupe website.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Port number that the Loupe server website is operating on.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// The specific application base directory for this Loupe site other than its root directory.  Null or empty if we are using the root directory.
        /// </summary>
        public string ApplicationBaseDirectory { get; set; }

        /// <summary>
        /// True if the site is configured at a level that indicates it was configured and should work.  For example, if HostName
        /// is specified then it is valid (port 80 default assumption for http).
        /// </summary>
        public bool Valid
        {
            get
            {
                // A blank host or a negative port is invalid. Port 0 counts as valid and means the
                // scheme's default port.
                if (string.IsNullOrWhiteSpace(HostName) || Port < 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Provides the base web address for Loupe Web as currently configured.
        /// </summary>
        /// <returns></returns>
        public string BaseAddress()
        {
            return BaseAddress(HostName, UseSsl, Port, ApplicationBaseDirectory);
        }

        /// <summary>
        /// Provides the base web address for Loupe Web as currently configured.
        /// </summary>
        /// <returns></returns>
        public static string BaseAddress(string hostName, bool useSsl, int port, string applicationBaseDirectory)
        {
            // The port is left out when it is 0 or the default for the scheme: 80 for http, 443
            // for https.
            bool portNeeded = true;

            if (useSsl == false)
            {
                if (port == 0 || port == 80)
                    portNeeded = false;
            }

            if (useSsl)
            {
                if (port == 0 || port == 443)
                    portNeeded = false;
            }

            StringBuilder baseUrl = new StringBuilder(1024);

            baseUrl.AppendFormat("{0}://{1}", (useSsl ? "https" : "http"), hostName);

            if (portNeeded)
            {
                baseUrl.AppendFormat(":{0}", port);
            }

            if (applicationBaseDirectory != null)
                applicationBaseDirectory = applicationBaseDirectory.Trim('/');

            if (!string.IsNullOrEmpty(applicationBaseDirectory))
            {
                baseUrl.Append("/" + applicationBaseDirectory + "/");
            }
            else
            {
                baseUrl.Append("/"); //Always finish with the final slash as base address.
            }

            return baseUrl.ToString();
        }

        /// <summary>
        /// Save this site configuration to the specified site node of the provided "garvatecNode".
        /// </summary>
        /// <param name="garvatecNode"></param>
        public void Save(XmlNode garvatecNode)
        {
            SiteElement defaults = new SiteElement();
            // A new "site" node is built each time. Any existing "site" child of garvatecNode is
            // not removed here.
            XmlNode node = garvatecNode.OwnerDocument.CreateElement("site");

            // WriteValue is given the default as well. The node stays empty only when every
            // setting writes no attribute.
            ServerConfiguration.WriteValue(node, "enabled", Enabled, defaults.Enabled);
            ServerConfiguration.WriteValue(node, "useSsl", UseSsl, defaults.UseSsl);
            ServerConfiguration.WriteValue(node, "requireSsl", RequireSsl, defaults.RequireSsl);
            ServerConfiguration.WriteValue(node, "hostName", HostName, defaults.HostName);
            ServerConfiguration.WriteValue(node, "port", Port, defaults.Port);
            ServerConfiguration.WriteValue(node, "applicationBaseDirectory", ApplicationBaseDirectory, defaults.ApplicationBaseDirectory);

            //don't bother adding the node if there's no child nodes to save...
            if (node.Attributes.Count > 0)
                garvatecNode.AppendChild(node);
        }

        /// <summary>
        /// Loads this site configuration from the specified "configuration" provided.
        /// </summary>
        /// <param name="configuration"></param>
        public void Load(SiteElement configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Loads this site configuration from the specified "configuration" provided.
        /// </summary>
        /// <param name="configuration"></param>
        public void Load(SiteConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// A string containing the current configuration, suitable for debug or log entries.  Assets are significantly
        /// abbreviated information about the contents (such as a count instead of a full list).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder(1024);
            buffer.AppendLine("Site Configuration:");
            buffer.AppendFormat("  Enabled: {0}\r\n", Enabled);
            buffer.AppendFormat("  Use SSL: {0}\r\n", UseSsl);
            buffer.AppendFormat("  Require SSL: {0}\r\n", RequireSsl);
            buffer.AppendFormat("  Host Name: {0}\r\n", HostName);

            // Port 0 means the scheme default, so it is left out of the text.
            if (Port > 0)
                buffer.AppendFormat("  Port: {0}\r\n", Port);

            if (!string.IsNullOrWhiteSpace(ApplicationBaseDirectory))
                buffer.AppendFormat("  Application base Directory: {0}\r\n", ApplicationBaseDirectory);

            return buffer.ToString();
        }

        /// <summary>
        /// Some default tweaks to the edited configuration to normalize the settings.
        /// </summary>
        internal void Sanitize()
        {
            // Trims the directory and makes it start and end with "/". For example, " app "
            // becomes "/app/". A value that is only spaces becomes "/".
            if (!string.IsNullOrEmpty(ApplicationBaseDirectory))
            {
                ApplicationBaseDirectory = ApplicationBaseDirectory.Trim();

                //If we have an application base directory, we always want it to have
                //a leading slash.
                if (!ApplicationBaseDirectory.StartsWith("/"))
                {
                    ApplicationBaseDirectory = "/" + ApplicationBaseDirectory;
                }

                //And we always want it to have a trailing slash.
                if (!ApplicationBaseDirectory.EndsWith("/"))
                {
                    ApplicationBaseDirectory = ApplicationBaseDirectory + "/";
                }
            }
        }

        /// <summary>
        /// Both constructors eventually call this to complete initialization of the object when passed a SiteElement.
        /// </summary>
        /// <param name="configuration"></param>
        private void Initialize(SiteElement configuration)
        {
            // A plain field-by-field copy. Any setting added later must be added to both
            // Initialize overloads, Save and the XML constructor.
            Enabled = configuration.Enabled;
            UseSsl = configuration.UseSsl;
            RequireSsl = configuration.RequireSsl;
            HostName = configuration.HostName;
            Port = configuration.Port;
            ApplicationBaseDirectory = configuration.ApplicationBaseDirectory;
        }

        /// <summary>
        /// Both constructors eventually call this to complete initialization of the object when passed a SiteConfiguration.
        /// </summary>
        /// <param name="configuration"></param>
        private void Initialize(SiteConfiguration configuration)
        {
            Enabled = configuration.Enabled;
            UseSsl = configuration.UseSsl;
            RequireSsl = configuration.RequireSsl;
            HostName = configuration.HostName;
            Port = configuration.Port;
            ApplicationBaseDirectory = configuration.ApplicationBaseDirectory;
        }
    }
}
