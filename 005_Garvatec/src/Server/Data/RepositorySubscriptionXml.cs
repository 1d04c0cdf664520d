using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The settings of a local repository's subscription to a Hub, as stored on disk.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class RepositorySubscriptionXml
    {
        /// <summary>
        /// When the subscription was made.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml addedDt { get; set; }

        /// <summary>
        /// The repository id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// How sessions are synchronized.
        /// </summary>
        [XmlAttribute]
        public SessionSynchronizationModeXml syncMode { get; set; }

        /// <summary>
        /// True when the hub is the hosted service.
        /// </summary>
        [XmlAttribute]
        public bool useGarvatecSds { get; set; }

        /// <summary>
        /// The customer name on the hosted service.
        /// </summary>
        [XmlAttribute]
        public string customerName { get; set; }

        /// <summary>
        /// The hub's host name.
        /// </summary>
        [XmlAttribute]
        public string hostName { get; set; }

        /// <summary>
        /// The hub's port.
        /// </summary>
        [XmlAttribute]
        public int port { get; set; }

        /// <summary>
        /// True when port is stored.
        /// </summary>
        [XmlIgnore]
        public bool portSpecified { get; set; }

        /// <summary>
        /// True when the hub is reached over SSL.
        /// </summary>
        [XmlAttribute]
        public bool useSsl { get; set; }

        /// <summary>
        /// True when useSsl is stored.
        /// </summary>
        [XmlIgnore]
        public bool useSslSpecified { get; set; }

        /// <summary>
        /// The hub's application base directory.
        /// </summary>
        [XmlAttribute]
        public string applicationBaseDirectory { get; set; }

        /// <summary>
        /// The computer key the hub knows this computer by.
        /// </summary>
        [XmlAttribute]
        public string computerKey { get; set; }
    }
}
