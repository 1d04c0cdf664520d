using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The ports on which a Hub accepts live streams.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class LiveStreamServerXml
    {
        /// <summary>
        /// The port agents stream sessions to.
        /// </summary>
        [XmlAttribute]
        public int agentPort { get; set; }

        /// <summary>
        /// The port clients watch live sessions on.
        /// </summary>
        [XmlAttribute]
        public int clientPort { get; set; }

        /// <summary>
        /// True when the live stream ports use SSL.
        /// </summary>
        [XmlAttribute]
        public bool useSsl { get; set; }
    }
}
