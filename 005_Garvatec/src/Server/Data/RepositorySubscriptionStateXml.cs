using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The progress of a subscription, as stored on disk.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class RepositorySubscriptionStateXml
    {
        /// <summary>
        /// When the hub was last contacted.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml lastContactDt { get; set; }

        /// <summary>
        /// The sessions version whose headers have been retrieved.
        /// </summary>
        [XmlAttribute]
        public long sessionsVersion { get; set; }

        /// <summary>
        /// The sessions version whose data has been retrieved.
        /// </summary>
        [XmlAttribute]
        public long sessionsDataVersion { get; set; }
    }
}
