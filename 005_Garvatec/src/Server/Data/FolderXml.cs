using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// One repository folder.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    [XmlRoot(Namespace = DataConverter.RepositoryNamespace, IsNullable = false)]
    public class FolderXml
    {
        /// <summary>
        /// The details of the folder, or null when only the id and version are sent.
        /// </summary>
        [XmlElement]
        public FolderDetailXml folderDetail { get; set; }

        /// <summary>
        /// The folder id.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The folders version at which the folder last changed.
        /// </summary>
        [XmlAttribute]
        public long version { get; set; }

        /// <summary>
        /// True when the folder has been deleted.
        /// </summary>
        [XmlAttribute]
        public bool deleted { get; set; }
    }
}
