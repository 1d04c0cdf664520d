using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using ComponentModel = System.ComponentModel;

using Garvatec.Analyst;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A definition for a piece of information that will be available for each sample in a metric analysis.
    /// </summary>
    /// <remarks>This definition applies to potentially multiple metrics.  
    /// It provides an abstraction over the top of the sample values in the individual metric definitions.
    /// This may be an unrelated value or a single value from the sample.
    /// This object is thread safe.  However the IsXxxEnabled properties should only change its state from a UI thread and will raise events.</remarks>
    [DebuggerDisplay("Name={Name}, Caption={Caption}, DefaultTrend={DefaultTrend}")]
    internal class MetricAnalysisArgumentDefinition : ComponentModel.INotifyPropertyChanged, IEquatable<MetricAnalysisArgumentDefinition>
    {
        /// <summary>
        /// Builds a fixed argument that is not read from a metric's value array; GetSampleValue
        /// resolves it by name against a sample member instead. The caption, description, unit
        /// caption and trend are written straight to the fields, so no PropertyChanged is raised
        /// during construction.
        /// </summary>
        internal MetricAnalysisArgumentDefinition(string name, Type type, string caption, string description, string unitCaption, ValueSummary defaultTrend, bool trendable)
        {
            m_Name = name;
            m_Type = type;

            m_Trendable = trendable;
            // Fixed is what makes GetSampleValue switch on Name rather than call ValueOffset, so a
            // fixed definition's name must match one of the names that switch handles, or reading
            // a sample throws.
            m_Fixed = true;

            //set this up now, so we can edit them
            m_Caption = caption;
            m_Description = description;
            m_UnitCaption = unitCaption;
            m_DefaultTrend = defaultTrend;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricAnalysisArgumentDefinition" /> class for the given target.
        /// </summary>
        /// <param name="sourceDefinition">The source definition.</param>
        public MetricAnalysisArgumentDefinition(EventMetricValueDefinition sourceDefinition)
        {
            // Name and type come from the source definition and never change afterwards; only the
            // revisable display fields are copied again through Clone.
            m_Name = sourceDefinition.Name;
            m_Type = sourceDefinition.Type;

            m_Trendable = sourceDefinition.IsTrendable;
            m_Fixed = false;

            // Clone goes through the private setters, but no handler can be attached yet, so
            // nothing is raised here.
            Clone(sourceDefinition);
        }

        public bool Fixed
        {
            get { return m_Fixed; }
        }

        /// <summary>
        /// The name of the "Count" summary that this value should use when the values should be summarized.
        /// </summary>
        public ValueSummary DefaultTrend
        {
            get { return m_DefaultTrend; }
            private set
            {
                // The event is raised only when SetValue reports a change, so assigning the same
                // trend again stays silent.
                if (Garvatec.Data.Field<ValueSummary>.SetValue(ref m_DefaultTrend, value, null))
                {
                    OnPropertyChanged("DefaultTrend");
                }
            }
        }

        /// <summary>
        /// The unique name of the value being reported from a metric.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// A title for the value being reported.
        /// This should generally be in directly proper case and not include any units information which is
        /// added from the UnitsCaption if specified.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            private set
            {
                if (Garvatec.Data.Field<string>.SetValue(ref m_Caption, value, null))
                {
                    OnPropertyChanged("Caption");
                    // CaptionWithUnits is computed from Caption, so listeners bound to it must be
                    // told as well.
                    OnPropertyChanged("CaptionWithUnits");
                }
            }
        }

        /// <summary>
        /// A caption that follows the standard pattern of directly proper caption followed by units in parenthesis (if any).
        /// </summary>
        /// <returns>What you wouldexpect from the synopsis.</returns>
        public string CaptionWithUnits
        {
            get
            {
                // With a null or empty UnitCaption this is just the caption, for example
                // "Duration"; with unit caption "ms" it becomes "Duration (ms)".
                string result = Caption;

                if (!string.IsNullOrEmpty(UnitCaption))
                {
                    result += string.Format(CultureInfo.CurrentCulture, " ({0})", UnitCaption);
                }

                return result;
            }
        }

        /// <summary>
        /// The description of the value being reported.  Used for display in tool tips.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            private set
            {
                if (Garvatec.Data.Field<string>.SetValue(ref m_Description, value, null))
                {
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The data type of the value.  Only simple types are supported and Nullable variations of them.
        /// </summary>
        public Type Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// True if this value is trendable.  If not trendable then the only available operator to be used with this value in a threshold is "Plotted"
        /// </summary>
        public bool IsTrendable
        {
            get { return m_Trendable; }
        }

        /// <summary>
        /// A display caption representing the units that the data is recorded in.
        /// </summary>
        public string UnitCaption
        {
            get { return m_UnitCaption; }
            private set
            {
                if (Garvatec.Data.Field<string>.SetValue(ref m_UnitCaption, value, null))
                {
                    // CaptionWithUnits also depends on UnitCaption, yet only UnitCaption is raised
                    // here, so a unit change alone does not tell CaptionWithUnits listeners.
                    OnPropertyChanged("UnitCaption");
                }
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a MetricAnalysisArgumentDefinition becomes null and therefore
            // compares unequal.
            return Equals(obj as MetricAnalysisArgumentDefinition);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
            return m_Name.GetHashCode();
            // ReSharper restore BaseObjectGetHashCodeCallInGetHashCode
        }

        #region IEquatable<MetricAnalysisArgumentDefinition> Members

        /// <summary>
        /// Indicates whether this object is equal to the other.
        /// </summary>
        /// <param name="other">Indicates whether the current object is equal to another object of the same type.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(MetricAnalysisArgumentDefinition other)
        {
            if (other == null)
                return false;

            //check the simplest case first - reference equality
            if (ReferenceEquals(this, other))
                return true;

            //the only thing we care about is whether they're pointing to the exact same metric value definition.
            //this does assume that no metric names are repeated across categories of metrics for this dashboard.
            //this is a safe assumption since we can only display one metric name at a time for the value object itself, so all
            //other metrics' values for that name are filtered/grouped into whatever name group that value has.
            return m_Name.Equals(other.Name);
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        private readonly string m_Name;
        private readonly Type m_Type;
        private readonly bool m_Fixed;
        private readonly bool m_Trendable;
        private string m_Caption;
        private string m_Description;
        private ValueSummary m_DefaultTrend;
        private string m_UnitCaption;

        /// <summary>
        /// This class is effectively an array of well defined values of an indvidual sample.  This dictionary
        /// lets us very quickly map between a name and the offset into this array.  This is required to unbox what would otherwise
        /// be heavyweight structs (in terms of memory and pointer allocations) into reasonable list of samples objects.
        /// </summary>
        private readonly Dictionary<string, int> m_ValueOffsets = new Dictionary<string, int>();

        /// <summary>
        /// Copies only the display fields that may be revised. A DefaultTrend that is not one of
        /// the listed cases leaves the current trend as it is; both running forms map to their
        /// plain summary.
        /// </summary>
        internal void Clone(EventMetricValueDefinition sourceDefinition)
        {
            //clone the revisable fields
            this.Caption = sourceDefinition.Caption;
            this.Description = sourceDefinition.Description;

            // Average and RunningAverage both become Average; Sum and RunningSum both become Sum.
            switch (sourceDefinition.DefaultTrend)
            { 
                case Analyst.Data.EventMetricValueTrend.Average:
                case Analyst.Data.EventMetricValueTrend.RunningAverage:
                    this.DefaultTrend = ValueSummary.Average;
                    break;
                case Analyst.Data.EventMetricValueTrend.Sum:
                case Analyst.Data.EventMetricValueTrend.RunningSum:
                    this.DefaultTrend = ValueSummary.Sum;
                    break;
                case Analyst.Data.EventMetricValueTrend.Count:
                    this.DefaultTrend = ValueSummary.Count;
                    break;
            }

            this.UnitCaption = sourceDefinition.UnitCaption;
        }

        /// <summary>
        /// Maps between a Name and an offset into a specific values array.
        /// </summary>
        /// <returns>A zero based index into the values array of a tuple.</returns>
        /// <remarks>The first time this is called for a named metric value the offset is determined and then cached.</remarks>
        internal int ValueOffset(EventMetric metric)
        {
            // The cache key is the definition's name, so metrics that share a definition name also
            // share one cached offset.
            EventMetricDefinition metricDefinition = metric.Definition;
            int findIndex;

            //the dictionary is not safe for concurrent use, so every read and write is made under its lock
            lock (m_ValueOffsets)
            {
                if (!m_ValueOffsets.TryGetValue(metricDefinition.Name, out findIndex))
                {
                    //missing - let's create it, fastest call is Definition.Values[]
                    Analyst.Data.IEventMetricValueDefinition findDefinition = metricDefinition.Values[m_Name];
                    // The offset is looked up through the definition object so it matches its position
                    // in the sample's Values array.
                    findIndex = metricDefinition.Values.IndexOf(findDefinition);

                    // The lock ensures no other thread inserted the same key after the TryGetValue above
                    // found it missing.
                    m_ValueOffsets.Add(metricDefinition.Name, findIndex);
                }
            }

            //return the index in the array where it's found.
            return findIndex;
        }

        /// <summary>
        /// Reverse maps a value offset for a given Metric into its definition within that metric
        /// </summary>
        /// <returns>A <see cref="EventMetricValueDefinition"/> object.</returns>
        internal EventMetricValueDefinition ValueDefinition(EventMetric metric)
        {
            int valueOffset = ValueOffset(metric);

            // Maps the offset back to the definition within this metric, which may be a different
            // object from the one this definition was built from.
            return (EventMetricValueDefinition)metric.Definition.Values[valueOffset];
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed on another thread
            // cannot leave a null delegate being invoked.
            ComponentModel.PropertyChangedEventHandler localHandler = PropertyChanged;

            if (localHandler != null)
            {
                localHandler(this, new ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
