using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A list of sessions with the sessions version it is current as of.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class SessionsListXml
    {
        /// <summary>
        /// The sessions in the list, or null when there are none.
        /// </summary>
        [XmlElement("session")]
        public SessionXml[] sessions { get; set; }

        /// <summary>
        /// The sessions version the list is current as of.
        /// </summary>
        [XmlAttribute]
        public long version { get; set; }
    }
}
