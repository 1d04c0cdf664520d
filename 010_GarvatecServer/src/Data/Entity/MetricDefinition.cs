using System;

namespace Garvatec.Server.Data.Entity
{
    /// <summary>
    /// Represents the definition of a collection of sampled application metric values.
    /// </summary>
    public class MetricDefinition
    {
        /// <summary>
        /// The unique identifier for this application metric definition
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The unique identifier for the application to which this metric belongs.
        /// </summary>
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// The name of the metric value
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The namespace of the metric value
        /// </summary>
        public string Namespace { get; set; }
        /// <summary>
        /// The category of the metric
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Name of the counter (for Windows Performance Counter sourced counters, may be null)
        /// </summary>
        public string CounterName { get; set; }
        /// <summary>
        /// The caption of the metric
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// The descriptive caption of the metric
        /// </summary>
        public string Description { get; set; }

        #region Relationships

        /// <summary>
        /// The application that owns this definition. It is the navigation for ApplicationId.
        /// </summary>
        public virtual Application Application { get; set; }
        #endregion
    }
}
