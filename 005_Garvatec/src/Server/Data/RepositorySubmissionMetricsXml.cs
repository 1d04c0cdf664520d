using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The daily submission metrics of a Hub.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class RepositorySubmissionMetricsXml
    {
        /// <summary>
        /// The metrics, one a day.
        /// </summary>
        [XmlElement("metric")]
        public RepositorySubmissionMetricXml[] metric { get; set; }
    }
}
