using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One fragment file of a session.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class SessionFileXml
    {
        /// <summary>
        /// The file id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The position of the file in the session.
        /// </summary>
        [XmlAttribute]
        public int sequence { get; set; }

        /// <summary>
        /// The sessions version at which the file was added.
        /// </summary>
        [XmlAttribute]
        public long version { get; set; }
    }
}
