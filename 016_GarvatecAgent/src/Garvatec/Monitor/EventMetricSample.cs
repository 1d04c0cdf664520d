using System;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// One event recorded by an event metric, with a value for each of its definition's values
    /// (null where none was set), each of the type the value is stored as.
    /// </summary>
    public class EventMetricSample : IMetricSample
    {
        private readonly EventMetric m_Metric;
        private readonly Guid m_Id;
        private readonly DateTimeOffset m_Timestamp;
        private readonly object[] m_Values;

        internal EventMetricSample(EventMetric metric, Guid id, DateTimeOffset timestamp)
        {
            m_Metric = metric;
            m_Id = id;
            m_Timestamp = timestamp;
            m_Values = new object[metric.Definition.Values.Count];
        }

        /// <summary>The sample's unique id.</summary>
        public Guid Id
        {
            get { return m_Id; }
        }

        /// <summary>The sample's position in the order its session recorded samples; 0 until written.</summary>
        public long Sequence { get; internal set; }

        /// <summary>When the sample was taken.</summary>
        public DateTimeOffset Timestamp
        {
            get { return m_Timestamp; }
        }

        /// <summary>The metric the sample belongs to.</summary>
        public EventMetric Metric
        {
            get { return m_Metric; }
        }

        /// <summary>The values, in the order of the definition's values.</summary>
        public object[] Values
        {
            get { return m_Values; }
        }

        /// <summary>
        /// Sets the value of the name given, converted to the type the value is stored as.
        /// </summary>
        /// <exception cref="KeyNotFoundException">The definition has no value of that name.</exception>
        /// <exception cref="ArgumentException">The value cannot be converted to the value's type.</exception>
        public void SetValue(string name, object value)
        {
            EventMetricValueDefinitionCollection definitions = m_Metric.Definition.Values;
            EventMetricValueDefinition definition = definitions[name];
            m_Values[definitions.IndexOf(definition)] = MetricValueFormat.Convert(value, definition.SerializedType);
        }

        /// <summary>
        /// Writes the sample into the program's session.
        /// </summary>
        public void Write()
        {
            Log.Write(this);
        }
    }
}
