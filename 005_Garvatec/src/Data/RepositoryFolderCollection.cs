using System;
using System.Collections;
using System.Collections.Generic;

using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// A list of RepositoryFolders, a component of an IAnalystRepository
    /// </summary>
    public class RepositoryFolderCollection : IList<RepositoryFolder> 
    {
        /// <summary>
        /// Invoked whenever the collection is changed.
        /// </summary>
        public event EventHandler<CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>> CollectionChanged;

        /// <summary>
        /// Every folder sits in three structures at once: the id and name dictionaries and the
        /// ordered list. OnItemAdd and OnItemRemove keep all three in step.
        /// </summary>
        private readonly RepositoryBase m_Repository;
        private readonly RepositoryFolder m_ParentFolder;
        private readonly bool m_ReadOnly;

        /// <summary>
        /// Set before OnLoad runs, so that calls made during loading do not start the load again.
        /// </summary>
        private bool m_Loaded;

        private readonly Dictionary<Guid, RepositoryFolder> m_DictionaryById = new Dictionary<Guid, RepositoryFolder>();
        /// <summary>
        /// Names are matched ignoring case, so "Logs" and "logs" cannot both be in one collection.
        /// OnItemAdd throws on the second one.
        /// </summary>
        private readonly Dictionary<string, RepositoryFolder> m_DictionaryByName = new Dictionary<string, RepositoryFolder>(StringComparer.OrdinalIgnoreCase);
        private readonly List<RepositoryFolder> m_List = new List<RepositoryFolder>();

        internal RepositoryFolderCollection(RepositoryBase repository)
            : this(repository, null)
        {
        }

        internal RepositoryFolderCollection(RepositoryBase repository, RepositoryFolder parentFolder)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            m_Repository = repository;
            m_ParentFolder = parentFolder;
            m_ReadOnly = false; //currently EVERY collection is read-write.
        }

        /// <summary>
        /// Add a new RepositoryFolder to this repository.
        /// </summary>
        /// <param name="name">The name of this folder.</param>
        /// <param name="folderType">The type of this folder (determining its icon and behavior).</param>
        /// <returns>The new folder.</returns>
        public RepositoryFolder Add(string name, RepositoryFolderType folderType)
        {
            return Add(name, folderType, string.Empty);
        }

        /// <summary>
        /// Add a new RepositoryFolder to this repository.
        /// </summary>
        /// <param name="name">The name of this folder.</param>
        /// <param name="folderType">The type of this folder (determining its icon and behavior).</param>
        /// <param name="selectCriteria">The select criteria of this folder (empty if it doesn't have one).</param>
        /// <returns>The new folder.</returns>
        public RepositoryFolder Add(string name, RepositoryFolderType folderType, string selectCriteria)
        {
            // Load before creating the new folder. A later first load would read the folder back
            // from the index and add it a second time.
            EnsureLoaded();

            // A fresh id for the new folder, so the id dictionary cannot clash. A duplicate name
            // throws here, before the index stores the folder.
            if (m_DictionaryByName.ContainsKey(name))
                throw new ArgumentException("A folder with this name already exists in the collection.", "name");

            Guid newFolderId = Guid.NewGuid();

            //first add it to the index (which will write-lock the index and honor concurrency issues) -- then add it to the collection and return the new object.
            m_Repository.Index.AddFolder(newFolderId, m_ParentFolder, name, folderType, selectCriteria);

            // Built only after the index accepted the folder. If AddFolder throws, the collection
            // is left unchanged.
            RepositoryFolder newItem = new RepositoryFolder(m_Repository, newFolderId, m_ParentFolder, name, folderType, selectCriteria);
            Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Indicates if this collection contains the specified key (id).
        /// </summary>
        public bool ContainsKey(Guid key)
        {
            EnsureLoaded();
            return m_DictionaryById.ContainsKey(key);
        }

        /// <summary>
        /// Indicates if this collection contains the specified key (name).
        /// </summary>
        public bool ContainsKey(string key)
        {
            EnsureLoaded();
            return m_DictionaryByName.ContainsKey(key);
        }

        /// <summary>
        /// The repository object this collection is a component of.
        /// </summary>
        public IPersistentRepository Repository
        {
            get { return m_Repository; }
        }

        /// <summary>
        /// Refresh this collection from the underlying content.
        /// </summary>
        public void Refresh()
        {
            // A first call only loads. Later calls reconcile against the index, so existing folder
            // objects and the order of the list are kept.
            if (m_Loaded)
                OnRefresh();
            else
                EnsureLoaded();
        }

        /// <summary>
        /// Gets the value with the specified key -- and indicate if the collection contained that key or not.
        /// </summary>
        public bool TryGetValue(Guid key, out RepositoryFolder value)
        {
            EnsureLoaded();
            return m_DictionaryById.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets the value with the specified key -- and indicate if the collection contained that key or not.
        /// </summary>
        public bool TryGetValue(string key, out RepositoryFolder value)
        {
            EnsureLoaded();
            return m_DictionaryByName.TryGetValue(key, out value);
        }

        IEnumerator<RepositoryFolder> IEnumerable<RepositoryFolder>.GetEnumerator()
        {
            EnsureLoaded();
            return m_List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            EnsureLoaded();
            return m_List.GetEnumerator();
        }

        /// <summary>
        /// Gets the index of the specified item if it is in this collection (-1 if not).
        /// </summary>
        public int IndexOf(RepositoryFolder item)
        {
            EnsureLoaded();
            return m_List.IndexOf(item);
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public void Insert(int index, RepositoryFolder item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Remove the item at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            EnsureLoaded();

            // An index outside the list throws ArgumentOutOfRangeException here, before anything
            // is removed from the index.
            RepositoryFolder item = m_List[index];
            Remove(item);
        }

        /// <summary>
        /// Only the name dictionary is re-keyed. The id and the list position stay the same, and no
        /// CollectionChanged is raised. If newName already exists, Add throws after the old key has
        /// been removed.
        /// </summary>
        internal void Rename(RepositoryFolder item, string originalName, string newName)
        {
            m_DictionaryByName.Remove(originalName);
            m_DictionaryByName.Add(newName, item);
        }

        /// <summary>
        /// Gets the repository folder at the specified index.
        /// </summary>
        public RepositoryFolder this[int index]
        {
            get
            {
                EnsureLoaded();
                return m_List[index];
            }
            set
            {
                // Assigning by position would bypass the index and the two dictionaries, so it is
                // refused.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the repository folder with the specified key (id).
        /// </summary>
        public RepositoryFolder this[Guid key]
        {
            get
            {
                EnsureLoaded();
                // An unknown id throws KeyNotFoundException. Use TryGetValue to probe.
                return m_DictionaryById[key];
            }
        }

        /// <summary>
        /// Gets the repository folder with the specified key (name).
        /// </summary>
        public RepositoryFolder this[string key]
        {
            get
            {
                EnsureLoaded();
                return m_DictionaryByName[key];
            }
        }

        /// <summary>
        /// Adds a new item to this collection.
        /// </summary>
        public void Add(RepositoryFolder item)
        {
            EnsureLoaded();

            OnItemAdd(item);
            OnCollectionChanged(new CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>(this, item, CollectionAction.Add));
        }

        /// <summary>
        /// Clear all the items from this collection.
        /// </summary>
        public void Clear()
        {
            EnsureLoaded();

            // An empty collection raises no Clear event. Only the in-memory lists are cleared; the
            // index is not touched.
            if (m_List.Count > 0)
            {
                m_List.Clear();
                m_DictionaryById.Clear();
                m_DictionaryByName.Clear();
                OnCollectionChanged(new CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>(this, null, CollectionAction.Clear));
            }
        }

        /// <summary>
        /// Indicates if this collection contains the specified item.
        /// </summary>
        public bool Contains(RepositoryFolder item)
        {
            EnsureLoaded();
            // Membership is decided by id, not by reference. A different object with the same id
            // counts as contained.
            return m_DictionaryById.ContainsKey(item.Id);
        }

        /// <summary>
        /// Copies the items in this collection to an array.
        /// </summary>
        public void CopyTo(RepositoryFolder[] array, int arrayIndex)
        {
            EnsureLoaded();
            m_List.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Get the number of items in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                EnsureLoaded();
                return m_List.Count;
            }
        }

        /// <summary>
        /// Indicates whether or not this is a read-only collection.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_ReadOnly; }
        }

        /// <summary>
        /// Removes an item from this collection.
        /// </summary>
        public bool Remove(RepositoryFolder item)
        {
            EnsureLoaded();

            if (item == null)
                throw new ArgumentNullException("item", "A comment item must be provided to remove it from the collection.");

            // The index is written first and always, even when this collection does not hold the
            // item. A folder from another collection is still removed from the index.
            m_Repository.Index.FolderRemove(item.Id);

            bool doesHaveItem = OnItemRemove(item);
            if (doesHaveItem)
            {
                OnCollectionChanged(new CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>(this, item, CollectionAction.Remove));
            }
            return doesHaveItem;
        }

        /// <summary>
        /// Only the in-memory lists move, and no event is raised here. A folder with no new parent
        /// goes to the repository's top-level folders.
        /// </summary>
        internal void Move(RepositoryFolder folder, RepositoryFolder newParentFolder)
        {
            EnsureLoaded();

            RepositoryFolderCollection newParent = (newParentFolder == null) ? m_Repository.Folders : newParentFolder.SubFolders;

            // The folder is added to the new parent before it is taken out of this one. A name
            // clash there throws and leaves the folder where it was.
            newParent.OnItemAdd(folder);
            OnItemRemove(folder);
        }

        /// <summary>
        /// Invoked after changes to the collection are made.
        /// </summary>
        protected virtual void OnCollectionChanged(CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder> e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        /// <summary>
        /// Invoked to add a new item to the collection.
        /// </summary>
        protected virtual void OnItemAdd(RepositoryFolder item)
        {
            // A duplicate id or name throws on the matching dictionary Add. If the name Add
            // throws, the id entry has already been added.
            if (item == null)
                throw new ArgumentNullException("item", "A new item must be provided to add it to the collection.");

            m_DictionaryById.Add(item.Id, item);
            m_DictionaryByName.Add(item.Name, item);
            m_List.Add(item);
        }

        /// <summary>
        /// Invoked to remove an item from the collection.
        /// </summary>
        protected virtual bool OnItemRemove(RepositoryFolder item)
        {
            bool isRemoved = false;

            if (item == null)
                throw new ArgumentNullException("item", "A new item must be provided to remove it from the collection.");

            // Each structure is checked on its own, so an entry left in only one of them is still
            // cleaned up. The result is true if any of the three changed.
            if (m_DictionaryById.ContainsKey(item.Id))
            {
                m_DictionaryById.Remove(item.Id);
                isRemoved = true;
            }

            if (m_DictionaryByName.ContainsKey(item.Name))
            {
                m_DictionaryByName.Remove(item.Name);
                isRemoved = true;
            }

            if (m_List.Contains(item))
            {
                m_List.Remove(item);
                isRemoved = true;
            }

            return isRemoved;
        }

        /// <summary>
        /// Invoked the first time the collection is referenced to load the initial values from the repository.
        /// </summary>
        protected virtual void OnLoad()
        {
            //Fill in the Initial List (do NOT call Add() as that will lock the repository)

            System.Data.DataSet folderList = m_Repository.Index.GetFolders(GetParentFolderId());

            foreach (System.Data.DataRow row in folderList.Tables[0].Rows)
            {
                Guid folderId = (Guid)row["Folder_Id"];
                string name = (string)row["Name"];
                // Folder type names are parsed ignoring case. A name that is not a
                // RepositoryFolderType member throws ArgumentException.
                RepositoryFolderType folderType = (RepositoryFolderType)Enum.Parse(typeof(RepositoryFolderType), (string)row["Folder_Type_Name"], true);
                string selectCriteria = (string)row["Select_Criteria_XML"];

                RepositoryFolder newFolder = new RepositoryFolder(m_Repository, folderId, m_ParentFolder, name, folderType, selectCriteria);
                // Uses OnItemAdd rather than Add. Add would raise CollectionChanged for every
                // stored row and, in Add(name, ...), write to the index again.
                OnItemAdd(newFolder);
            }
        }

        /// <summary>
        /// Invoked when a refresh operation is requested against this collection.
        /// </summary>
        protected virtual void OnRefresh()
        {
            //OK, we're going to do our best to preserve the actual collection (of RepositoryFolder objects) and their properties. So basically
            //the process for refresh is to enumerate the folders and match them to collection or create new ones if they don't exist,
            //and then delete any existing ones that didn't match.

            System.Data.DataSet folderList = m_Repository.Index.GetFolders(GetParentFolderId());

            Dictionary<Guid, RepositoryFolder> survivors = new Dictionary<Guid, RepositoryFolder>();

            foreach (System.Data.DataRow row in folderList.Tables[0].Rows)
            {
                Guid folderId = (Guid)row["Folder_Id"];

                RepositoryFolder existingFolder;
                // Rows whose id is already loaded keep their existing object. Changes made in the
                // index to that folder's name or type are not picked up here.
                if (TryGetValue(folderId, out existingFolder))
                {
                    survivors.Add(folderId, existingFolder);
                }
                else
                {
                    string name = (string)row["Name"];
                    RepositoryFolderType folderType = (RepositoryFolderType)Enum.Parse(typeof(RepositoryFolderType), (string)row["Folder_Type_Name"], true);
                    string selectCriteria = (string)row["Select_Criteria_XML"];

                    RepositoryFolder newFolder = new RepositoryFolder(m_Repository, folderId, m_ParentFolder, name, folderType, selectCriteria);
                    // A folder no longer in the index that holds the same name is removed first.
                    RepositoryFolder staleFolder;
                    if (TryGetValue(name, out staleFolder) && !ContainsFolderId(folderList.Tables[0], staleFolder.Id))
                        Remove(staleFolder);

                    // New rows go through Add, so listeners get one Add event per folder found on
                    // refresh.
                    Add(newFolder);
                    survivors.Add(folderId, newFolder);
                }
            }

            //Now finally we have to remove any items in the collection that are NOT in the survivors list:
            if (survivors.Count < m_List.Count) //doing it this way maintains the order as it filters any deletions.
            {
                // Stale folders are gathered first because removing them from m_List while
                // enumerating it would invalidate the enumerator. Example: 5 loaded and 3
                // surviving gives a capacity of 2.
                List<RepositoryFolder> targets = new List<RepositoryFolder>(m_List.Count - survivors.Count);
                foreach (RepositoryFolder currentFolder in m_List)
                {
                    //if it's not a survivor, delete it:
                    if (!survivors.ContainsKey(currentFolder.Id))
                        targets.Add(currentFolder);
                }

                foreach (RepositoryFolder currentFolder in targets)
                {
                    // Remove also deletes the folder from the index, even though it has already
                    // disappeared there.
                    Remove(currentFolder);
                }
            }
            else if (survivors.Count > m_List.Count) //we somehow have more survivors than entries in our collection?! How is that possible?
            {
                // Each survivor is either an existing entry or was just added to m_List, so
                // survivors can never outnumber the list.
                throw new GarvatecException("There are more valid folders than there are folders in the collection after refresh, an invalid state.");
            }
        }

        private static bool ContainsFolderId(System.Data.DataTable table, Guid folderId)
        {
            foreach (System.Data.DataRow row in table.Rows)
            {
                if ((Guid)row["Folder_Id"] == folderId)
                    return true;
            }
            return false;
        }

        private void EnsureLoaded()
        {
            if (!m_Loaded)
            {
                m_Loaded = true;
                OnLoad();
            }
        }

        /// <summary>
        /// Null selects the top-level folders of the repository.
        /// </summary>
        private System.Nullable<Guid> GetParentFolderId()
        {
            if (m_ParentFolder == null)
                return null;

            return m_ParentFolder.Id;
        }
    }
}
