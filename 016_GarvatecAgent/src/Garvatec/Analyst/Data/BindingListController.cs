using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// Keeps a bound list (<see cref="RootList"/>) in line with its data source: when the list is marked dirty (or a
    /// refresh is forced) the source synchronizes it, on the thread of <see cref="SyncObject"/> when one is set so
    /// bound controls see the changes on their own thread.
    /// </summary>
    /// <typeparam name="TList">The type of the list.</typeparam>
    /// <typeparam name="TItem">The type of its items.</typeparam>
    public class BindingListController<TList, TItem>
        where TList : class, IList<TItem>
    {
        private readonly object m_RefreshLock = new object();
        private readonly IDynamicDataSource<TList> m_Source;
        private readonly BindingListEx<TItem> m_Master;
        private readonly TList m_RootList;
        private volatile bool m_Dirty = true;
        private bool m_Refreshing;
        private bool m_RefreshAgain;
        private bool m_RefreshQueued;
        private DateTimeOffset m_LastRefresh = DateTimeOffset.MinValue;

        /// <summary>
        /// Creates the controller of a list filled by a source.
        /// </summary>
        public BindingListController(IDynamicDataSource<TList> source, ISynchronizeInvoke syncObject)
            : this(source, syncObject, null)
        {
        }

        /// <summary>
        /// Creates the controller of a list filled by a source, giving the list arguments when it is made.
        /// </summary>
        /// <param name="source">The source that synchronizes the list.</param>
        /// <param name="syncObject">The object whose thread list changes are made on (may be null).</param>
        /// <param name="args">The arguments the list is made with (may be null).</param>
        public BindingListController(IDynamicDataSource<TList> source, ISynchronizeInvoke syncObject, object[] args)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            m_Source = source;
            SyncObject = syncObject;
            m_Master = new BindingListEx<TItem>();
            m_RootList = CreateList(args ?? new object[0]);
        }

        /// <summary>
        /// The list kept in line with the source.
        /// </summary>
        public TList RootList
        {
            get { return m_RootList; }
        }

        /// <summary>
        /// The object whose thread list changes are made on; null to make them on the refreshing thread.
        /// </summary>
        public ISynchronizeInvoke SyncObject { get; set; }

        /// <summary>
        /// When the list was last synchronized (<see cref="DateTimeOffset.MinValue"/> before the first time).
        /// </summary>
        public DateTimeOffset LastRefresh
        {
            get { return m_LastRefresh; }
        }

        /// <summary>
        /// Whether each synchronization is traced with its duration.
        /// </summary>
        public bool VerboseLogging { get; set; }

        /// <summary>
        /// Whether the list waits for a synchronization.
        /// </summary>
        public bool IsDirty
        {
            get { return m_Dirty; }
        }

        /// <summary>
        /// Notes that the source changed, so the next refresh synchronizes the list.
        /// </summary>
        public void MarkDirty()
        {
            m_Dirty = true;
        }

        /// <summary>
        /// Synchronizes the list if it is dirty (or always, when forced), now or on a pool thread; while another thread
        /// synchronizes it, that thread makes the pass again instead.
        /// </summary>
        public void Refresh(bool async, bool force)
        {
            if (force)
            {
                m_Dirty = true;
            }

            if (async)
            {
                // One pass waits in the pool at a time; it serves every call made before it starts.
                lock (m_RefreshLock)
                {
                    if (m_RefreshQueued)
                    {
                        return;
                    }
                    m_RefreshQueued = true;
                }
                ThreadPool.QueueUserWorkItem(state =>
                {
                    lock (m_RefreshLock)
                    {
                        m_RefreshQueued = false;
                    }
                    RefreshNow();
                });
            }
            else
            {
                RefreshNow();
            }
        }

        private void RefreshNow()
        {
            // The whole pass goes to the list's thread, so bound controls see the changes there; a clean list needs
            // no pass at all.
            ISynchronizeInvoke syncObject = SyncObject;
            if ((syncObject != null) && syncObject.InvokeRequired)
            {
                if (!m_Dirty)
                {
                    return;
                }

                try
                {
                    syncObject.Invoke(new Action(RefreshNow), null);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("{0}: unable to synchronize the list: {1}", m_Source.LogCategory, ex);
                }
                return;
            }

            // The lock is not held while the source synchronizes, as the source takes locks of its own that its
            // callers may hold: a call made during another thread's pass has that pass run again instead of waiting.
            lock (m_RefreshLock)
            {
                if (m_Refreshing)
                {
                    m_RefreshAgain = true;
                    return;
                }
                m_Refreshing = true;
            }

            bool again = true;
            while (again)
            {
                if (m_Dirty)
                {
                    // Cleared before the pass, so a change noted while the source reads is not lost.
                    m_Dirty = false;
                    Stopwatch watch = Stopwatch.StartNew();
                    try
                    {
                        Synchronize();
                        m_LastRefresh = DateTimeOffset.Now;
                        if (VerboseLogging)
                        {
                            Trace.TraceInformation("{0}: list of {1} items synchronized in {2} ms", m_Source.LogCategory, m_RootList.Count, watch.ElapsedMilliseconds);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_Dirty = true;
                        Trace.TraceError("{0}: unable to synchronize the list: {1}", m_Source.LogCategory, ex);
                    }
                }

                lock (m_RefreshLock)
                {
                    again = m_RefreshAgain;
                    m_RefreshAgain = false;
                    m_Refreshing = again;
                }
            }
        }

        private void Synchronize()
        {
            IList<IDynamicData> deferredUpdates;
            var batch = m_RootList as BindingListEx<TItem>;
            if (batch != null)
            {
                batch.StartBatch();
            }
            try
            {
                m_Source.Synchronize(m_RootList, out deferredUpdates);
            }
            finally
            {
                if (batch != null)
                {
                    batch.EndBatch();
                }
            }

            // Items that changed without the list changing are shown again.
            var bindingList = m_RootList as IBindingList;
            var resettable = m_RootList as BindingList<TItem>;
            if ((deferredUpdates == null) || (resettable == null) || (bindingList == null))
            {
                return;
            }
            foreach (IDynamicData data in deferredUpdates)
            {
                if (data is TItem)
                {
                    int position = m_RootList.IndexOf((TItem)data);
                    if (position >= 0)
                    {
                        resettable.ResetItem(position);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the list: a filtered view of a list the controller keeps, or a list made with the arguments, or an
        /// empty one, as the list type allows.
        /// </summary>
        private TList CreateList(object[] args)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type type = typeof(TList);

            ConstructorInfo view = type.GetConstructor(Flags, null, new[] { typeof(BindingListEx<TItem>), typeof(Predicate<TItem>), typeof(bool), typeof(object[]) }, null);
            if (view != null)
            {
                return (TList)view.Invoke(new object[] { m_Master, null, true, args });
            }

            ConstructorInfo withArgs = type.GetConstructor(Flags, null, new[] { typeof(object[]) }, null);
            if (withArgs != null)
            {
                return (TList)withArgs.Invoke(new object[] { args });
            }

            ConstructorInfo empty = type.GetConstructor(Flags, null, Type.EmptyTypes, null);
            if (empty == null)
            {
                throw new InvalidOperationException(type.FullName + " has no constructor a list controller can use.");
            }
            return (TList)empty.Invoke(null);
        }
    }
}
