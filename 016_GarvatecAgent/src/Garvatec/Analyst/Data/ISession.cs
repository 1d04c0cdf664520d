using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A whole session: its summary and its messages.
    /// </summary>
    public interface ISession
    {
        /// <summary>The session's unique id.</summary>
        Guid Id { get; }

        /// <summary>A caption for the session.</summary>
        string Caption { get; }

        /// <summary>How the session ended, or that it is still running.</summary>
        SessionStatus Status { get; }

        /// <summary>The severity of the most severe message in the session.</summary>
        LogMessageSeverity TopSeverity { get; }

        /// <summary>The summary of the session.</summary>
        ISessionSummary Summary { get; }

        /// <summary>The number of messages in the session.</summary>
        int MessageCount { get; }

        /// <summary>The messages of the session in the order they were recorded.</summary>
        ILogMessageCollection Messages { get; }

        /// <summary>The analysis of the session, if one was made.</summary>
        ISessionAnalysis Analysis { get; }
    }
}
