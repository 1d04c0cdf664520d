using System;
using System.Collections;
using System.Collections.Generic;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// The live sessions a client knows of, by session id.
    /// </summary>
    public class LiveSessionCollection : IEnumerable<LiveSession>
    {
        private readonly Dictionary<Guid, LiveSession> m_Sessions = new Dictionary<Guid, LiveSession>();

        /// <summary>
        /// The live session with an id, or null when there is none.
        /// </summary>
        public LiveSession this[Guid id]
        {
            get
            {
                LiveSession session;
                return TryGetValue(id, out session) ? session : null;
            }
        }

        /// <summary>
        /// The number of live sessions.
        /// </summary>
        public int Count
        {
            get { return m_Sessions.Count; }
        }

        /// <summary>
        /// Find the live session with an id.
        /// </summary>
        public bool TryGetValue(Guid id, out LiveSession session)
        {
            return m_Sessions.TryGetValue(id, out session);
        }

        /// <summary>
        /// Returns an enumerator over the live sessions.
        /// </summary>
        public IEnumerator<LiveSession> GetEnumerator()
        {
            return m_Sessions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(LiveSession session)
        {
            m_Sessions.Add(session.Id, session);
        }

        internal bool Remove(Guid id)
        {
            return m_Sessions.Remove(id);
        }

        internal void Clear()
        {
            m_Sessions.Clear();
        }
    }
}
