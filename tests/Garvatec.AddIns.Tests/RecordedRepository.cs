using System;
using System.Collections.Generic;
using System.IO;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;

namespace Garvatec.AddIns.Tests
{
    /// <summary>
    /// The repository the add-ins work on: the sessions the test's programs recorded, handed to the add-ins wrapped
    /// as the desktop hands them.
    /// </summary>
    internal sealed class RecordedRepository : IRepository
    {
        private readonly Dictionary<Guid, ISession> m_Sessions = new Dictionary<Guid, ISession>();
        private readonly SessionSummaryCollection m_Summaries = new SessionSummaryCollection();
        private readonly Guid m_Id = Guid.NewGuid();

        public Guid Id
        {
            get { return m_Id; }
        }

        public string Name
        {
            get { return "Recorded"; }
        }

        public string Description
        {
            get { return "The sessions of the test's programs"; }
        }

        public string Caption
        {
            get { return "Recorded sessions"; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public IList<IRepositoryProduct> Products
        {
            get { return new List<IRepositoryProduct>(); }
        }

        public ISessionSummaryCollection Sessions
        {
            get { return m_Summaries; }
        }

        /// <summary>
        /// Runs a new program and adds its session.
        /// </summary>
        public ISession Record()
        {
            ISession session = AddInManager.WrapSession(ProgramSession.Record());
            m_Sessions.Add(session.Id, session);
            m_Summaries.Add(session.Summary);
            return session;
        }

        public ISession LoadSession(Guid sessionId)
        {
            return m_Sessions[sessionId];
        }

        public Stream LoadSessionStream(Guid sessionId)
        {
            throw new NotSupportedException("The recorded sessions are kept as read.");
        }

        public bool SessionDataExists(Guid sessionId, Guid fileId)
        {
            return m_Sessions.ContainsKey(sessionId);
        }
    }
}
