using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents a specific metric within a given session.
    /// </summary>
    public class MetricInstance
    {
        /// <summary>
        /// The unique identifier for this application metric value
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier for the application metric to which this metric value belongs.
        /// </summary>
        public Guid MetricDefinitionId { get; set; }
        /// <summary>
        /// The unique identifier of the session in which this occurred
        /// </summary>
        public Guid SessionId { get; set; }
        /// <summary>
        /// The name of the metric value instance (used to distinguish multiple counters with the same definition)
        /// </summary>
        public string InstanceName { get; set; }
        /// <summary>
        /// The number of samples in this instance
        /// </summary>
        public int SampleCount { get; set; }
        /// <summary>
        /// The minimum metric value instance observed in this session
        /// </summary>
        public double MinValue { get; set; }
        /// <summary>
        /// The maximum metric value instance observed in this session
        /// </summary>
        public double MaxValue { get; set; }
        /// <summary>
        /// The average of the metric value instance observed in this session
        /// </summary>
        public double AverageValue { get; set; }
        /// <summary>
        /// The 80th percentile of the metric value instance observed in this session (80% of samples fall below this value)
        /// </summary>
        public double PercentilValue { get; set; }

        #region Relationships

        /// <summary>
        /// The application metric definition to which this specific collection of samples belongs
        /// </summary>
        public virtual MetricDefinition Definition { get; set; }
        /// <summary>
        /// The specific session in which these metric values were captured
        /// </summary>
        public virtual Session Session { get; set; }
        /// <summary>
        /// The navigation to the SessionAnalysis for this instance. This class declares no separate
        /// id property for it.
        /// </summary>
        public virtual SessionAnalysis SessionAnalysis { get; set; }

        #endregion
    }
}
