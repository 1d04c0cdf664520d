using System;
using System.Data;

using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Implemented by data providers that store the results of session analysis.
    /// </summary>
    public interface IRepositoryAnalysisDataProvider
    {
        /// <summary>
        /// Gets the specified session, optionally limited to a single fragment.
        /// </summary>
        /// <param name="sessionId">The ID of the session to load</param>
        /// <param name="fragmentId">The optional ID of the fragment to load</param>
        Session GetSession(Guid sessionId, Guid? fragmentId);

        /// <summary>
        /// Returns sessions held for analysis by the specified host back to the analysis queue.
        /// </summary>
        void RequeueSessionsForAnalysis(string hostName, int currentProcessId);

        /// <summary>
        /// Takes the next session waiting for analysis from the queue.
        /// </summary>
        void DequeueSessionForAnalysis(string hostName, int processId, out int waitingSessions, out Guid? sessionId,
            out bool? userBlocked, out DateTime? sessionWaitingSince, out DataSet fragments);

        /// <summary>
        /// Removes the specified session (or fragment) from the analysis queue.
        /// </summary>
        void RemoveSessionAnalysisQueue(Guid sessionId, Guid? fragmentId);

        /// <summary>
        /// Resets the analysis of the specified session.
        /// </summary>
        long ResetSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo);

        /// <summary>
        /// Records the analysis of the specified session.
        /// </summary>
        void SaveSessionAnalysis(Guid sessionId, Version analysisVersion, OSVersionInfo versionInfo, long lastSequence);

        /// <summary>
        /// Records a log event found in the specified session.
        /// </summary>
        Guid SetLogEvent(Guid sessionId, string title, Garvatec.Analyst.Data.ILogMessage firstOccurrence, DateTimeOffset lastOccurrenceDt,
            int occurrences, out bool isNew, out Guid? sessionEventId, out bool? isNewSessionEvent, out bool? isSuppressed,
            out bool? addedToReview, out Guid? issueId);

        /// <summary>
        /// Adds a metric definition for the specified session or returns the existing one.
        /// </summary>
        Guid AddOrGetMetricDefinition(Guid sessionId, string name, string metricType, string category, string counterName,
            string caption, string description);

        /// <summary>
        /// Adds a metric instance with its summary values for the specified session.
        /// </summary>
        Guid AddMetricInstance(Guid sessionId, Guid metricDefinitionId, string instanceName, int sampleCount, double minValue,
            double maxValue, double averageValue, double percentileValue);

        /// <summary>
        /// True if the provider supports extended analysis.
        /// </summary>
        bool SupportsExtendedAnalysis { get; }
    }
}
