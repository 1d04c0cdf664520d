namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The result of analysing a session: the kinds of messages it holds.
    /// </summary>
    public interface ISessionAnalysis
    {
        /// <summary>The session analysed.</summary>
        ISession Session { get; }

        /// <summary>The kinds of messages found.</summary>
        ILogEventCollection LogEvents { get; }

        /// <summary>True when the session had not been analysed before.</summary>
        bool IsNewSession { get; }
    }
}
