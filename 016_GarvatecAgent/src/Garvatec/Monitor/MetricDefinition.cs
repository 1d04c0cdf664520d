using System;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of a metric, identified by its metrics system, category and counter name.
    /// A program registers definitions in <see cref="Log.Metrics"/>; a session read back holds
    /// them in <see cref="Session.MetricDefinitions"/>.
    /// </summary>
    public abstract class MetricDefinition : IMetricDefinition
    {
        /// <summary>The character that joins the parts of a definition's key.</summary>
        private const char KeySeparator = '~';

        private readonly string m_MetricsSystem;
        private readonly string m_CategoryName;
        private readonly string m_CounterName;
        private readonly MetricCollection m_Metrics;
        private Guid m_Id;
        private string m_Caption;
        private string m_Description;

        /// <summary>
        /// Creates a definition with a new id.
        /// </summary>
        /// <exception cref="ArgumentNullException">The category or counter name is null or empty.</exception>
        protected MetricDefinition(string metricsSystem, string categoryName, string counterName)
        {
            if (string.IsNullOrEmpty(categoryName))
            {
                throw new ArgumentNullException("categoryName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            m_Id = Guid.NewGuid();
            m_MetricsSystem = metricsSystem ?? string.Empty;
            m_CategoryName = categoryName;
            m_CounterName = counterName;
            m_Caption = counterName;
            m_Metrics = CreateMetricCollection();
        }

        /// <summary>The definition's unique id.</summary>
        public Guid Id
        {
            get { return m_Id; }
            internal set { m_Id = value; }
        }

        /// <summary>The unique name of the definition: its key.</summary>
        public string Name
        {
            get { return GetKey(m_MetricsSystem, m_CategoryName, m_CounterName); }
        }

        /// <summary>The system of metrics the definition belongs to.</summary>
        public string MetricsSystem
        {
            get { return m_MetricsSystem; }
        }

        /// <summary>The category, with its levels separated by periods.</summary>
        public string CategoryName
        {
            get { return m_CategoryName; }
        }

        /// <summary>The levels of the category, outermost first.</summary>
        public string[] CategoryNames
        {
            get { return m_CategoryName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        /// <summary>The name of the counter within the category.</summary>
        public string CounterName
        {
            get { return m_CounterName; }
        }

        /// <summary>A caption for the definition; the counter name unless set.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = string.IsNullOrEmpty(value) ? m_CounterName : value; }
        }

        /// <summary>A description of what the definition counts.</summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>The kind of samples the metrics hold.</summary>
        public abstract SampleType SampleType { get; }

        /// <summary>The metrics recorded for this definition, one per instance name.</summary>
        public MetricCollection Metrics
        {
            get { return m_Metrics; }
        }

        /// <summary>The collection the definition is registered in, or null.</summary>
        internal MetricDefinitionCollection Owner { get; set; }

        /// <summary>True once the definition is in the program's session file.</summary>
        internal bool IsPublished { get; set; }

        /// <summary>
        /// The key that identifies a definition: its metrics system, category and counter name.
        /// </summary>
        public static string GetKey(string metricsSystem, string categoryName, string counterName)
        {
            return (metricsSystem ?? string.Empty) + KeySeparator + categoryName + KeySeparator + counterName;
        }

        /// <summary>
        /// Creates the collection that holds the definition's metrics; a kind of definition whose
        /// callers add metrics through the collection returns its own.
        /// </summary>
        internal virtual MetricCollection CreateMetricCollection()
        {
            return new MetricCollection(this);
        }

        /// <summary>
        /// Registers the definition in the program's metrics, unless an equal one is registered already.
        /// </summary>
        /// <returns>The definition registered under this definition's key.</returns>
        internal MetricDefinition RegisterDefinition()
        {
            return Log.Metrics.AddOrGet(this);
        }
    }
}
