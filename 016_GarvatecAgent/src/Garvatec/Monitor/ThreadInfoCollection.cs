using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The threads of a session, in the order they first logged.
    /// </summary>
    public class ThreadInfoCollection : Collection<ThreadInfo>
    {
        private readonly Dictionary<int, ThreadInfo> m_ById = new Dictionary<int, ThreadInfo>();

        /// <summary>
        /// Finds the thread with the id given.
        /// </summary>
        public bool TryGetValue(int threadId, out ThreadInfo thread)
        {
            return m_ById.TryGetValue(threadId, out thread);
        }

        /// <summary>
        /// Adds a thread, replacing an earlier record of the same thread id.
        /// </summary>
        protected override void InsertItem(int index, ThreadInfo item)
        {
            ThreadInfo existing;
            if (m_ById.TryGetValue(item.ThreadId, out existing))
            {
                SetItem(IndexOf(existing), item);
                return;
            }

            m_ById.Add(item.ThreadId, item);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Replaces a thread at a position.
        /// </summary>
        protected override void SetItem(int index, ThreadInfo item)
        {
            m_ById.Remove(this[index].ThreadId);
            m_ById[item.ThreadId] = item;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Removes the thread at a position.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            m_ById.Remove(this[index].ThreadId);
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes every thread.
        /// </summary>
        protected override void ClearItems()
        {
            m_ById.Clear();
            base.ClearItems();
        }
    }
}
