using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml;
using Garvatec.Server.Configuration;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// Describes the valid and usable configuration for the SQL Server Connector.
    /// </summary>
    public class SqlServerConnectorConfiguration
    {
        /// <summary>
        /// Create a SQL Server Connector configuration from the supplied configuration object
        /// </summary>
        public SqlServerConnectorConfiguration(SqlServerConnectorElement configuration)
        {
            // A null element is rejected here rather than failing later inside Initialize.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// Create a SQL Server Connector configuration from the SQL Server Connector section of the given XML node.
        /// </summary>
        public SqlServerConnectorConfiguration(XmlNode garvatecNode)
        {
            //We're deserializing from a file which is hard-core versioned.

            //Load the default, defined configuration
            SqlServerConnectorElement defaultSettings = new SqlServerConnectorElement();

            //Initialize to setup the defaults and set up all the properties
            Initialize(defaultSettings);

            //And now look for just the portions for this section which are specified on this node.
            XmlNode thisNode = garvatecNode.SelectSingleNode("sqlServerConnector");
            // With no sqlServerConnector element, Enabled and ConnectionString keep the defaults
            // set by Initialize.
            if (thisNode != null)
            {
                Enabled = ServerConfiguration.ReadValue(thisNode, "enabled", defaultSettings.Enabled);

                // A missing connectionString attribute keeps the default from a new
                // SqlServerConnectorElement.
                ConnectionString = ServerConfiguration.ReadValue(thisNode, "connectionString", defaultSettings.ConnectionString);
            }
        }

        /// <summary>
        /// True if the SQL Server connector is enabled.
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// The connection string for the target SQL Server.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Save the current SQL Server Connector configuration to a file updated as necessary in the supplied XML node.
        /// </summary>
        public void Save(XmlNode garvatecNode)
        {
            //Create an instance of the global settings, we use that to apply any default values against.
            SqlServerConnectorElement defaultSettings = new SqlServerConnectorElement();

            //Write the data portion of our config file as an XML datafile.
            XmlNode thisNode = garvatecNode.OwnerDocument.CreateElement("sqlServerConnector");

            //Write File Settings
            ServerConfiguration.WriteValue(thisNode, "enabled", Enabled, defaultSettings.Enabled);
            // Values equal to the defaults may be left out, so the file only holds settings that
            // differ from the defaults.
            ServerConfiguration.WriteValue(thisNode, "connectionString", ConnectionString, defaultSettings.ConnectionString);

            // When nothing was written, no sqlServerConnector element is added, and loading then
            // gives the defaults again.
            if(thisNode.Attributes.Count > 0)
                garvatecNode.AppendChild(thisNode);
        }

        /// <summary>
        /// Applies a new configuration (typically after it's been edited by the user in the console)
        /// </summary>
        public void Load(SqlServerConnectorElement configuration)
        {
            // Load replaces both properties at once from the element; a null element is rejected
            // before anything changes.
            if(configuration == null)
                throw new ArgumentNullException("configuration");

            Initialize(configuration);
        }

        /// <summary>
        /// A helper function for adding the appropriate properties to a connection string builder, given the provided authentication
        /// and destination parameters.
        /// </summary>
        public static SqlConnectionStringBuilder PopulateConnectionString(string serverInstanceName,
                                                                    string database,
                                                                                            bool useIntegratedAuth,
                                                                                            string sqlUser,
                                                                                            string sqlPassword)
        {
            // MultipleActiveResultSets lets one connection hold several open readers, and the
            // connection is forced to TCP/IP.
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder
            {
                MultipleActiveResultSets = true,
                DataSource = serverInstanceName,
                InitialCatalog = database,
                IntegratedSecurity = useIntegratedAuth
            };
            connectionString.UseTcpIp();

            // SQL credentials are set only without integrated security; with integrated auth,
            // sqlUser and sqlPassword are ignored even when given.
            if(!useIntegratedAuth)
            {
                connectionString.UserID = sqlUser;
                connectionString.Password = sqlPassword;
            }

            return connectionString;
        }

        /// <summary>
        /// Return the configuration as a formatted string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(1024);

            builder.AppendLine("Sql Server Connector Configuration:");

            builder.AppendFormat("  Enabled: {0}\r\n", Enabled);
            // The connection string is printed as stored, so any password in it appears in this
            // output too.
            builder.AppendFormat("  Connection String: {0}\r\n", ConnectionString);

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
        private void Initialize(SqlServerConnectorElement configuration)
        {
            Enabled = configuration.Enabled;
            ConnectionString = configuration.ConnectionString;
        }
    }
}
