/*
 * Wraps every message of a session's message collection in a ReadOnlyLogMessage tied to the given
 * session, once, at construction. It keeps the wrappers both in source order and keyed by their
 * id. Lookups by position or id, search and enumeration read those two stores, while every method
 * that would change the collection throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// The messages of a session, each wrapped read-only for the <see cref="ReadOnlySession"/> that owns them.
    /// </summary>
    internal sealed class ReadOnlyLogMessageCollection : ILogMessageCollection
    {
        private readonly List<ILogMessage> m_Messages = new List<ILogMessage>();
        /// <summary>
        /// Lets this[Guid] find a message without scanning the list; only the constructor writes
        /// it, together with m_Messages.
        /// </summary>
        private readonly Dictionary<Guid, ILogMessage> m_MessagesById = new Dictionary<Guid, ILogMessage>();

        internal ReadOnlyLogMessageCollection(LogMessageCollection messages, ISession session)
        {
            foreach (ILogMessage message in messages)
            {
                // The cast requires every item to be a LogMessage; any other ILogMessage makes the
                // constructor throw InvalidCastException.
                ReadOnlyLogMessage wrapped = new ReadOnlyLogMessage((LogMessage)message, session);
                m_Messages.Add(wrapped);
                // Indexer assignment, not Add: two messages with the same id both stay in the
                // list, but the id lookup then returns the later one.
                m_MessagesById[wrapped.Id] = wrapped;
            }
        }

        public ILogMessage this[Guid id]
        {
            // An id with no message throws KeyNotFoundException rather than returning null.
            get { return m_MessagesById[id]; }
        }

        public ILogMessage this[int index]
        {
            get { return m_Messages[index]; }
            set { throw ReadOnly(); }
        }

        public int Count
        {
            get { return m_Messages.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public int IndexOf(ILogMessage item)
        {
            return m_Messages.IndexOf(item);
        }

        public bool Contains(ILogMessage item)
        {
            return m_Messages.Contains(item);
        }

        public void CopyTo(ILogMessage[] array, int arrayIndex)
        {
            m_Messages.CopyTo(array, arrayIndex);
        }

        public IEnumerator<ILogMessage> GetEnumerator()
        {
            return m_Messages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Insert(int index, ILogMessage item)
        {
            throw ReadOnly();
        }

        public void RemoveAt(int index)
        {
            throw ReadOnly();
        }

        public void Add(ILogMessage item)
        {
            throw ReadOnly();
        }

        public void Clear()
        {
            throw ReadOnly();
        }

        public bool Remove(ILogMessage item)
        {
            throw ReadOnly();
        }

        private static NotSupportedException ReadOnly()
        {
            return new NotSupportedException("The messages of a session can't be changed.");
        }
    }
}
