/*
 * Snapshots a sequence of session log events into a private list when constructed and exposes it
 * through the collection interface. Counting, searching, copying and enumeration all read that
 * list, while Add, Clear and Remove always throw a NotSupportedException built by one shared
 * helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// A read-only view of the log events of a <see cref="SessionAnalysis"/>.
    /// </summary>
    internal sealed class LogEventCollection : ILogEventCollection
    {
        private readonly List<ILogEvent> m_Events;

        internal LogEventCollection(IEnumerable<SessionLogEvent> events)
        {
            // Copies the events once, so later changes to the source sequence don't show here; a
            // null sequence makes the List constructor throw ArgumentNullException.
            m_Events = new List<ILogEvent>(events);
        }

        public int Count
        {
            get { return m_Events.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Contains(ILogEvent item)
        {
            return m_Events.Contains(item);
        }

        public void CopyTo(ILogEvent[] array, int arrayIndex)
        {
            m_Events.CopyTo(array, arrayIndex);
        }

        public IEnumerator<ILogEvent> GetEnumerator()
        {
            return m_Events.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(ILogEvent item)
        {
            throw ReadOnly();
        }

        public void Clear()
        {
            throw ReadOnly();
        }

        public bool Remove(ILogEvent item)
        {
            throw ReadOnly();
        }

        private static NotSupportedException ReadOnly()
        {
            return new NotSupportedException("The log events of an analysis can't be changed through this view.");
        }
    }
}
