using Garvatec.Monitor;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The definition of a metric, with the metrics (one per instance) recorded for it.
    /// </summary>
    public interface IMetricDefinition
    {
        /// <summary>The metrics recorded for this definition, one per instance name.</summary>
        MetricCollection Metrics { get; }
    }
}
