using System.Collections.Generic;

using Garvatec.Analyst.Data;

namespace Garvatec.Data
{
    /// <summary>
    /// The result of analysing a session: its warnings, errors and criticals gathered into recurring log events.
    /// </summary>
    public class SessionAnalysis : ISessionAnalysis
    {
        private readonly ISession m_Session;
        private readonly Dictionary<int, SessionLogEvent> m_LogEvents = new Dictionary<int, SessionLogEvent>();

        /// <summary>
        /// Starts an empty analysis of a session.
        /// </summary>
        public SessionAnalysis(ISession session)
        {
            m_Session = session;
        }

        /// <summary>
        /// The analysed session.
        /// </summary>
        public ISession Session
        {
            get { return m_Session; }
        }

        /// <summary>
        /// True if no part of the session had been analysed before.
        /// </summary>
        public bool IsNewSession { get; set; }

        /// <summary>
        /// The log events, by <see cref="SessionLogEvent.CalculateHash"/> of their messages.
        /// </summary>
        public Dictionary<int, SessionLogEvent> LogEvents
        {
            get { return m_LogEvents; }
        }

        ILogEventCollection ISessionAnalysis.LogEvents
        {
            get { return new LogEventCollection(m_LogEvents.Values); }
        }

        /// <summary>
        /// Adds the events of the analysis of another part (file) of the same session.
        /// </summary>
        public void MergeAnalysis(SessionAnalysis analysis)
        {
            if ((analysis == null) || ReferenceEquals(analysis, this))
            {
                return;
            }

            foreach (KeyValuePair<int, SessionLogEvent> pair in analysis.LogEvents)
            {
                SessionLogEvent existing;
                if (m_LogEvents.TryGetValue(pair.Key, out existing))
                {
                    existing.Merge(pair.Value);
                }
                else
                {
                    m_LogEvents.Add(pair.Key, pair.Value);
                }
            }

            // The merged session is new only if every part of it was.
            IsNewSession = IsNewSession && analysis.IsNewSession;
        }
    }
}
