using System.Xml.Serialization;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// The settings the Hub keeps for the add-in: how the Hub connects to the search database.
    /// </summary>
    [XmlRoot("logMessageSearchHubConfig")]
    public class HubConfig
    {
        /// <summary>
        /// Starts with integrated authentication, as the user configuration does.
        /// </summary>
        public HubConfig()
        {
            UseIntegratedAuthentication = true;
        }

        /// <summary>
        /// Whether the Hub connects to the database with its own Windows account (true) or with the credentials stored
        /// on the Hub (false).
        /// </summary>
        [XmlElement("useIntegratedAuthentication")]
        public bool UseIntegratedAuthentication { get; set; }
    }
}
