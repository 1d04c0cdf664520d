using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One application-defined property of a session.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class SessionPropertyXml
    {
        /// <summary>
        /// The property id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The property name.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// The property value.
        /// </summary>
        [XmlAttribute]
        public string value { get; set; }
    }
}
