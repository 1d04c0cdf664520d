using System;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to get an add-in configuration object from the server.
    /// </summary>
    public class AddInConfigurationGetRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        /// <param name="addInName">The name of the Add-In.
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// This parameter cannot be null or an empty string.</param>
        /// <param name="category">Which configuration for this add-in are we requesting.
        /// Some Add-Ins provide separate configuration for cmmon (all), client-specific and hub-specific configuration.</param>
        /// <param name="configurationType">The type of the configuration class we're trying to get.</param>
        public AddInConfigurationGetRequest(string addInName, AddInConfigurationCategory category, Type configurationType)
            : base(true, true)
        {
            // An empty name is rejected the same way as null, both with ArgumentNullException,
            // because the name becomes a path segment of the resource URI.
            if (String.IsNullOrEmpty(addInName))
            {
                throw new ArgumentNullException("addInName");
            }

            if (configurationType == null)
            {
                throw new ArgumentNullException("configurationType");
            }

            AddInName = addInName;
            // This stays null until OnProcessRequest deserializes the server reply. IsValid tells
            // callers whether it was set.
            Configuration = null; //we're retrieving
            Category = category;
            ConfigurationType = configurationType;
            IsValid = false;
        }

        /// <summary>
        /// The name of the Add-In. 
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// </summary>
        public string AddInName
        {
            get;
            private set;
        }

        /// <summary>
        /// The category of configuration being retrieved.
        /// Some Add-Ins provide separate configuration for cmmon (all), client-specific and hub-specific configuration.
        /// </summary>
        public AddInConfigurationCategory Category
        {
            get;
            private set;
        }

        /// <summary>
        /// The configuration object retrieved from the server.
        /// Use this result if the IsValid flag is true.
        /// </summary>
        public object Configuration
        {
            get;
            private set;
        }

        /// <summary>
        /// The type of the configuration object being retrieved.
        /// </summary>
        public Type ConfigurationType
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates if the configuration was retrieved and is valid.
        /// </summary>
        public bool IsValid
        {
            get;
            private set;
        }

        /// <summary>
        /// Download failures go up to the caller. Only a reply that fails to deserialize is caught
        /// and logged, which leaves IsValid false and Configuration null.
        /// </summary>
        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            string resourceUri = GenerateResourceUri();

            byte[] addInConfigs = connection.DownloadData(resourceUri, -1);
            using(MemoryStream stream = new MemoryStream(addInConfigs))
            {
                try
                {
                    // Create a serializer with the specific type.
                    XmlSerializer serializer = new XmlSerializer(ConfigurationType);

                    Configuration = serializer.Deserialize(stream);
                    // This is set only after Deserialize returns, so a failed parse never reports
                    // success.
                    IsValid = true;
                }
                catch(Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex,
                        "Loupe.Add Ins", "Failed to parse configuration retrieved from server",
                        "We received a configuration file from the server however we couldn't deserialize it locally." +
                        "  This may indicate that the versions are not compatible between the server and client, or the configuration is corrupt." +
                        "\r\nAdd In: {0}\r\nCategory: {1}\r\nConfiguration Type: {2}\r\nException: {3}",
                        AddInName, Category, ConfigurationType, ex.Message);
                }
            }
        }

        private string GenerateResourceUri()
        {
            string configFileName;
            // Only Common and Hub map to a file. Any other category throws
            // ArgumentOutOfRangeException when the request is processed, not when it is
            // constructed.
            switch(Category)
            {
                case AddInConfigurationCategory.Common:
                    configFileName = "Common.xml";
                    break;
                case AddInConfigurationCategory.Hub:
                    configFileName = "Hub.xml";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Example: add-in "Foo" with the Hub category gives "AddIns/Foo/Hub.xml". The
            // invariant culture keeps the path independent of the client's locale.
            return String.Format(CultureInfo.InvariantCulture, "AddIns/{0}/{1}", AddInName, configFileName);
        }
    }
}
