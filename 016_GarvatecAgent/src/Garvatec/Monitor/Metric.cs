using System;
using System.Collections.Generic;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One instance of a metric definition (e.g. one disk of a disk counter), with the samples a
    /// session recorded for it. A metric without an instance name is its definition's default metric.
    /// </summary>
    public abstract class Metric : IMetric
    {
        private readonly object m_Lock = new object();
        private readonly MetricDefinition m_Definition;
        private readonly string m_InstanceName;
        private readonly List<IMetricSample> m_Samples = new List<IMetricSample>();
        private Guid m_Id;

        /// <summary>
        /// Creates a metric of the definition given, not yet added to it.
        /// </summary>
        /// <exception cref="ArgumentNullException">The definition is null.</exception>
        internal Metric(MetricDefinition definition, string instanceName)
        {
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            m_Id = Guid.NewGuid();
            m_Definition = definition;
            m_InstanceName = string.IsNullOrEmpty(instanceName) ? null : instanceName;
        }

        /// <summary>The metric's unique id.</summary>
        public Guid Id
        {
            get { return m_Id; }
            internal set { m_Id = value; }
        }

        /// <summary>The definition the metric is an instance of.</summary>
        public MetricDefinition Definition
        {
            get { return m_Definition; }
        }

        /// <summary>The full unique name of the metric: its definition's name and its instance name.</summary>
        public string Name
        {
            get { return m_InstanceName == null ? m_Definition.Name : m_Definition.Name + "~" + m_InstanceName; }
        }

        /// <summary>The category of the metric's definition.</summary>
        public string CategoryName
        {
            get { return m_Definition.CategoryName; }
        }

        /// <summary>The counter name of the metric's definition.</summary>
        public string CounterName
        {
            get { return m_Definition.CounterName; }
        }

        /// <summary>The instance the metric measures, or null for the default instance.</summary>
        public string InstanceName
        {
            get { return m_InstanceName; }
        }

        /// <summary>True for the definition's default metric, the one without an instance name.</summary>
        public bool IsDefault
        {
            get { return m_InstanceName == null; }
        }

        /// <summary>The definition's caption, followed by the instance name if there is one.</summary>
        public string Caption
        {
            get { return m_InstanceName == null ? m_Definition.Caption : m_Definition.Caption + " - " + m_InstanceName; }
        }

        /// <summary>The description of the metric's definition.</summary>
        public string Description
        {
            get { return m_Definition.Description; }
        }

        /// <summary>The kind of samples the metric holds.</summary>
        public SampleType SampleType
        {
            get { return m_Definition.SampleType; }
        }

        /// <summary>The time of the first sample, or the earliest time there is when there are none.</summary>
        public DateTimeOffset StartDateTime
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Samples.Count == 0 ? DateTimeOffset.MinValue : m_Samples[0].Timestamp;
                }
            }
        }

        /// <summary>The time of the last sample, or the earliest time there is when there are none.</summary>
        public DateTimeOffset EndDateTime
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Samples.Count == 0 ? DateTimeOffset.MinValue : m_Samples[m_Samples.Count - 1].Timestamp;
                }
            }
        }

        IMetricDefinition IMetric.Definition
        {
            get { return m_Definition; }
        }

        /// <summary>True once the metric is in the program's session file.</summary>
        internal bool IsPublished { get; set; }

        /// <summary>
        /// Calculates the metric's values over intervals of the width given, over all its samples.
        /// </summary>
        public IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals)
        {
            return CalculateValues(interval, intervals, null, null);
        }

        /// <summary>
        /// Calculates the metric's values over intervals of the width given within the range given.
        /// </summary>
        /// <param name="interval">The unit of the intervals.</param>
        /// <param name="intervals">How many units one interval spans.</param>
        /// <param name="startDateTime">The start of the range, or null for the first sample.</param>
        /// <param name="endDateTime">The end of the range, or null for the last sample.</param>
        public abstract IMetricValueCollection CalculateValues(MetricSampleInterval interval, int intervals, DateTimeOffset? startDateTime, DateTimeOffset? endDateTime);

        /// <summary>
        /// The samples in time order.
        /// </summary>
        internal List<IMetricSample> GetSamples()
        {
            lock (m_Lock)
            {
                return new List<IMetricSample>(m_Samples);
            }
        }

        /// <summary>
        /// Adds a sample read from a session, keeping the samples in time order.
        /// </summary>
        internal void AddSample(IMetricSample sample)
        {
            lock (m_Lock)
            {
                int index = m_Samples.Count;
                while (index > 0 && IsLater(m_Samples[index - 1], sample))
                {
                    index--;
                }

                m_Samples.Insert(index, sample);
            }
        }

        private static bool IsLater(IMetricSample existing, IMetricSample added)
        {
            return existing.Timestamp > added.Timestamp
                   || (existing.Timestamp == added.Timestamp && existing.Sequence > added.Sequence);
        }
    }
}
