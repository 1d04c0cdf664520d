using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A client repository registered with a Hub.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class ClientRepositoryXml
    {
        /// <summary>
        /// When the repository was registered.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml addedDt { get; set; }

        /// <summary>
        /// When the repository last contacted the hub.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml lastContactDt { get; set; }

        /// <summary>
        /// The repository id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The publishing status of the repository.
        /// </summary>
        [XmlAttribute]
        public ClientRepositoryStatusXml status { get; set; }

        /// <summary>
        /// The name under which the repository subscribes.
        /// </summary>
        [XmlAttribute]
        public string hostName { get; set; }

        /// <summary>
        /// The key of the computer the repository is on.
        /// </summary>
        [XmlAttribute]
        public string computerKey { get; set; }

        /// <summary>
        /// The repository's public key.
        /// </summary>
        [XmlAttribute]
        public string publicKey { get; set; }

        /// <summary>
        /// The sessions version the repository has reached.
        /// </summary>
        [XmlAttribute]
        public long currentSessionsVersion { get; set; }
    }
}
