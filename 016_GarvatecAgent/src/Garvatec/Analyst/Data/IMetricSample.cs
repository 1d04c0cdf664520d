using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// One sample of a metric.
    /// </summary>
    public interface IMetricSample
    {
        /// <summary>The sample's unique id.</summary>
        Guid Id { get; }

        /// <summary>The sample's position in the order its session recorded samples.</summary>
        long Sequence { get; }

        /// <summary>When the sample was taken.</summary>
        DateTimeOffset Timestamp { get; }
    }
}
