namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of a sampled metric read from an operating system performance counter.
    /// </summary>
    public class PerfCounterMetricDefinition : SampledMetricDefinition
    {
        /// <summary>The metrics system of every performance counter definition.</summary>
        public const string PerfCounterMetricType = "PerfCounter";

        /// <summary>
        /// Creates a definition read from a session file.
        /// </summary>
        internal PerfCounterMetricDefinition(string categoryName, string counterName, bool isPercentage, string unitCaption)
            : base(PerfCounterMetricType, categoryName, counterName, unitCaption)
        {
            IsPercentage = isPercentage;
        }

        /// <summary>True when the readings are fractions shown as percentages (0.05 is 5%).</summary>
        public bool IsPercentage { get; private set; }
    }
}
