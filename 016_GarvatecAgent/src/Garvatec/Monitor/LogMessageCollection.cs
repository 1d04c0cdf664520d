using System;
using System.Collections;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The messages of a session in the order it recorded them, by position and by id.
    /// </summary>
    public class LogMessageCollection : ILogMessageCollection, IList<LogMessage>
    {
        private readonly List<LogMessage> m_Messages = new List<LogMessage>();
        private readonly Dictionary<Guid, LogMessage> m_ById = new Dictionary<Guid, LogMessage>();
        private LogMessageTree m_CategoryTree;
        private LogMessageTree m_ClassTree;

        /// <summary>The number of messages.</summary>
        public int Count
        {
            get { return m_Messages.Count; }
        }

        /// <summary>The message at a position.</summary>
        public LogMessage this[int index]
        {
            get { return m_Messages[index]; }
        }

        /// <summary>The message with the id given.</summary>
        /// <exception cref="KeyNotFoundException">No message of the session has the id.</exception>
        public LogMessage this[Guid id]
        {
            get { return m_ById[id]; }
        }

        /// <summary>True when at least one message knows the source file that logged it.</summary>
        public bool HasSourceLocation
        {
            get { return m_Messages.Exists(message => message.HasSourceLocation); }
        }

        /// <summary>True when at least one message has details attached.</summary>
        public bool HasDetail
        {
            get { return m_Messages.Exists(message => message.HasDetails); }
        }

        /// <summary>True when at least one message carries an exception.</summary>
        public bool HasExceptionInfo
        {
            get { return m_Messages.Exists(message => message.HasException); }
        }

        /// <summary>True when the messages are attributed to more than one user.</summary>
        public bool HasMultipleUsers
        {
            get { return HasMultipleValues(message => message.UserName); }
        }

        /// <summary>True when the messages come from more than one log system.</summary>
        public bool HasMultipleLogSystems
        {
            get { return HasMultipleValues(message => message.LogSystem); }
        }

        /// <summary>The messages grouped by the dotted parts of their categories.</summary>
        public LogMessageTree CategoryTree
        {
            get
            {
                if (m_CategoryTree == null)
                {
                    m_CategoryTree = new LogMessageTree("Categories", m_Messages, message => message.CategoryName);
                }

                return m_CategoryTree;
            }
        }

        /// <summary>The messages grouped by the namespaces and classes that logged them.</summary>
        public LogMessageTree ClassTree
        {
            get
            {
                if (m_ClassTree == null)
                {
                    m_ClassTree = new LogMessageTree("Classes", m_Messages, message => message.ClassName);
                }

                return m_ClassTree;
            }
        }

        /// <summary>True: the messages of a session read back cannot be changed.</summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        ILogMessage IList<ILogMessage>.this[int index]
        {
            get { return m_Messages[index]; }
            set { throw new NotSupportedException("The messages of a session cannot be changed."); }
        }

        ILogMessage ILogMessageCollection.this[Guid id]
        {
            get { return this[id]; }
        }

        /// <summary>
        /// Finds the message with the id given.
        /// </summary>
        public bool TryGetValue(Guid id, out LogMessage message)
        {
            return m_ById.TryGetValue(id, out message);
        }

        /// <summary>
        /// True when the collection holds the message.
        /// </summary>
        public bool Contains(ILogMessage item)
        {
            return item != null && m_ById.ContainsKey(item.Id);
        }

        /// <summary>
        /// The position of the message, or -1.
        /// </summary>
        public int IndexOf(ILogMessage item)
        {
            LogMessage message = item as LogMessage;
            return message == null ? -1 : m_Messages.IndexOf(message);
        }

        /// <summary>
        /// Copies the messages into an array.
        /// </summary>
        public void CopyTo(ILogMessage[] array, int arrayIndex)
        {
            for (int index = 0; index < m_Messages.Count; index++)
            {
                array[arrayIndex + index] = m_Messages[index];
            }
        }

        /// <summary>
        /// The messages in order.
        /// </summary>
        public IEnumerator<ILogMessage> GetEnumerator()
        {
            foreach (LogMessage message in m_Messages)
            {
                yield return message;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        LogMessage IList<LogMessage>.this[int index]
        {
            get { return m_Messages[index]; }
            set { throw new NotSupportedException("The messages of a session cannot be changed."); }
        }

        bool ICollection<LogMessage>.Contains(LogMessage item)
        {
            return Contains(item);
        }

        int IList<LogMessage>.IndexOf(LogMessage item)
        {
            return m_Messages.IndexOf(item);
        }

        void ICollection<LogMessage>.CopyTo(LogMessage[] array, int arrayIndex)
        {
            m_Messages.CopyTo(array, arrayIndex);
        }

        IEnumerator<LogMessage> IEnumerable<LogMessage>.GetEnumerator()
        {
            return m_Messages.GetEnumerator();
        }

        void ICollection<LogMessage>.Add(LogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void ICollection<LogMessage>.Clear()
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        bool ICollection<LogMessage>.Remove(LogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void IList<LogMessage>.Insert(int index, LogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void IList<LogMessage>.RemoveAt(int index)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void ICollection<ILogMessage>.Add(ILogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void ICollection<ILogMessage>.Clear()
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        bool ICollection<ILogMessage>.Remove(ILogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void IList<ILogMessage>.Insert(int index, ILogMessage item)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        void IList<ILogMessage>.RemoveAt(int index)
        {
            throw new NotSupportedException("The messages of a session cannot be changed.");
        }

        /// <summary>
        /// Adds a message read from a session file, keeping the order of sequence numbers; a message
        /// already present (the same id read from another copy of a file) is skipped.
        /// </summary>
        /// <returns>True when the message was added.</returns>
        internal bool Add(LogMessage message)
        {
            if (m_ById.ContainsKey(message.Id))
            {
                return false;
            }

            m_ById.Add(message.Id, message);
            int position = m_Messages.Count;
            if (position > 0 && m_Messages[position - 1].Sequence > message.Sequence)
            {
                position = m_Messages.FindIndex(existing => existing.Sequence > message.Sequence);
            }

            m_Messages.Insert(position, message);
            for (int index = position; index < m_Messages.Count; index++)
            {
                m_Messages[index].IndexOf = index;
            }

            m_CategoryTree = null;
            m_ClassTree = null;
            return true;
        }

        private bool HasMultipleValues(Func<LogMessage, string> selector)
        {
            string first = null;
            bool haveFirst = false;
            foreach (LogMessage message in m_Messages)
            {
                string value = selector(message);
                if (haveFirst == false)
                {
                    first = value;
                    haveFirst = true;
                }
                else if (string.Equals(first, value, StringComparison.OrdinalIgnoreCase) == false)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
