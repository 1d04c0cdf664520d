using System.Xml.Serialization;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Configuration shared by everyone using the repository, saved as XML: the Gemini server and the mappings from
    /// sessions to Gemini projects.
    /// </summary>
    [XmlRoot("GeminiCommonConfig")]
    public class CommonConfig
    {
        /// <summary>
        /// Starts with no server and an empty mapping list; XmlSerializer runs this before reading, so a file without
        /// mappings still gives a list to add to.
        /// </summary>
        public CommonConfig()
        {
            Mappings = new MappingList();
        }

        /// <summary>
        /// The address of the Gemini site, without the API path (e.g. http://server/gemini).
        /// </summary>
        [XmlAttribute("url")]
        public string Url { get; set; }

        /// <summary>
        /// The resolution of issues that analysis leaves alone, not updating them; 0 for none.
        /// </summary>
        [XmlAttribute("lockedResolutionId")]
        public int LockedResolutionId { get; set; }

        /// <summary>
        /// The mappings from session product, application, version, environment and promotion level to the Gemini
        /// project and fields of new issues, in the order they are tried.
        /// </summary>
        [XmlArray("mappings")]
        [XmlArrayItem("mapping")]
        public MappingList Mappings { get; set; }

        /// <summary>
        /// Finds the first mapping for a session.
        /// </summary>
        /// <param name="session">The session whose summary is matched.</param>
        /// <returns>The mapping, or null if none matches.</returns>
        public Mapping FindTarget(Garvatec.Analyst.Data.ISession session)
        {
            return (Mappings == null) ? null : Mappings.FindMatch(session.Summary);
        }
    }
}
