/*
 * Holds two settings that XML serialization maps to attributes on a GeminiHubConfig root element.
 */
namespace Garvatec.AddIn.SolvaLix
{
    [System.Xml.Serialization.XmlRoot("GeminiHubConfig")]
    public class HubConfig
    {
        /// <summary>
        /// If the attribute is missing, deserialization leaves this false.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("enableAutomaticAnalysis")]
        public bool EnableAutomaticAnalysis { get; set; }
        [System.Xml.Serialization.XmlAttribute("credentialsType")]
        public CredentialsType CredentialsType { get; set; }
    }
}
