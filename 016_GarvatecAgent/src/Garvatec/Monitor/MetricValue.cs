using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One calculated value of a metric.
    /// </summary>
    internal class MetricValue : IMetricValue
    {
        private readonly DateTimeOffset m_Timestamp;
        private readonly double m_Value;

        internal MetricValue(DateTimeOffset timestamp, double value)
        {
            m_Timestamp = timestamp;
            m_Value = value;
        }

        /// <summary>The point in time the value stands for.</summary>
        public DateTimeOffset Timestamp
        {
            get { return m_Timestamp; }
        }

        /// <summary>The point in time as a local time, for charts.</summary>
        public DateTime LocalTimeStamp
        {
            get { return m_Timestamp.LocalDateTime; }
        }

        /// <summary>The value.</summary>
        public double Value
        {
            get { return m_Value; }
        }
    }
}
