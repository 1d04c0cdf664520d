using System;
using Garvatec.Analyst.Data;
using Garvatec.Serialization;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The definition of one named value that each sample of an event metric carries.
    /// </summary>
    public class EventMetricValueDefinition : IEventMetricValueDefinition
    {
        private readonly string m_Name;
        private readonly Type m_Type;
        private readonly Type m_SerializedType;
        private string m_Caption;

        /// <summary>
        /// Creates a value definition; values of a type a session file does not store are stored as text.
        /// </summary>
        internal EventMetricValueDefinition(string name, Type type, string caption, string description)
            : this(name, type, MetricValueFormat.GetSerializedType(type), caption, description)
        {
        }

        /// <summary>
        /// Creates a value definition read from a session file.
        /// </summary>
        internal EventMetricValueDefinition(string name, Type type, Type serializedType, string caption, string description)
        {
            m_Name = name;
            m_Type = type;
            m_SerializedType = serializedType;
            Caption = caption;
            Description = description;
            DefaultTrend = IsTrendable ? EventMetricValueTrend.Average : EventMetricValueTrend.Count;
        }

        /// <summary>The value's name, unique within its metric definition.</summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>The type the value was defined with.</summary>
        public Type Type
        {
            get { return m_Type; }
        }

        /// <summary>The type the value is stored as, and the type of the value in a sample.</summary>
        public Type SerializedType
        {
            get { return m_SerializedType; }
        }

        /// <summary>A caption for the value; its name unless set.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = string.IsNullOrEmpty(value) ? m_Name : value; }
        }

        /// <summary>A description of the value.</summary>
        public string Description { get; set; }

        /// <summary>The unit the value is in (durations are summarised in milliseconds), or null.</summary>
        public string UnitCaption { get; set; }

        /// <summary>True when the value is a number or a duration, so it can be summarised.</summary>
        public bool IsTrendable
        {
            get { return MetricValueFormat.IsTrendable(m_SerializedType); }
        }

        /// <summary>How the value is summarised over an interval unless a caller chooses otherwise.</summary>
        public EventMetricValueTrend DefaultTrend { get; set; }
    }
}
