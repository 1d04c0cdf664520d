using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>A windows form control that displays a set of metrics in a data grid with options for analyzing the data.
    /// </summary>
    public partial class UIMetricGrid : XtraUserControl, ISyncView
    {
        private EventHandler AnalysisValueChangedEvent;
        private EventHandler AnalysisValuesChangedEvent;
        private EventHandler TitleChangedEvent;
        private RowActionEventHandler RowDoubleClickEvent;
        private string m_Title;
        private SyncViewManager m_SyncViewManager;
        private MetricGridMode m_MetricGridMode;

        // metrics data we want to use
        private readonly List<MetricValueCollection> m_MetricValueSets = new List<MetricValueCollection>();
        private readonly List<Metric> m_Metrics = new List<Metric>();
        private readonly Dictionary<string, GridEXColumn> m_CustomCalculationColumns = new Dictionary<string, GridEXColumn>();
        private readonly Dictionary<EventMetricValueDefinition, GridEXColumn> m_AnalyzableValues = new Dictionary<EventMetricValueDefinition, GridEXColumn>();
        private MetricSampleInterval m_MetricInterval;
        private Int32 m_MetricIntervals = 1;
        private Int32 m_DecimalPlaces = 2;
        private DateTimeOffset m_StartDateTime;
        private DateTimeOffset m_EndDateTime;
        private EventMetricValueDefinition m_AnalysisValue;
        private AggregateFunction m_AnalysisGroupSort;
        private Janus.Windows.GridEX.SortOrder m_AnalysisGroupSortOrder;
        private string m_ExportFileNamePath;
        private bool m_ViewVisible;
        private DateTimeOffset? m_SyncSelectedTime = null;

        /// <summary>Initializes a new instance of the <see cref="UIMetricGrid"/> class which is a UI control to display sometric data.
        /// </summary>
        public UIMetricGrid()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);
            // The title is set at construction, so it starts as the no-metrics text rather than
            // null.
            SetTitle();
        }

        #region Public properties

        /// <summary>Adds a new metric to the list of metrics to display in the table</summary>
        /// <param name="metric">The metric to be added</param>
        public void AddMetric(Metric metric)
        {
            ActionAddMetric(metric);
        }

        /// <summary>
        /// The bar manager to use for context menus
        /// </summary>
        [DefaultValue(null)]
        [Description("The bar manager to use for context menus")]
        [Browsable(true)]
        public DevExpress.XtraBars.BarManager BarManager
        {
            get { return metricGrid.BarManager; }
            set { metricGrid.BarManager = value; }
        }

        /// <summary>Remove all metrics from the metric grid list</summary>
        public void Clear()
        {
            ActionClear();
        }

        /// <summary>Number of decimal places to display numerical values to in the grid</summary>
        [Category("Data")]
        [DefaultValue(2)]
        [Browsable(true)]
        [Description("The number of decimal places to display numeric values to.")]
        public Int32 DecimalPlaces
        {
            get { return m_DecimalPlaces; }
            set { SetDecimalPlaces(value); }
        }

        /// <summary>The list of analyzable values currently displayed in this grid</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public EventMetricValueDefinition[] AnalysisValues
        {
            get
            {
                // Returns a snapshot array, so later changes to the dictionary do not affect it.
                EventMetricValueDefinition[] values = new EventMetricValueDefinition[m_AnalyzableValues.Count];
                m_AnalyzableValues.Keys.CopyTo(values, 0);
                return values;
            }
        }

        /// <summary>The analyzable value currently displayed, if any</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventMetricValueDefinition AnalysisValue
        {
            get { return m_AnalysisValue; }
            set { SetDisplayAnalysisValue(value, false); }
        }

        /// <summary>The group total method currently used for group headers</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AggregateFunction AnalysisGroupSort
        {
            get { return m_AnalysisGroupSort; }
            set { SetDisplayAnalysisGroupSort(value, false); }
        }

        /// <summary>The group sort order currently used for group headers</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Janus.Windows.GridEX.SortOrder AnalysisGroupSortOrder
        {
            get { return m_AnalysisGroupSortOrder; }
            set { SetDisplayAnalysisGroupSortOrder(value, false); }
        }

        /// <summary>
        /// Export the contents of thie metric grid to an Excel file
        /// </summary>
        /// <param name="destinationFileNamePath">Full path to the destination file</param>
        /// <returns>A Dialog Result indicating if the user cancelled or succeeded with the save</returns>
        /// <remarks>If the file exists already it is overwritten by the export.</remarks>
        public DialogResult Export(out String destinationFileNamePath)
        {
            String defaultFileName = m_ExportFileNamePath;

            // With no earlier export, the default file name comes from the title, passed through
            // SanitizeFileName.
            if (string.IsNullOrEmpty(defaultFileName))
            {
                defaultFileName = FileSystemTools.SanitizeFileName(this.Title);
            }

            // The third argument is passed as true, and the chosen path is returned through the
            // out parameter.
            DialogResult results = metricGrid.Export(Title, defaultFileName, true, out destinationFileNamePath);
            if(results == DialogResult.OK)
            {
                // Only a successful save updates the remembered path, so a cancelled dialog keeps
                // the previous default.
                m_ExportFileNamePath = destinationFileNamePath; // Remember it for next time since the user already told us.
            }
            return results;
        }

        /// <summary>  
        /// Show/hide the group by column box at the top of the grid
        /// </summary>
        [Browsable(true)]
        [Category("Display")]
        [Description("Show/hide the group by column box at the top of the grid")]
        [DefaultValue(false)]
        public bool GroupByBoxVisible
        {
            get { return metricGrid.GroupByBoxVisible; }
            set { metricGrid.GroupByBoxVisible = value; }
        }

        /// <summary>
        /// The interval we are calculating ... MUST be greater than our scheduled poll or we have sample scaling problems!
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MetricSampleInterval Interval
        {
            get { return m_MetricInterval; }
        }

        /// <summary>
        /// How many intervals of samples to gather
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Int32 Intervals
        {
            get { return m_MetricIntervals; }
        }

        /// <summary>
        /// Set the interval and number of intervals to display for metrics
        /// </summary>
        /// <param name="interval">The minimum time interval that samples should be aggregated to</param>
        /// <param name="intervals">How many such intervals we want to retrieve</param>
        public void SetInterval(MetricSampleInterval interval, Int32 intervals)
        {
            SetMetricInterval(interval, intervals);
        }

        /// <summary>
        /// The set of metrics currently being displayed
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<Metric> Metrics
        {
            // Returns a copy, so callers cannot add or remove metrics without going through this
            // control.
            get { return new List<Metric>(m_Metrics); }
        }

        /// <summary>
        /// Controls whether event metrics are shown as trendable metrics or as individual events
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        [Description("Controls whether event metrics are shown as raw data or translated into sampled metrics.")]
        [DefaultValue(MetricGridMode.Trends)]
        public MetricGridMode Mode
        {
            get { return m_MetricGridMode; }
            set { SetMetricGridMode(value); }
        }

        /// <summary>
        /// The display title for this grid
        /// </summary>
        [Category("Display")]
        [Browsable(true)]
        [Description("The display title for the grid.")]
        [DefaultValue("")]
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                if (value != m_Title)
                {
                    m_Title = value;
                    OnTitleChanged();
                }
            }
        }

        /// <summary>
        /// Set the visual style for the grid and all sub-components
        /// </summary>
        [Category("General")]
        [DefaultValue(VisualStyle.Office2003)]
        [Description("Specifies the visual style to use for the grid")]
        public VisualStyle VisualStyle
        {
            get { return metricGrid.VisualStyle; }
            set { metricGrid.VisualStyle = value; }
        }

        /// <summary>
        /// The SyncViewManager we are using 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyncViewManager SyncViewManager
        {
            set
            {
                // A manager can be attached only once. Later assignments, including null, are
                // ignored, so the view is never attached twice.
                if (m_SyncViewManager == null && value != null)
                {
                    m_SyncViewManager = value;

                    m_SyncViewManager.AttachView(this);
                }
            }

            get { return m_SyncViewManager; }
        }

        /// <summary>
        /// Set this view visible or invisible within the sync view manager
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        [Browsable(false)]
        public bool ViewVisible
        {
            get { return m_ViewVisible; }
            set
            {
                // Any state change clears the pending time. Only a change to visible replays it
                // first, and hiding the view discards a request that has not been applied.
                if (m_ViewVisible != value)
                {
                    m_ViewVisible = value;

                    // if we just became visible, and we have a sync event that needs to be applied, do so!
                    if (m_ViewVisible && m_SyncSelectedTime != null)
                    {
                        // Do whatever we were asked to do while we were invisible.
                        TimeSelected(m_SyncSelectedTime.Value);
                        
                        // Clear the saved event.
                        m_SyncSelectedTime = null; 
                    }
                    else
                    {
                        m_SyncSelectedTime = null;
                    }
                }
            }
        }

        #endregion

        #region Public events

        /// <summary>The user changed the analysis value</summary>
        public event EventHandler AnalysisValueChanged
        {
            add { AnalysisValueChangedEvent = (EventHandler)Delegate.Combine(AnalysisValueChangedEvent, value); }
            remove { AnalysisValueChangedEvent = (EventHandler)Delegate.Remove(AnalysisValueChangedEvent, value); }
        }

        /// <summary>The list of analysis-able values has changed</summary>
        public event EventHandler AnalysisValuesChanged
        {
            add { AnalysisValuesChangedEvent = (EventHandler)Delegate.Combine(AnalysisValuesChangedEvent, value); }
            remove { AnalysisValuesChangedEvent = (EventHandler)Delegate.Remove(AnalysisValuesChangedEvent, value); }
        }

        /// <summary>The title of the grid has changed</summary>
        public event EventHandler TitleChanged
        {
            add { TitleChangedEvent = (EventHandler)Delegate.Combine(TitleChangedEvent, value); }
            remove { TitleChangedEvent = (EventHandler)Delegate.Remove(TitleChangedEvent, value); }
        }

        /// <summary>
        /// Attach to this event to get notified when the user double clicks on a metric row.
        /// </summary>
        public event RowActionEventHandler RowDoubleClick
        {
            add { RowDoubleClickEvent = (RowActionEventHandler)Delegate.Combine(RowDoubleClickEvent, value); }
            remove { RowDoubleClickEvent = (RowActionEventHandler)Delegate.Remove(RowDoubleClickEvent, value); }
        }
        #endregion
        #region Public methods

        /// <summary>Scrolls to the selected time or the closest match.</summary>
        /// <param name="selectedTime">A time within the range of metrics loaded in the grid</param>
        public void TimeSelected(DateTimeOffset selectedTime)
        {
            // While hidden, only the most recent requested time is kept and applied once the view
            // becomes visible. An earlier request is overwritten.
            if (!m_ViewVisible)
            {
                // Set event to show when we become visible
                m_SyncSelectedTime = selectedTime;
                return;
            }

            using (WaitCursorManager waitManager = new WaitCursorManager(this))
            {
                using (CommandMetric metric = new CommandMetric("Find", "Selecting timestamp '{0}' within grid", "Completed selecting timestamp '{0}' within grid.", selectedTime))
                {
                    // Timestamps are bound as plain DateTime values, so the offset is dropped
                    // before comparing.
                    DateTime selectedTimeStamp = selectedTime.DateTime;
                    // First looks forward for the first row at or after the time. If there is
                    // none, the time is past the last row, so it searches backward for the nearest
                    // earlier row.
                    GridEXFilterCondition filterCondition = new GridEXFilterCondition(metricGrid.RootTable.Columns["TimeStamp"],
                                                                                      ConditionOperator.GreaterThanOrEqualTo,
                                                                                      selectedTimeStamp);

                    if (!metricGrid.Find(filterCondition, -1, 1))
                    {

                        filterCondition = new GridEXFilterCondition(metricGrid.RootTable.Columns["TimeStamp"],
                                                                    ConditionOperator.LessThan,
                                                                    selectedTimeStamp);
                        metricGrid.Find(filterCondition, -1, -1);
                    }
                }
            }
        }

        /// <summary>Scrolls to the selected time or the closest match.</summary>
        /// <param name="selectedStartTime">A time within the range of metrics loaded in the grid</param>
        /// <param name="selectedEndTime">A time within the range of metrics loaded in the grid</param>
        public void TimeRangeSelected(DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime)
        {
            // Only the start of the range is used for scrolling.
            TimeSelected(selectedStartTime);
        }

        /// <summary>Determines if the provided metric can be added to the grid in its current mode</summary>
        /// <param name="metric">The metric to be added</param>
        public bool CanAddMetric(Metric metric)
        {
            // Details mode holds exactly one metric. Trends mode accepts any number of metrics.
            if (m_MetricGridMode == MetricGridMode.Details && m_Metrics.Count > 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Raises the <see cref="TitleChanged"/> event.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            if (TitleChangedEvent != null)
            {
                TitleChangedEvent(this, new EventArgs());
            }
        }

        #region Private Methods

        private void ActionAddMetric(Metric metric)
        {
            using(new CommandMetric("ActionAddMetric", "Adding New Metric to Grid"))
            {
                // Callers must check CanAddMetric first, because a second metric in Details mode
                // throws.
                if(!CanAddMetric(metric))
                {
                    throw new ArgumentOutOfRangeException("metric", "There is already a metric configured for this grid and it is set in details mode which allows only one metric at a time to be displayed.");
                }

                SuspendLayout();
                m_Metrics.Add(metric);

            
                // Trends mode rebuilds the whole table from every value set. Details mode binds
                // only the new metric, which must be an EventMetric, otherwise the cast throws.
                if (m_MetricGridMode == MetricGridMode.Trends)
                {
                    CalculateMetricValueSet(metric);
                    SetMetricValueSetDataBinding(metricGrid, m_MetricValueSets);                    
                }
                else
                {
                    SetEventMetricDataBinding(metricGrid, (EventMetric)metric);
                }

                metricGrid.Refetch();

                // The baseline layout is captured only once, from the first binding, and later
                // additions leave it as it is.
                if (!metricGrid.IsBaselineSet)
                {
                    metricGrid.SetBaselineLayout();
                }

                ResumeLayout();

                SetTitle();
            }
        }

        private void ActionClear()
        {
            // Listeners are notified only when analyzable values existed, so clearing an empty
            // grid raises no analysis events.
            if (m_AnalyzableValues.Count > 0)
            {
                // The current value is dropped before the dictionary is emptied, so it never
                // refers to a key that no longer exists.
                m_AnalysisValue = null;
                m_AnalyzableValues.Clear();
                OnAnalysisValueChanged();
                OnAnalysisValuesChanged();
            }

            m_CustomCalculationColumns.Clear();
            m_MetricValueSets.Clear();
            m_Metrics.Clear();

            // Unbinding the grid keeps it from showing rows from the metrics just removed.
            metricGrid.SetDataBinding(null, null);

            SetTitle();
        }

        /// <summary>Displays the selected item</summary>
        private void ActionSelectionChanged()
        {
            using (CommandMetric addTimeMetric = new CommandMetric("DisplaySelectedRow", "Changing Metric Grid Row"))
            {
                if (SyncViewManager != null)
                {
                    // Check our selected items because we don't support multi-select and we're sync'ing based on a row we should consider the first one that's a data row.
                    foreach (GridEXSelectedItem gridItem in metricGrid.SelectedItems)
                    {
                        if (gridItem.RowType == RowType.Record)
                        {
                            GridEXRow record = gridItem.GetRow();
                            DataRowView row = (DataRowView)record.DataRow;
                            
                            // This cast relies on the TimeStamp column being bound as DateTime in
                            // both table layouts.
                            DateTime selectedTimeStamp = (DateTime)row["TimeStamp"];
                            SyncViewManager.TimeSelected(this, selectedTimeStamp);
                            break;
                        }
                    }
                }
            }
        }

        private void CalculateMetricValueSet(Metric metric)
        {
            // The first metric sets the time range. Later metrics can only widen it, and every
            // metric is calculated over the widened range at the moment it is added.
            if (m_MetricValueSets.Count == 0)
            {
                m_StartDateTime = metric.StartDateTime;
                m_EndDateTime = metric.EndDateTime;
            }
            else
            {
                //determine if this new metric adds in any way to expand the time range of our loaded metrics
                if (metric.StartDateTime < m_StartDateTime)
                {
                    m_StartDateTime = metric.StartDateTime;
                }

                if (metric.EndDateTime > m_EndDateTime)
                {
                    m_EndDateTime = metric.EndDateTime;
                }
            }

            // Values are calculated for the combined range of every metric loaded so far, so
            // collections added earlier were calculated over the range as it stood then.
            MetricValueCollection mdp = (MetricValueCollection)metric.CalculateValues(m_MetricInterval, m_MetricIntervals, m_StartDateTime, m_EndDateTime);
            
            // The metric caption becomes the column tooltip and the counter name becomes the
            // column header, as used in SetMetricValueSetDataBinding.
            mdp.Description = metric.Caption;
            mdp.Caption = metric.CounterName;

            m_MetricValueSets.Add(mdp);
        }

        /// <summary>
        /// Determines if these two timestamps are considered equal enough given our currently selected sampling interval
        /// </summary>
        /// <param name="refTimeStamp">The reference timestamp</param>
        /// <param name="compTimeStamp">The timestamp we're comparing against the reference</param>
        /// <exception cref="ArgumentOutOfRangeException">The timestamps could not be compared because they weren't valid for use.
        /// </exception>
        private bool IsEquivalentTimeStamp(DateTimeOffset refTimeStamp, DateTimeOffset compTimeStamp)
        {
            // The difference is signed, so the result depends on argument order: the reference
            // minus the compared value.
            TimeSpan variance = refTimeStamp - compTimeStamp;
            bool isEquivalent;

            // How close two timestamps must be depends on the sampling interval. The default of one
            // value per sample and every sub-minute interval use a one-second window; coarser
            // intervals use half of their base unit (30 seconds, 30 minutes, 12 hours). Any interval
            // outside these cases throws.
            switch (m_MetricInterval)
            {
                case MetricSampleInterval.Default:
                case MetricSampleInterval.Second:
                case MetricSampleInterval.TenSecond:
                case MetricSampleInterval.TwentySecond:
                case MetricSampleInterval.ThirtySecond:
                    isEquivalent = variance.TotalSeconds < 1;
                    break;
                case MetricSampleInterval.Minute:
                    isEquivalent = variance.TotalMinutes < .5;
                    break;
                case MetricSampleInterval.Hour:
                    isEquivalent = variance.TotalHours < .5;
                    break;
                case MetricSampleInterval.Day:
                case MetricSampleInterval.Week:
                case MetricSampleInterval.Month:
                    isEquivalent = variance.TotalDays < .5;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();  

            }
            return isEquivalent;
        }

        private void ReleaseManagedResources()
        {
            // Detach failures during disposal are traced and swallowed so the rest of Dispose
            // still runs.
            try
            {
                if (m_SyncViewManager != null)
                {
                    m_SyncViewManager.DetachView(this);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error while detaching from SyncViewManager: {0}", ex);
            }
        }

        private void SetDecimalPlaces(Int32 newDecimalPlaces)
        {
            if (newDecimalPlaces == m_DecimalPlaces)
            {
                return; //we don't need to do anything.
            }

            m_DecimalPlaces = newDecimalPlaces;

            //now update our current column formats
            if ((metricGrid.RootTable != null) )
            {
                foreach (GridEXColumn column in metricGrid.RootTable.Columns)
                {
                    ApplyNumberFormat(column);
                }
            }
        }

        /// <summary>Sets the analysis value to use for group values</summary>
        /// <param name="value">The analysis value to activate</param>
        /// <param name="suspendRefresh">Whether we should suspend refreshing the grid</param>
        private void SetDisplayAnalysisValue(EventMetricValueDefinition value, bool suspendRefresh)
        {
            // Compared by reference, so an equal but separate definition instance counts as a
            // change.
            if (ReferenceEquals(value, m_AnalysisValue))
            {
                return;
            }

            using (new CommandMetric("SetDisplayAnalysisValue", "Switching analysis value from {0} to {1}", "Completed switching analysis value from {0} to {1}.", m_AnalysisValue, value))
            {
                // The previous analysis column becomes groupable again before the switch, so at
                // most one column ever has grouping disabled.
                if (m_AnalysisValue != null)
                {
                    //turn grouping back on for the previous analysis value
                    GridEXColumn analysisColumn = m_AnalyzableValues[m_AnalysisValue];
                    analysisColumn.AllowGroup = true;
                }
                
                m_AnalysisValue = value;

                GridEXColumn dynamicColumn = null;

                if (m_AnalysisValue != null)
                {
                    // The value must be a key of m_AnalyzableValues, meaning it came from the
                    // currently bound event metric, otherwise the dictionary lookup throws.
                    dynamicColumn = m_AnalyzableValues[m_AnalysisValue];
                    //turn off grouping for the analysis value so you can't accidentally group by it.
                    dynamicColumn.AllowGroup = false;
                }

                // Callers that set several analysis options at once can pass true and refresh once
                // at the end.
                if (!suspendRefresh)
                {
                    metricGrid.Refresh();
                }
            }
        }

        private void SetDisplayAnalysisGroupSort(AggregateFunction value, bool suspendRefresh)
        {
            if (value == m_AnalysisGroupSort)
            {
                return;
            }

            using (new CommandMetric("SetDisplayAnalysisGroupSort", "Switching analysis aggregate from {0} to {1}", "Completed switching analysis aggregate from {0} to {1}.", m_AnalysisGroupSort, value))
            {
                m_AnalysisGroupSort = value;

                if (!suspendRefresh)
                {
                    metricGrid.Refresh();
                }
            }
        }

        private void SetDisplayAnalysisGroupSortOrder(Janus.Windows.GridEX.SortOrder value, bool suspendRefresh)
        {
            if (value == m_AnalysisGroupSortOrder)
            {
                return;
            }

            using (new CommandMetric("SetDisplayAnalysisGroupSortOrder", "Switching analysis group sort order from {0} to {1}", "Completed analysis group sort order from {0} to {1}.", m_AnalysisGroupSortOrder, value))
            {
                m_AnalysisGroupSortOrder = value;

                if (!suspendRefresh)
                {
                    metricGrid.Refresh();
                }
            }
        }

        /// <summary> Sets the type of analysis this grid will display for metric values and event metric data</summary>
        /// <param name="interval">The units to poll on</param>
        /// <param name="intervals">The number of those units to capture</param>
        private void SetMetricInterval(MetricSampleInterval interval, Int32 intervals)
        {
            // Nothing is recalculated if neither the interval nor the count changed.
            if (m_MetricInterval == interval && m_MetricIntervals == intervals)
            {
                return;
            }

            // Changing the interval rebuilds every value set from the stored metrics in their
            // original order and then rebinds the grid. The start and end range is rebuilt as
            // well, because CalculateMetricValueSet restarts it when the list is empty.
            m_MetricValueSets.Clear();
            m_MetricInterval = interval;
            m_MetricIntervals = intervals;

            foreach (Metric metric in m_Metrics)
            {
                CalculateMetricValueSet(metric);
            }

            SetMetricValueSetDataBinding(metricGrid, m_MetricValueSets);
        }

        /// <summary>Sets the new mode to use when displaying data</summary>
        /// <param name="newMode">The mode to use</param>
        private void SetMetricGridMode(MetricGridMode newMode)
        {
            // Only the mode is recorded. Metrics already bound keep their current layout until
            // they are cleared and added again.
            m_MetricGridMode = newMode;
            //currently set metrics have to be cleared and then re-added after the display mode is changed.
        }

        /// <summary>Formats the provided grid with values collected by the provided metric, injecting the provided title into the first cell of the grid header</summary>
        /// <param name="gridToFormat">The grid to format with the requested metric</param>
        /// <param name="metricValueSets">The set of metric values to display</param>
        private void SetMetricValueSetDataBinding(GridEX gridToFormat, ICollection<MetricValueCollection> metricValueSets)
        {
            //create our table to add
            gridToFormat.RootTable = new GridEXTable();
            GridEXColumnCollection gridColumns = gridToFormat.RootTable.Columns;

            GridEXColumn column = gridColumns.Add("Sequence", ColumnType.Text, EditType.NoEdit);
            column.Visible = false;

            column = gridColumns.Add("TimeStamp", ColumnType.Text, EditType.NoEdit);
            column.Caption = "Time Stamp";
            column.FormatString = "G";

            DataTable metricTable = new DataTable("Metric Trends");
            metricTable.Locale = CultureInfo.CurrentCulture;

            metricTable.Columns.Add("Sequence", typeof(Int32));
            metricTable.Columns.Add("TimeStamp", typeof(DateTime));

            Boolean dataPointsExist = false;
            Int32 index = 0;
            foreach (MetricValueCollection mdp in metricValueSets)
            {
                // Columns are keyed by position (Value_0, Value_1, ...) rather than by metric
                // name, so two metrics with the same counter name still get distinct keys. The
                // order follows m_MetricValueSets.
                String valueName = String.Format(CultureInfo.InvariantCulture, "Value_{0}", index);
                column = gridColumns.Add(valueName, ColumnType.Text, EditType.NoEdit);
                column.Caption = mdp.Caption;
                column.HeaderToolTip = mdp.Description;
                column.AggregateFunction = AggregateFunction.Average;
                column.HeaderAlignment = TextAlignment.Near;
                column.TextAlignment = TextAlignment.Far;
                
                metricTable.Columns.Add(valueName, typeof(Double));
                if (mdp.Count > 0)
                {
                    dataPointsExist = true;
                }

                index++;
            }

            // Without any samples the table keeps its columns but gets no rows, so the grid still
            // shows one header per metric.
            if (dataPointsExist)
            {
                // One read cursor per collection, in the same order as the Value_n columns.
                Int32[] indexes = new Int32[metricValueSets.Count];
                Int32 currentSequence = 0;
                Boolean continueProcessing = true;
                // Merges the per-metric sample lists into one table, like a sorted merge: each
                // pass builds one row at the earliest timestamp still unread in any collection,
                // and indexes[i] is the read position within collection i. Every pass consumes at
                // least the sample that set the row's timestamp, so the loop always ends.
                while (continueProcessing)
                {
                    Object[] values = new Object[metricTable.Columns.Count];
                    //select the first time we don't already have a sample for
                    values[0] = currentSequence;
                    // MaxValue is the starting point for finding the minimum. Any unread sample
                    // replaces it, and at least one unread sample exists whenever this loop runs.
                    DateTimeOffset timeStamp = DateTimeOffset.MaxValue;
                    index = 0;
                    foreach (MetricValueCollection mdp in metricValueSets)
                    {
                        if ((indexes[index] < mdp.Count) && mdp[indexes[index]].Timestamp < timeStamp)
                        {
                            timeStamp = mdp[indexes[index]].Timestamp;
                        }
                        index++;
                    }

                    values[1] = timeStamp.DateTime;
                    index = 0;
                    foreach (MetricValueCollection mdp in metricValueSets)
                    {
                        // Samples close enough to the chosen timestamp for the current interval
                        // share this row. A collection with no such sample leaves its cell null,
                        // so a row can have gaps. For example, with Minute sampling, samples at
                        // 10:00:00 and 10:00:20 land in the same row.
                        if ((indexes[index] < mdp.Count) && IsEquivalentTimeStamp(mdp[indexes[index]].Timestamp, timeStamp))
                        {
                            //still in bounds for this sample, add the data.
                            values[index + 2] = mdp[indexes[index]].Value;

                            indexes[index]++; //we used this sample, move it forward.
                        }

                        index++;
                    }
                    metricTable.Rows.Add(values);
                    currentSequence++;

                    //now look to see if we still have any data left to look for:
                    continueProcessing = false;
                    index = 0;
                    foreach (MetricValueCollection mdp in metricValueSets)
                    {
                        if (mdp.Count > indexes[index])
                        {
                            //if any of our metric data points have remaining data then keep processing
                            continueProcessing = true;
                            break;
                        }
                        index++;
                    }
                }
            }

            gridToFormat.SetDataBinding(metricTable, String.Empty);

            // format all the metric value columns
            foreach (GridEXColumn gridExColumn in metricGrid.RootTable.Columns)
            {
                if(gridExColumn.Key.StartsWith("Value", StringComparison.Ordinal))
                {
                    ApplyNumberFormat(gridExColumn);
                }
            }

            gridToFormat.AutoSizeColumns();
        }

        /// <summary>Sets up the grid for a single event metric sampled collection.</summary>
        /// <param name="grid">The grid to display.</param>
        /// <param name="metric">The event metric to show within the grid.</param>
        private void SetEventMetricDataBinding(GridEX grid, EventMetric metric)
        {
            //create our table to add
            grid.RootTable = new GridEXTable();
            GridEXColumnCollection columns = grid.RootTable.Columns;

            GridEXColumn column = columns.Add("Sequence", ColumnType.Text, EditType.NoEdit);
            column.Visible = false;
            
            column = columns.Add("TimeStamp", ColumnType.Text, EditType.NoEdit);
            column.Caption = "Timestamp";
            column.FormatString = "G";
            
            Boolean isTrendable = false;
            foreach(EventMetricValueDefinition metricValue in metric.Definition.Values)
            {
                column = columns.Add("Value_" + metricValue.Name, ColumnType.Text, EditType.NoEdit);
                column.Caption = metricValue.Caption;
                column.HeaderToolTip = metricValue.Description;
                column.AutoSizeMode = ColumnAutoSizeMode.AllCells;
                column.HeaderAlignment = TextAlignment.Near; 
                column.TextAlignment = metricValue.IsTrendable ? TextAlignment.Far : TextAlignment.Center;

                // Only trendable values are offered for analysis. Non-trendable values are totaled
                // by counting the cells that are not null.
                if (metricValue.IsTrendable)
                {
                    // Rate values are totaled as a sum, and None falls back to an average.
                    switch (metricValue.DefaultTrend)
                    {
                        case EventMetricValueTrend.None:
                        case EventMetricValueTrend.Average:
                            column.AggregateFunction = AggregateFunction.Average;
                            break;
                        case EventMetricValueTrend.Sum:
                        case EventMetricValueTrend.Rate:
                            column.AggregateFunction = AggregateFunction.Sum; 
                            break;
                        default:
                            column.AggregateFunction = AggregateFunction.None;
                            break;
                    }

                    // TimeSpan columns are recorded here because their totals are computed by this
                    // class in FormattingRow rather than by the grid.
                    if (metricValue.Type == typeof(TimeSpan))
                    {
                        // Add throws on a duplicate key, so binding the same metric twice without
                        // ActionClear fails here.
                        m_CustomCalculationColumns.Add(column.Key, column);
                    }

                    m_AnalyzableValues.Add(metricValue, column);
                    isTrendable = true;
                }
                else
                {
                    column.AggregateFunction = AggregateFunction.NonNullCount;
                }
            }

            DataTable eventMetricTable = new DataTable("Event Metric Samples");

            eventMetricTable.Columns.Add("Sequence", typeof(Int32));
            eventMetricTable.Columns.Add("TimeStamp", typeof(DateTime));

            foreach(EventMetricValueDefinition metricValue in metric.Definition.Values)
            {
                // The DataTable column types match the value definitions, so sample.Values must
                // list its values in Definition.Values order for CopyTo to line up.
                eventMetricTable.Columns.Add("Value_" + metricValue.Name, metricValue.Type);
            }

            foreach (EventMetricSample sample in metric.Samples)
            {
                // Two extra slots for Sequence and TimeStamp.
                Object[] values = new Object[metric.Definition.Values.Count + 2];
                values[0] = sample.Sequence;
                values[1] = sample.Timestamp.DateTime;
                sample.Values.CopyTo(values, 2);

                eventMetricTable.Rows.Add(values);
            }

            grid.SetDataBinding(eventMetricTable, String.Empty);

            foreach (GridEXColumn gridExColumn in metricGrid.RootTable.Columns)
            {
                if(gridExColumn.Key.StartsWith("Value", StringComparison.Ordinal))
                {
                    ApplyNumberFormat(gridExColumn);
                }
            }

            // optimize the display - but only if there aren't a lot of rows. This can be time consuming on a large number of rows
            if (eventMetricTable.Rows.Count < 1000)
            {
                grid.AutoSizeColumns();
            }

            // AnalysisValuesChanged is raised only when the metric contributed analyzable values.
            if (isTrendable)
            {
                OnAnalysisValuesChanged();
            }
        }

        /// <summary>
        /// Applies a number format to the specified column
        /// </summary>
        /// <param name="column">The column to be formatted</param>
        private void ApplyNumberFormat(GridEXColumn column)
        {
            // Only floating-point and decimal columns get the fixed-point format. Integer, text
            // and TimeSpan columns keep their defaults.
            if (column.DataTypeCode == TypeCode.Double || column.DataTypeCode == TypeCode.Decimal)
            {
                // For example, DecimalPlaces = 3 gives "F3", so 2.5 shows as 2.500.
                column.FormatString = "F" + m_DecimalPlaces;
                column.TotalFormatString = "F" + m_DecimalPlaces;
                column.AutoSize();
            }
        }

        private void SetTitle()
        {
            // Each path ends with exactly one final Title assignment, so listeners see the last
            // value. Because the setter skips unchanged values, an unchanged title raises no
            // event.
            if (m_Metrics == null || m_Metrics.Count == 0)
            {
                Title = "(No current metrics)";
                return;
            }

            string title = string.Empty;
            if (m_Metrics.Count == 1)
            {
                title = m_Metrics[0].CounterName;
            }
            else
            {
                foreach (Metric m in m_Metrics)
                {
                    // Metrics with an empty counter name are skipped when joining names.
                    if (!String.IsNullOrEmpty(title) && !String.IsNullOrEmpty(m.CounterName))
                    {
                        title = title + ", " + m.CounterName;
                    }
                    else
                    {
                        title = m.CounterName;
                    }

                }
                Title = title;
            }
            // If no counter name is available, a count is shown instead, for example "(3
            // metrics)".
            if (String.IsNullOrEmpty(title))
            {
                title = String.Format(CultureInfo.CurrentCulture, "({0} {1})", m_Metrics.Count, (m_Metrics.Count == 1) ? "metric" : "metrics");
            }

            Title = title;
        }

        #endregion

        #region Private function commonly used for non-trendable columns

        /// <summary>Calculate the tool tip to show when the mouse is over a group total cell</summary>
        /// <param name="column">The column this tool tip is for</param>
        /// <param name="aggregate">The total used</param>
        private static String CalculateAggregateToolTip(GridEXColumn column, AggregateFunction aggregate)
        {
            // Returns an empty tooltip for None and for any aggregate not named below.
            if (aggregate != AggregateFunction.None)
            {
                String totalName = null;
                switch (aggregate)
                {
                    case AggregateFunction.Count:
                        totalName = "Count";
                        break;
                    case AggregateFunction.Sum:
                        totalName = "Sum";
                        break;
                    case AggregateFunction.Average:
                        totalName = "Average value";
                        break;
                    case AggregateFunction.Min:
                        totalName = "Minimum value";
                        break;
                    case AggregateFunction.Max:
                        totalName = "Maximum value";
                        break;
                    case AggregateFunction.StDev:
                        totalName = "Standard Deviation";
                        break;
                    case AggregateFunction.NonNullCount:
                        totalName = "Non-null value count";
                        break;
                }

                if (!String.IsNullOrEmpty(totalName))
                {
                    return totalName + " of " + column.Caption;
                }
            }

            return String.Empty;
        }

        /// <summary>Calculate the tool tip to show when the mouse is over a group total cell</summary>
        /// <param name="column">The column this tool tip is for</param>
        /// <param name="rows">The rows to total within this group</param>
        /// <param name="aggregateFunction">The total function to use</param>
        private String CalculateAggregate(GridEXColumn column, GridEXRow[] rows, AggregateFunction aggregateFunction)
        {
            String fieldValue;

            // Aggregates not listed below leave the boxed integer 0, which is printed by the final
            // ToString branch.
            Object total = 0;
            switch (aggregateFunction)
            {
                case AggregateFunction.Count:
                case AggregateFunction.NonNullCount:
                    total = CalculateGroupAggregateCount(column, rows);
                    break;
                case AggregateFunction.Sum:
                    total = CalculateGroupAggregateSum(column, rows);
                    break;
                case AggregateFunction.Average:
                    total = CalculateGroupAggregateAverage(column, rows);
                    break;
                case AggregateFunction.Min:
                    total = CalculateGroupAggregateMin(column, rows);
                    break;
                case AggregateFunction.Max:
                    total = CalculateGroupAggregateMax(column, rows);
                    break;
            }

            if (total is Double)
            {
                // Uses the grid's DecimalPlaces setting, whereas the standard group header below
                // always uses two places.
                fieldValue = ((Double)total).ToString("F" + m_DecimalPlaces);
            }
            else if (total is TimeSpan)
            {
                // For timespans we have some formatting options that are useful depending on the size of the time span.
                TimeSpan totalInterval = (TimeSpan)total;

                // Above five minutes the span is shown as days:hours:minutes:seconds with two
                // digits each, so 1 day 2 h 3 min 4 s prints "01:02:03:04". Shorter spans keep
                // their fractional seconds through TimeSpan.ToString.
                if (totalInterval.TotalMinutes > 5)
                {
                    fieldValue = String.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", totalInterval.Days, totalInterval.Hours, totalInterval.Minutes, totalInterval.Seconds);
                }
                else
                {
                    fieldValue = totalInterval.ToString();
                }
            }
            else
            {
                fieldValue = total.ToString();
            }

            return fieldValue;
        }

        /// <summary>Calculate the typical group total maximum from the specified rows.</summary>
        /// <param name="column">The column this total is for</param>
        /// <param name="rows">The rows to total on</param>
        private static Object CalculateGroupAggregateMax(GridEXColumn column, GridEXRow[] rows)
        {
            // Starts at the lowest possible value so the first row always replaces it. With no
            // rows, this starting value is returned.
            double doubleMaximum = double.MinValue;
            TimeSpan timeMaximum = TimeSpan.MinValue;

            bool isTimeSpan = false;
            if (column.Type == typeof(TimeSpan))
            {
                isTimeSpan = true;
            }

            foreach (GridEXRow childRow in rows)
            {
                if (isTimeSpan)
                {
                    // The unboxing cast requires a TimeSpan in every cell.
                    TimeSpan currentTimeSpan = (TimeSpan)childRow.Cells[column].Value;
                    timeMaximum = (currentTimeSpan > timeMaximum ? currentTimeSpan : timeMaximum);
                }
                else
                {

                    doubleMaximum = Math.Max(Convert.ToDouble(childRow.Cells[column].Value), doubleMaximum);
                }
            }

            return isTimeSpan ? (Object)timeMaximum : doubleMaximum;
        }

        /// <summary>Calculate the typical group total minimum from the specified rows.</summary>
        /// <param name="column">The column this total is for</param>
        /// <param name="rows">The rows to total on</param>
        private static Object CalculateGroupAggregateMin(GridEXColumn column, GridEXRow[] rows)
        {
            // Starts at the highest possible value so the first row always replaces it. With no
            // rows, this starting value is returned.
            double doubleMinimum = double.MaxValue;
            TimeSpan timeMinimum = TimeSpan.MaxValue;

            bool isTimeSpan = false;
            if (column.Type == typeof(TimeSpan))
            {
                isTimeSpan = true;
            }

            foreach (GridEXRow childRow in rows)
            {
                if (isTimeSpan)
                {
                    TimeSpan currentTimeSpan = (TimeSpan)childRow.Cells[column].Value;
                    timeMinimum = (currentTimeSpan < timeMinimum ? currentTimeSpan : timeMinimum);
                }
                else
                {
                    doubleMinimum = Math.Min(Convert.ToDouble(childRow.Cells[column].Value), doubleMinimum);
                }
            }
            return isTimeSpan ? (Object)timeMinimum : doubleMinimum;
        }

        /// <summary>Calculate the typical group total average from the specified rows.</summary>
        /// <param name="column">The column this total is for</param>
        /// <param name="rows">The rows to total on</param>
        private static Object CalculateGroupAggregateAverage(GridEXColumn column, GridEXRow[] rows)
        {
            bool isTimeSpan = false;
            if (column.Type == typeof(TimeSpan))
            {
                isTimeSpan = true;
            }

            // Averages divide the sum by the number of rows, including rows with empty cells. An
            // empty group returns the zero sum rather than dividing by zero.
            if (isTimeSpan)
            {
                TimeSpan timeSpan = (TimeSpan)CalculateGroupAggregateSum(column, rows);
                if (rows.Length > 0)
                {
                    // TimeSpan has no division operator here, so the average is taken on ticks.
                    // For example, 90 s over 4 rows gives 22.5 s.
                    timeSpan = new TimeSpan(timeSpan.Ticks /rows.Length);
                }
                return timeSpan;
            }
            double doubleAvg = (double)CalculateGroupAggregateSum(column, rows);
                
            if (rows.Length > 0)
            {
                doubleAvg /= rows.Length;
            }
            return doubleAvg;
        }
            
        /// <summary>Calculate the typical group total sum from the specified rows.</summary>
        /// <param name="column">The column this total is for</param>
        /// <param name="rows">The rows to total on</param>
        private static Object CalculateGroupAggregateSum(GridEXColumn column, GridEXRow[] rows)
        {
            double total = 0;
            TimeSpan totalInterval = new TimeSpan(0);
            
            bool isTimeSpan = false;
            if (column.Type == typeof(TimeSpan))
            {
                isTimeSpan = true;
            }

            foreach (GridEXRow childRow in rows)
            {
                if (isTimeSpan)
                {
                    totalInterval += (TimeSpan)childRow.Cells[column].Value;
                }
                else
                {
                    total += Convert.ToDouble(childRow.Cells[column].Value);
                }
            }

            return isTimeSpan ? (Object)totalInterval : total;
        }

        /// <summary>Calculate the typical group total count of samples from the specified rows.</summary>
        /// <param name="column">The column this total is for</param>
        /// <param name="rows">The rows to total on</param>
        private static Double CalculateGroupAggregateCount(GridEXColumn column, GridEXRow[] rows)
        {
            // Count and NonNullCount both return the row count, so null cells are counted too.
            return rows.Length;
        }

        #endregion

        #region Private Event Handling Methods

        private void metricGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // Events are raised on the UI though they may not be initiated at it.  This allows us to return the data properly to the UI.
            RowActionEventHandler selection = RowDoubleClickEvent;
            if (selection != null)
            {
                selection(this, e);
            }
        }

        private void metricGrid_DragDrop(object sender, DragEventArgs e)
        {
            // With drop disabled, drops are ignored even though the grid itself allows them.
            if (!AllowDrop)
            {
                return;
            }

            using (CommandMetric addTimeMetric = new CommandMetric("ActionAddMetricDragDrop", "Adding New Metric to Graph from drag & drop"))
            {
                if (e.Data.GetDataPresent(typeof(UIMetricTreeNode)))
                {
                    UIMetricTreeNode treeNode = (UIMetricTreeNode)e.Data.GetData(typeof(UIMetricTreeNode));

                    Metric metric = treeNode.Metric;

                    // This goes through AddMetric only when the grid can take the metric, so a
                    // second metric dropped in Details mode is ignored.
                    if (CanAddMetric(metric))
                    {
                        AddMetric(metric);
                    }
                }
                else
                {
                    Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Session Viewer", "Unexpected invalid drag drop operation received.", "Sender object is of type {0}", sender.GetType());
                }
            }
        }

        private void metricGrid_DragEnter(object sender, DragEventArgs e)
        {
            if (!AllowDrop)
            {
                return;
            }

            // Check if this is an instance of our wrapped TreeNode or not.
            if ((e.Data.GetDataPresent(typeof(UIMetricTreeNode))))
            {
                UIMetricTreeNode treeNode = (UIMetricTreeNode)e.Data.GetData(typeof(UIMetricTreeNode));
                Metric metric = treeNode.Metric;

                //in details mode we can only show event metrics.
                if (((m_MetricGridMode == MetricGridMode.Details && (metric is EventMetric)) || m_MetricGridMode == MetricGridMode.Trends) && CanAddMetric(metric))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }

            // Everything that was not accepted above is forced to None, so no other effect is left
            // in place.
            if (e.Effect != DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void metricGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            // Totals for TimeSpan columns are replaced with this class's own calculation. Every
            // other column keeps the grid's figure but still gets a tooltip naming the aggregate.
            if (e.Row.RowType == RowType.TotalRow || e.Row.RowType == RowType.GroupFooter)
            {
                foreach (GridEXCell cell in e.Row.Cells)
                {
                    GridEXColumn column = cell.Column;

                    if (column.AggregateFunction != AggregateFunction.None && m_CustomCalculationColumns.ContainsKey(column.Key))
                    {
                        //we're formatting this column using our own calculations.
                        cell.Text = CalculateAggregate(column, e.Row.GetChildRecords(), column.AggregateFunction);
                    }

                    cell.ToolTipText = CalculateAggregateToolTip(column, column.AggregateFunction);
                }
            }
            else if (e.Row.RowType == RowType.GroupHeader)
            {
                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Formatting group header row for metric grid", "Row: {0}", e.Row.GroupCaption);

                // Group headers get summary statistics only while an analysis value is chosen.
                if (m_AnalysisValue == null)
                    return; //nothing we can do with this.

                GridEXColumn analysisColumn = m_AnalyzableValues[m_AnalysisValue];

                // TimeSpan analysis columns use this class's own calculation, which leaves out the
                // standard deviation. Other columns use the grid's subtotals.
                if (m_CustomCalculationColumns.ContainsKey(analysisColumn.Key))
                {
                    GridEXRow[] rows = e.Row.GetChildRecords();

                    String fieldValue = CalculateAggregate(analysisColumn, rows, AggregateFunction.Average);
                    String maxValue = CalculateAggregate(analysisColumn, rows, AggregateFunction.Max);
                    String minValue = CalculateAggregate(analysisColumn, rows, AggregateFunction.Min);
                    String sumValue = CalculateAggregate(analysisColumn, rows, AggregateFunction.Sum);

                    e.Row.GroupCaption = String.Format("{0}    Average: {1}    Sum: {2}    Min: {3}    Max: {4}", e.Row.GroupCaption, fieldValue, sumValue, minValue, maxValue);
                    return;
                }

                //get our overall group values
                Double avgValue = Convert.ToDouble(e.Row.GetSubTotal(analysisColumn, AggregateFunction.Average));
                Double maxValue2 = Convert.ToDouble(e.Row.GetSubTotal(analysisColumn, AggregateFunction.Max));
                Double minValue2 = Convert.ToDouble(e.Row.GetSubTotal(analysisColumn, AggregateFunction.Min));
                Double sumValue2 = Convert.ToDouble(e.Row.GetSubTotal(analysisColumn, AggregateFunction.Sum));
                Double stDevValue = Convert.ToDouble(e.Row.GetSubTotal(analysisColumn, AggregateFunction.StDev));

                //and now set the header row value for that.
                e.Row.GroupCaption = String.Format("{0}    Average: {1:F2}    Sum: {2:F2}    Min: {3:F2}    Max: {4:F2}    StdDev: {5:F2}", e.Row.GroupCaption, avgValue, sumValue2, minValue2, maxValue2, stDevValue);
            }
        }

        private void metricGrid_SelectionChanged(object sender, EventArgs e)
        {
            ActionSelectionChanged();
        }

        /// <summary>Fires the AnalysisValueChanged event</summary>
        protected virtual void OnAnalysisValueChanged()
        {
            if (AnalysisValueChangedEvent != null)
            {
                AnalysisValueChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>Fires the AnalysisValuesChanged event</summary>
        protected virtual void OnAnalysisValuesChanged()
        {
            if (AnalysisValuesChangedEvent != null)
            {
                AnalysisValuesChangedEvent(this, new EventArgs());
            }
        }
        #endregion

        #region ISyncView Members

        string ISyncView.Name
        {
            get { return Name; }
        }
        #endregion
    }
}
