using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A point in time with its offset from UTC, in the form the Hub's XML documents carry it.
    /// </summary>
    /// <remarks>The clock time and the offset travel separately because XmlSerializer has no
    /// DateTimeOffset form; DataConverter converts between the two.</remarks>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class DateTimeOffsetXml
    {
        /// <summary>
        /// The local clock time at the offset.
        /// </summary>
        [XmlAttribute]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The offset from UTC in minutes.
        /// </summary>
        [XmlAttribute]
        public int Offset { get; set; }
    }
}
