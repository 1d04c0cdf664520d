using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The configuration a Hub reports to its clients.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class HubConfigurationXml
    {
        /// <summary>
        /// When the hub's service ends, or null when it does not expire.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml expirationDt { get; set; }

        /// <summary>
        /// The hub's live stream ports, or null when live streaming is off.
        /// </summary>
        [XmlElement]
        public LiveStreamServerXml liveStream { get; set; }

        /// <summary>
        /// The status of the hub.
        /// </summary>
        [XmlAttribute]
        public HubStatusXml status { get; set; }

        /// <summary>
        /// The version of the protocol the hub speaks.
        /// </summary>
        [XmlAttribute]
        public string protocolVersion { get; set; }

        /// <summary>
        /// The hub's public key, used to encrypt data sent to it.
        /// </summary>
        [XmlAttribute]
        public string publicKey { get; set; }

        /// <summary>
        /// How long in seconds a client may rely on this configuration.
        /// </summary>
        [XmlAttribute]
        public int timeToLive { get; set; }

        /// <summary>
        /// True when clients must use another hub, described by the redirect members.
        /// </summary>
        [XmlAttribute]
        public bool redirectRequested { get; set; }

        /// <summary>
        /// True when the redirect is to the hosted service.
        /// </summary>
        [XmlAttribute]
        public bool redirectUseGarvatecSds { get; set; }

        /// <summary>
        /// True when redirectUseGarvatecSds is sent.
        /// </summary>
        [XmlIgnore]
        public bool redirectUseGarvatecSdsSpecified { get; set; }

        /// <summary>
        /// The customer name on the hosted service to redirect to.
        /// </summary>
        [XmlAttribute]
        public string redirectCustomerName { get; set; }

        /// <summary>
        /// The host name to redirect to.
        /// </summary>
        [XmlAttribute]
        public string redirectHostName { get; set; }

        /// <summary>
        /// True when the redirect uses SSL.
        /// </summary>
        [XmlAttribute]
        public bool redirectUseSsl { get; set; }

        /// <summary>
        /// True when redirectUseSsl is sent.
        /// </summary>
        [XmlIgnore]
        public bool redirectUseSslSpecified { get; set; }

        /// <summary>
        /// The port to redirect to.
        /// </summary>
        [XmlAttribute]
        public int redirectPort { get; set; }

        /// <summary>
        /// True when redirectPort is sent.
        /// </summary>
        [XmlIgnore]
        public bool redirectPortSpecified { get; set; }

        /// <summary>
        /// The application base directory to redirect to.
        /// </summary>
        [XmlAttribute]
        public string redirectApplicationBaseDirectory { get; set; }
    }
}
