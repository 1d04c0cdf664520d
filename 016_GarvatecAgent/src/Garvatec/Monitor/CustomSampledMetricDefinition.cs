using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of a sampled metric whose readings the program takes itself (e.g. the length
    /// of a queue). It is registered with its first metric.
    /// </summary>
    public class CustomSampledMetricDefinition : SampledMetricDefinition
    {
        /// <summary>
        /// Creates a definition.
        /// </summary>
        /// <param name="metricsSystem">The system of metrics the definition belongs to.</param>
        /// <param name="categoryName">The category, with its levels separated by periods.</param>
        /// <param name="counterName">The name of the counter within the category.</param>
        /// <param name="metricSampleType">What the number in each sample means.</param>
        /// <param name="unitCaption">The unit the readings are in, or null.</param>
        /// <param name="description">A description of what the definition counts, or null.</param>
        public CustomSampledMetricDefinition(string metricsSystem, string categoryName, string counterName, MetricSampleType metricSampleType,
            string unitCaption, string description)
            : base(metricsSystem, categoryName, counterName, unitCaption)
        {
            MetricSampleType = metricSampleType;
            Description = description;
        }

        /// <summary>What the number in each sample means.</summary>
        public MetricSampleType MetricSampleType { get; private set; }

        /// <summary>The metrics of this definition, one per instance name.</summary>
        public new CustomSampledMetricCollection Metrics
        {
            get { return (CustomSampledMetricCollection)base.Metrics; }
        }

        /// <summary>
        /// Creates the collection through which callers add this definition's metrics.
        /// </summary>
        internal override MetricCollection CreateMetricCollection()
        {
            return new CustomSampledMetricCollection(this);
        }
    }
}
