using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of a sampled metric: each sample is one reading of a number.
    /// </summary>
    public abstract class SampledMetricDefinition : MetricDefinition
    {
        /// <summary>
        /// Creates a definition with a new id.
        /// </summary>
        protected SampledMetricDefinition(string metricsSystem, string categoryName, string counterName, string unitCaption)
            : base(metricsSystem, categoryName, counterName)
        {
            UnitCaption = unitCaption;
        }

        /// <summary>The unit the readings are in, or null.</summary>
        public string UnitCaption { get; private set; }

        /// <summary>Samples of sampled metrics are single readings.</summary>
        public override SampleType SampleType
        {
            get { return SampleType.Simple; }
        }
    }
}
