/*
 * Holds per-user settings stored as attributes of a GeminiUserConfig XML element: automatic
 * analysis, the issue status and last-updated filters, and the credentials type.
 */
using System.Xml.Serialization;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// User configuration saved as XML.
    /// </summary>
    [XmlRoot("GeminiUserConfig")]
    public class UserConfig
    {
        /// <summary>
        /// XmlSerializer runs this constructor first, so attributes missing from the XML keep these
        /// defaults; the two unset properties default to false and Password.
        /// </summary>
        public UserConfig()
        {
            // Set defaults
            IssueStatusFilter = IssueStatus.Active;
            LastUpdatedFilter = LastUpdatedFilter.OneYear;
        }

        [System.Xml.Serialization.XmlAttribute("enableAutomaticAnalysis")]
        public bool EnableAutomaticAnalysis { get; set; }

        [System.Xml.Serialization.XmlAttribute("issueStatusFilter")]
        public IssueStatus IssueStatusFilter { get; set; }

        [System.Xml.Serialization.XmlAttribute("lastUpdatedFilter")]
        public LastUpdatedFilter LastUpdatedFilter { get; set; }

        [System.Xml.Serialization.XmlAttribute("credentialsType")]
        public CredentialsType CredentialsType { get; set; }
    }
}
