using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The submissions a Hub received on one day.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class RepositorySubmissionMetricXml
    {
        /// <summary>
        /// The metric id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The day.
        /// </summary>
        [XmlAttribute]
        public DateTime date { get; set; }

        /// <summary>
        /// The number of sessions received.
        /// </summary>
        [XmlAttribute]
        public int sessions { get; set; }

        /// <summary>
        /// The number of sessions with critical messages.
        /// </summary>
        [XmlAttribute]
        public int criticalSessions { get; set; }

        /// <summary>
        /// The number of sessions with errors.
        /// </summary>
        [XmlAttribute]
        public int errorSessions { get; set; }

        /// <summary>
        /// The number of computers that sent sessions.
        /// </summary>
        [XmlAttribute]
        public int uniqueHosts { get; set; }

        /// <summary>
        /// The number of bytes received.
        /// </summary>
        [XmlAttribute]
        public long bytesReceived { get; set; }
    }
}
