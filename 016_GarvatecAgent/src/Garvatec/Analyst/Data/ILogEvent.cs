namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A kind of message found in a session's analysis, with how often it occurred.
    /// </summary>
    public interface ILogEvent
    {
        /// <summary>The first message of this kind.</summary>
        ILogMessage FirstOccurrence { get; }

        /// <summary>How many messages of this kind the session holds.</summary>
        int Occurrences { get; }

        /// <summary>The severity of the messages.</summary>
        LogMessageSeverity Severity { get; }

        /// <summary>The caption of the messages.</summary>
        string Caption { get; }

        /// <summary>The class that logged the messages.</summary>
        string ClassName { get; }
    }
}
