using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The kind of a repository folder.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public enum FolderTypeXml
    {
        /// <summary>
        /// Sessions are placed in the folder by hand.
        /// </summary>
        Manual,
        /// <summary>
        /// The folder holds the results of a search.
        /// </summary>
        Search,
        /// <summary>
        /// The folder holds the sessions its selection criteria match.
        /// </summary>
        Dynamic
    }
}
