using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Represents a Garvatec repository folder.  May include some parameters that can only be determined by
    /// parsing the contents of an associated index database.
    /// </summary>
    public class RepositoryFolder
    {
        #region Constructors

        /// <summary>
        /// The parent must be set last because SetParentFolder reads the repository, which is
        /// assigned above.
        /// </summary>
        internal RepositoryFolder(RepositoryBase repositoryBase, Guid Id, RepositoryFolder parentFolder, string name, RepositoryFolderType folderType,
                                  string selectCriteria)
        {
            m_Id = Id;
            m_Repository = repositoryBase;
            m_Name = name;
            m_FolderType = folderType;
            m_SelectCriteria = selectCriteria;

            SetParentFolder(parentFolder);
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Returns the Folder Type of this folder.
        /// </summary>
        public RepositoryFolderType FolderType
        {
            get { return m_FolderType; }
        }

        /// <summary>
        /// The folder ID's for this folder
        /// </summary>
        public Guid Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Determines if the passed folder name is legal in the current context.
        /// </summary>
        /// <param name="newName">The proposed new folder name.</param>
        public bool IsValidName(string newName)
        {
            //can't be blank or null

            if (String.IsNullOrEmpty(newName))
            {
                return false;
            }

            //after trimming, the name can't also be empty
            string trimmedName = newName.Trim();

            if (String.IsNullOrEmpty(trimmedName))
            {
                return false;
            }

            //check for duplicates in the parent directory
            RepositoryFolder duplicateFolder;
            // Lookup in the peer collection uses the trimmed name; finding this same folder is
            // allowed so that re-saving its current name is valid.
            if (m_ParentFolderCollection.TryGetValue(trimmedName, out duplicateFolder) && ReferenceEquals(duplicateFolder, this) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The name of this folder
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                ChangeName(value);
            }
        }

        /// <summary>
        /// Accessor returns true if this folder has unsaved changes.
        /// </summary>
        public bool IsDirty
        {
            get { return m_IsDirty; }
        }

        
        /// <summary>
        /// The descriptor of the folder this one is contained in, if any.  Null for the root folder.
        /// </summary>
        public RepositoryFolder ParentFolder
        {
            get
            {
                return m_ParentFolder;
            }

            set
            {
                ChangeParentFolder(value);
            }
        }

        /// <summary>
        /// The ID of the parent folder, if any.
        /// </summary>
        public Guid? ParentFolderId
        {
            get
            {
                if (m_ParentFolder != null)
                    return m_ParentFolder.Id;
                else
                    return null;
            }
        }

        /// <summary>
        /// The logical path of this folder in the repository context
        /// </summary>
        public string Path
        {
            get
            {
                if (m_ParentFolder == null)
                    return "$\\";

                // Builds from the parent's own path plus its name, so a folder under root folder
                // "A" gets "$\A\"; this folder's own name is never included.
                return m_ParentFolder.Path + m_ParentFolder.Name + "\\";
            }
        }

        /// <summary>
        /// Implements the copy operation of the parent repository for this folder.
        /// </summary>
        public void PerformCopy(ProgressMonitorStack progressMonitors, RepositoryCopyLink link)
        {
            m_Repository.PerformCopy(progressMonitors, link, this);
        }

        /// <summary>
        /// Implements the move operation of the parent repository for this folder.
        /// </summary>
        public void PerformMove(ProgressMonitorStack progressMonitors, RepositoryCopyLink link)
        {
            m_Repository.PerformMove(progressMonitors, link, this);
        }

        /// <summary>
        /// Accessor returns the folders contained at the same level as this folder.
        /// </summary>
        public RepositoryFolderCollection PeerFolders
        {
            get
            {
                return m_ParentFolderCollection;
            }
        }

        /// <summary>
        /// Removes this folder and all sub-folders, but not the sessions that might be in them.
        /// </summary>
        public bool Remove()
        {
            // Delegates to the peer collection, which is the parent's SubFolders or the
            // repository's top-level folders.
            return m_ParentFolderCollection.Remove(this);
        }

        /// <summary>
        /// Clears the cached list of contained sessions and reloads them from the database.
        /// </summary>
        public void Refresh()
        {
            //if we have a filter, now is the time to update it's session list.
            if (m_Filter != null)
            {
                // Only folders whose sessions were already loaded hold a filter; otherwise nothing
                // happens here and the first Sessions access loads fresh ids.
                m_Filter.SetSessions(GetSessionIds(true));
                // Reassigning the filter makes the collection re-evaluate its items against the
                // new id set.
                m_Sessions.Filter = summary => m_Filter.SessionMatchPredicate(summary);
            }
        }

        /// <summary>
        /// The collection of folders contained in this folder by reference.
        /// </summary>
        public RepositoryFolderCollection SubFolders
        {
            get
            {
                EnsureFoldersLoaded();
                return m_SubFolders;
            }
        }

        /// <summary>
        /// The select criteria that is used to filter sessions into this folder.
        /// </summary>
        public string SelectCriteria
        {
            get
            {
                return m_SelectCriteria;
            }

            set
            {
                m_SelectCriteria = value;
            }
        }

        /// <summary>
        /// Saves the folder properties (name, parent) into the repository database.
        /// </summary>
        public void Save()
        {
            m_Repository.Index.SaveFolder(m_Id, m_Name, m_ParentFolder, m_SelectCriteria);
        }

        /// <summary>
        /// Returns the number of sessions and bytes of sessions contained in this folder.
        /// </summary>
        public void GetStats(out int sessions, out int problemSessions, out int files, out Int64 fileBytes)
        {
            m_Repository.Index.FolderStatsGet(m_Id, out sessions, out problemSessions, out files, out fileBytes);
        }

        /// <summary>
        /// Provides a list of all the sessions included in this folder.
        /// </summary>
        public IList<Guid> GetSessionIds()
        {
            return GetSessionIds(false);
        }

        /// <summary>
        /// Provides a list of all the sessions indexed against this folder
        /// </summary>
        /// <param name="recursive">If true, also include sub-folders.</param>
        public IList<Guid> GetSessionIds(bool recursive)
        {
            return m_Repository.GetSessionsByFolder(m_Id, recursive);
        }

        /// <summary>
        /// Returns the session summary collection associated with the sessions contained in this folder,
        /// including sub folders recursively.
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get
            {
                EnsureSessionsLoaded();
                return m_Sessions;
            }
        }

        #endregion

        #region Private Fields and Stuff

        class RepositoryFolderFilter
        {
            private readonly RepositoryFolder m_Folder;
            private Dictionary<Guid, Guid> m_SessionIds;

            public RepositoryFolderFilter(RepositoryFolder folder)
            {
                m_Folder = folder;
            }

            public void SetSessions(IList<Guid> sessionIds)
            {
                // The id is used as both key and value only to get constant-time membership
                // checks; duplicate ids in the list would throw.
                m_SessionIds = new Dictionary<Guid, Guid>(sessionIds.Count);

                foreach (Guid sessionId in sessionIds)
                {
                    m_SessionIds.Add(sessionId, sessionId);
                }
            }

            public RepositoryFolder Folder
            {
                get { return m_Folder; }
            }

            public bool SessionMatchPredicate(ISessionSummary item)
            {
                // Throws if called before SetSessions, since the dictionary is only created there.
                return m_SessionIds.ContainsKey(item.Id);
            }
        }

        private readonly Guid m_Id; //this is the repository index database id that identifies this folder.
        private readonly RepositoryBase m_Repository;
        private readonly RepositoryFolderType m_FolderType;

        private RepositoryFolder m_ParentFolder;
        private RepositoryFolderCollection m_ParentFolderCollection;

        private string m_Name;
        private string m_SelectCriteria;
        private bool m_IsDirty;

        private readonly object m_Lock = new object();

        private SessionSummaryCollection m_Sessions;
        private RepositoryFolderFilter m_Filter;

        private RepositoryFolderCollection m_SubFolders;

        #region Property Changed support

        /// <summary>
        /// Raised when a property of this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Support methods

        private void ChangeName(string newName)
        {
            string originalName = m_Name; //cache in case we need to rollback

            // Trims without validating; callers are expected to check IsValidName first, and a
            // null name throws here.
            m_Name = newName.Trim();
            
            //Save the new folder...
            try
            {
                // Persist before touching the in-memory collections so a failed save can be undone
                // by restoring the name alone.
                Save();
            }
            catch
            {
                m_Name = originalName;
                throw;
            }

            //and finish up changing it...
            m_ParentFolderCollection.Rename(this, originalName, m_Name);

            SendPropertyChanged("Name");
        }

        private void ChangeParentFolder(RepositoryFolder newParentFolder)
        {
            if (ReferenceEquals(newParentFolder, m_ParentFolder))
            {
                return; //no actual change
            }

            // Both parent and collection are cached because SetParentFolder replaces them, and the
            // move needs the old collection.
            RepositoryFolder originalParent = m_ParentFolder; //cache in case we need to rollback
            RepositoryFolderCollection originalParentCollection = m_ParentFolderCollection;

            // Must precede Save, which writes m_ParentFolder to the database.
            SetParentFolder(newParentFolder);

            //save now...
            try
            {
                Save();
            }
            catch
            {
                // Restores the parent and recomputes the peer collection together, keeping them
                // consistent after a failed save.
                SetParentFolder(originalParent);
                throw;
            }

            //and finish up changing it...
            originalParentCollection.Move(this, newParentFolder);

            SendPropertyChanged("ParentFolder");
        }

        private void EnsureFoldersLoaded()
        {
            if (m_SubFolders == null)
            {
                m_SubFolders = new RepositoryFolderCollection(m_Repository, this);
            }
        }

        private void EnsureSessionsLoaded()
        {
            // The lock ensures only one filter and clone are built when several threads hit
            // Sessions first at once.
            lock (m_Lock)
            {
                if (m_Sessions == null)
                {
                    m_Filter = new RepositoryFolderFilter(this);
                    m_Filter.SetSessions(GetSessionIds(true));
                    // The clone's predicate reads m_Filter at call time, so Refresh can swap the
                    // id set without rebuilding the collection.
                    m_Sessions = m_Repository.Sessions.Clone(summary => m_Filter.SessionMatchPredicate(summary));
                }
            }
        }

        private void SetParentFolder(RepositoryFolder parentFolder)
        {
            m_ParentFolder = parentFolder;
            // Reading SubFolders on the parent creates its collection if needed; a null parent
            // means the folder sits in the repository's top-level list.
            m_ParentFolderCollection = (m_ParentFolder == null) ? m_Repository.Folders : m_ParentFolder.SubFolders;
        }

        private void SendPropertyChanged(string propertyName)
        {
            // Every change notification marks the folder dirty, even though the change has already
            // been saved.
            m_IsDirty = true;

            PropertyChangedEventHandler handler = PropertyChanged; //localize for threading safety

            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #endregion
    }
}
