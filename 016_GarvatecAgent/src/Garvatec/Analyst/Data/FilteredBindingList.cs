using System;
using System.ComponentModel;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A view of the items of a source list that pass a filter. With updates on, it follows the source's changes;
    /// items added to or removed from the view are added to or removed from the source as well.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class FilteredBindingList<T> : BindingListEx<T>, IDisposable
    {
        private readonly BindingListEx<T> m_Source;
        private readonly Predicate<T> m_Filter;
        private readonly bool m_GetUpdates;
        private bool m_Disposed;

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <param name="dataSource">The list whose items are filtered.</param>
        /// <param name="filter">The test items must pass to appear; null lets every item through.</param>
        /// <param name="getUpdates">Whether the view follows later changes of the source.</param>
        /// <param name="args">Arguments kept for the derived list.</param>
        public FilteredBindingList(BindingListEx<T> dataSource, Predicate<T> filter, bool getUpdates, params object[] args)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            m_Source = dataSource;
            m_Filter = filter;
            m_GetUpdates = getUpdates;
            Arguments = args ?? new object[0];
            Load();

            if (m_GetUpdates)
            {
                m_Source.ListChanged += Source_ListChanged;
                m_Source.BeginUpdate += Source_BeginUpdate;
                m_Source.EndUpdate += Source_EndUpdate;
            }
        }

        /// <summary>
        /// The list whose items are filtered.
        /// </summary>
        public BindingListEx<T> DataSource
        {
            get { return m_Source; }
        }

        /// <summary>
        /// The arguments given when the view was made.
        /// </summary>
        public object[] Arguments { get; private set; }

        /// <summary>
        /// Whether an item passes the filter.
        /// </summary>
        public bool Passes(T item)
        {
            return (m_Filter == null) || m_Filter(item);
        }

        /// <summary>
        /// Stops following the source.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            if (m_GetUpdates)
            {
                m_Source.ListChanged -= Source_ListChanged;
                m_Source.BeginUpdate -= Source_BeginUpdate;
                m_Source.EndUpdate -= Source_EndUpdate;
            }
        }

        /// <summary>
        /// Adds the item to the source too, when the source lacks it.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (!m_Source.Contains(item))
            {
                m_Source.Add(item);
            }
        }

        /// <summary>
        /// Removes the item from the source too.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            m_Source.Remove(item);
        }

        /// <summary>
        /// Removes the view's items from the source too.
        /// </summary>
        protected override void ClearItems()
        {
            T[] items = new T[Count];
            CopyTo(items, 0);
            base.ClearItems();
            foreach (T item in items)
            {
                m_Source.Remove(item);
            }
        }

        private void Load()
        {
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                Items.Clear();
                foreach (T item in m_Source)
                {
                    if (Passes(item))
                    {
                        Items.Add(item);
                    }
                }
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            ResetBindings();
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    Follow(m_Source[e.NewIndex]);
                    break;
                case ListChangedType.ItemChanged:
                    T changed = m_Source[e.NewIndex];
                    int position = IndexOf(changed);
                    if ((position >= 0) && Passes(changed))
                    {
                        ResetItem(position);
                    }
                    else
                    {
                        Follow(changed);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    var deleted = e as ListChangedEventArgsItemDeleted<T>;
                    if (deleted == null)
                    {
                        Load();
                    }
                    else if (Contains(deleted.Item))
                    {
                        base.RemoveItem(IndexOf(deleted.Item));
                    }
                    break;
                case ListChangedType.Reset:
                    Load();
                    break;
            }
        }

        /// <summary>
        /// Adds or removes a source item as the filter now says.
        /// </summary>
        private void Follow(T item)
        {
            bool shown = Contains(item);
            bool passes = Passes(item);
            if (passes && !shown)
            {
                base.InsertItem(Count, item);
            }
            else if (!passes && shown)
            {
                base.RemoveItem(IndexOf(item));
            }
        }

        private void Source_BeginUpdate(object sender, EventArgs e)
        {
            StartBatch();
        }

        private void Source_EndUpdate(object sender, EventArgs e)
        {
            if (InUpdate)
            {
                EndBatch();
            }
        }
    }
}
