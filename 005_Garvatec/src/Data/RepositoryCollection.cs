using System;
using System.Collections.Generic;
using System.Linq;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Base class for objects that provide a collection of repositories.  May be specialized for
    /// location-specific searching or rules about contained repositories.
    /// </summary>
    public class RepositoryCollection : IList<IAnalystRepository>
    {
        #region Events

        /// <summary>
        /// Raised whenever the repository collection changes their contents (if the collection exposes a way
        /// to change ots contents).
        /// </summary>
        public event EventHandler<CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> > CollectionChanged;
       
        #endregion

        #region Private Fields

        /// <summary>
        /// Name lookups ignore case, so two repositories whose names differ only in case cannot
        /// both be added; the second Add throws from the dictionary.
        /// </summary>
        private readonly Dictionary<string, IAnalystRepository> m_DictionaryByName
                                = new Dictionary<string, IAnalystRepository>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IAnalystRepository> m_List = new List<IAnalystRepository>();

        #endregion

        internal RepositoryCollection()
        {
        }

        #region Public Properties and Methods

        /// <summary>
        /// Adds a repository to the collection
        /// </summary>
        /// <param name="item">The item to be added</param>
        public void Add(IAnalystRepository item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Storage goes through the overridable hook so derived collections can apply their own
            // rules; the event is raised only after the hook returns without throwing.
            OnItemAdd(item);
            OnCollectionChanged(new CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>(this, item, CollectionAction.Added));
        }

        /// <summary>
        /// Determines whether the contained list includes a repository with the specified name.
        /// </summary>
        /// <param name="key">The name to be checked</param>
        public bool ContainsKey(String key)
        {
            return m_DictionaryByName.ContainsKey(key);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="value">
        /// When this method returns, contains the value associated with the specified key,
        /// if the key is found; otherwise, the default value for the type of the value
        /// parameter. This parameter is passed uninitialized.
        /// </param>
        /// <returns>
        /// True if the collection contains an element with the specified key; 
        /// otherwise, false
        /// </returns>
        public bool TryGetValue(string key, out IAnalystRepository value)
        {
            return m_DictionaryByName.TryGetValue(key, out value);
        }

        #region IList Members

        IEnumerator<IAnalystRepository> IEnumerable<IAnalystRepository>.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire collection.
        /// </summary>
        /// <returns>
        /// The zero-based index of the first occurrence of item within the entire collection, if found; otherwise, -1.
        /// </returns>
        /// <param name="item">The repository object to locate within the collection</param>
        public int IndexOf(IAnalystRepository item)
	    {
            return m_List.IndexOf(item);
	    }

        /// <summary>
        /// IList method Insert is not supported. Use the Add method to put repositories into the collection.
        /// </summary>
        public void Insert(int index, IAnalystRepository item)
        {
            // Order is controlled solely by Add, which always appends, so positional insert is
            // refused.
            throw new NotSupportedException("Items can't be inserted into the repository by index.");
        }

        /// <summary>
        /// Removes the repository located at the specified index
        /// </summary>
        /// <param name="index">The zero-based index of the repository to be removed. </param>
        public void RemoveAt(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1 before
            // anything is removed.
            IAnalystRepository item = m_List[index];

            this.Remove(item);
        }

        /// <summary>
        /// Internal method to change the name of a collection item.  The parent RepositoryBase keeps track of what
        /// repositories exist in this collection, so this is required during the rename process.
        /// </summary>
        internal void Rename(IAnalystRepository item, string originalName, string newName)
        {
            // Only the name index changes; the list keeps the item in place. Removing a missing
            // original name is ignored, but a new name already present makes Add throw after the
            // old entry is gone.
            m_DictionaryByName.Remove(originalName);
            m_DictionaryByName.Add(newName, item);
        }

        #endregion

        #region ICollection<AnalystRepository> Members

        /// <summary>
        /// IList accessor indexer not supported. Use Add and Remove to control the collection contents.
        /// </summary>
        public IAnalystRepository this[int index]
        {
            get
            {
                return m_List[index];
            }
            set { throw new NotSupportedException("Items can't be set into the repository by index."); }
        }

        /// <summary>
        /// Allows the collection to be accessed by repository name, but does not imply an insertion order.
        /// </summary>
        public IAnalystRepository this[string key]
        {
            get
            {
                return m_DictionaryByName[key];
            }
        }

        /// <summary>
        /// Clears the collection of all contained repository objects, as if all individual objects
        /// were removed one-by-one.
        /// </summary>
        public void Clear()
        {
            // An already empty collection raises no Cleared event. Unlike Remove, cleared items
            // are not disposed.
            if (m_List.Count > 0)
            {
                m_List.Clear();
                m_DictionaryByName.Clear();

                OnCollectionChanged(new CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>(this, null, CollectionAction.Cleared));
            }
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        public bool Contains(IAnalystRepository item)
        {
            // Matches by name, not by reference, so a different object with the same name counts
            // as contained; a null item throws.
            return m_DictionaryByName.ContainsKey(item.Name);
        }

        /// <summary>
        /// Copies contained collection items to the provided array using the order of this collection
        /// </summary>
        public void CopyTo(IAnalystRepository[] array, int arrayIndex)
        {
            m_List.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns the number of contained collection items
        /// </summary>
        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// Returns false as the collection is not Read-Only
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes an individual repository from the collection
        /// </summary>
        /// <param name="item">The item to be removed</param>
        /// <returns>True if the item was in the collection and has been removed, false if the repository was not located in the collection, regardless of whether it existed anywhere.</returns>
        public bool Remove(IAnalystRepository item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "A repository item must be provided to remove it from the collection.");
            }

            // The item is disposed by the hook even when it was not in the collection, and the
            // Removed event is raised only if something was actually removed.
            bool removed = OnItemRemove(item);

            if (removed)
            {
                OnCollectionChanged(new CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>(this, item, CollectionAction.Removed));    
            }

            return removed;
        }

        /// <summary>
        /// Raises the <see cref="E:CollectionChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CollectionChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCollectionChanged(CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> e)
        {
            // Copying the delegate first keeps a handler unsubscribing on another thread from
            // nulling it between the check and the call.
            EventHandler<CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>> handler = CollectionChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Provides a single control point for the addition of new items persisted to this list.
        /// </summary>
        protected virtual void OnItemAdd(IAnalystRepository item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "A new item must be provided to add it to the collection.");
            }

            // The dictionary is filled first so a duplicate name throws before the list is
            // touched, keeping both stores in step.
            m_DictionaryByName.Add(item.Name, item);
            m_List.Add(item);
        }

        /// <summary>
        /// Provides a single control point for the removal of items persisted to this list.
        /// </summary>
        /// <param name="item">The item to remove</param>
        protected virtual bool OnItemRemove(IAnalystRepository item)
        {
            bool removed = false;

            if (item == null)
            {
                throw new ArgumentNullException("item", "An item must be provided to remove it from the collection.");
            }

            // Both stores are checked separately so an item present in only one of them is still
            // cleaned up and reported as removed.
            IAnalystRepository existing;
            if (m_DictionaryByName.TryGetValue(item.Name, out existing) && object.ReferenceEquals(existing, item))
            {
                m_DictionaryByName.Remove(item.Name);
                removed = true;
            }

            if (m_List.Contains(item))
            {
                m_List.Remove(item);
                removed = true;
            }

            //dispose if it's disposable.
            IDisposable disposableItem = item as IDisposable;
            if (disposableItem != null)
            {
                disposableItem.Dispose();
            }

            return removed;
        }

        #endregion
        #endregion
    }
}
