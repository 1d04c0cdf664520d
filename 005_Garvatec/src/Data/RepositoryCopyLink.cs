using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// Encapsulates the information we want to know about what's to be copied
    /// </summary>
    [Serializable]
    public class RepositoryCopyLink : ISerializable
    {
        /// <summary>
        /// Instantiates a new instance of this class.
        /// </summary>
        public RepositoryCopyLink(string repositoryName, Guid? rootFolderId, Guid[] folderIds, Guid[] sessionIds)
        {
            // An empty name is rejected as well as null, both with ArgumentNullException.
            if (String.IsNullOrEmpty(repositoryName))
                throw new ArgumentNullException("repositoryName");

            this.RepositoryName = repositoryName;
            this.ParentFolderId = rootFolderId;
            this.FolderIds = folderIds;
            this.SessionIds = sessionIds;
        }

        /// <summary>
        /// ISerializable constructor
        /// </summary>
        protected RepositoryCopyLink(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            this.RepositoryName = info.GetString("RepositoryName");
            // Reverses the serialization rule below: Guid.Empty stands for the root folder and is
            // read back as null.
            Guid requestedFolderId = (Guid)info.GetValue("ParentFolderId", typeof(Guid));
            if (requestedFolderId == Guid.Empty)
            {
                this.ParentFolderId = null;
            }
            else 
            {
                this.ParentFolderId = requestedFolderId;
            }

            // The arrays were stored as written, so null arrays round-trip as null.
            this.FolderIds = (Guid[])info.GetValue("FolderIds", typeof(Array));
            this.SessionIds = (Guid[])info.GetValue("SessionIds", typeof(Array));
        }

        /// <summary>
        /// Accessor returns the repository from which to copy the files
        /// </summary>
        public string RepositoryName { get; private set; }

        /// <summary>
        /// Accessor returns the id's of the folders to copy
        /// </summary>
        public Guid[] FolderIds { get; private set; }

        /// <summary>
        /// Accessor returns the id's of the sessions to copy
        /// </summary>
        public Guid[] SessionIds { get; private set; }

        /// <summary>
        /// Accessor returns the id of the folder to which the sessions and folders should be added.
        /// </summary>
        /// <remarks>A null value represents the root folder.</remarks>
        public Guid? ParentFolderId { get; private set; }

        #region ISerializable Members

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("RepositoryName", this.RepositoryName); //for quick accessibility when considering the copy operation
            //folder id could be null; can't serialize that except as an empty Guid.
            info.AddValue("ParentFolderId", ParentFolderId.HasValue ? ParentFolderId.Value : Guid.Empty);
            info.AddValue("FolderIds", this.FolderIds);
            info.AddValue("SessionIds", this.SessionIds);
        }

        #endregion
    }
}
