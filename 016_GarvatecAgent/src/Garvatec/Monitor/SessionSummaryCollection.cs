using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// A bindable set of session summaries, at most one per session. A collection made by
    /// <see cref="Clone()"/> follows the collection it was made from, holding those of its
    /// summaries that pass its <see cref="Filter"/>.
    /// </summary>
    public partial class SessionSummaryCollection : BindingListEx<ISessionSummary>, ISessionSummaryCollection, IDisposable
    {
        private readonly Dictionary<Guid, ISessionSummary> m_ById = new Dictionary<Guid, ISessionSummary>();
        private readonly List<IBindingListListener<ISessionSummary>> m_Listeners = new List<IBindingListListener<ISessionSummary>>();
        private DistinctValueList<ISessionSummary, string> m_Products;
        private DistinctValueList<ISessionSummary, string> m_Applications;
        private DistinctValueList<ISessionSummary, Version> m_ApplicationVersions;
        private DistinctValueList<ISessionSummary, string> m_Environments;
        private DistinctValueList<ISessionSummary, string> m_PromotionLevels;
        private DistinctValueList<ISessionSummary, string> m_HostNames;
        private SessionSummaryCollection m_Source;
        private Predicate<ISessionSummary> m_Filter;
        private bool m_Disposed;

        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        public SessionSummaryCollection()
        {
        }

        /// <summary>
        /// Creates a collection that follows another, through a filter (null for all).
        /// </summary>
        private SessionSummaryCollection(SessionSummaryCollection source, Predicate<ISessionSummary> filter)
        {
            m_Source = source;
            m_Filter = filter;
            m_Source.ListChanged += Source_ListChanged;
            m_Source.BeginUpdate += Source_BeginUpdate;
            m_Source.EndUpdate += Source_EndUpdate;
            Refill();
        }

        /// <summary>
        /// The test a summary must pass to be in the collection (null for none); setting it
        /// re-applies it to every summary of the collection's source.
        /// </summary>
        public Predicate<ISessionSummary> Filter
        {
            get { return m_Filter; }
            set
            {
                m_Filter = value;
                if (m_Source != null)
                {
                    Refill();
                }
                else if (value != null)
                {
                    RunUpdate(() =>
                    {
                        for (int index = Count - 1; index >= 0; index--)
                        {
                            if (value(this[index]) == false)
                            {
                                RemoveAt(index);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>The products of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, string> Products
        {
            get { return GetValueList(ref m_Products, summary => summary.Product); }
        }

        /// <summary>The applications of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, string> Applications
        {
            get { return GetValueList(ref m_Applications, summary => summary.Application); }
        }

        /// <summary>The application versions of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, Version> ApplicationVersions
        {
            get
            {
                if (m_ApplicationVersions == null)
                {
                    m_ApplicationVersions = new DistinctValueList<ISessionSummary, Version>(summary => summary.ApplicationVersion, null, null);
                    Register(m_ApplicationVersions);
                }

                return m_ApplicationVersions;
            }
        }

        /// <summary>The environments of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, string> Environments
        {
            get { return GetValueList(ref m_Environments, summary => summary.Environment); }
        }

        /// <summary>The promotion levels of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, string> PromotionLevels
        {
            get { return GetValueList(ref m_PromotionLevels, summary => summary.PromotionLevel); }
        }

        /// <summary>The computers of the summaries, each once, kept up to date.</summary>
        public DistinctValueList<ISessionSummary, string> HostNames
        {
            get { return GetValueList(ref m_HostNames, summary => summary.HostName); }
        }

        /// <summary>
        /// True when the list holds the summary (by session id), as a filter over other lists.
        /// </summary>
        public static bool Contains(IList<ISessionSummary> list, ISessionSummary item)
        {
            if (list == null || item == null)
            {
                return false;
            }

            SessionSummaryCollection collection = list as SessionSummaryCollection;
            if (collection != null)
            {
                return collection.m_ById.ContainsKey(item.Id);
            }

            foreach (ISessionSummary summary in list)
            {
                if (summary.Id == item.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A collection that follows this one with all its summaries.
        /// </summary>
        public SessionSummaryCollection Clone()
        {
            return new SessionSummaryCollection(this, null);
        }

        /// <summary>
        /// A collection that follows this one with those of its summaries that pass the filter.
        /// </summary>
        public SessionSummaryCollection Clone(Predicate<ISessionSummary> filter)
        {
            return new SessionSummaryCollection(this, filter);
        }

        /// <summary>
        /// The summaries by session id, as a copy that does not follow later changes.
        /// </summary>
        public Dictionary<Guid, ISessionSummary> DisconnectedClone()
        {
            return new Dictionary<Guid, ISessionSummary>(m_ById);
        }

        /// <summary>
        /// The summary of the session with the id given; throws KeyNotFoundException when the collection holds none.
        /// </summary>
        public ISessionSummary this[Guid sessionId]
        {
            get { return m_ById[sessionId]; }
        }

        /// <summary>
        /// Finds the summary of the session with the id given.
        /// </summary>
        public bool TryGetValue(Guid id, out ISessionSummary summary)
        {
            return m_ById.TryGetValue(id, out summary);
        }

        /// <summary>
        /// Removes the summary of the session with the id given.
        /// </summary>
        /// <returns>True when there was one.</returns>
        public bool Remove(Guid id)
        {
            ISessionSummary summary;
            if (m_ById.TryGetValue(id, out summary) == false)
            {
                return false;
            }

            return Remove(summary);
        }

        /// <summary>
        /// Hands the listener the summaries already present, as each later one is, then tells it of
        /// every change of the collection.
        /// </summary>
        public void Register(IBindingListListener<ISessionSummary> listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            if (m_Listeners.Contains(listener) == false)
            {
                m_Listeners.Add(listener);
                foreach (ISessionSummary summary in this)
                {
                    listener.Add(summary);
                }
            }
        }

        /// <summary>
        /// Stops telling the listener of changes.
        /// </summary>
        public void UnRegister(IBindingListListener<ISessionSummary> listener)
        {
            m_Listeners.Remove(listener);
        }

        /// <summary>
        /// Stops following the collection this one was made from.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
            if (m_Source != null)
            {
                m_Source.ListChanged -= Source_ListChanged;
                m_Source.BeginUpdate -= Source_BeginUpdate;
                m_Source.EndUpdate -= Source_EndUpdate;
                m_Source = null;
            }
        }

        /// <summary>
        /// Adds a summary; one for a session already present replaces it, and one that fails the filter is left out.
        /// </summary>
        protected override void InsertItem(int index, ISessionSummary item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (m_Filter != null && m_Filter(item) == false)
            {
                return;
            }

            ISessionSummary existing;
            if (m_ById.TryGetValue(item.Id, out existing))
            {
                SetItem(IndexOf(existing), item);
                return;
            }

            m_ById.Add(item.Id, item);
            base.InsertItem(index, item);
            m_Listeners.ForEach(listener => listener.Add(item));
        }

        /// <summary>
        /// Replaces the summary at a position.
        /// </summary>
        protected override void SetItem(int index, ISessionSummary item)
        {
            ISessionSummary replaced = this[index];
            m_ById.Remove(replaced.Id);
            m_ById[item.Id] = item;
            base.SetItem(index, item);
            m_Listeners.ForEach(listener =>
            {
                listener.Remove(replaced);
                listener.Add(item);
            });
        }

        /// <summary>
        /// Removes the summary at a position.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            ISessionSummary removed = this[index];
            m_ById.Remove(removed.Id);
            base.RemoveItem(index);
            m_Listeners.ForEach(listener => listener.Remove(removed));
        }

        /// <summary>
        /// Removes every summary.
        /// </summary>
        protected override void ClearItems()
        {
            m_ById.Clear();
            base.ClearItems();
            m_Listeners.ForEach(listener => listener.Reset());
        }

        private DistinctValueList<ISessionSummary, string> GetValueList(ref DistinctValueList<ISessionSummary, string> list, Func<ISessionSummary, string> valueOf)
        {
            if (list == null)
            {
                // Names differing only in case are one value, as everywhere names of products and computers are compared.
                list = new DistinctValueList<ISessionSummary, string>(valueOf, null, StringComparer.OrdinalIgnoreCase);
                Register(list);
            }

            return list;
        }

        private void Refill()
        {
            RunUpdate(() =>
            {
                bool raise = RaiseListChangedEvents;
                RaiseListChangedEvents = false;
                try
                {
                    ClearItems();
                    foreach (ISessionSummary summary in m_Source)
                    {
                        Add(summary);
                    }
                }
                finally
                {
                    RaiseListChangedEvents = raise;
                }

                ResetBindings();
            });
        }

        /// <summary>
        /// Tells the listeners, then the handlers of <see cref="BindingListEx{T}.BeginUpdate"/>, that a batch of changes starts.
        /// </summary>
        protected override void OnBeginUpdate()
        {
            m_Listeners.ForEach(listener => listener.BeginUpdate());
            base.OnBeginUpdate();
        }

        /// <summary>
        /// Tells the listeners, then the handlers of <see cref="BindingListEx{T}.EndUpdate"/>, that a batch of changes has ended.
        /// </summary>
        protected override void OnEndUpdate()
        {
            m_Listeners.ForEach(listener => listener.EndUpdate());
            base.OnEndUpdate();
        }

        private void RunUpdate(Action change)
        {
            StartBatch();
            try
            {
                change();
            }
            finally
            {
                EndBatch();
            }
        }

        private void Source_BeginUpdate(object sender, EventArgs e)
        {
            StartBatch();
        }

        private void Source_EndUpdate(object sender, EventArgs e)
        {
            // A collection made while its source was in a batch saw no start of that batch.
            if (InUpdate)
            {
                EndBatch();
            }
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    Add(m_Source[e.NewIndex]);
                    break;
                case ListChangedType.ItemChanged:
                    ISessionSummary changed = m_Source[e.NewIndex];
                    bool present = m_ById.ContainsKey(changed.Id);
                    bool passes = m_Filter == null || m_Filter(changed);
                    if (passes)
                    {
                        Add(changed);
                    }
                    else if (present)
                    {
                        Remove(changed.Id);
                    }

                    break;
                default:
                    // Removals and resets do not say which summary went, so the collection is rebuilt.
                    Refill();
                    break;
            }
        }
    }
}
