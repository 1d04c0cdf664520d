using System;
using System.Linq;
using System.Text;
using System.Xml;

using Garvatec.Server.Configuration;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The custom configuration object for specifying where files get stored and their settings
    /// </summary>
    public class ServerStorageConfiguration 
    {
        /// <summary>
        /// Create a new server storage configuration object from the configuration object
        /// </summary>
        /// <param name="configuration"></param>
        public ServerStorageConfiguration(ServerStorageElement configuration)
        {
            // A null element is rejected here rather than leaving DataPath unset.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Create a storage configuration object from XML configuration 
        /// </summary>
        /// <param name="garvatecNode"></param>
        /// <remarks>Use for loading from disk</remarks>
        public ServerStorageConfiguration(XmlNode garvatecNode)
        {
            // The element's own default is used twice: to seed every property and as the fallback
            // when the XML omits a value.
            ServerStorageElement defaultConfig = new ServerStorageElement();

            // Initialize runs first so that a missing serverStorage node still leaves DataPath at
            // the default rather than null.
            Initialize(defaultConfig); // use the real default before applying specifics

            XmlNode node = garvatecNode.SelectSingleNode("serverStorage");
            if (node != null)
            {
                // Only dataPath is read; any property added later must also be read here or it
                // stays at its default after loading.
                DataPath = ServerConfiguration.ReadValue(node, "dataPath", defaultConfig.DataPath);
            }
        }
        /// <summary>
        /// Where the files are to be placed on disk
        /// </summary>
        public string DataPath { get; set; }

        /// <summary>
        /// Save our configuration into the specified XML node
        /// </summary>
        /// <param name="garvatecNode"></param>
        /// <remarks>Use for saving to disk</remarks>
        public void Save(XmlNode garvatecNode)
        {
            // A fresh element supplies the defaults so values equal to them can be left out of the
            // written XML.
            ServerStorageElement defaultConfig = new ServerStorageElement();

            XmlNode node = garvatecNode.OwnerDocument.CreateElement("serverStorage");
            
            // Write each of the child elements
            ServerConfiguration.WriteValue(node, "dataPath", DataPath, defaultConfig.DataPath);

            // The node is appended only when it gained attributes; a configuration matching the
            // defaults writes no serverStorage element at all.
            if (node.Attributes.Count > 0)
                garvatecNode.AppendChild(node);
        }

        /// <summary>
        /// Load our local properties from the specified configuration element
        /// </summary>
        /// <param name="configuration"></param>
        public void Load(ServerStorageElement configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(1024);

            builder.AppendLine("Server Storage Configuration:");
            builder.AppendFormat("  Data Path: {0}\r\n", DataPath);
            
            return builder.ToString();
        }

        /// <summary>
        /// Clean-up any values that are inconsistent since the last load
        /// </summary>
        internal void Sanitize()
        {
            //nothing to do right now
        }

        /// <summary>
        /// Single place that copies element values into properties, shared by both constructors and
        /// Load.
        /// </summary>
        private void Initialize(ServerStorageElement configuration)
        {
            DataPath = configuration.DataPath;
        }
    }
}
