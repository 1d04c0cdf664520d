using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading;
using Garvatec.Monitor;
using Garvatec.Server.Data.Entity;
using LogMessageSeverity = Garvatec.Analyst.Data.LogMessageSeverity;
using Garvatec.Server.Management.Entity;
using Garvatec.Analyst.Data;

namespace Garvatec.Server.Management
{
    using Monitor = System.Threading.Monitor;

    /// <summary>
    /// A collection of tenants
    /// </summary>
    public class TenantCollection : IBindingList, IList<Tenant>
    {
        #region Construction

        /// <summary>
        /// The context is kept for the life of the collection; every load and refresh opens its own
        /// repository context from it and filters by its cluster id.
        /// </summary>
        internal TenantCollection(Data.ServerContext context)
        {
            m_Context = context;
        }

        #endregion

        #region IBindingList

        // The IBindingList routines are long deprecated and not universally well supported, but we implement them because some functions
        //   (such as .NET DataGridView component binding) still attempt to use them.

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <returns>The item that was added to the list.</returns>
        public object AddNew()
        {
            // Rows come only from the management database, so binding controls must never create
            // tenants through the list. AllowNew reports false to match.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds the <see cref="T:System.ComponentModel.PropertyDescriptor"/> to the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to add to the indexes used for searching. </param>
        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sorts the list based on a <see cref="T:System.ComponentModel.PropertyDescriptor"/> and a <see cref="T:System.ComponentModel.ListSortDirection"/>.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to sort by.</param>
        /// <param name="direction">One of the <see cref="T:System.ComponentModel.ListSortDirection"/> values.</param>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// The number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        int ICollection<Tenant>.Count
        {
            // Every read first triggers the lazy load, so the first caller may block on the
            // database or get the load failure exception.
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    return m_Items.Count;
                }
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// The number of elements actually contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        int ICollection.Count
        {
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    return m_Items.Count;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
        /// </returns>
        bool ICollection<Tenant>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The objecto to lock.  Ensures only one thread can modify the list at once (since we're providing an abstraction across the databaset)
        /// and provides a standard way to do board locking in all collections
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return m_Lock;
            }
        }

        /// <summary>
        /// Allows external objects to block all access to the collection - must call Monitor.Enter
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                //this isn't implementable the way we'd really want, so we give the outside world 
                //  the full lock object.
                return false;
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <exception cref="T:System.NotSupportedException">
        /// If the collection is read-only.
        /// </exception>
        public int Add(object value)
        {
            // A null or a non-Tenant value both fail the cast and are reported as a null argument.
            Tenant item = value as Tenant;
            if (item == null)
                throw new ArgumentNullException("value");

            EnsureLoaded();

            lock (m_Lock)
            {
                //since we're the repository, we know that a cluster can only exist in one repository, so we don't have any
                //  chance of ID conflicts with other repositories.

                OnAdd(item, false);

                // The position is read under the same lock as the add, so no other add or remove
                // can shift it in between. The list is sorted by Tenant's own ordering, so this is
                // not the end of the list.
                return m_Items.IndexOfValue(item);
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <exception cref="T:System.NotSupportedException">
        /// If the collection is read-only.
        /// </exception>
        public void Add(Tenant item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureLoaded();

            //since we're the repository, we know that a cluster can only exist in one repository, so we don't have any
            //  chance of ID conflicts with other repositories.

            OnAdd(item, false);
        }
        
        /// <summary>
        /// Explicit interface implementation because the binding framework promotes IList above IListSource and 
        /// List<> doesn't implement Clear() properly via IList - it implements it explicit, nulling it out - which
        /// means the collections no longer work
        /// 
        /// Ugly hack, but what can you do.
        /// </summary>
        public void Clear()
        {
            // This empties only the in-memory indexes, not the database. The next Refresh treats
            // the list as empty and rebuilds every tenant object.
            OnClear();
        }

        /// <summary>
        /// Explicit interface implementation because the binding framework promotes IList above IListSource and 
        /// List<> doesn't implement Clear() properly via IList - it implements it explicit, nulling it out - which
        /// means the collections no longer work
        /// 
        /// Ugly hack, but what can you do.
        /// </summary>
        void ICollection<Tenant>.Clear()
        {
            OnClear();
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.IList"/> contains a specific value.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// true if the <see cref="T:System.Object"/> is found in the <see cref="T:System.Collections.IList"/>; otherwise, false.
        /// </returns>
        public bool Contains(object value)
        {
            // A non-Tenant value becomes null, and the typed overload then throws
            // ArgumentNullException rather than returning false.
            Tenant item = value as Tenant;

            EnsureLoaded();

            return Contains(item);
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
        /// </summary>
        /// <returns>
        /// true if <paramref name="item"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// </returns>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        public bool Contains(Tenant item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureLoaded();

            lock (m_Lock)
            {
                // ContainsValue is a linear scan over the sorted list. Contains(Guid) and
                // Contains(string) use the hash indexes instead.
                return m_Items.ContainsValue(item);
            }
        }

        /// <summary>
        /// Checks to see if a tenant with the specified ID exists in the collection
        /// </summary>
        public bool Contains(Guid id)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                return m_ItemsById.ContainsKey(id);
            }
        }

        /// <summary>
        /// Checks to see if a tenant with the specified name exists in the collection
        /// </summary>
        public bool Contains(string name)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // Name matching ignores case, because the name index uses an ordinal
                // case-insensitive comparer.
                return m_ItemsByName.ContainsKey(name);
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // The values go through a typed array first, because the sorted list's value
                // collection only copies into Tenant[]. The second copy then writes into an
                // untyped Array of any compatible element type.
                Tenant[] innerArray = new Tenant[m_Items.Values.Count];

                m_Items.Values.CopyTo(innerArray, 0);
                innerArray.CopyTo(array, index);
            }
        }

