using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of an event metric: each sample records one event (e.g. one operation) with
    /// the named, typed values the definition lists. Values are added before the definition is
    /// registered; from then on they are fixed.
    /// </summary>
    public class EventMetricDefinition : MetricDefinition
    {
        private readonly EventMetricValueDefinitionCollection m_Values;
        private IEventMetricValueDefinition m_DefaultValue;
        private bool m_IsReadOnly;

        /// <summary>
        /// Creates a definition with no values yet.
        /// </summary>
        /// <param name="metricsSystem">The system of metrics the definition belongs to.</param>
        /// <param name="categoryName">The category, with its levels separated by periods.</param>
        /// <param name="counterName">The name of the counter within the category.</param>
        public EventMetricDefinition(string metricsSystem, string categoryName, string counterName)
            : base(metricsSystem, categoryName, counterName)
        {
            m_Values = new EventMetricValueDefinitionCollection(this);
        }

        /// <summary>The values each sample carries.</summary>
        public EventMetricValueDefinitionCollection Values
        {
            get { return m_Values; }
        }

        /// <summary>The value shown when the metric is charted without choosing one, or null.</summary>
        /// <exception cref="ArgumentException">The value is not one of this definition's.</exception>
        public IEventMetricValueDefinition DefaultValue
        {
            get { return m_DefaultValue; }
            set
            {
                if (value != null && m_Values.IndexOf(value) < 0)
                {
                    throw new ArgumentException("The default value must be one of the definition's values.", "value");
                }

                m_DefaultValue = value;
            }
        }

        /// <summary>Samples of event metrics are events with values.</summary>
        public override SampleType SampleType
        {
            get { return SampleType.EventMetric; }
        }

        /// <summary>True once the values are fixed: the definition is registered or was read from a session.</summary>
        internal bool IsReadOnly
        {
            get { return m_IsReadOnly || Owner != null; }
            set { m_IsReadOnly = value; }
        }

        /// <summary>
        /// Registers the definition in the program's metrics so that metrics of it can be recorded;
        /// when a definition with the same key is registered already, that one is kept.
        /// </summary>
        /// <returns>The definition registered under this definition's key.</returns>
        /// <exception cref="InvalidOperationException">A metric of another kind is registered under the key.</exception>
        public EventMetricDefinition Register()
        {
            EventMetricDefinition registered = RegisterDefinition() as EventMetricDefinition;
            if (registered == null)
            {
                throw new InvalidOperationException("A metric that is not an event metric is registered as " + Name + ".");
            }

            return registered;
        }
    }
}
