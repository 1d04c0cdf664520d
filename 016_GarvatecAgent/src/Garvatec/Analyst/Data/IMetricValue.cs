using System;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// One calculated value of a metric: the value at one point of its time range.
    /// </summary>
    public interface IMetricValue
    {
        /// <summary>The point in time the value stands for.</summary>
        DateTimeOffset Timestamp { get; }

        /// <summary>The point in time as a local time, for charts.</summary>
        DateTime LocalTimeStamp { get; }

        /// <summary>The value.</summary>
        double Value { get; }
    }
}
