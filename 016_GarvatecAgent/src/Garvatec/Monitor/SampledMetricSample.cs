using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One reading of a sampled metric.
    /// </summary>
    public class SampledMetricSample : IMetricSample
    {
        private readonly SampledMetric m_Metric;
        private readonly Guid m_Id;
        private readonly DateTimeOffset m_Timestamp;
        private readonly double m_Value;

        internal SampledMetricSample(SampledMetric metric, Guid id, DateTimeOffset timestamp, double value)
        {
            m_Metric = metric;
            m_Id = id;
            m_Timestamp = timestamp;
            m_Value = value;
        }

        /// <summary>The sample's unique id.</summary>
        public Guid Id
        {
            get { return m_Id; }
        }

        /// <summary>The sample's position in the order its session recorded samples; 0 until written.</summary>
        public long Sequence { get; internal set; }

        /// <summary>When the reading was taken.</summary>
        public DateTimeOffset Timestamp
        {
            get { return m_Timestamp; }
        }

        /// <summary>The metric the reading belongs to.</summary>
        public SampledMetric Metric
        {
            get { return m_Metric; }
        }

        /// <summary>The reading.</summary>
        public double Value
        {
            get { return m_Value; }
        }
    }
}
