using System;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// A session as add-ins and analysis see it: read-only, with its messages wrapped the same way.
    /// </summary>
    public class ReadOnlySession : ISession
    {
        private readonly Session m_Session;
        private ReadOnlyLogMessageCollection m_Messages;

        /// <summary>
        /// Wraps a session.
        /// </summary>
        public ReadOnlySession(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_Session = session;
        }

        /// <summary>
        /// The wrapped session.
        /// </summary>
        public Session WrappedObject
        {
            get { return m_Session; }
        }

        /// <summary>
        /// The unique id of the session.
        /// </summary>
        public Guid Id
        {
            get { return m_Session.Id; }
        }

        /// <summary>
        /// The display caption of the session.
        /// </summary>
        public string Caption
        {
            get { return m_Session.Caption; }
        }

        /// <summary>
        /// How the session ended, or that it is still running.
        /// </summary>
        public SessionStatus Status
        {
            get { return m_Session.Status; }
        }

        /// <summary>
        /// The most severe message severity in the session.
        /// </summary>
        public LogMessageSeverity TopSeverity
        {
            get { return m_Session.TopSeverity; }
        }

        /// <summary>
        /// The summary of the session.
        /// </summary>
        public ISessionSummary Summary
        {
            get { return m_Session.Summary; }
        }

        /// <summary>
        /// The number of messages in the session.
        /// </summary>
        public int MessageCount
        {
            get { return m_Session.MessageCount; }
        }

        /// <summary>
        /// The number of critical messages in the session.
        /// </summary>
        public int CriticalCount
        {
            get { return m_Session.CriticalCount; }
        }

        /// <summary>
        /// The number of error messages in the session.
        /// </summary>
        public int ErrorCount
        {
            get { return m_Session.ErrorCount; }
        }

        /// <summary>
        /// The number of warning messages in the session.
        /// </summary>
        public int WarningCount
        {
            get { return m_Session.WarningCount; }
        }

        /// <summary>
        /// The messages of the session, each a <see cref="ReadOnlyLogMessage"/>.
        /// </summary>
        public ILogMessageCollection Messages
        {
            get
            {
                // Built on first use: wrapping loads every message of the session.
                if (m_Messages == null)
                {
                    m_Messages = new ReadOnlyLogMessageCollection(m_Session.Messages, this);
                }

                return m_Messages;
            }
        }

        /// <summary>
        /// The analysis of the session; an empty one is started on first use and kept with the session.
        /// </summary>
        public ISessionAnalysis Analysis
        {
            get
            {
                if (m_Session.Analysis == null)
                {
                    m_Session.Analysis = new SessionAnalysis(this);
                }

                return m_Session.Analysis;
            }
        }
    }
}
