using System;
using System.Xml.Serialization;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The details of a repository folder.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = DataConverter.RepositoryNamespace)]
    public class FolderDetailXml
    {
        /// <summary>
        /// When the folder was last updated.
        /// </summary>
        [XmlElement]
        public DateTimeOffsetXml updatedDt { get; set; }

        /// <summary>
        /// The sessions in the folder.
        /// </summary>
        [XmlElement("session")]
        public SessionXml[] sessions { get; set; }

        /// <summary>
        /// The sessions to add to the folder.
        /// </summary>
        [XmlElement("addedSession")]
        public SessionXml[] addedSessions { get; set; }

        /// <summary>
        /// The sessions to remove from the folder.
        /// </summary>
        [XmlElement("removedSession")]
        public SessionXml[] removedSessions { get; set; }

        /// <summary>
        /// The selection criteria of a dynamic folder.
        /// </summary>
        [XmlElement]
        public string selectionCriteriaXml { get; set; }

        /// <summary>
        /// The folder name.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// The id of the parent folder, or null for a root folder.
        /// </summary>
        [XmlAttribute]
        public string parentFolderId { get; set; }

        /// <summary>
        /// The kind of folder.
        /// </summary>
        [XmlAttribute]
        public FolderTypeXml folderType { get; set; }

        /// <summary>
        /// The user who last updated the folder.
        /// </summary>
        [XmlAttribute]
        public string updateUser { get; set; }
    }
}