        /// <summary>
        /// Returns a copy of the tenant collection as an <see cref="T:System.Collections.IList"/>
        /// </summary>
        /// <returns>A copy of the tenant collection</returns>
        public IList<Tenant> Copy()
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // This is a snapshot taken under the lock. Later adds and removes do not show in
                // it, so callers can enumerate it without holding the lock.
                return new List<Tenant>(m_Items.Values);
            }
        }

        /// <summary>
        /// Exclusively copies the tenant collection to the indicated list object under a tenant collection lock
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(Tenant[] array, int arrayIndex)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                m_Items.Values.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        /// <returns>The number of elements contained in the collection.
        /// </returns>
        public int Count
        {
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    return m_Items.Count;
                }
            }
        }


        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1"/>.
        /// </summary>
        /// <returns>
        /// The index of <paramref name="item"/> if found in the list; otherwise, -1.
        /// </returns>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.IList`1"/>.</param>
        public int IndexOf(Tenant item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureLoaded();

            lock (m_Lock)
            {
                return m_Items.IndexOfValue(item);
            }
        }

        /// <summary>
        /// Returns the 0-based index of the tenant with the specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int IndexOf(Guid id)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // An unknown id throws KeyNotFoundException from the index instead of returning
                // -1.
                return m_Items.IndexOfValue(m_ItemsById[id]);
            }
        }

        /// <summary>
        /// Returns the 0-based index of the tenant with the specified name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int IndexOf(string name)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // An unknown name throws KeyNotFoundException rather than returning -1, and the
                // match ignores case.
                return m_Items.IndexOfValue(m_ItemsByName[name]);
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.IList"/>.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="T:System.Collections.IList"/>. </param>
        /// <returns>
        /// The index of <paramref name="value"/> if found in the list; otherwise, -1.
        /// </returns>
        public int IndexOf(object value)
        {
            EnsureLoaded();

            // A null or non-Tenant value makes the typed overload throw ArgumentNullException.
            return IndexOf(value as Tenant);
        }

        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.Generic.IList`1"/> at the specified index.
        /// The ITenantCollection supports no mechanism to guarantee the insert location is respected so this method
        /// will always throw a NotSupportedException
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">ITenantCollection is not a viewable list, beahvior for this method is undefined.  This exception will be thrown.</exception>
        public void Insert(int index, Tenant item)
        {
            // Position is set by the sorted list's ordering of Tenant, so a caller-chosen index
            // could not be kept.
            throw new NotSupportedException("Inserting an item at a specific location is not supported");
        }

        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.IList"/> at the specified index.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">ITenantCollection is not a viewable list, beahvior for this method is undefined.  This exception will be thrown.</exception>
        public void Insert(int index, object value)
        {
            throw new NotSupportedException("Inserting an item at a specific location is not supported");
        }

        /// <summary>
        /// Reloads all of the tenants from the repository
        /// </summary>
        public void Refresh()
        {
            OnRefresh();
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        public void Remove(object value)
        {
            EnsureLoaded();

            // The direct cast throws InvalidCastException for a non-Tenant value and
            // ArgumentNullException for null.
            Remove((Tenant)value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// true if the item is removed successfully; otherwise, false. This method also returns false if <paramref name="item"/> is null.
        /// </returns>
        /// <remarks>
        /// If the item does not exist in the list, Remove will return false.
        /// </remarks>
        /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        /// <exception cref="T:System.NotSupportedException">
        /// If the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        ///   </exception>
        public bool Remove(Tenant item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureLoaded();

            return OnRemove(item);
        }

        /// <summary>
        /// Attempts to locate a tenant in this collection with an Id that matches the one passed in.  If a tenant is found
        /// it is removed (also via OnRemove)
        /// </summary>
        /// <returns>True if a tenant was removed, false if no tenant could be found with that Id.</returns>
        public bool Remove(Guid id)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                Tenant match;
                // Remove is called while the lock is still held. This works because Monitor locks
                // are re-entrant on the same thread.
                if (m_ItemsById.TryGetValue(id, out match))
                    return Remove(match);
            }

            return false;
        }

        /// <summary>
        /// Attempts to locate a tenant in this collection with a name that matches the one passed in (case-insensitive).
        /// If a tenant is found it is removed (also via OnRemove)
        /// </summary>
        /// <returns>True if a tenant was removed, false if no tenant could be found with that Name.</returns>
        public bool Remove(string name)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                Tenant match;
                if (m_ItemsByName.TryGetValue(name, out match))
                    return Remove(match);
            }

            return false;
        }

        /// <summary>
        /// Removes an item from the collection at a specific index via a call to the OnRemove method.
        /// </summary>
        void IList<Tenant>.RemoveAt(int index)
        {
            EnsureLoaded();

            OnRemoveAt(index);
        }

        /// <summary>
        /// Removes an item from the collection at a specific index via a call to the OnRemove method.
        /// </summary>
        public void RemoveAt(int index)
        {
            EnsureLoaded();

            OnRemoveAt(index);
        }

        /// <summary>
        /// Attempts to retrieve a tenant object with the specified ID from the collection (via a hash lookup)
        /// </summary>
        public bool TryGetValue(Guid key, out Tenant value)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                return m_ItemsById.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// Attempts to retrieve a tenant object with the specified name from the collection (via a hash lookup)
        /// </summary>
        public bool TryGetValue(string key, out Tenant value)
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                return m_ItemsByName.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// Retrieves the value at a specific index
        /// This property will always throw a NotSupportedException on the setter since we don't 
        /// support specifying specific offsets (it is viewable);
        /// </summary>
        public Tenant this[int index]
        {
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    // The index refers to the sorted order, which can shift after any add, remove
                    // or refresh.
                    return m_Items.Values[index];
                }
            }
            set
            {
                throw new NotSupportedException("Setting a document to a specific location is not supported.");
            }
        }

        /// <summary>
        /// Retrieves a tenant with the specified ID from the collection (via a hash lookup)
        /// </summary>
        public Tenant this[Guid id]
        {
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    return m_ItemsById[id];
                }
            }
        }

        /// <summary>
        /// Retrieves a tenant with the specified name from the collection (via a case-insenstive hash lookup)
        /// </summary>
        public Tenant this[string name]
        {
            get
            {
                EnsureLoaded();

                lock (m_Lock)
                {
                    return m_ItemsByName[name];
                }
            }
        }

        /// <summary>
        /// Retrieves or sets an item at a particular index
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">An invalid argument was provided</exception>
        /// <exception cref="T:System.NotSupportedException">Attempting to set an item at a specific index (not supported)</exception>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // The setter always throws NotSupportedException, whatever value is passed.
                this[index] = value as Tenant;
            }
        }


        /// <summary>
        /// These collections are always dynamic in size, so this is always false.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        //these are never read-only either
        /// <summary>
        /// Tenant collections are never read-only
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Finds the item with the property and value provided, if any
        /// </summary>
        /// <returns></returns>
        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the <see cref="T:System.ComponentModel.PropertyDescriptor"/> from the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to remove from the indexes used for searching. </param>
        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes any sort applied to the list.
        /// </summary>
        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets a value indicating whether new items can be added to the list using <see cref="M:System.ComponentModel.IBindingList.AddNew"/>.
        /// </summary>
        /// <returns>true if you can add items to the list using <see cref="M:System.ComponentModel.IBindingList.AddNew"/>; otherwise, false.
        /// </returns>
        public bool AllowNew
        {
            get
            {
                //we never support creating new instances

                return false;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether items can be edited.
        /// </summary>
        /// <returns>true if you can edit the items in the list; otherwise, false.</returns>
        public bool AllowEdit
        {
            get
            {
                //we always allow editing as well as it is useful for something like a data grid view to use this

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether items can be removed from the list.
        /// </summary>
        /// <returns>true if you can remove items from the list using <see cref="M:System.Collections.IList.Remove(System.Object)"/> or <see cref="M:System.Collections.IList.RemoveAt(System.Int32)"/>; otherwise, false.
        /// </returns>
        public bool AllowRemove
        {
            get
            {
                //we always allow removal of items from our collection
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether all change methods on the collection
        /// fire <see cref="ListChanged"/> events. Collection always supports change events.
        /// </summary>
        public bool SupportsChangeNotification
        {
            get
            {
                return true;
            }
        }

        //TenantCollection doesn't support searching
        public bool SupportsSearching
        {
            get
            {
                return false;
            }
        }

        //TenantCollection doesn't support sorting
        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// No form of sorting is applied on this basic list
        /// </summary>
        public bool IsSorted
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:System.ComponentModel.PropertyDescriptor"/> that is being used for sorting.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.ComponentModel.PropertyDescriptor"/> that is being used for sorting.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// Collection does not support sorting or is unsorted.
        /// </exception>
        public PropertyDescriptor SortProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the direction of the sort.
        /// </summary>
        /// <returns>
        /// One of the <see cref="T:System.ComponentModel.ListSortDirection"/> values.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// Collection does not support sorting or is unsorted.
        /// </exception>
        public ListSortDirection SortDirection
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        #endregion

        #region ICollection members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public IEnumerator<Tenant> GetEnumerator()
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                // The enumerator reads the live sorted list after the lock is released. A change
                // during enumeration makes it throw InvalidOperationException. Copy() gives a
                // stable snapshot.
                return m_Items.Values.GetEnumerator();
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        IEnumerator IEnumerable.GetEnumerator()
        {
            EnsureLoaded();

            lock (m_Lock)
            {
                return m_Items.Values.GetEnumerator();
            }
        }

        #endregion

        #region Protected internal members

        /// <summary>
        /// Adds the tenant to the collection, optionally suppressing the change event if specified (defaults to false)
        /// </summary>
        /// <param name="item">The tenant to be added</param>
        /// <param name="suppressEvent">True to suppress the ListChanged event from firing, false otherwise (default)</param>
        protected void OnAdd(Tenant item, bool suppressEvent)
        {
            // This stays -1 only if an exception is thrown before the add, and then no event is
            // raised.
            int addIndex = -1;

            lock (m_Lock)
            {
                // All three checks run before any insert. A duplicate therefore leaves the three
                // indexes consistent instead of half-added.
                if (m_Items.ContainsValue(item))
                    throw new ArgumentException("The item is already in the collection", "item");

                if (m_ItemsById.ContainsKey(item.Id))
                    throw new ArgumentException("An item already exists with the same id in the collection", "item");

                if (m_ItemsByName.ContainsKey(item.Name))
                    throw new ArgumentException("An item already exists with the same name in the collection", "item");

                m_Items.Add(item, item);
                m_ItemsById.Add(item.Id, item);
                m_ItemsByName.Add(item.Name, item);

                // The handler is never detached on remove or clear, so a removed tenant can still
                // raise ItemChanged with an index of -1.
                item.PropertyChanged += item_PropertyChanged;

                addIndex = m_Items.IndexOfValue(item);
            }

            // The event is raised outside the lock, so handlers that read back into the collection
            // cannot deadlock against other threads.
            if (suppressEvent == false)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, addIndex));
            }
        }

        /// <summary>
        /// Clears all of the tenants in the collection without first removing them
        /// from the underlying repository
        /// </summary>
        protected void OnClear()
        {
            lock (m_Lock)
            {
                m_Items.Clear();
                m_ItemsById.Clear();
                m_ItemsByName.Clear();
            }

            // The Reset is raised even when the list was already empty, so bound views always
            // re-read.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Removes the tenant from the collection
        /// </summary>
        /// <param name="item">The tenant to be removed</param>
        /// <returns>True if the tenant was removed from the collection, otherwise false</returns>
        protected bool OnRemove(Tenant item)
        {
            int removeIndex;

            bool removeSucceeded = false;
            lock (m_Lock)
            {
                // The index must be captured before removal. Afterwards IndexOfValue would return
                // -1 and the ItemDeleted event would lose its position.
                removeIndex = m_Items.IndexOfValue(item);

                // Each index is removed separately, so this returns true if any of the three held
                // the item, even when they had drifted apart.
                if (m_Items.Remove(item))
                    removeSucceeded = true;

                if (m_ItemsById.Remove(item.Id))
                    removeSucceeded = true;

                if (m_ItemsByName.Remove(item.Name))
                    removeSucceeded = true;
            }

            if (removeIndex > -1)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, removeIndex));
            }

            return removeSucceeded;
        }

        /// <summary>
        /// Removes the tenant at the specified index.
        /// </summary>
        protected void OnRemoveAt(int index)
        {
            Tenant item;

            lock (m_Lock)
            {
                // An out-of-range index throws ArgumentOutOfRangeException before anything is
                // removed. The lock keeps the lookup and the removal atomic.
                item = m_Items.Values[index];
                OnRemove(item);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.IBindingList.ListChanged"></see> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.ComponentModel.ListChangedEventArgs"></see> instance containing the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }

        /// <summary>
        /// Ensures that the collection is loaded, and if not, loads the collection
        /// </summary>
        /// <remarks>
        /// Lazy loading - load on implied demand
        /// </remarks>
        protected void EnsureLoaded()
        {
            if (m_Loaded)
                return;

            // A thread-static flag lets the loading thread call the collection's own members while
            // loading without waiting on itself.
            if (t_IsInitializer == true)
                return;

            // Only one thread becomes the initializer. The others wait here on the loading lock
            // until m_Loading goes false, then fall through to the m_Loaded check.
            lock (m_LoadingLock)
            {
                //check again for initialization in the independent path - it might have been absorbed during this
                //brief sleep.
                if (m_Loading == false)
                {
                    t_IsInitializer = true;
                    m_Loading = true;
                }
                else
                {
                    //block until the current load is cleared
                    while (m_Loading == true)
                    {
                        Monitor.Wait(m_LoadingLock);
                    }
                }

                // This call is harmless when no threads are waiting.
                Monitor.PulseAll(m_LoadingLock); //Let anyone else waiting for the load to release that the load has finished.
            }

            //we're the initializer, so go ahead and load data
            if (t_IsInitializer == true)
            {
                try
                {
                    // OnRefresh catches per-tenant errors itself, so this catch sees only failures
                    // in querying or opening the repository. After one, the next caller retries
                    // the load.
                    OnRefresh();

                    m_Loaded = true;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Server", "Unable to Initialize Repository", "While attempting to initialize the repository so that web service requests can be handled an exception was thrown:\r\n{0}", ex.Message);
                    m_Loaded = false;
                }
                finally
                {
                    // The flag is cleared before the waiters are released, so this thread's later
                    // calls behave like any other caller's.
                    t_IsInitializer = false;

                    //either way, we're not loading, so remove all of the threads waiting
                    lock (m_LoadingLock)
                    {
                        m_Loading = false;

                        Monitor.PulseAll(m_LoadingLock);
                    }
                }

                // A Reset is raised even when the load failed, so bound views drop any partial
                // contents.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            //This is a separate check from above because m_Loaded is set to true above and that `if` should not execute
            if (m_Loaded == false)
                throw new GarvatecServerException("The server could not initialize successfully.  Please verify the server configuration.");   
        }

        /// <summary>
        /// Reloads the tenant collection from the repository
        /// </summary>
        /// <exception cref="GarvatecServerException">An error occurred loading the tenants from the repository</exception>
        protected void OnRefresh()
        {
            bool firstLoad;
            lock (m_Lock)
            {
                // A non-empty collection triggers an incremental pass. Tenants already present are
                // updated in place, not rebuilt. Database rows that have gone are not removed
                // here.
                firstLoad = (m_Items.Count == 0);

                //we want to wake up anyone blocked on reading the collection when we're refreshing
                Monitor.PulseAll(m_Lock);
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Server", "Refreshing the tenant collection", (firstLoad ? "The collection is empty so we'll load up all tenants for our cluster." : "The collection already has records so we'll do an incremental comparison"));

            using (IDbContext context = m_Context.ManagementRepository.GetContext())
            {
                // The related server records are loaded eagerly with Include, because the tenant
                // objects are built after the query and without a live context.
                IEnumerable<TenantRepository> tenants = ((DbQuery<TenantRepository>)context.Set<TenantRepository>()).Include("StorageServer").Include("DatabaseServer").Where(cr => cr.ClusterId == m_Context.ManagementRepository.ClusterId);
                foreach (TenantRepository tenant in tenants)
                {
                    try
                    {
                        lock (m_Lock)
                        {
                            //first see if we already have this cluster loaded
                            TryGetValue(tenant.Id, out var loadTenant);

                            //we want to wake up anyone blocked on reading the collection when we're refreshing
                            Monitor.PulseAll(m_Lock);

                            if (firstLoad || loadTenant == null)
                            {
                                //have none, so create from the beginning
                                loadTenant = new Tenant(m_Context, tenant);

                                // The add raises ListChanged for each new tenant while the lock is
                                // held, so handlers run under the collection lock.
                                OnAdd(loadTenant, false);
                            }
                            else
                            {
                                //already have it, so just refresh
                                loadTenant.Refresh(tenant);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing tenant is logged and skipped so that one bad row does not stop
                        // the rest from loading.
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Server", "Unable to Load Tennant", "While attempting to load the tenant collection an exception was thrown: {0}", ex.Message);
                    }
                }
            }
        }

        #endregion

        #region Private methods

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IndexOf(object) throws if the sender is not a Tenant. The lookup takes the lock, so
            // it must not run while another thread holds the lock waiting on this one.
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(sender)));
        }

        #endregion

        #region Private Fields

        private readonly Data.ServerContext m_Context;

        /// <summary>
        /// ThreadStatic fields are never initialized per thread. Every thread's first read sees
        /// false, whatever this initializer says.
        /// </summary>
        [ThreadStatic] private static bool t_IsInitializer; //tells whether this thread is the one doing the initial load or not.
        /// <summary>
        /// It is volatile so the unlocked fast-path check sees the value written by the loading
        /// thread.
        /// </summary>
        private volatile bool m_Loaded = false;
        private bool m_Loading = false;

        private readonly object m_LoadingLock = new object();
        private readonly object m_Lock = new object();
        
        private readonly Dictionary<Guid, Tenant> m_ItemsById = new Dictionary<Guid, Tenant>();
        /// <summary>
        /// Names are unique regardless of case, both when adding and when looking up.
        /// </summary>
        private readonly Dictionary<string, Tenant> m_ItemsByName = new Dictionary<string, Tenant>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The tenant is both key and value. Order and duplicate detection rely on Tenant's
        /// comparison, so two tenants that compare equal cannot both be held.
        /// </summary>
        private readonly SortedList<Tenant, Tenant> m_Items = new SortedList<Tenant, Tenant>();

        #endregion
    }
}
