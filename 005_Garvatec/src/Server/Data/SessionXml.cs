using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One session as the Hub and its clients exchange it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class SessionXml
    {
        /// <summary>
        /// The summary of the session, or null when only the id and version are sent.
        /// </summary>
        [XmlElement]
        public SessionDetailXml sessionDetail { get; set; }

        /// <summary>
        /// The fragment files of the session, or null when there are none.
        /// </summary>
        [XmlElement("file")]
        public SessionFileXml[] files { get; set; }

        /// <summary>
        /// The session id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The sessions version at which the session last changed.
        /// </summary>
        [XmlAttribute]
        public long version { get; set; }

        /// <summary>
        /// True when the session has been deleted.
        /// </summary>
        [XmlAttribute]
        public bool deleted { get; set; }

        /// <summary>
        /// True when all of the session's data is present.
        /// </summary>
        [XmlAttribute]
        public bool isComplete { get; set; }

        /// <summary>
        /// True when isComplete is sent.
        /// </summary>
        [XmlIgnore]
        public bool isCompleteSpecified { get; set; }
    }
}
