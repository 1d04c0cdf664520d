using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A list of stored credentials.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.CredentialNamespace)]
    [XmlRoot(Namespace = DataConverter.CredentialNamespace, IsNullable = false)]
    public class StoredCredentialsListXml
    {
        /// <summary>
        /// The credentials.
        /// </summary>
        [XmlElement("credential")]
        public StoredCredentialXml[] credential { get; set; }
    }
}
