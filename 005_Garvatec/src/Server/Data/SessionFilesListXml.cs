using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The list of the fragment files a session has on the Hub.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class SessionFilesListXml
    {
        /// <summary>
        /// The fragment files, or null when there are none.
        /// </summary>
        [XmlElement("file")]
        public SessionFileXml[] files { get; set; }

        /// <summary>
        /// True when the session is held as one data file rather than fragments.
        /// </summary>
        [XmlAttribute]
        public bool singleStreamOnly { get; set; }
    }
}
