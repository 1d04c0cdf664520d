using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One stored credential.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.CredentialNamespace)]
    public class StoredCredentialXml
    {
        /// <summary>
        /// The name the credential is stored under.
        /// </summary>
        [XmlAttribute]
        public string key { get; set; }

        /// <summary>
        /// The account name.
        /// </summary>
        [XmlAttribute]
        public string account { get; set; }

        /// <summary>
        /// The password.
        /// </summary>
        [XmlAttribute]
        public string password { get; set; }
    }
}
