using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using Garvatec.Data;
using Garvatec.Windows.UI;
using DevExpressCharts = DevExpress.XtraCharts;

using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Represents a group of samples across all metrics analyzed in the analysis.
    /// This object is designed to be added to a binding list and its properties updated by an interactive configuration panel.
    /// This object is thread safe.
    /// </summary>
    [DebuggerDisplay("Value={Value}, Label={Label}")]
    internal class MetricAnalysisGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// This is used to align the group we're creating with the values definitions of the analysis.
        /// The label defaults to the caption and the three sample values are all null until the
        /// group is complete.
        /// </summary>
        public MetricAnalysisGroup(MetricAnalysis analysis, object value, bool isOther)
        {
            m_Analysis = analysis;
            m_Value = value;
            m_IsOther = isOther;

            // The "Other" group is captioned from the group argument, so the analysis definition
            // must already have a GroupArgument set. Other groups use the sanitized value, for
            // example null gives "(none)".
            m_Caption = m_IsOther ? string.Format(CultureInfo.CurrentCulture, "Other {0}", Analysis.Definition.GroupArgument.Caption) : SanitizeValue(m_Value);
            m_Label = Caption;
            // Forces a full calculation on first read, since m_Values is still null until then.
            m_RecalculateAllValues = true;

            m_Details.ListChanged += Details_ListChanged;
            m_RecalculateValues.ListChanged += RecalculateValues_ListChanged;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public MetricAnalysis Analysis
        {
            get { return m_Analysis; }
        }

        public BindingList<MetricAnalysisDetail> Details
        {
            get { return m_Details; }
        }

        /// <summary>
        /// An auto caption string which tends to indicate the group's value much like the Label, but which shouldn't be taken
        /// as evidence of the user's intent.  If the user modifies the label then is preserved.  If the user clears the label out
        /// then the caption is used but is regenerated when it changes from the inputs.
        /// </summary>
        public string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                // The caption is sanitized before it is compared, so a value that differs only in
                // surrounding whitespace does not count as a change.
                if (Field<string>.SetValue(ref m_Caption, SanitizeValue(value)))
                    OnPropertyChanged("Caption");
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <remarks>The label initially consists of the value in a readable form, but can be overridden by
        /// the user.  WARNING: This can be set to a null or empty string which means this group should not
        /// be drawn.  If you don't want it drawn make it empty.</remarks>
        public string Label
        {
            get { return m_Label; }
            set
            {
                if (Field<string>.SetValue(ref m_Label, value))
                    OnPropertyChanged("Label");
            }
        }

        /// <summary>
        /// Returns true if this group is the grouping of samples from other unique values across the whole group argument.
        /// </summary>
        public bool IsOther
        {
            get { return m_IsOther; }
        }

        /// <summary>
        /// Gets the value to report in the X (horizontal axis) position.
        /// </summary>
        /// <value>The value of the argument.</value>
        public object Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Determines if this group can contribute any samples to the the chart.
        /// </summary>
        /// <value>True if at least one detail of this group is not suppressed.</value>
        public bool HasAnyDetails
        {
            get
            {
                //ensure the values are up to date so details will be correct
                EnsureValuesCalculated();

                // This is computed from Suppress alone, so a detail that is only Filtered still
                // counts.
                return m_HasAnyDetails;
            }
        }

        public object[] SecondaryValues
        {
            get
            {
                //ensure the values are up to date
                EnsureValuesCalculated();

                // Has one slot per value definition, in the analysis definition's order; a slot is
                // null when the value is invalid or its calculation failed.
                return m_Values;
            }
            set
            {
                // Replaces the array directly, skipping any calculation or version check.
                m_Values = value;
                OnPropertyChanged("SecondaryValues");
            }
        }

        /// <summary>
        /// A way to map from a series point key to the appropriate part of the group.
        /// </summary>
        /// <param name="pointKey">The Chart point key.</param>
        /// <returns>The value of the named property.</returns>
        public object KeyValue(DevExpressCharts.SeriesPointKey pointKey)
        {
            switch (pointKey)
            {
                case DevExpressCharts.SeriesPointKey.Argument:
                    return Value;
                case DevExpressCharts.SeriesPointKey.Value_1:
                    // Value_1 to Value_4 map to slots 0 to 3, so the analysis needs at least as
                    // many value definitions as the chart keys it uses.
                    return SecondaryValues[0];
                case DevExpressCharts.SeriesPointKey.Value_2:
                    return SecondaryValues[1];
                case DevExpressCharts.SeriesPointKey.Value_3:
                    return SecondaryValues[2];
                case DevExpressCharts.SeriesPointKey.Value_4:
                    return SecondaryValues[3];
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Suppress all the details in this group.
        /// </summary>
        public void SuppressAll()
        {
            SetDetailSuppression(true);
        }

        /// <summary>
        /// Unsuppress all the details in this group.
        /// </summary>
        public void UnsuppressAll()
        {
            SetDetailSuppression(false);
        }

        /// <summary>
        /// Sanitizes the raw value into a consistent presentation.
        /// </summary>
        /// <param name="rawValue">The raw value (which can be null).</param>
        /// <returns>
        /// A string version of the value (or a none marker if the value is null or empty) with whitespace trimmed
        /// and consistent -- because we're grouping on the caption.
        /// </returns>
        internal static string SanitizeValue(object rawValue)
        {
            // Null, empty and whitespace-only input all come out as "(none)", so these groups
            // merge by caption.
            string sanitizedValue = rawValue == null ? "(none)" : rawValue.ToString();
            sanitizedValue = sanitizedValue.Trim();

            if (string.IsNullOrEmpty(sanitizedValue))
                sanitizedValue = "(none)";

            return sanitizedValue;
        }

        /// <summary>
        /// Marks this group as requiring recalculation on the next query of details.
        /// </summary>
        internal bool RecalculateAllValues
        {
            get
            {
                return m_RecalculateAllValues;
            }
            set
            {
                //we are being asked to recalc all values, set the flag (becuase we're lazy we defer this to later)
                if (Field<bool>.SetValue(ref m_RecalculateAllValues, value))
                {
                    // SetValue already assigned the field; this assignment repeats the same value.
                    m_RecalculateAllValues = value;

                    if (m_RecalculateAllValues)
                        m_RecalculateValues.Clear();

                    OnPropertyChanged("SecondaryValues");
                }
            }
        }

        /// <summary>
        /// A collection of value definitions that should be recalculating next time the item requests its values.
        /// </summary>
        internal BindingList<MetricAnalysisValueDefinition> RecalculateValues
        {
            get { return m_RecalculateValues; }
        }

        /// <summary>
        /// When set to false, don't raise events on this object, simply record that they should be raised.  Handy when you're
        /// making lots of physical changes to the internals so you don't want everything to update for each of the changes.
        /// We expect to manage this with a ChangeEventManager.
        /// </summary>
        internal bool RaiseChangedEvents
        {
            get { return m_RaiseChangeEvents; }
            set { m_RaiseChangeEvents = value; }
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (!m_RaiseChangeEvents)
                return; //this thing is doing substantive background work so it got set to not raise events.

            PropertyChangedEventHandler localHandler = PropertyChanged;

            if (localHandler != null)
            {
                localHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets the suppression of the detail (which marks the values as possibly needing updates).
        /// </summary>
        /// <param name="suppress">True if the detail should be suppressed.</param>
        private void SetDetailSuppression(bool suppress)
        {
            lock (m_Lock)
            {
                // The ChangeEventManager collects list notifications while the loop runs; only
                // when Refresh is set does one update follow, instead of one per detail.
                using (ChangeEventManager<MetricAnalysisDetail> changeEventManager = new ChangeEventManager<MetricAnalysisDetail>(m_Details))
                {
                    bool anyChanged = false;

                    //do the work...
                    foreach (MetricAnalysisDetail item in m_Details)
                    {
                        if (item.Suppress != suppress)
                        {
                            //this actually changed
                            anyChanged = true;
                            // This skips the per-detail events; the single refresh below stands in
                            // for them.
                            item.SetSuppressWithoutNotification(suppress);
                        }
                    }

                    if (anyChanged)
                    {
                        //ask for an update...
                        changeEventManager.Refresh = true;
                    }
                }
            }
        }

        private void EnsureValuesCalculated()
        {
            long newValuesVersion; //use a local variable due to synchronization

            lock (m_Lock)
            {
                //ask what the current version is
                newValuesVersion = m_Analysis.Definition.ValuesVersion;

                //if the values don't need recalculation see if we should flag to recalculate
                if (m_RecalculateAllValues == false && m_RecalculateValues.Count == 0)
                    m_RecalculateAllValues = newValuesVersion > m_ValuesVersion;

                //figure out if we have any details to contribute
                m_HasAnyDetails = false;
                foreach (MetricAnalysisDetail detail in Details)
                {
                    if (!detail.Suppress)
                    {
                        m_HasAnyDetails = true;
                        break;
                    }
                }

                //make sure our rolled up values have only been generated on the current set of details.
                if (m_RecalculateAllValues)
                {
                    //toss the old values
                    m_Values = new object[m_Analysis.Definition.Values.Count];

                    //calculate all of them
                    foreach (MetricAnalysisValueDefinition valueDefinition in m_Analysis.Definition.Values)
                    {
                        CalculateValue(valueDefinition);
                    }

                    m_RecalculateAllValues = false;
                }
                else
                {
                    // Partial recalculation writes into the existing array, so it relies on the
                    // earlier full calculation having sized it.
                    foreach (MetricAnalysisValueDefinition valueDefinition in m_RecalculateValues)
                    {
                        CalculateValue(valueDefinition);
                    }

                    m_RecalculateValues.Clear();
                }

                //mark the current version as valid so next time we ask if we need to recalc we can reply immediately
                m_ValuesVersion = newValuesVersion;
            }
        }

        protected virtual void CalculateValue(MetricAnalysisValueDefinition valueDefinition)
        {
            lock (m_Lock)
            {
                string reason;

                // An invalid definition keeps whatever its slot already held, null after a full
                // recalculation.
                if (!valueDefinition.IsValid(out reason))
                    return;

                object value = null;
                try
                {
                    value = valueDefinition.CalculateValue(this);
                }
                catch (Exception ex)
                {
                    // A failing value definition is logged and stored as null, so one bad value
                    // does not stop the others.
                    Log.Write(Analyst.Data.LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.Session Viewer.Metric Analysis", "Unable to calculate the analysis value of a metric group", "While attempting to recalculate the correct value for a gorup of metric samples an exception was thrown.  It will be left null.\r\nValue: {0}\r\nGroup: {1}\r\nException: {2}",
                        valueDefinition, this, ex.Message);
                }

                //either store the value or null if it got erroneous
                m_Values[m_Analysis.Definition.Values.IndexOf(valueDefinition)] = value;
            }
        }

        /// <summary>
        /// Handles the ListChanged event of the Details collection.
        /// </summary>
        private void Details_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemChanged:

                    OnPropertyChanged("Details");
                    // Any change to membership or to a detail can change every total, so all
                    // values are flagged for recalculation.
                    RecalculateAllValues = true;
                    break;

                // Moving a detail does not change any total, so only Details is raised.
                case ListChangedType.ItemMoved:
                    OnPropertyChanged("Details");
                    break;
            }
        }

        /// <summary>
        /// Handles the ListChanged event of the RecalculateValues collection.
        /// </summary>
        private void RecalculateValues_ListChanged(object sender, ListChangedEventArgs e)
        {
            //if all values are going to recalculate we don't have to notify (we'll do it when the values recalculate on next query).
            if (m_RecalculateAllValues == true)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    //make sure the other objects know they need to go refresh right away because we had to make some queries about details that we don't actually know are true.
                    OnPropertyChanged("SecondaryValues");
                    break;

                default:
                    //don't notify on any other change - we'll deal with it on the next query where the client knows that values are pending change
                    break;

            }
        }

        private readonly object m_Lock = new object();
        private readonly MetricAnalysis m_Analysis;
        private readonly object m_Value;
        private readonly bool m_IsOther;
        private readonly BindingList<MetricAnalysisDetail> m_Details = new BindingList<MetricAnalysisDetail>();
        private string m_Caption;
        private string m_Label;
        /// <summary>
        /// Volatile, because it may be switched on one thread while OnPropertyChanged reads it on
        /// another.
        /// </summary>
        private volatile bool m_RaiseChangeEvents = true;

        /// <summary>
        /// The list of values to regenerate when we ask for them and we don't requrie a full refresh (say because values have changed in the analysis object).
        /// </summary>
        private readonly BindingList<MetricAnalysisValueDefinition> m_RecalculateValues = new BindingList<MetricAnalysisValueDefinition>();

        /// <summary>
        /// The marker for all values of this object to be recalculated fully -- expected when the details change.  This is false when specific individual
        /// values need to be recalculated as indicated by RecalculateValues
        /// </summary>
        private bool m_RecalculateAllValues;

        /// <summary>
        /// The version number of the last time this object's values were verified to be compatible with the current detail set.
        /// This is only valid if RecalculateAllValues is false and RecalculateValues is empty.
        /// </summary>
        private long m_ValuesVersion;

        /// <summary>
        /// True if any details in this group are not suppressed.
        /// </summary>
        private bool m_HasAnyDetails;

        /// <summary>
        /// The set of values of this group - exactly one per value definition in the analysis.
        /// </summary>
        private object[] m_Values;
    }
}
