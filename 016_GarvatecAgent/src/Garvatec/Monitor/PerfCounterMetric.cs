using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One instance of a performance counter (e.g. one network interface), read from a session file.
    /// </summary>
    public class PerfCounterMetric : SampledMetric
    {
        internal PerfCounterMetric(PerfCounterMetricDefinition definition, string instanceName, Guid id)
            : base(definition, instanceName)
        {
            Id = id;
        }
    }
}
