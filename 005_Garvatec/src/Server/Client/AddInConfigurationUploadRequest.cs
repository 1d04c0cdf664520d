using System;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Represents the request to upload an add-in configuration object to the server.
    /// </summary>
    public class AddInConfigurationUploadRequest : WebChannelRequestBase
    {
        /// <summary>
        /// Construct an instance of this request with the specified parameters.
        /// </summary>
        /// <param name="addInName">The name of the Add-In.
        /// You can obtain the Add-In name using <see cref="AddInNameConverter.ToName"/> or from the Add-In attribute of the Add-In class.
        /// This parameter cannot be null or an empty string.</param>
        /// <param name="category">Which configuration for this add-in are we providing.
        /// Some Add-Ins provide separate configuration for cmmon (all), client-specific and hub-specific configuration.</param>
        /// <param name="configuration">The configuration object to upload.  This parameter cannot be null.</param>
        public AddInConfigurationUploadRequest(string addInName, AddInConfigurationCategory category, object configuration)
            : base(true, true)
        {
            // An empty name is rejected like null, because it forms a path segment of the resource
            // URI.
            if (String.IsNullOrEmpty(addInName))
            {
                throw new ArgumentNullException("addInName");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            AddInName = addInName;
            Category = category;
            Configuration = configuration;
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
        /// The category of configuration being uploaded.
        /// Some Add-Ins provide separate configuration for cmmon (all), client-specific and hub-specific configuration.
        /// </summary>
        public AddInConfigurationCategory Category
        {
            get;
            private set;
        }

        /// <summary>
        /// The configuration object to upload to the server.
        /// </summary>
        public object Configuration
        {
            get;
            private set;
        }

        /// <summary>
        /// Serialization uses the runtime type of Configuration. The get request deserializes with
        /// the ConfigurationType it is given, so reading it back needs that same type.
        /// </summary>
        protected override void OnProcessRequest(IWebChannelConnection connection)
        {
            //serialize the configuration to an array
            byte[] addInConfigs = null;
            try
            {
                using(MemoryStream stream = new MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(Configuration.GetType());
                    serializer.Serialize(stream, Configuration);
                    stream.Position = 0;

                    addInConfigs = stream.ToArray();
                }
            }
            catch(Exception ex)
            {
                // A serialization failure is logged here and then rethrown.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex,
                    "Loupe.Add Ins", "Failed to serialize local configuration for uploade",
                    "The provided configuration object couldn't be serialized to xml for transport to the server.\r\nAdd In: {0}\r\nCategory: {1}\r\n",
                    AddInName, Category);
                throw;
            }
           
            // This is a PUT to the same path the get request reads, so it replaces the stored
            // Common.xml or Hub.xml for this add-in.
            connection.UploadData(GenerateResourceUri(), "PUT", "text/xml", addInConfigs, null, -1);
        }

        private string GenerateResourceUri()
        {
            string configFileName;
            // Only Common and Hub map to a file. Any other category throws
            // ArgumentOutOfRangeException during processing.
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

            return String.Format(CultureInfo.InvariantCulture, "AddIns/{0}/{1}", AddInName, configFileName);
        }
    }
}
