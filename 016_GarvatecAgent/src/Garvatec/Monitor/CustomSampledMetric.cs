using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One instance of a custom sampled metric definition; the program records readings of it with
    /// <see cref="CreateSample"/> and <see cref="Log.Write(SampledMetricSample)"/>.
    /// </summary>
    public class CustomSampledMetric : SampledMetric
    {
        /// <summary>
        /// Creates a metric and adds it to its definition, registering the definition if need be.
        /// </summary>
        internal CustomSampledMetric(CustomSampledMetricDefinition definition, string instanceName)
            : base(definition, instanceName)
        {
            Log.Metrics.AddMetric(this);
        }

        /// <summary>
        /// Creates a metric read from a session file; the caller adds it to its definition.
        /// </summary>
        internal CustomSampledMetric(CustomSampledMetricDefinition definition, string instanceName, Guid id)
            : base(definition, instanceName)
        {
            Id = id;
        }

        /// <summary>
        /// Takes a reading now; write it with <see cref="Log.Write(SampledMetricSample)"/>.
        /// </summary>
        public SampledMetricSample CreateSample(double value)
        {
            return new SampledMetricSample(this, Guid.NewGuid(), DateTimeOffset.Now, value);
        }
    }
}
