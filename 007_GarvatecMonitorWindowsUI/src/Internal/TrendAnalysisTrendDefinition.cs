using System;
using System.ComponentModel;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    [System.Diagnostics.DebuggerDisplay("{Name}, {Caption}")]
    internal class TrendAnalysisTrendDefinition: INotifyPropertyChanged
    {
        /// <summary>
        /// Create a clone of an existing trend definition.
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="sourceTrend">A trend definition to use as a template</param>
        public TrendAnalysisTrendDefinition(TrendAnalysisDefinition definition, TrendAnalysisTrendDefinition sourceTrend)
        {
            // The analysis field is set first because the name check below reads this analysis's
            // trend list.
            m_AnalysisDefinition = definition;
            // The source's name is kept only if the target analysis has no trend with that name
            // yet. Otherwise a new GUID string is used, so a clone inside the same analysis gets a
            // unique name.
            if (!definition.Trends.Contains(sourceTrend.Name))
            {
                m_Name = sourceTrend.Name;
            }
            else
            {
                m_Name = Guid.NewGuid().ToString();
            }
            m_Metric = sourceTrend.Metric;
            m_EventMetricValueDefinition = sourceTrend.MetricValueDefinition;
            // The constant lines are built from the source trend with this trend as owner.
            m_ConstantLines = new ConstantLineDefinitionBindingList(this, sourceTrend);
            m_StartTimestamp= sourceTrend.StartTimestamp;
            m_EndTimestamp = sourceTrend.EndTimestamp;
            m_Sequence = sourceTrend.Sequence;
            m_Visible = sourceTrend.Visible;   
            m_Caption = sourceTrend.Caption;
            m_Description = sourceTrend.Description;
            m_Interval = sourceTrend.Interval;
            m_Intervals = sourceTrend.Intervals;
            // The field is read here because the UnitCaption getter would fall back to the
            // calculated values and force a calculation.
            m_UnitCaption = sourceTrend.m_UnitCaption; //use the variable since it doesn't have a custom accessor.
            m_IsPercentage = sourceTrend.m_IsPercentage; //same here, note that if ones a custom to modify it it won't be cloned.
            m_LineWidth = sourceTrend.LineWidth;
            // Group is assigned through the property, so PropertyChanged can fire while the object
            // is still being constructed.
            Group = sourceTrend.Group;
        }

        /// <summary>
        /// Create a define for a metric that didn't previously exist.
        /// </summary>
        /// <param name="definition">The analysis this trend is defined for</param>
        /// <param name="metric">The metric to define.</param>
        public TrendAnalysisTrendDefinition(TrendAnalysisDefinition definition, IMetric metric)
        {
            // New trends get a GUID name, so their names are unique within the analysis.
            m_Name = System.Guid.NewGuid().ToString();
            m_Metric = metric;
            m_AnalysisDefinition = definition;
            m_ConstantLines = new ConstantLineDefinitionBindingList(this);
            m_Interval = MetricSampleInterval.Default;
            m_Intervals = 1;
            m_Visible = true;
            // Sequence is 1-based and comes after the trends already in the list, for example 4
            // when three trends exist. It assumes this trend has not yet been added.
            m_Sequence = definition.Trends.Count + 1;
            // The width is taken from the graph's current default at creation time, so later
            // changes to the default do not affect existing trends.
            m_LineWidth = definition.Graph.DefaultTrendLineWidth;
            // This must run last because it reads m_Metric and, when the metric has no
            // perf-counter definition, UnitCaption. That can trigger a values calculation using
            // the interval fields set above.
            m_IsPercentage = MetricIsPercentage(); //Is this metric reporting a percentage value?
        }

        /// <summary>
        /// The name of this trend definition
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Name, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        /// <summary>
        /// The analysis definition this trend is a part of
        /// </summary>
        public TrendAnalysisDefinition AnalysisDefinition
        {
            get { return m_AnalysisDefinition; }
        }

        /// <summary>
        /// The metric describing the trend's data
        /// </summary>
        public IMetric Metric
        {
            get { return m_Metric; }
        }


        /// <summary>
        /// The calculated values for this metric.
        /// </summary>
        /// <remarks>
        /// Accessing this property will cause the value to be calculated if it is not up to date (such as if a calculation parameter changed).
        /// </remarks>
        public IMetricValueCollection Values
        {
            get
            {
                // The check, the recalculation and the return all happen under one lock, so two
                // readers cannot both calculate or see a half-built result.
                lock (m_Lock)
                {
                    //Only recalculate as needed
                    if (m_ValuesOutOfDate)
                    {
                        // The flag is cleared before calculating, so if CalculateValues throws,
                        // later reads return the previous or null m_Values rather than retrying.
                        m_ValuesOutOfDate = false;

                        // The choices below go only into locals. m_Interval stays Default, so the
                        // next range change picks a fresh interval again.
                        MetricSampleInterval calculateInterval = m_Interval; //capture a copy of the the interval as it gets changed by this method if needed.
                        int calculateIntervals = m_Intervals;

                        //Create a better default to use if someone just leaves it as "Default"
                        if (m_Interval == MetricSampleInterval.Default)
                        {
                            //guess at a reasonable interval based on the time range of the metric
                            TimeSpan period = m_Metric.EndDateTime - m_Metric.StartDateTime;

                            // A period under 250 minutes uses 15-minute samples, so 4 hours gives
                            // 16 points.
                            if (period.TotalMinutes < 250.0) //<4.2 hours
                            {
                                //give minutes
                                calculateInterval = MetricSampleInterval.Minute;
                                calculateIntervals = 15;
                            }
                            else if (period.TotalMinutes < 1000.0) //<16.7 hours
                            {
                                //give hours
                                calculateInterval = MetricSampleInterval.Hour;
                                calculateIntervals = 1;
                            }
                            else if (period.TotalHours < 1000.0) //<1000 hours, about 41.7 days
                            {
                                //15 hours each
                                calculateInterval = MetricSampleInterval.Hour;
                                calculateIntervals = 15;
                            }
                            else
                            {
                                //15 hours each
                                calculateInterval = MetricSampleInterval.Hour;
                                calculateIntervals = 15;
                            }
                        }

                        // Event metrics need the chosen value definition to know which value to
                        // calculate. Other metrics ignore it.
                        if (m_Metric is EventMetric)
                        {
                            m_Values = ((EventMetric)m_Metric).CalculateValues(calculateInterval, calculateIntervals, m_StartTimestamp, m_EndTimestamp, m_EventMetricValueDefinition);
                        }
                        else
                        {
                            m_Values = m_Metric.CalculateValues(calculateInterval, calculateIntervals, m_StartTimestamp, m_EndTimestamp);
                        }
                    }
                    return m_Values;
                }
            }
        }

        /// <summary>
        /// The value definition that we are using on an event metric
        /// </summary>
        public IEventMetricValueDefinition MetricValueDefinition
        {
            get { return m_EventMetricValueDefinition; }
            set
            {
                if (Field<IEventMetricValueDefinition>.SetValue(m_Lock, ref m_EventMetricValueDefinition, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("MetricValueDefinition"));
                    // ValuesChanged takes m_Lock again after SetValue has returned. Because C#
                    // locks are re-entrant, it would not deadlock even if the lock were still
                    // held.
                    ValuesChanged();    //this shouldn't cause a recursion deadlock since if the value is changed we do call this method.
                }
            }
        }

        /// <summary>
        /// The type of metric this trend contains representative samples of.
        /// </summary>
        public SampleType SampleType
        {
            get
            {
                // Only SampledMetric counts as Simple. Every other metric type, including a null
                // metric, reports Statistical.
                if (m_Metric is SampledMetric)
                {
                    return SampleType.Simple;
                }
                return SampleType.Statistical;
            }
        }

        /// <summary>
        /// Description for this trend, may be null.
        /// </summary>
        public string Caption
        {
            get
            {
                //uses the metric caption if one isn't provided.
                if (!string.IsNullOrEmpty(m_Caption))
                {
                    return m_Caption;
                }
                // With a value definition set, the result is "Metric - Value". m_Metric is assumed
                // to be non-null.
                string caption = m_Metric.Caption;
                if (m_EventMetricValueDefinition != null)
                {
                    caption = caption + " - " + m_EventMetricValueDefinition.Caption;
                }
                return caption;
            }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Caption, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
                }
            }
        }

        /// <summary>
        /// Description for this trend, may be null
        /// </summary>
        public string Description
        {
            get
            {
                //uses the metric descriotion if one isn't provided.
                if (!string.IsNullOrEmpty(m_Description))
                {
                    return m_Description;
                }
                string caption = m_Metric.Description;
                if (m_EventMetricValueDefinition != null)
                {
                    caption = caption + " -" + Environment.NewLine + m_EventMetricValueDefinition.Description;
                }
                return caption;
            }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_Description, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Description"));
                }
            }
        }

        /// <summary>
        /// Start time/date for this trend, null indicates the beginning of the session the metric was recorded in.
        /// </summary>
        public DateTimeOffset? StartTimestamp
        {
            get { return m_StartTimestamp; }
            set
            {
                if (Field<DateTimeOffset?>.SetValue(m_Lock, ref m_StartTimestamp, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("StartTimestamp"));
                    // Changing the range invalidates the cached values and the interval caption.
                    // Recalculation waits until Values is next read.
                    ValuesChanged();
                }
            }
        }

        /// <summary>
        /// End time/date for this trend, null indicates the end of the session the metric was recorded in.
        /// </summary>
        public DateTimeOffset? EndTimestamp
        {
            get { return m_EndTimestamp; }
            set
            {
                if (Field<DateTimeOffset?>.SetValue(m_Lock, ref m_EndTimestamp, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("EndTimestamp"));
                    ValuesChanged();
                }
            }
        }

        /// <summary>
        /// Sample interval this trend should use, defaults to "Default" where each session the trend is plotted over has an independently calculated interval that provides a reasonable resolution for the data plotted.
        /// </summary>
        public MetricSampleInterval Interval
        {
            get { return m_Interval; }
            set
            {
                if (Field<MetricSampleInterval>.SetValue(m_Lock, ref m_Interval, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Interval"));
                    ValuesChanged();
                }
            }
        }

        /// <summary>
        /// The number of interals that each sample should contain.  Only appies if Interval property is not set to Default.
        /// </summary>
        public int Intervals
        {
            get { return m_Intervals; }
            set
            {
                // Values below 1 are rejected before any state changes.
                if (value < 1) { throw new ArgumentOutOfRangeException();}

                if (Field<int>.SetValue(m_Lock, ref m_Intervals, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Intervals"));
                    ValuesChanged();
                }
            }
        }


        /// <summary>
        /// The number of pixels to display the trend's line as.
        /// </summary>
        public int LineWidth
        {
            get { return m_LineWidth; }
            set
            {
                if (value < 1) { throw new ArgumentOutOfRangeException();}

                if (Field<int>.SetValue(m_Lock, ref m_LineWidth, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("LineWidth"));
                }
            }
        }

        /// <summary>
        /// True if the trend is visible in the analysis output.
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_Visible, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
                }
            }
        }

        /// <summary>
        /// The sequence this trend should appear in when present on a graph or rendered in the output.
        /// </summary>
        public int Sequence
        {
            get { return m_Sequence; }
            set
            {
                if (Field<int>.SetValue(m_Lock, ref m_Sequence, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Sequence"));
                }
            }
        }

        /// <summary>
        /// The group this trend is a member of, null indiciates it isn't part of a group.
        /// </summary>
        public TrendGroupDefinition Group
        {
            get { return m_Group; }
            set
            {
                if (Field<TrendGroupDefinition>.SetValue(m_Lock, ref m_Group, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("Group"));
                }
            }
        }

        /// <summary>
        /// Constant lines associated with this trend.
        /// </summary>
        public ConstantLineDefinitionBindingList ConstantLines
        {
            get { return m_ConstantLines; }
        }

        /// <summary>
        /// If true, this indicates that this metric uses percentage values (0% = 0, 5% = 0.05).
        /// </summary>
        /// <remarks>
        /// The system makes an educated guess at whether a metric is a percentage metric.  If the report designer user determines that
        /// the metric was mis-identified in this manner it can be corrected using this property.  
        /// Percentage metrics are identified in a number of ways, including by considering the metric units contain "percent", "Percent",  and "%" and
        /// by the use of percentage performance counters.
        /// </remarks>
        public bool IsPercentage
        {
            get { return m_IsPercentage; }
            set
            {
                if (Field<bool>.SetValue(m_Lock, ref m_IsPercentage, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("IsPercentage"));
                }
            }
        }

        /// <summary>
        /// The caption describing the interval being used (for display).
        /// </summary>
        public string IntervalCaption
        {
            get
            {
                // The caption is built lazily and cleared by ValuesChanged, so it is rebuilt after
                // the interval changes.
                if (string.IsNullOrEmpty(m_IntervalCaption))
                {
                    SetIntervalCaption();
                }

                return m_IntervalCaption;
            }
        }

        /// <summary>
        /// The caption describing the units of the metric (formatting hint for users).
        /// </summary>
        /// <remarks>This is provided on the trend since a metric may be defined in a session this trend doesn't exist in and sometimes we may guess at the appropriate unit to display.</remarks>
        public string UnitCaption
        {
            // Reading this when no override is set forces the values to be calculated, which can
            // be expensive.
            get { return m_UnitCaption ?? Values.UnitCaption; }
            set
            {
                if (Field<string>.SetValue(m_Lock, ref m_UnitCaption, value))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("UnitCaption"));
                }
            }
        }

        /// <summary>
        /// Copies settings from another trend definition to this one.
        /// </summary>
        /// <param name="sourceTrend">The trend to copy from.</param>
        private void Clone(TrendAnalysisTrendDefinition sourceTrend)
        {
            // Going through the setters raises change events, and ValuesChanged for the range and
            // interval fields, while m_Lock is held. Handlers therefore run under the lock.
            lock (m_Lock)
            {
                this.Visible = sourceTrend.Visible;
                this.StartTimestamp = sourceTrend.StartTimestamp;
                this.EndTimestamp = sourceTrend.EndTimestamp;
                this.Interval = sourceTrend.Interval;
                this.Intervals = sourceTrend.Intervals;
                // This copies the source's effective unit caption, which may have been calculated
                // from its values, and stores it as an explicit override.
                this.UnitCaption = sourceTrend.UnitCaption;
                this.Group = sourceTrend.Group;
                this.IsPercentage = sourceTrend.IsPercentage;
                m_ConstantLines.Clone(sourceTrend.ConstantLines);
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event, if appropriate
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Run effects on the trend when underlying values change
        /// </summary>
        /// <remarks>
        /// Should be called whenever StartDateTime, EndDateTime, or interval definitions change or other changes that
        /// would impact any properties of this metric that rely on the calculated values to remain accurate.
        /// </remarks>
        private void ValuesChanged()
        {
            lock (m_Lock)
            {
                // Only marked stale here. Recalculation is deferred to the next read of Values, so
                // several edits in a row cost one calculation.
                m_ValuesOutOfDate = true;
                m_Values = null; //don't need it anymore, recalculate as needed.
                m_IntervalCaption = null;
            }

            //Fire off our change notifications
            OnPropertyChanged(new PropertyChangedEventArgs("Values")); //we're changing values underneath this property
            OnPropertyChanged(new PropertyChangedEventArgs("IntervalCaption"));
        }

        /// <summary>
        /// Creates or refreshes the interval caption.
        /// </summary>
        private void SetIntervalCaption()
        {
            string interval;
            switch (m_Interval)
            {
                case MetricSampleInterval.Default:
                {
                    m_IntervalCaption = "Default";
                    return;
                }
                case MetricSampleInterval.Step:
                {
                    m_IntervalCaption = "Shortest Possible";
                    return;
                }
                case MetricSampleInterval.Millisecond:
                case MetricSampleInterval.TenthSecond:
                case MetricSampleInterval.HalfSecond:
                case MetricSampleInterval.Second:
                case MetricSampleInterval.Minute:
                case MetricSampleInterval.Hour:
                case MetricSampleInterval.Day:
                case MetricSampleInterval.Week:
                case MetricSampleInterval.Month:
                case MetricSampleInterval.Year:
                {
                    interval = m_Interval.ToString();
                    
                    // Only exactly 1 is singular, for example "1 Hour" and "15 Minutes". The text
                    // uses the enum name, so it is English regardless of culture.
                    if (m_Intervals == 1)
                    {
                        m_IntervalCaption = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", m_Intervals, interval);
                    }
                    else
                    {
                        m_IntervalCaption = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}s", m_Intervals, interval);
                    }
                    return;
                }
                default:
                {
                    // An unlisted enum value throws here, and so does reading IntervalCaption with
                    // it.
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// If true, this indicates that this metric uses percentage values (0% = 0, 5% = 0.05).
        /// </summary>
        private bool MetricIsPercentage()
        {
            // A perf-counter's own percentage flag takes priority over the guess from the units.
            var perfCounter = m_Metric.Definition as PerfCounterMetricDefinition;
            
            if (perfCounter != null)
            {
                return perfCounter.IsPercentage;
            }

            // An event value, or a count of events, may have no unit.
            string unit = UnitCaption ?? string.Empty;

            // The unit match is case-sensitive except for the two spellings of "percent" checked
            // here.
            bool isPercentage = unit.Contains("percent") || unit.Contains("%") || unit.Contains("Percent");
            return isPercentage;
        }

        /// <summary>
        /// Event, raised by properties when they change.
        /// </summary>
        /// <remarks>This is the only event defined by the INotifyPropertyChanged interfaces.</remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly object m_Lock = new object();
        private readonly ConstantLineDefinitionBindingList m_ConstantLines;
        private readonly TrendAnalysisDefinition m_AnalysisDefinition;
        private IMetric m_Metric;
        private IEventMetricValueDefinition m_EventMetricValueDefinition;

        private DateTimeOffset? m_StartTimestamp;
        private DateTimeOffset? m_EndTimestamp;
        private int m_Sequence;

        private string m_Name;
        private bool m_Visible;
        private string m_Caption;
        private string m_Description;
        private MetricSampleInterval m_Interval;
        private int m_Intervals;
        private string m_UnitCaption;
        private bool m_IsPercentage;
        private TrendGroupDefinition m_Group;
        private int m_LineWidth;

        /// <summary>
        /// This is volatile, but it is only read and written inside m_Lock. It starts true so the
        /// first read of Values calculates.
        /// </summary>
        private volatile bool m_ValuesOutOfDate = true;
        private IMetricValueCollection m_Values;
        private string m_IntervalCaption;
    }
}
