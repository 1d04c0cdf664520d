using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The values of a metric calculated over a range of time, in time order; views bind to it
    /// (each value's <c>LocalTimeStamp</c> and <c>Value</c>).
    /// </summary>
    public class MetricValueCollection : ReadOnlyCollection<IMetricValue>, IMetricValueCollection
    {
        private readonly string m_UnitCaption;
        private readonly double m_MinValue;
        private readonly double m_MaxValue;

        internal MetricValueCollection(IList<IMetricValue> values, string caption, string description, string unitCaption)
            : base(values)
        {
            Caption = caption;
            Description = description;
            m_UnitCaption = unitCaption;
            for (int index = 0; index < values.Count; index++)
            {
                double value = values[index].Value;
                if (index == 0 || value < m_MinValue)
                {
                    m_MinValue = value;
                }

                if (index == 0 || value > m_MaxValue)
                {
                    m_MaxValue = value;
                }
            }
        }

        /// <summary>A caption for the values, e.g. a column header.</summary>
        public string Caption { get; set; }

        /// <summary>A description of the values.</summary>
        public string Description { get; set; }

        /// <summary>The unit the values are in, or null.</summary>
        public string UnitCaption
        {
            get { return m_UnitCaption; }
        }

        /// <summary>The smallest value, or 0 when there are none.</summary>
        public double MinValue
        {
            get { return m_MinValue; }
        }

        /// <summary>The largest value, or 0 when there are none.</summary>
        public double MaxValue
        {
            get { return m_MaxValue; }
        }
    }
}
