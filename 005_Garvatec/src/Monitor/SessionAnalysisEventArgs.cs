namespace Garvatec.Monitor {
    using System;
    using Monitor.AddIn;
    using Garvatec.Analyst.Data;
    using Garvatec.Data;

    /// <summary>
    /// The event arguments for when a session has been analyzed.
    /// </summary>
    public class SessionAnalysisEventArgs : EventArgs {
        /// <summary>
        /// Internal so only this assembly can construct the arguments; every value is fixed at
        /// construction.
        /// </summary>
        internal SessionAnalysisEventArgs(SessionAnalyzer analyzer, IRepositoryAnalysisDataProvider repository, ISession session, Int64 lastSequence, ILogEventCollection newLogEvents) {
            Analyzer = analyzer;
            Repository = repository;
            Session = session;
            // Comparing this to the session's MessageCount shows whether unprocessed messages
            // remain; a smaller value means more data is waiting.
            LastSequence = lastSequence;
            NewLogEvents = newLogEvents;
        }

        /// <summary>
        /// The repository that is the ultimate home of the session.
        /// </summary>
        public IRepositoryAnalysisDataProvider Repository { get; private set; }

        /// <summary>
        /// Gets the Analyzer.
        /// </summary>
        public SessionAnalyzer Analyzer { get; private set; }

        /// <summary>
        /// Gets the session.
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// Identifies the last sequence number that has been processed.
        /// </summary>
        /// <remarks>By comparing this value to the session's MessageCount you can determine if there is more data waiting to
        /// be processed in the session.</remarks>
        public Int64 LastSequence { get; private set; }

        /// <summary>
        /// Gets the NewLogEvents.
        /// </summary>
        public ILogEventCollection NewLogEvents { get; private set; }
    }
}
