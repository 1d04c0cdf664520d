using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The publishing status of a client repository on the Hub.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum ClientRepositoryStatusXml
    {
        /// <summary>
        /// The client does not know the status.
        /// </summary>
        Unknown,
        /// <summary>
        /// The repository is waiting for approval to publish.
        /// </summary>
        Pending,
        /// <summary>
        /// The repository is approved for publishing.
        /// </summary>
        Active,
        /// <summary>
        /// Publishing for the repository is suspended.
        /// </summary>
        Suspended
    }
}
