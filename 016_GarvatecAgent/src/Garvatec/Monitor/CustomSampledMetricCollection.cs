namespace Garvatec.Monitor
{
    /// <summary>
    /// The metrics of a custom sampled metric definition, through which the program adds them.
    /// </summary>
    public class CustomSampledMetricCollection : MetricCollection
    {
        internal CustomSampledMetricCollection(CustomSampledMetricDefinition definition)
            : base(definition)
        {
        }

        /// <summary>
        /// Finds the metric with the instance name given; null and empty both name the default instance.
        /// </summary>
        public bool TryGetValue(string instanceName, out CustomSampledMetric metric)
        {
            Metric found;
            bool result = TryGetMetric(instanceName, out found);
            metric = found as CustomSampledMetric;
            return result;
        }

        /// <summary>
        /// Adds a metric for the instance given (null for the default instance), registering the definition if need be.
        /// </summary>
        /// <returns>The metric added.</returns>
        /// <exception cref="System.ArgumentException">The definition has a metric for the instance already, or
        /// another definition is registered under its key.</exception>
        public CustomSampledMetric Add(string instanceName)
        {
            return new CustomSampledMetric((CustomSampledMetricDefinition)Definition, instanceName);
        }
    }
}
