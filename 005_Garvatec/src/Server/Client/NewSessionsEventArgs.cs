using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Describes the sessions newly retrieved from a Hub.
    /// </summary>
    public class NewSessionsEventArgs : EventArgs
    {
        /// <summary>
        /// Create the event arguments.
        /// </summary>
        /// <param name="newSessions">The number of new sessions.</param>
        /// <param name="warningSessions">How many of them have warnings but no errors.</param>
        /// <param name="errorSessions">How many of them have errors but no critical messages.</param>
        /// <param name="criticalSessions">How many of them have critical messages or crashed.</param>
        /// <param name="maxSeverity">The most severe level among the new sessions.</param>
        public NewSessionsEventArgs(int newSessions, int warningSessions, int errorSessions, int criticalSessions, LogMessageSeverity maxSeverity)
        {
            NewSessions = newSessions;
            WarningSessions = warningSessions;
            ErrorSessions = errorSessions;
            CriticalSessions = criticalSessions;
            MaxSeverity = maxSeverity;
        }

        /// <summary>
        /// The number of new sessions.
        /// </summary>
        public int NewSessions { get; private set; }

        /// <summary>
        /// How many new sessions have warnings but no errors.
        /// </summary>
        public int WarningSessions { get; private set; }

        /// <summary>
        /// How many new sessions have errors but no critical messages.
        /// </summary>
        public int ErrorSessions { get; private set; }

        /// <summary>
        /// How many new sessions have critical messages or crashed.
        /// </summary>
        public int CriticalSessions { get; private set; }

        /// <summary>
        /// The most severe level among the new sessions.
        /// </summary>
        public LogMessageSeverity MaxSeverity { get; private set; }
    }
}
