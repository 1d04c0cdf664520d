using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using DevExpress.XtraCharts;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// <para>Defines a metric analysis that creates a series of charts from the same underlying metrics by pivoting
    /// one or more value dimensions against one or more selected argument dimensions.</para>
    /// </summary>
    [DebuggerDisplay("Caption={Caption}, GroupMode={GroupMode}")]
    internal class MetricAnalysisDefinition : INotifyPropertyChanged
    {
        //special arguments:
        private const string FixedArgumentPrefix = "~~Fixed~"; //we always use Metric.<name>

        //Currently implemented fixed/virtual arguments:
        internal const string FixedArgumentMetricName = FixedArgumentPrefix + "Metric.Name";
        internal const string FixedArgumentMetricCaption = FixedArgumentPrefix + "Metric.Caption";
        internal const string FixedArgumentMetricCategory = FixedArgumentPrefix + "Metric.Category";
        internal const string FixedArgumentMetricCounterName = FixedArgumentPrefix + "Metric.CounterName";
        internal const string FixedArgumentMetricInstanceName = FixedArgumentPrefix + "Metric.InstanceName";
        internal const string FixedArgumentMetricTimestamp = FixedArgumentPrefix + "Metric.Timestamp";

        private readonly MetricAnalysisMetricsList m_Metrics;
        private readonly Dictionary<EventMetricDefinition, EventMetricDefinition> m_MetricDefinitions = new Dictionary<EventMetricDefinition, EventMetricDefinition>();
        private readonly MetricAnalysisArgumentDefinitionList m_Arguments;
        private readonly MetricAnalysisSeriesDefinitionList m_Series;
        private readonly MetricAnalysisValueDefinitionList m_Values;

        private string m_Caption;
        private string m_AutoCaption;

        private string m_GroupCaption;
        private MetricAnalysisArgumentDefinition m_GroupArgument;

        //Argument Groups
        private ArgumentGroupMode m_ArgumentGroupMode;
        private int m_ArgumentGroupIntervals;
        private double m_ArgumentGroupInterval;
        private bool m_ArgumentGroupLimiting;
        private double m_ArgumentGroupThresholdValue;

        //TopNValues
        private bool m_TopNValues;
        private TopNMode m_TopNMode;
        private int m_TopNCount;

        //Thresholding
        private double m_ThresholdPercent;
        private double m_ThresholdValue;

        private bool m_ShowOthers;

        //Point Sorting
        private SortingMode m_PointSorting;
        private SeriesPointKey m_PointSortingKey;

        //Chart Appearance
        private bool m_SeparateAxis;
        private bool m_ShowLegend;
        private bool m_ShowTitle;
        private bool m_ShowGroupTitle;
        private bool m_ShowGroupLabels;

        private MetricAnalysis m_Analysis;

        private long m_ValuesVersion; //changes whenever any of the values change - so we know to clear caches.

        private Dictionary<string, string> m_QueuedChangeEvents = new Dictionary<string, string>(); //holds list of property names to send change events for once we are not suspended; keyed by name to avoid duplicate events.
        private bool m_SuspendChangedEvents; //when true definition changes are queued instead of sent immediately

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="baseDefinition"></param>
        public MetricAnalysisDefinition(MetricAnalysisDefinition baseDefinition)
        {
            //WARNING: Because we now alert the UI of list changes, these event handlers CANNOT be added in the property initialization.  That's because MetricsListChanged
            //         requires that the Id property be defined and it won't be if we haven't *finished* constructing the object.
            m_Metrics = new MetricAnalysisMetricsList(this);
            m_Series = new MetricAnalysisSeriesDefinitionList(this);
            m_Arguments = new MetricAnalysisArgumentDefinitionList(this);
            m_Values = new MetricAnalysisValueDefinitionList(this);

            Clone(baseDefinition);
        }

        /// <summary>
        /// Create a new metric analysis associated with the specified event metric, defaulting the rest of the definitioneters.
        /// </summary>
        /// <param name="metrics"></param>
        public MetricAnalysisDefinition(IList<EventMetric> metrics)
        {
            // Both a null and an empty list are refused. A definition needs at least one metric to
            // derive its arguments.
            if (metrics == null || metrics.Count == 0)
            {
                throw new ArgumentNullException("metrics");
            }

            // Id must be set before the lists exist, because list-change handling relies on it.
            Id = Guid.NewGuid();

            //WARNING: Because we now alert the UI of list changes, these event handlers CANNOT be added in the property initialization.  That's because MetricsListChanged
            //         requires that the Id property be defined and it won't be if we haven't *finished* constructing the object.
            m_Metrics = new MetricAnalysisMetricsList(this);
            m_Series = new MetricAnalysisSeriesDefinitionList(this);
            m_Arguments = new MetricAnalysisArgumentDefinitionList(this);
            m_Values = new MetricAnalysisValueDefinitionList(this);

            //Add our metrics before setting up anything else.
            foreach (EventMetric metric in metrics)
            {
                m_Metrics.Add(metric);
            }

            //set up our new defintion from scratch.  This uses our metric to determine capabilties.
            RecalculateMetricDefinitions();
            //this creates all our arguments for our metrics or metric definitions.  If we've been cloned these will be the same but they'll be different references.
            RecalculateMetricArguments();

            //we can force some very specific defaults here.
            GroupInterval = 10;
            GroupIntervals = 10;
            GroupLimiting = false;
            GroupThresholdValue = 1000;

            //we default to FixedInterval "Value Range" if there's a trendable grouping value
            if (GroupArgument != null && GroupArgument.IsTrendable)
            {
                GroupMode = ArgumentGroupMode.FixedInterval;
            }

            TopNValues = false;
            TopNMode = TopNMode.Count;
            TopNCount = 10;

            ThresholdPercent = .10;

            PointSortingKey = SeriesPointKey.Value_1;
            PointSorting = SortingMode.Descending;

            ShowGroupLabels = true;
            ShowGroupTitle = true;
            ShowLegend = true;
            ShowOthers = true;
            ShowTitle = true;

            // Every new definition starts with one series. Adding it raises SeriesListChanged,
            // which creates the matching value definition at index 0 and the auto caption.
            MetricAnalysisSeriesDefinition newSeries = new MetricAnalysisSeriesDefinition(this);
            newSeries.ShowPointLabel = true;
            m_Series.Add(newSeries);
        }

        public void Clone(MetricAnalysisDefinition source)
        {
            Id = source.Id;

            // The metric list is reconciled in place rather than cleared and refilled. Metrics
            // common to both lists never raise remove/add events, and the manager sends one
            // refresh only when the set actually changed.
            using (ChangeEventManager<EventMetric> changeEventManager = new ChangeEventManager<EventMetric>(m_Metrics))
            {
                // The list starts as a copy of all current metrics, and every metric also found in
                // the source is struck off. Whatever remains exists only here and is removed after
                // the loop.
                List<EventMetric> missingMetrics = new List<EventMetric>(m_Metrics);
                bool isChanged = false;
                foreach (EventMetric metric in source.Metrics)
                {
                    if (m_Metrics.Contains(metric))
                    {
                        missingMetrics.Remove(metric);
                        continue;
                    }

                    m_Metrics.Add(metric);
                    isChanged = true;
                }

                foreach (EventMetric missingMetric in missingMetrics)
                {
                    m_Metrics.Remove(missingMetric);
                    isChanged = true;
                }

                if (isChanged)
                {
                    changeEventManager.Refresh = true;
                }
            }

            // Metric changes above have already recalculated definitions and arguments. This is
            // why GroupArgument can be translated by name against the rebuilt argument list.
            try
            {
                // Events are queued until the finally block, so bound screens see one consistent
                // state rather than a half-copied definition. The finally block ensures suspension
                // is lifted even if a copy step throws.
                m_SuspendChangedEvents = true; //we don't want to fire any change events until we're done cloning.

                // The source's argument belongs to the other definition. It is mapped by name to
                // this definition's own instance so that handlers and list membership checks work.
                // If no argument has that name, the result is null.
                GroupArgument = TranslateArgument(source.GroupArgument);
                GroupInterval = source.GroupInterval;
                GroupIntervals = source.GroupIntervals;
                GroupLimiting = source.GroupLimiting;
                GroupMode = source.GroupMode;
                GroupThresholdValue = source.GroupThresholdValue;
                PointSortingKey = source.PointSortingKey;
                PointSorting = source.PointSorting;

                ShowGroupLabels = source.ShowGroupLabels;
                ShowGroupTitle = source.ShowGroupTitle;
                ShowLegend = source.ShowLegend;
                ShowOthers = source.ShowOthers;
                ShowTitle = source.ShowTitle;

                ThresholdPercent = source.ThresholdPercent;
                ThresholdValue = source.ThresholdValue;

                TopNCount = source.TopNCount;
                TopNMode = source.TopNMode;
                TopNValues = source.TopNValues;

                //before we clone any series we have to delete any series in us that aren't in them.  This way when we execute our clone
                //and send list events that the UI will receive will be appropriate for a single grid refresh rather than having to create
                //series that we just delete anyway.
                List<MetricAnalysisSeriesDefinition> deleteSeries = new List<MetricAnalysisSeriesDefinition>();
                foreach (MetricAnalysisSeriesDefinition existingSeries in m_Series) //for each series we already have
                {
                    bool foundIt = false; //we'll be keeping it unless we can't find it in the source
                    foreach (MetricAnalysisSeriesDefinition source_series in source.Series) //check each source series
                    {
                        if (source_series.Id == existingSeries.Id)
                        {
                            foundIt = true; //we still need this series
                            break;
                        }
                    }

                    if (foundIt == false)
                    {
                        deleteSeries.Add(existingSeries);
                    }
                }
                // Removal happens after the scan because m_Series can't be changed while it is
                // being enumerated.
                foreach (MetricAnalysisSeriesDefinition removeSeries in deleteSeries)
                {
                    m_Series.Remove(removeSeries);
                }

                //now that they're gone all the existing series have a corresponding source series.
                foreach (MetricAnalysisSeriesDefinition source_series in source.Series)
                {
                    bool foundIt = false;

                    foreach (MetricAnalysisSeriesDefinition existingSeries in m_Series)
                    {
                        if (existingSeries.Id == source_series.Id)
                        {
                            // Matching is by Id, not reference, so a series keeps its identity
                            // (and its bound value definition) across clones.
                            existingSeries.Clone(source_series); //we fix the argument reference when we do this.
                            foundIt = true;
                            break;
                        }
                    }

                    if (foundIt == false)
                    {
                        m_Series.Add(new MetricAnalysisSeriesDefinition(this, source_series)); // clone the source series in since it's new to us
                    }
                }

                // The backing field is copied rather than the property. This avoids copying the
                // auto caption as if it were a manual caption, and an empty value keeps auto
                // captioning on.
                if (Field<string>.SetValue(ref m_Caption, source.m_Caption))
                {
                    OnPropertyChanged("Caption");
                }
            }
            finally
            {
                m_SuspendChangedEvents = false;
                RaiseSuspendedEvents();
            }

            //finally - if we've already calculcaed our analysis object we need to recaculate it!
            if (m_Analysis != null)
            {
                var groups = m_Analysis.Groups;
            }
        }

        /// <summary>
        /// The list of metric definitions that this metric analysis is based on.
        /// </summary>
        public MetricAnalysisMetricsList Metrics
        {
            get
            {
                return m_Metrics;
            }
        }

        /// <summary>
        /// Indicates if this analysis consists of a single metric definition (true) or if there are multiple (false)
        /// </summary>
        /// <value></value>
        public bool IsSingleDefinition
        {
            get
            {
                // True for both zero and one distinct definition. Several metrics sharing one
                // definition still count as single.
                return (m_MetricDefinitions.Count < 2);
            }
        }

        /// <summary>
        /// The value in each point that will be pivoted according to the argument.
        /// </summary>
        public MetricAnalysisArgumentDefinition GroupArgument
        {
            get
            {
                return m_GroupArgument;
            }
            set
            {
                // The check is by reference because handlers are hooked per instance. Re-setting
                // the same object would otherwise hook a second handler.
                if (ReferenceEquals(m_GroupArgument, value))
                {
                    return;
                }

                //unhook our old handler
                if (m_GroupArgument != null)
                {
                    m_GroupArgument.PropertyChanged -= GroupArgument_PropertyChanged;
                }

                m_GroupArgument = value;

                //hook our new handler
                if (m_GroupArgument != null)
                {
                    m_GroupArgument.PropertyChanged += GroupArgument_PropertyChanged;
                }

                RecalculateAutoCaption();

                OnPropertyChanged("GroupArgument");
                OnPropertyChanged("GroupCaption");
            }
        }

        /// <summary>
        /// The label used for the argument dimension axis.
        /// </summary>
        public string GroupCaption
        {
            get
            {
                // An empty manual caption falls back to the argument's caption, and then to an
                // empty string when no argument is set.
                if (!string.IsNullOrEmpty(m_GroupCaption))
                {
                    return m_GroupCaption;
                }

                if (GroupArgument != null)
                {
                    return GroupArgument.Caption;
                }

                return String.Empty;
            }
            set
            {
                if (Field<string>.SetValue(ref m_GroupCaption, value))
                {
                    OnPropertyChanged("GroupCaption");
                }
            }
        }

        /// <summary>
        /// Defines the behavior of Group Percent and Group Value thresholds.  
        /// If true each threshold will be measured against only the Values in its own chart.
        /// If false thresholds will be relative to all values in all charts.
        /// </summary>
        public bool SeparateAxis
        {
            get
            {
                return m_SeparateAxis;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_SeparateAxis, value))
                {
                    OnPropertyChanged("SeparateAxis");
                }
            }
        }

        /// <summary>
        /// True to show the label of the aggregated argument group
        /// </summary>
        public bool ShowGroupLabels
        {
            get
            {
                return m_ShowGroupLabels;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ShowGroupLabels, value))
                {
                    OnPropertyChanged("ShowGroupLabels");
                }
            }
        }

        /// <summary>
        /// True to show the title of the aggregated argument group on each chart.
        /// </summary>
        public bool ShowGroupTitle
        {
            get
            {
                return m_ShowGroupTitle;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ShowGroupTitle, value))
                {
                    OnPropertyChanged("ShowGroupTitle");
                }
            }
        }

        /// <summary>
        /// True to show the chart legend.  If more than one series is shown on any chart this should be set true.
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                return m_ShowLegend;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ShowLegend, value))
                {
                    OnPropertyChanged("ShowLegend");
                }
            }
        }

        /// <summary>
        /// False to hide the name of the chart.  Currently we don't show the name anyway.
        /// </summary>
        public bool ShowTitle
        {
            get
            {
                return m_ShowTitle;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ShowTitle, value))
                {
                    OnPropertyChanged("ShowTitle");
                }
            }
        }

        public BindingList<MetricAnalysisArgumentDefinition> Arguments
        {
            get
            {
                return m_Arguments;
            }
        }

        public BindingList<MetricAnalysisSeriesDefinition> Series
        {
            get
            {
                return m_Series;
            }
        }

        public BindingList<MetricAnalysisValueDefinition> Values
        {
            get
            {
                return m_Values;
            }
        }

        public ArgumentGroupMode GroupMode
        {
            get
            {
                return m_ArgumentGroupMode;
            }
            set
            {
                if (Field<ArgumentGroupMode>.SetValue(ref m_ArgumentGroupMode, value))
                {
                    OnPropertyChanged("GroupMode");
                }
            }
        }

        public int GroupIntervals
        {
            get
            {
                return m_ArgumentGroupIntervals;
            }
            set
            {
                if (Field<int>.SetValue(ref m_ArgumentGroupIntervals, value))
                {
                    OnPropertyChanged("GroupIntervals");
                }
            }
        }

        public double GroupInterval
        {
            get
            {
                return m_ArgumentGroupInterval;
            }
            set
            {
                if (Field<double>.SetValue(ref m_ArgumentGroupInterval, value))
                {
                    OnPropertyChanged("GroupInterval");
                }
            }
        }

        public bool GroupLimiting
        {
            get
            {
                return m_ArgumentGroupLimiting;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ArgumentGroupLimiting, value))
                {
                    OnPropertyChanged("GroupLimiting");
                }
            }
        }

        public double GroupThresholdValue
        {
            get
            {
                return m_ArgumentGroupThresholdValue;
            }
            set
            {
                if (Field<double>.SetValue(ref m_ArgumentGroupThresholdValue, value))
                {
                    OnPropertyChanged("GroupThresholdValue");
                }
            }
        }

        public bool TopNValues
        {
            get
            {
                return m_TopNValues;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_TopNValues, value))
                {
                    OnPropertyChanged("TopNValues");
                }
            }
        }

        public TopNMode TopNMode
        {
            get
            {
                return m_TopNMode;
            }
            set
            {
                if (Field<TopNMode>.SetValue(ref m_TopNMode, value))
                {
                    OnPropertyChanged("TopNMode");
                }
            }
        }

        public int TopNCount
        {
            get
            {
                return m_TopNCount;
            }
            set
            {
                if (Field<int>.SetValue(ref m_TopNCount, value))
                {
                    OnPropertyChanged("TopNCount");
                }
            }
        }

        public double ThresholdPercent
        {
            get
            {
                return m_ThresholdPercent;
            }
            set
            {
                if (Field<double>.SetValue(ref m_ThresholdPercent, value))
                {
                    OnPropertyChanged("ThresholdPercent");
                }
            }
        }

        public double ThresholdValue
        {
            get
            {
                return m_ThresholdValue;
            }
            set
            {
                if (Field<double>.SetValue(ref m_ThresholdValue, value))
                {
                    OnPropertyChanged("ThresholdValue");
                }
            }
        }

        public SortingMode PointSorting
        {
            get
            {
                return m_PointSorting;
            }
            set
            {
                if (Field<SortingMode>.SetValue(ref m_PointSorting, value))
                {
                    OnPropertyChanged("PointSorting");
                }
            }
        }

        public SeriesPointKey PointSortingKey
        {
            get
            {
                return m_PointSortingKey;
            }
            set
            {
                if (Field<SeriesPointKey>.SetValue(ref m_PointSortingKey, value))
                {
                    OnPropertyChanged("PointSortingKey");
                }
            }
        }

        public bool ShowOthers
        {
            get
            {
                return m_ShowOthers;
            }
            set
            {
                if (Field<bool>.SetValue(ref m_ShowOthers, value))
                {
                    OnPropertyChanged("ShowOthers");
                }
            }
        }

        public string Caption
        {
            get
            {
                // Null and empty both mean "not customized"; the auto caption is shown instead.
                // Setting Caption to an empty string switches auto captioning back on.
                if (string.IsNullOrEmpty(m_Caption))
                {
                    return m_AutoCaption;
                }

                return m_Caption;
            }
            set
            {
                if (Field<string>.SetValue(ref m_Caption, value))
                {
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Clone overwrites this with the source Id, so a copy and its source share an identity.
        /// </summary>
        public Guid Id { get; private set; }
            
        /// <summary>
        /// True to indicate our chart is valid.  Incomplete charts are false - those that are corrupt are false.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool IsValid(out string message)
        {
            bool valid = true;
            message = null;
            string element = null;

            // Checks run in order and report only the first missing element. Series are checked
            // only once the metric and argument are present, and the first invalid series' message
            // is returned.
            if (m_Metrics.Count == 0)
            {
                valid = false;
                element = "Metric";
            }
            else if (m_GroupArgument == null)
            {
                valid = false;
                element = "Argument Metric Value";
            }

            if (!valid)
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, "No {0} has been selected", element);
            }
            else
            {
                //ok, now check our series.
                foreach (MetricAnalysisSeriesDefinition series in m_Series)
                {
                    valid = series.IsValid(out message);
                    if (!valid)
                    {
                        break;
                    }
                }
            }

            return valid;
        }

        public MetricAnalysis Analysis
        {
            get
            {
                if (m_Analysis == null)
                {
                    // The analysis is created on first access and then kept for the life of this
                    // definition.
                    m_Analysis = new MetricAnalysis(this);
                }

                return m_Analysis;
            }
        }

        /// <summary>
        /// True if the specified metric is compatible with this analysis - false if it is not.
        /// </summary>
        /// <param name="newMetric"></param>
        /// <param name="incompatibleSeries"> </param>
        /// <returns></returns>
        public bool IsCompatible(EventMetric newMetric, [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")] out List<MetricAnalysisSeriesDefinition> incompatibleSeries)
        {
            //init our output parameter
            incompatibleSeries = new List<MetricAnalysisSeriesDefinition>();

            //if they metric definition we already have, we're compatible.
            if (m_MetricDefinitions.ContainsKey(newMetric.Definition) == false)
            {
                foreach (MetricAnalysisSeriesDefinition series in m_Series)
                {
                    MetricAnalysisArgumentDefinition argument = series.Argument;

                    //if we have a fixed argument it can't be incompatible - every metric has the same fixed arguments.
                    if (argument.Fixed == false && newMetric.Definition.Values.ContainsKey(argument.Name) == false)
                    {
                        incompatibleSeries.Add(series);
                    }
                }
            }


            // The out list is always non-null, and it is empty exactly when the result is true.
            return (incompatibleSeries.Count == 0);
        }

        internal long ValuesVersion
        {
            get
            {
                return m_ValuesVersion;
            }
        }

        /// <summary>
        /// Takes an argument from another definition and returns this definitions matching argument.  This is necessary to
        /// fix-up bindings after copy operations.
        /// </summary>
        /// <param name="foreignArgument"></param>
        /// <returns></returns>
        internal MetricAnalysisArgumentDefinition TranslateArgument(MetricAnalysisArgumentDefinition foreignArgument)
        {
            MetricAnalysisArgumentDefinition argument = null;

            // A null argument translates to null. So does a name not present here, for example a
            // value argument dropped because this definition's metrics lack it.
            if (foreignArgument != null)
            {
                foreach (MetricAnalysisArgumentDefinition possibleArgument in m_Arguments)
                {
                    if (possibleArgument.Name == foreignArgument.Name)
                    {
                        argument = possibleArgument;
                        break;
                    }
                }
            }

            return argument;
        }

        internal void MetricsListChanged(ListChangedEventArgs e)
        {
            try
            {
                // Moves don't change the set of metrics, so they don't trigger a recalculation.
                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                    case ListChangedType.ItemAdded:
                    case ListChangedType.ItemDeleted:
                    case ListChangedType.ItemChanged:
                        RecalculateMetricDefinitions();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than thrown, because this runs inside list-change
                // notifications raised by UI binding.
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }
        }

        internal void SeriesListChanged(ListChangedEventArgs e)
        {
            try
            {
                //any change to a series definition has to be handled or we will get appropriate metrics out since the series changed.
                //we handle this by mimicing the chartseries changes.
                m_ValuesVersion++;

                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                        // On reset the value list is rebuilt to mirror the series list
                        // one-for-one. Index N in m_Values always pairs with index N in m_Series.
                        using (new ChangeEventManager<MetricAnalysisValueDefinition>(m_Values, true))
                        {
                            m_Values.Clear();
                            foreach (MetricAnalysisSeriesDefinition series in m_Series)
                            {
                                m_Values.Add(new MetricAnalysisValueDefinition(this, series));
                            }
                        }

                        RecalculateAutoCaption();
                        break;

                    case ListChangedType.ItemAdded:
                        MetricAnalysisSeriesDefinition newSeries = m_Series[e.NewIndex];
                        MetricAnalysisValueDefinition newValue = new MetricAnalysisValueDefinition(this, newSeries);

                        // Insert at the same index, not Add, to keep the index pairing with
                        // m_Series.
                        m_Values.Insert(e.NewIndex, newValue);

                        if (e.NewIndex == 0) // new first series can change auto caption
                        {
                            RecalculateAutoCaption();
                        }
                        break;

                    case ListChangedType.ItemDeleted:
                        // For a deletion, NewIndex carries the index of the removed item.
                        m_Values.RemoveAt(e.NewIndex);

                        if (e.NewIndex == 0) // deleted first series can change auto caption
                        {
                            RecalculateAutoCaption();
                        }
                        break;

                    case ListChangedType.ItemMoved:
                        throw new NotImplementedException("We can't track a move change yet");

                    case ListChangedType.ItemChanged:
                        MetricAnalysisSeriesDefinition existingSeries = m_Series[e.NewIndex];
                        // The value at the same index is assumed to pair with this series. This
                        // relies on the add/delete handling above keeping both lists aligned.
                        MetricAnalysisValueDefinition existingValue = m_Values[e.NewIndex];

                        existingValue.Clone(existingSeries);

                        if (e.NewIndex == 0) // changed first series can change auto caption
                        {
                            RecalculateAutoCaption();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }
        }

        /// <summary>
        /// Handler for attaching to the corresponding event in the series definition.  This doesn't actually cause anything
        /// to happen but does let us increment our values version so we don't show old cached data.
        /// </summary>
        /// <param name="e"></param>
        internal void ValuesListChanged(ListChangedEventArgs e)
        {
            try
            {
                // This only invalidates caches; a change to a value definition never alters the
                // series or arguments.
                m_ValuesVersion++;
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // While suspended, each property name is queued at most once. Ten changes to Caption
            // during a clone produce one Caption event when the clone finishes.
            if (m_SuspendChangedEvents)
            {
                if (m_QueuedChangeEvents.ContainsKey(propertyName) == false)
                {
                    m_QueuedChangeEvents.Add(propertyName, propertyName);
                }
            }
            else
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        private void RecalculateAutoCaption()
        {
            string newAutoCaption;

            // The caption is derived from the first series and the group argument, for example
            // "Duration by Server". It falls back to a placeholder until both exist.
            if (Series.Count > 0 && GroupArgument != null)
            {
                MetricAnalysisSeriesDefinition firstSeries = Series[0];
                newAutoCaption = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} by {1}", firstSeries.Caption, GroupArgument.Caption);
            }
            else
            {
                newAutoCaption = "(New Chart)";
            }

            // Events fire only on a real change, and only when no manual caption hides the auto
            // caption.
            if (newAutoCaption != m_AutoCaption)
            {
                m_AutoCaption = newAutoCaption;

                //if our caption isn't manually customized changing auto caption means a caption change.
                if (string.IsNullOrEmpty(m_Caption))
                {
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Compares the list of incoming metrics with the metric definitions we have on file.  Adds or removes definitons as necessary.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void RecalculateMetricDefinitions()
        {
            bool anyChanges = false;

            //copy our current metric definitions.
            Dictionary<EventMetricDefinition, EventMetricDefinition> missingDefinitions = new Dictionary<EventMetricDefinition, EventMetricDefinition>(m_MetricDefinitions);

            //for each metric
            foreach (EventMetric metric in m_Metrics)
            {
                // Several metrics may share one definition. The dictionary holds each definition
                // once.
                EventMetricDefinition definition = metric.Definition;

                //if we don't have it add it
                if (m_MetricDefinitions.ContainsKey(definition) == false)
                {
                    m_MetricDefinitions.Add(definition, definition);
                    anyChanges = true;
                }
                else
                {
                    //otherwise remove it from our missing list
                    missingDefinitions.Remove(definition);
                }
            }

            //any remaining metrics are no longer in us.
            foreach (EventMetricDefinition missingDefinition in missingDefinitions.Values)
            {
                m_MetricDefinitions.Remove(missingDefinition);
                anyChanges = true;
            }

            // Arguments are rebuilt only when the set of definitions changed. Adding a metric of
            // an already known definition leaves arguments untouched.
            if (anyChanges)
            {
                RecalculateMetricArguments();
            }
        }

        /// <summary>
        /// Compares our current list of metric definitions with our list of arguments and adds or removes arguments as necessary.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void RecalculateMetricArguments()
        {
            //Our task in this method is to determine the list of metric arguments appropriate to our metric definitions (and thus our metrics)
            //and add or remove any appropriate arguments.  We also update binding to ensure that properties like caption reflect the most recent
            //version of the metric arguments so when we clone existing arguments they have appropriate information.

            //we do this by determining the set of arguments common to all our metric definitions in our series and setting that to our arguments observable collection.

            //determine the first list of arguments - easy!
            Dictionary<string, EventMetricValueDefinition> metricValues = new Dictionary<string, EventMetricValueDefinition>();
            bool isFirst = true;
            EventMetricValueDefinition metricValue;
            IEventMetricValueDefinition candidateValue;

            //concatenate the next set of arguments by looking for common values
            foreach (EventMetricDefinition metricDefinition in m_MetricDefinitions.Values)
            {
                // The first definition seeds the candidate set. Every later definition can only
                // shrink it, so the result is the intersection of value names (with matching
                // types) across all definitions. For example, definitions with values {A, B, C}
                // and {B, C, D} leave {B, C}.
                if (isFirst)
                {
                    isFirst = false;
                    foreach (EventMetricValueDefinition value in metricDefinition.Values)
                    {
                        metricValues.Add(value.Name, value);
                    }
                    continue;
                }

                // Removals are collected in a separate list because metricValues is being
                // enumerated. Removing from a Dictionary during its own foreach throws
                // InvalidOperationException.
                List<EventMetricValueDefinition> deleteValues = new List<EventMetricValueDefinition>();
                foreach (EventMetricValueDefinition metricArgument in metricValues.Values)
                {
                    if (metricDefinition.Values.TryGetValue(metricArgument.Name, out candidateValue) == false)
                    {
                        deleteValues.Add(metricArgument); //they don't have it - out it goes!
                        continue;
                    }

                    // The cast is needed because TryGetValue hands back the interface type, while
                    // SerializedType is read from the concrete definition. A value whose name
                    // matches but whose type differs is dropped, so a grouping argument never
                    // mixes types across definitions.
                    if (((EventMetricValueDefinition)candidateValue).SerializedType != metricArgument.SerializedType)
                    {
                        deleteValues.Add(metricArgument); //types don't match - out it goes!
                        continue;
                    }
                }

                //now delete any mismatches
                foreach (EventMetricValueDefinition deleteValue in deleteValues)
                {
                    metricValues.Remove(deleteValue.Name);
                }
            }

            //ok, now metricValues has our candidate list - next we need to clone the existing arguments that match
            //while deleting those that don't, and then add in any new.
            m_Arguments.RaiseListChangedEvents = false;

            bool anyChanges = false;

            // The six fixed arguments are added only while the list is empty, and the loop below
            // never removes fixed arguments. They are therefore created exactly once for the life
            // of this definition.
            if (m_Arguments.Count == 0)
            {
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricCaption, typeof (string), "Metric Caption", "Friendly name of the metric", "Metrics", ValueSummary.Count, false));
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricCategory, typeof (string), "Metric Category", "The category of the metric", "Metrics", ValueSummary.Count, false));
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricCounterName, typeof (string), "Metric Name", "The name of the metric within the category", "Metrics", ValueSummary.Count, false));
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricName, typeof (string), "Metric Category and Name", "The full unique name of the metric", "Metrics", ValueSummary.Count, false));
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricInstanceName, typeof (string), "Metric Instance", "The name of a specific instance of a metric (often null)", "Metrics", ValueSummary.Count, false));
                m_Arguments.Add(new MetricAnalysisArgumentDefinition(FixedArgumentMetricTimestamp, typeof (DateTimeOffset), "Timestamp", "The date & time each metric sample was recorded", "Samples", ValueSummary.Count, false));
                anyChanges = true;
            }


            List<MetricAnalysisArgumentDefinition> removeArguments = new List<MetricAnalysisArgumentDefinition>();
            List<EventMetricValueDefinition> reboundValues = new List<EventMetricValueDefinition>();
            foreach (MetricAnalysisArgumentDefinition existingArgument in m_Arguments)
            {
                if (existingArgument.Fixed)
                {
                    continue; //never remove fixed defintions!
                }

                if (metricValues.TryGetValue(existingArgument.Name, out metricValue) == false)
                {
                    removeArguments.Add(existingArgument); //not found in our metric values, out it goes!
                    continue;
                }

                // An argument whose value changed type across definitions is replaced rather than
                // rebound. It is removed here and recreated below from the new value definition.
                if (existingArgument.Type != metricValue.SerializedType)
                {
                    removeArguments.Add(existingArgument); //types don't match - out it goes!
                    continue;
                }

                //found a match, clone it
                existingArgument.Clone(metricValue);
                // Rebound values are recorded so the following loop doesn't add a second argument
                // for a value that already has one.
                reboundValues.Add(metricValue);
            }

            foreach (MetricAnalysisArgumentDefinition removeArgument in removeArguments)
            {
                m_Arguments.Remove(removeArgument);
                anyChanges = true;
            }

            //any remaining metric values need to be turned into new arguments.
            foreach (EventMetricValueDefinition value in metricValues.Values)
            {
                // This is a linear List search per value. It is acceptable because argument counts
                // are the value counts of a metric definition.
                if (reboundValues.Contains(value))
                {
                    continue;
                }

                m_Arguments.Add(new MetricAnalysisArgumentDefinition(value));
                anyChanges = true;
            }

            //now we need to ensure that our series still have a valid argument definition!
            List<MetricAnalysisSeriesDefinition> removeSeries = new List<MetricAnalysisSeriesDefinition>();
            MetricAnalysisArgumentDefinition seriesArgument;
            // A series whose argument was just removed can no longer be charted, so the series
            // itself is dropped. The removal raises the series list events that keep m_Values
            // aligned by index.
            foreach (MetricAnalysisSeriesDefinition series in m_Series)
            {
                seriesArgument = series.Argument;

                //if our argument is no longer in us, remove the chart
                if (m_Arguments.Contains(seriesArgument) == false)
                {
                    removeSeries.Add(series);
                }
            }

            foreach (MetricAnalysisSeriesDefinition series in removeSeries)
            {
                m_Series.Remove(series);
            }

            //OK, now that we're done time to restore our event hookups.
            m_Arguments.RaiseListChangedEvents = true;
            
            //If any changes were made issue an event so interested parties refresh argument list
            if (anyChanges)
            {
                m_Arguments.ResetBindings();
            }

            //now determine if we should have a different default grouping argument.
            RecalculateGroupArgument();
        }

        /// <summary>
        /// Verify the grouping argument is valid and adjust it if appropriate
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void RecalculateGroupArgument()
        {
            //if our group argument isn't in our argument list we know it's wrong
            if (m_GroupArgument != null && m_Arguments.Contains(m_GroupArgument) == false)
            {
                m_GroupArgument = null;
            }

            if (m_GroupArgument == null)
            {
                MetricAnalysisArgumentDefinition candidate = null;
                bool onlyOneChoice = false;
                foreach (MetricAnalysisArgumentDefinition argument in Arguments)
                {
                    //look for one that isn't trendable and isn't fixed
                    if ((argument.IsTrendable == false) && (argument.Fixed == false))
                    {
                        //we found a candidate, see if it's the first one
                        if (candidate == null)
                        {
                            candidate = argument;
                            onlyOneChoice = true;
                        }
                        else
                        {
                            onlyOneChoice = false; //we found a second choice - this gets more interesting.
                        }
                    }
                }

                if (onlyOneChoice)
                {
                    //superfast - there's only one valid grouping value
                    GroupArgument = candidate;
                }
                else
                {
                    // This is reached when there are zero or several candidates. Since the six
                    // fixed arguments are always present, the count is 1 only in the unlikely case
                    // that they are absent.
                    if (Arguments.Count == 1)
                    {
                        //Nothing else to choose!
                        GroupArgument = Arguments[0];
                    }
                    else
                    {
                        //The default algorithm - we choose the first unfixed value we came across.
                        GroupArgument = candidate;
                    }
                }
            }
        }

        private void RaiseSuspendedEvents()
        {
            //when we are unsuspended we need to reflect changes that occured during the suspension without duplicating any.
            //the change events themselves provide their value so we don't need to store any more than the property name so we can use a dictionary without worrying about name clashes.
            
            foreach (string propertyName in m_QueuedChangeEvents.Values)
            {
                try
                {
                    // Suspension has already been cleared by the caller, so this call raises the
                    // event directly instead of re-queuing. That means the dictionary is not
                    // modified while it is enumerated.
                    OnPropertyChanged(propertyName);
                }
                catch //we ignore all exceptions here, we want to get as many events out as we can if its a multiple exception situation.
                {
                }
            }

            // The queue is cleared only after every event is sent. An exception from one handler
            // is swallowed, so it doesn't stop the rest.
            m_QueuedChangeEvents.Clear();
        }

        private void GroupArgument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    //if the name of our grouping series changes our full caption also changes
                    case "CaptionWithUnits":
                        RecalculateAutoCaption();
                        break;
                }
            }
            catch (Exception ex)
            {
                // This is logged rather than thrown, because it runs inside another object's
                // property-change notification.
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }
        }

        /// <summary>
        /// Fires when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
