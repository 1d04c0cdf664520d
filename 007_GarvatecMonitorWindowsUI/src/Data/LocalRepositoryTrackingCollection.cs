using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// A specialized Biding list that can handle the local repository canonical data type and easily answer common questions within
    /// the monitor...and it can be filtered or sorted!
    /// </summary>
    public class LocalRepositoryTrackingCollection : FilteredBindingList<LocalRepositoryTracking>, IList<LocalRepositoryTracking>
    {
        private const string LogCategory = "Loupe.Repository";

        /// <summary>
        /// Keyed by trimmed path with the same case-insensitive rule as the item's equality, so
        /// "C:\A" and "c:\a" are one entry.
        /// </summary>
        private readonly Dictionary<string, LocalRepositoryTracking> m_Dictionary = new Dictionary<string, LocalRepositoryTracking>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="dataSource">The collection containing the items to filter.</param>
        /// <param name="filter">The filter that determines whether an item appears in the filtered view. Pass null to prevent filtering.</param>
        /// <param name="getUpdates">The flag indicating whether the collection should listen for updated data from the source. Pass false to prevent automatic updates from the source.</param>
        /// <param name="args">Optional arguments the collection can store but may or may not impact its function.</param>
        internal LocalRepositoryTrackingCollection(BindingListEx<LocalRepositoryTracking> dataSource, Predicate<LocalRepositoryTracking> filter, bool getUpdates, params object[] args) 
            : base(dataSource, filter, getUpdates, args)
        {
        }

        /// <summary>
        /// Returns a boolean indicating if this collection contains a repository at the given path.
        /// </summary>
        /// <param name="key">The full path of the repository to fetch (the <see cref="LocalRepositoryTracking"/>.<see cref="LocalRepositoryTracking.Path"/>.</param>
        public bool Contains(string key)
        {
            // Keys must already be trimmed; a padded path string won't match.
            return m_Dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Accepts the full path of the requested repository and returns it if possible.
        /// </summary>
        /// <param name="key">The full path of the repository to fetch (the <see cref="LocalRepositoryTracking"/>.<see cref="LocalRepositoryTracking.Path"/>.</param>
        /// <param name="item">The repository at the given path, if found.</param>
        public bool TryGetValue(string key, out LocalRepositoryTracking item)
        {
            return m_Dictionary.TryGetValue(key, out item);
        }

        /// <summary>
        /// Removes the object corresponding to the given key.
        /// </summary>
        /// <param name="key">The full path of the repository to remove (the <see cref="LocalRepositoryTracking"/>.<see cref="LocalRepositoryTracking.Path"/>.</param>
        public bool Remove(string key)
        {
            LocalRepositoryTracking item;

            if (m_Dictionary.TryGetValue(key, out item))
            {
                //this is the 'normal method' which will fire all the right events and take
                //advantage of all the base class behavior we need.  The only extra we do here is
                //the lookup feature by path.
                Remove(item);
                return true;
            }

            return false;
        }

        #region IList<LocalRepositoryTracking> implementation details

        LocalRepositoryTracking IList<LocalRepositoryTracking>.this[int index]
        {
            get { return base[index]; }
            // Setting by index is refused because the dictionary is only kept in step through add
            // and delete events.
            set { throw new NotSupportedException("Updated items by index is not supported."); }
        }

        /// <summary>
        /// Allows fetching of an item by path rather than by index.
        /// </summary>
        /// <param name="key">The full path of the repository to fetch (the <see cref="LocalRepositoryTracking"/>.<see cref="LocalRepositoryTracking.Path"/>.</param>
        public LocalRepositoryTracking this[string key]
        {
            // Throws KeyNotFoundException for an unknown path, unlike TryGetValue.
            get { return m_Dictionary[key]; }
        }


        /// <summary>
        /// Overridden so we can keep our dictionary in synch.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // The item is read back by its new index, so the index must still point to the
                    // added item when this event runs.
                    var item = this[e.NewIndex];
                    var path = item.Path;
                    LocalRepositoryTracking existingItem;
                    if (m_Dictionary.TryGetValue(path, out existingItem)) //we're undead or we have a duplicate key situation
                    {
                        // The same instance reported twice leaves the dictionary unchanged; a
                        // different instance with the same path replaces the old one, while both
                        // stay in the list.
                        if (ReferenceEquals(existingItem, item))
                        {
                            // ReSharper disable once RedundantNameQualifier
                            Monitor.Log.Write(LogMessageSeverity.Warning, LogCategory, "Duplicate ItemAdded event received for LocalRepositoryTracking", "The local repository tracking item with key '{0}' is already in the dictionary but we were asked to add it again.  The extra event will be ignored.", path);
                        }
                        else
                        {
                            // ReSharper disable once RedundantNameQualifier
                            Monitor.Log.Write(LogMessageSeverity.Warning, LogCategory, "Duplicate LocalRepositoryTracking key detected during ItemAdded event", "There is already a local repository tracking item with key '{0}' inn the dictionary which is not the same as what's being added. The existing item will be replaced with the new one.", path);

                            m_Dictionary[path] = item;
                        }
                    }
                    else
                    {
                        m_Dictionary.Add(path, item);
                    }

                    break;
                case ListChangedType.ItemDeleted:
                    if (e is ListChangedEventArgsItemDeleted<LocalRepositoryTracking>)
                    {
                        var deletedEvent = (ListChangedEventArgsItemDeleted<LocalRepositoryTracking>)e;
                        // A plain ItemDeleted event, without the item attached, leaves its key in
                        // the dictionary.
                        m_Dictionary.Remove(deletedEvent.Item.Path);
                    }
                    break;
            }

            // The dictionary is updated before subscribers are told, so handlers see lookups that
            // already reflect the change.
            base.OnListChanged(e);
        }

        #endregion
    }
}
