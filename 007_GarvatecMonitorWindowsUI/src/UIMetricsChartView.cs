/*
 * Hosts an editor for one metric analysis chart: a DevExpress chart, two Janus grids, a definition
 * editor and a details panel, which start out showing a "no series" label in place of the chart.
 * Metrics come in through AddMetric. The first call asks the user to configure a new
 * MetricAnalysisDefinition, stores it and wires its change events. Later calls add only compatible
 * metrics, or ask before adding one that conflicts. Each user command runs inside a CommandMetric
 * scope, and many of them open a modal dialog that gets the current VisualStyle. The control also
 * serves as an IUIContainer for child forms, keeping one view per analysis group and passing its
 * decimal-place setting to those views.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;

using Garvatec;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
	/// <summary>
	/// An editor for chart analyses.
	/// </summary>
    public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl,
                                              IUIContainer, ISynchronizeInvoke
    {
        #region Constants

        /// <summary>
        /// Internal so other types in the assembly can log under the same category that every
        /// Log.Write call in this class uses.
        /// </summary>
        internal const string LogCategory = "Garvatec.Session Viewer.Metric Analysis";

        private const string HighlightFormatStyle = "HighlightFormatStyle";
        private const string HighlightFormatCondition = "Highlight";
        /// <summary>
        /// Names under which the constructor registers the two timespan summary functions with the
        /// chart.
        /// </summary>
        private const string SumTimeSpanSummaryName = "SUMTIMESPAN";
        private const string AverageTimeSpanSummaryName = "AVERAGETIMESPAN";

        private const int GridMaxLines = 10;
        
        /// <summary>
        /// Used as the starting capacity of the incompatibility message builder in ActionAddMetric;
        /// it is only a capacity, so a longer message still grows past it.
        /// </summary>
        private const int GridMaxCharacters = 1024;
        private const int ToolTipMaxCharacters = 200;   // tooltips are gonna get ugly if you really fill them up with the full message

        // command keys internal to this class:
        private const string MenuKeyOpenGroup = "fnOpenGroup";
        /// <summary>
        /// Each suppress/unsuppress key below has a matching caption in the next group of
        /// constants.
        /// </summary>
        private const string MenuKeySuppressAll = "fnSuppressAll";
        private const string MenuKeyUnsupressAll = "fnUnsuppressAll";
        private const string MenuKeySuppressOne = "fnSuppressOne";
        private const string MenuKeyUnsupressOne = "fnUnsuppressOne";

        // command captions internal to this class:
        private const string MenuSuppressAllCaption = "Suppress Group";
        private const string MenuUnsuppressAllCaption = "Unsuppress Group";
        private const string MenuSuppressOneCaption = "Suppress Sample";
        private const string MenuUnsuppressOneCaption = "Unsuppress Sample";

        private const string MenuKeyRemoveMetric = "fnRemoveMetric";
        
        #endregion

        #region Private Fields

        /// <summary>
        /// Forms shown through DisplayView and not yet closed through CloseView. DisplayView checks
        /// this list so a view that is already shown is activated instead of being shown a second
        /// time.
        /// </summary>
        private readonly List<IUIView> m_OpenViews = new List<IUIView>();

        /// <summary>
        /// One view per analysis group. ActionOpenGroup looks the group up here first and only
        /// creates and adds a view when none is found, so reopening a group brings back the same
        /// window.
        /// </summary>
        private readonly Dictionary<MetricAnalysisGroup, IUIView> m_ChildViews = new Dictionary<MetricAnalysisGroup, IUIView>();

        /// <summary>
        /// Assigned in the constructor before InitializeComponent; as a readonly field it can't be
        /// replaced for the life of the control.
        /// </summary>
        private readonly System.Drawing.Graphics m_Graphics; // an instance of this is used to measure strings
        
        private string m_Title = string.Empty;
        /// <summary>
        /// ActionFewerDecimals stops at zero and ActionMoreDecimals has no upper limit. Example:
        /// from the default of 4, five "fewer" commands give 3, 2, 1, 0, 0.
        /// </summary>
        private int m_DecimalPlaces = 4;
        
        /// <summary>
        /// Stays null until the first AddMetric dialog is confirmed. While it is null, AddMetric
        /// creates a new chart and ActionAddSeries does nothing; once it is set, AddMetric adds to
        /// it instead.
        /// </summary>
        private MetricAnalysisDefinition m_ChartDefinition = null;
        private Series   m_CurrentSeries = null;
        private MetricAnalysisGroup m_CurrentGroup = null;
        private SeriesPoint m_ToolTipSeriesPoint = null;

        private BarButtonItem m_OpenGroupCommand = null;
        private BarButtonItem m_SuppressGroupCommand = null;
        private BarButtonItem m_UnsuppressGroupCommand = null;
        private BarButtonItem m_SuppressDataCommand = null;
        private BarButtonItem m_UnsuppressDataCommand = null;
        private BarButtonItem m_RemoveMetricCommand = null;

        private int m_MaxAxisLabelLength = 0;           // max length of axis labels in units of maximum character length
        private bool m_CurrentGroupChanging = false;    // re-entrance tracking for handling current group change because of how we drag for height
        private int m_LastLabelLengthHint = 0;          // changes when series change, so we can avoid expensive measurements across calls that rebind
        private System.Reflection.FieldInfo m_ChartLastMappingBounds = null;    // used to check the last mapping bounds of the chart so we can spot changes in size

        private System.Drawing.Point m_LastMousePosition;
        private bool m_ContextMenuActive;
        private Series m_PopupMenuSeries;
        private SeriesPoint m_PopupMenuSeriesPoint;
        private MetricAnalysisGroup m_PopupGroup;

        #endregion

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblNoSeries;
        private UICommandManager mainCommandManager;
        private UIRebar BottomRebar1;
        private UICommand cmdMetricRemove;
        private UICommand cmdMetricEdit;
        private UICommand cmdViewPrintPreview;
        private UIRebar TopRebar1;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private System.Windows.Forms.ImageList imagesCommandManager;
        private UICommandBar metricCommandBar;
        private UICommand cmdViewFewerDecimals1;
        private UICommand cmdViewMoreDecimals1;
        private UICommand Separator1;
        private UICommand cmdMetricRemove1;
        private UICommand cmdMetricEdit1;
        private UICommand Separator2;
        private UICommand cmdViewPrintPreview1;
        private UICommand cmdViewFewerDecimals;
        private UICommand cmdViewMoreDecimals;
        private UICommand cmdMetricSortAscending1;
        private UICommand cmdMetricSortDescending1;
        private UICommand cmdMetricSortAscending;
        private UICommand cmdMetricSortDescending;
        private ChartControl metricChart;
        private ToolTipController chartToolTipGenerator;
        private UICommand cmdMetricAdd1;
        private UICommand cmdMetricAdd;
        private UIGridEX metricSeriesGrid;
        private UICommand cmdMetricShowPointLabels1;
        private UICommand cmdMetricShowPointLabels;
        private UICommand cmdViewShowDetails;
        private UIPanelManager mainPanelManager;
        private System.Windows.Forms.ImageList smallIconImages;
        private UIPanelGroup contentDetailPanel;
        private UIPanel detailPanel;
        private UIPanelInnerContainer detailPanelContainer;
        private UIPanel contentPanel;
        private UIPanelInnerContainer contentPanelContainer;
        private UIPanel dataPanel;
        private UIPanelInnerContainer dataPanelContainer;
        private Internal.Controls.UIMetricAnalysisGroup analysisGroupDetails;
        private UICommand cmdViewShowDetails1;
        private UICommand cmdViewSeparateAxis;
        private UICommand cmdViewSeparateAxis1;
        private UIPanel metricsPanel;
        private UIPanelInnerContainer metricsPanelContainer;
        private UIGridEX metricsGrid;
        private UICommand cmdMetricDetails;
        private UICommand cmdMetricDetails1;
        private UIPanel chartPanel;
        private UIPanelInnerContainer chartPanelContainer;
        private UIMetricAnalysisDefinition definitionEditor;
        private UICommand cmdGroupSuppress;
        private UIContextMenu graphContextMenu;
        private UICommand cmdMetricDetailsPopup;
        private UICommand Separator3;
        private UICommand cmdMetricEditPopup;
        private UICommand cmdMetricShowPointLabelsPopup;
        private UICommand cmdMetricRemovePopup;
        private UICommand Separator4;
        private UICommand cmdMetricAddPopup;
        private UICommand cmdGroupSuppressPopup;

        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public UIMetricsChartView()
        {
            // Created before the designer controls exist; the readonly field requires it to be
            // assigned here in the constructor.
            m_Graphics = this.CreateGraphics();
            
            // Everything after this line uses designer-created controls, so it must come after
            // InitializeComponent.
            InitializeComponent();
            // Command bar and context menu icons follow the system small-icon size rather than a
            // fixed size.
            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;
            graphContextMenu.SmallImageSize = SystemInformation.SmallIconSize;
            FormTools.ApplyOSFont(this);

            // make sure the graphs and descriptions properly overlap.
            metricChart.Dock = DockStyle.Fill;
            // Chart and label fill the same area. With the label visible and the chart hidden, the
            // user sees the label until a chart exists.
            metricChart.Visible = false;
            lblNoSeries.Dock = DockStyle.Fill;
            lblNoSeries.Visible = true;

            //capture initial button enable state:
            cmdViewPrintPreview.Enabled = InheritableBoolean.False;
            // Commands that need a chart start disabled.
            cmdMetricAdd.Enabled = InheritableBoolean.False;
            cmdMetricSortAscending.Enabled = InheritableBoolean.False;
            cmdMetricSortDescending.Enabled = InheritableBoolean.False;
            cmdMetricDetails.Enabled = InheritableBoolean.False;
            
            //set initial state of all controls:
            SetCurrentSeries(null, null);
            // Runs while m_ChartDefinition is still null, so these setters see the no-chart state.
            SetCurrentGroup(null);
            SetTitle();

            // Each function takes one numeric "Duration" argument and is computed by the named
            // callback. Series can then use the summary through the name in the matching constant.
            metricChart.RegisterSummaryFunction(SumTimeSpanSummaryName, "Add up all timespan", 1,
                                                new [] {new SummaryFunctionArgumentDescription("Duration", ScaleType.Numerical)},
                                                CalculateSumTimeSpan);
            // Registered the same way as the sum function, with CalculateAverageTimeSpan as the
            // callback.
            metricChart.RegisterSummaryFunction(AverageTimeSpanSummaryName, "Average up all timespan", 1,
                                                new [] {new SummaryFunctionArgumentDescription("Duration", ScaleType.Numerical)},
                                                CalculateAverageTimeSpan);
            
            // Printed output is stretched to the page rather than printed at screen size.
            metricChart.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;

            // Turn off some things we don't want:
            metricChart.RefreshDataOnRepaint = false;
            // With RefreshDataOnRepaint off, a repaint doesn't re-read the bound data, so data
            // changes have to reach the chart by rebinding rather than by a repaint.
            metricChart.CacheToMemory = false;

            // Crosshair off.
            metricChart.CrosshairEnabled = DefaultBoolean.False;

            // disable properties we don't care about on the grid
            metricsGrid.SetOption(UIGridEXCommand.Move, false);
            metricsGrid.SetOption(UIGridEXCommand.ShowPreview, false);
            metricsGrid.SetOption(UIGridEXCommand.AutoSizeColumns, false);

            metricsGrid.SetOption(UIGridEXCommand.Fonts, false);
            metricsGrid.SetOption(UIGridEXCommand.Delete, false);
            metricsGrid.SetOption(UIGridEXCommand.Cut, false);
            metricsGrid.SetOption(UIGridEXCommand.Undo, false);
            
            metricsGrid.Enabled = false;
            
            // disable properties we don't care about on the grid
            metricSeriesGrid.SetOption(UIGridEXCommand.Move, false);
            // The series grid gets the same treatment, and also has column insertion, best-fit and
            // copy turned off.
            metricSeriesGrid.SetOption(UIGridEXCommand.ShowPreview, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.AutoSizeColumns, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.InsertColumns, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.AddColumns, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.BestFitColumns, false);

            metricSeriesGrid.SetOption(UIGridEXCommand.Fonts, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.Delete, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.Cut, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.Copy, false);
            metricSeriesGrid.SetOption(UIGridEXCommand.Undo, false);

            metricSeriesGrid.Enabled = false;

            // Sets the default for the first chart: when ActionAddMetric creates a definition, it
            // copies SeparateAxis from cmdViewSeparateAxis.Checked.
            SetDisplayShowDetails(false);
            SetDisplaySeparateAxis(true);
            // Brings the detail panel to the front within its panel group.
            detailPanel.ParentGroup.SelectedPanel = detailPanel;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the title changes.
        /// </summary>
        public event EventHandler TitleChanged;

        #endregion

        #region Protected Members

        /// <summary>
        /// Called when the Title property changes.  Raises the TitleChanged event.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            // Copied to a local before the null check, so a handler removed on another thread
            // between the check and the call can't cause a null reference.
            EventHandler handler = TitleChanged;
            if(handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Add the provided set of metrics to the chart, accounting for their compatibility with the existing chart.
        /// </summary>
        /// <param name="newMetrics"></param>
        public void AddMetric(IList<EventMetric> newMetrics)
        {
			// A null or empty list is logged as a warning in ActionAddMetric and otherwise
			// ignored.
			ActionAddMetric(newMetrics);
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Access the BarManager associated with this control.
        /// </summary>
        [Description("The bar manager to use for context menus")]
        [Browsable(true), DefaultValue(null)]
        public DevExpress.XtraBars.BarManager BarManager
        {
            // The getter reads the value back from metricsGrid, while the setter passes it to both
            // grids, the definition editor and the group details control.
            get { return metricsGrid.BarManager; }
            set
            {
                metricsGrid.BarManager = value;
                metricSeriesGrid.BarManager = value;

                //Grid concerns:
                definitionEditor.BarManager = value;
                analysisGroupDetails.BarManager = value;
            }
        }

        /// <summary>
        /// The display title for this chart.
        /// </summary>
        [Description("The display title for this chart.")]
        [Category("Appearance")]
        [Browsable(true), DefaultValue("")]
        public string Title
        {
            get { return m_Title; }
            set
            {
                // OnTitleChanged, and so TitleChanged, runs only when Field<string>.SetValue
                // returns true.
                if (Field<string>.SetValue(ref m_Title, value, null))
                {
                    OnTitleChanged();
                }
            }
        }

        /// <summary>
        /// The baseline visual style for the control and all of its contained controls.
        /// </summary>
        /// <remarks>If set for an inheriting container, overrides that inheriting container setting.</remarks>
        [Description("The baseline visual style for the control and all of its contained controls.")]
        [Category("Appearance")]
        [Browsable(true), DefaultValue(global::Janus.Windows.GridEX.VisualStyle.Office2003)]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            // The getter reads the style from metricSeriesGrid. The setter gives the grid the
            // style and turns it into command and panel styles through VisualStyleConverter. The
            // same value is later passed to every dialog the Action methods open.
            get { return metricSeriesGrid.VisualStyle; }
            set
            {
                metricSeriesGrid.VisualStyle = value;

                mainCommandManager.VisualStyle = VisualStyleConverter.ToUI(value);
                mainPanelManager.VisualStyle = VisualStyleConverter.ToPanel(value);
                graphContextMenu.VisualStyle = VisualStyleConverter.ToUI(value);
            }
        }

        #endregion

        #region IUIContainer Members

        /// <summary>
        /// Only Form instances are accepted; any other IUIView throws ArgumentException before
        /// anything is activated.
        /// </summary>
        void IUIContainer.ActivateView(IUIView view)
        {
            //Eventually we may want this to be the defacto view container, for now we're going to be cautious here:
            Form viewForm = view as Form;
            if (viewForm == null)
            {
                throw new ArgumentException("Only forms are supported as views for the metrics chart control", "view");
            }

            viewForm.Activate();
        }

        /// <summary>
        /// The view is removed from m_OpenViews before it closes. Dispose runs only if Close did
        /// not already dispose the form, which a modeless form shown with Show normally does.
        /// m_ChildViews is not touched here.
        /// </summary>
        void IUIContainer.CloseView(IUIView view)
        {
            //Eventually we may want this to be the defacto view container, for now we're going to be cautious here:
            Form viewForm = view as Form;
            if (viewForm == null)
            {
                throw new ArgumentException("Only forms are supported as views for the metrics chart control", "view");
            }

            m_OpenViews.Remove(view);

            viewForm.Close();
            if (viewForm.IsDisposed == false)
            {
                viewForm.Dispose();
            }
        }

        /// <summary>
        /// A view already in m_OpenViews is only activated. This keeps the Closed handler from
        /// being attached twice and the form from being shown twice. A new view is recorded,
        /// subscribed and then shown modeless, with this control as its owner window.
        /// </summary>
        void IUIContainer.DisplayView(IUIView view)
        {
            //Eventually we may want this to be the defacto view container, for now we're going to be cautious here:
            Form viewForm = view as Form;
            if (viewForm == null)
            {
                throw new ArgumentException("Only forms are supported as views for the metrics chart control", "view");
            }

            if (m_OpenViews.Contains(view))
            {
                ((IUIContainer)this).ActivateView(view);
                return; // if it's a duplicate, we're monogamous.
            }

            m_OpenViews.Add(view);
            viewForm.Closed += viewForm_Closed;
            viewForm.Show(this);
        }

        /// <summary>
        /// Accepted and ignored: this container shows no status or progress.
        /// </summary>
        void IUIContainer.DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            //this doesn't do anything
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        void IUIContainer.QueueFinalization()
        {
        }

        /// <summary>
        /// Callers always get null from this container.
        /// </summary>
        object IUIContainer.UserPreferenceManager
        {
            get { return null; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Both paths run inside a wait cursor and a CommandMetric scope, and a return from inside
        /// them disposes both. With no chart yet, a dialog builds the definition from all the given
        /// metrics at once. With a chart, the metrics are handled one by one, so a metric already
        /// on the chart is skipped without affecting the others.
        /// </summary>
        private void ActionAddMetric(IList<global::Garvatec.Monitor.EventMetric> metrics)
        {
            if(metrics == null || metrics.Count == 0)
            {
                Log.Write(LogMessageSeverity.Warning, LogCategory,
                          "Asked to add no metrics to the chart", "The add metric action was invoked but no metrics were provided to add.  We will silently do nothing.");
                return;
            }

            using (WaitCursorManager waitCursor = new WaitCursorManager(this))
            {
                using (CommandMetric command = new CommandMetric("ActionAddMetric", "Adding metrics to chart", "Finished adding Metrics to chart."))
                {
                    if(m_ChartDefinition == null)
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory,
                                  "Adding metric to a new chart", "There are currently no metrics on the chart, so we'll prompt them to see if they really want to add it (and how to configure it).");

                        MetricAnalysisDefinition chartDefinition;
                        DialogResult result;

                        // Cancelling returns with m_ChartDefinition still null, so the next
                        // AddMetric prompts for a new chart again.
                        using (NewMetricChartDialog dialog = new NewMetricChartDialog(VisualStyle))
                        {
                            result = dialog.NewMetricChart(metrics, out chartDefinition);
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }
                        }

                        Log.Write(LogMessageSeverity.Verbose, LogCategory,
                                  "Creating new chart", "There are currently no metrics on the chart, creating new chart with {0} metric(s)",
                                  metrics.Count);

                        // SeparateAxis and the setup calls below run before the handlers are
                        // attached, so changes made during setup don't reach
                        // Definition_PropertyChanged, Groups_ListChanged or Series_ListChanged.
                        m_ChartDefinition = chartDefinition;
                        m_ChartDefinition.SeparateAxis = (cmdViewSeparateAxis.Checked == InheritableBoolean.True);

                        SeriesReset();
                        SetDisplayShowDetails(true);
                        SetTitle();
                        
                        //and set us as the container for the editor
                        definitionEditor.Definition = m_ChartDefinition;

                        //Now we need to wire up some events
                        m_ChartDefinition.PropertyChanged += Definition_PropertyChanged;

                        // From here on, changes to the analysis groups and to the series list go
                        // to their handlers.
                        m_ChartDefinition.Analysis.Groups.ListChanged += Groups_ListChanged;

                        m_ChartDefinition.Series.ListChanged += Series_ListChanged;

                        //and we track whether the metric was displayed
                        foreach (EventMetric metric in metrics)
                        {
                            // Only the new-chart path records usage; metrics added to an existing
                            // chart are not recorded.
                            UsageMetrics.RecordMetricDisplay("chart", metric);
                        }
                    }
                    else
                    {
                        //add to existing chart. Check each and prompt about any incompatibilities.
                        foreach (EventMetric metric in metrics)
                        {
                            //can only add compatible metrics.

                            if(m_ChartDefinition.Metrics.Contains(metric) == false)
                            {
                                Log.Write(LogMessageSeverity.Verbose, LogCategory,
                                          "Adding another metric to an existing chart", "There are currently {0} metrics on the chart, adding the metric {1}",
                                          m_ChartDefinition.Metrics.Count, metric.Name);

                                // IsCompatible fills badList with the series that conflict with
                                // this metric.
                                List<MetricAnalysisSeriesDefinition> badList;
                                if (m_ChartDefinition.IsCompatible(metric, out badList) == false)
                                {
                                    //create a message box with the information.
                                    StringBuilder message = new StringBuilder(GridMaxCharacters);
                                    // Wording follows the count. With one bad series the text
                                    // reads "compatible with an existing series" and "this series
                                    // will be dropped"; with two or more it reads "some" and
                                    // "these".
                                    message.AppendFormat("The metric {0} isn't compatible with {1} existing series on this chart:\r\n\r\n", metric.Caption, (badList.Count == 1)? "an":"some");

                                    foreach (MetricAnalysisSeriesDefinition series in badList)
                                    {
                                        message.AppendFormat("  * {0}\r\n", series.Caption);
                                    }

                                    message.AppendFormat("\r\nIf you add this metric, {0} series will be dropped from the chart.\r\n\r\n" +
                                                         "Click Cancel to keep the chart as it is.\r\n" +
                                                         "Click OK to add this metric and drop the incompatible series.", (badList.Count == 1) ? "this" : "these");

                                    // The default button is Cancel, so pressing Enter keeps the
                                    // chart unchanged. Cancel skips only this metric, and the loop
                                    // goes on to the next one.
                                    DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(message.ToString(), "Incompatible Series Detected",
                                                                                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                                                                                                     MessageBoxDefaultButton.Button2);

                                    if (result == DialogResult.OK)
                                    {
                                        //whack the ones that aren't compatible, and add this one.
                                        m_ChartDefinition.Metrics.Add(metric);
                                    }
                                }
                                else
                                {
                                    // A compatible metric is added without asking.
                                    m_ChartDefinition.Metrics.Add(metric);
                                }
                            }
                            else
                            {
                                //if it exists, we're gonna skip it (we don't have a mechanism to warn them about all the metrics that already exist)
                                Log.Write(LogMessageSeverity.Verbose, LogCategory,
                                          "Skipping adding existing metric to an existing chart", "There are currently {0} metrics on the chart, including the metric {1} so it won't be added again.",
                                          m_ChartDefinition.Metrics.Count, metric.Name);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without a chart. Otherwise it opens the new-series dialog for the current
        /// definition and returns if the user cancels.
        /// </summary>
        private void ActionAddSeries()
        {
            if (m_ChartDefinition == null)
            {
                return;
            }
            
            using (new CommandMetric("ActionAddSeries", "Adding New Series to {0} ", "Finished adding new series to {0}.", "chart"))
            {
                MetricAnalysisSeriesDefinition newSeries;

                using (NewMetricChartSeriesDialog dialog = new NewMetricChartSeriesDialog(VisualStyle))
                {
                    DialogResult result = dialog.NewMetricChartSeries(m_ChartDefinition, out newSeries);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only a series whose Tag is a MetricAnalysisSeriesDefinition is edited. The chart's first
        /// series opens the whole-chart dialog for m_ChartDefinition; any other series opens the
        /// single-series dialog for its own definition.
        /// </summary>
        private void ActionEditSeries(Series series)
        {
            MetricAnalysisSeriesDefinition seriesDefinition = series.Tag as MetricAnalysisSeriesDefinition;

            if (seriesDefinition != null)
            {
                using (new CommandMetric("ActionEditSeries","Editing Series {0}", "Finished editing series {0}", series.LegendText))
                {
                    DialogResult result;

                    if (ReferenceEquals(metricChart.Series[0], series))
                    {
                        using (NewMetricChartDialog dialog = new NewMetricChartDialog(VisualStyle))
                        {
                            result = dialog.EditMetricChart(m_ChartDefinition);
                        }
                    }
                    else
                    {
                        using (NewMetricChartSeriesDialog dialog = new NewMetricChartSeriesDialog(VisualStyle))
                        {
                            result = dialog.EditMetricChartSeries(seriesDefinition);
                        }
                    }

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
        }

        private void ActionPrintPreview()
        {
            // Nothing happens when the chart reports that printing is unavailable.
            if (metricChart.IsPrintingAvailable)
            {
                using (new CommandMetric("ActionPrintPreview","User Invoking Print Preview on {1} {0}", "Finished displaying print preview on {1} {0}.", Title,"chart"))
                {
                    PrintingSystem printSystem = new PrintingSystem();
                    PrintableComponentLink printComponent = new PrintableComponentLink(printSystem);
                    printComponent.Component = metricChart;
                    printComponent.Landscape = true;
                    // Margins are in hundredths of an inch, so 50 on each side gives half an inch.
                    // The page is landscape, and the preview uses the chart's look and feel.
                    printComponent.Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50);                    
                    printComponent.ShowPreview(metricChart.LookAndFeel);
                }
            }
        }

        /// <summary>
        /// Series without a MetricAnalysisSeriesDefinition tag are ignored. For the others, the
        /// definition is removed from m_ChartDefinition.Series, and that list's ListChanged event
        /// is handled by Series_ListChanged.
        /// </summary>
        private void ActionRemoveSeries(Series series)
        {
            if(series.Tag is MetricAnalysisSeriesDefinition)
            {
                using (new CommandMetric("ActionRemoveSeries","Removing Series {0}","Finished removing series {0}", series.LegendText))
                {
                    m_ChartDefinition.Series.Remove((MetricAnalysisSeriesDefinition) series.Tag);
                }
            }

            return;
        }

        private void ActionFewerDecimals()
        {
            using (new CommandMetric("ActionFewerDecimals","Decreasing decimal places from {0}", "Finished decreasing decimal places from {0}", m_DecimalPlaces))
            {
                // The guard stops the count going below zero; SetDecimalPlaces is still called at
                // zero.
                if (m_DecimalPlaces > 0)
                {
                    m_DecimalPlaces--;
                }
                SetDecimalPlaces();
            }
        }

        private void ActionMoreDecimals()
        {
            using (new CommandMetric("ActionMoreDecimals","Increasing decimal places from {0}", "Finished increasing decimal places from {0}", m_DecimalPlaces))
            {
                // No upper bound: each call adds one place and applies it.
                m_DecimalPlaces++;
                SetDecimalPlaces();
            }
        }

        /// <summary>
        /// Creates or reuses the group's view, then sets its DecimalPlaces in both cases, so a
        /// reopened window picks up the current setting.
        /// </summary>
        private void ActionOpenGroup(MetricAnalysisGroup analysisGroup)
        {
            using (new CommandMetric("ActionOpenGroup"))
            {
                //And show the view.
                IUIContainer container = (this as IUIContainer);
                IUIView view;
                if (m_ChildViews.TryGetValue(analysisGroup, out view))
                {
                    container.ActivateView(view);
                }
                else
                {
                    // The view is built before it is added to m_ChildViews and displayed, so
                    // DisplayView receives a populated view.
                    view = new UIMetricAnalysisGroupView(analysisGroup);    // Populates before adding
                    m_ChildViews.Add(analysisGroup, view);
                    container.DisplayView(view);
                }


                // Only UIMetricAnalysisGroupView instances receive the decimal-place setting;
                // other view types are left as they are.
                UIMetricAnalysisGroupView groupView = view as UIMetricAnalysisGroupView;
                if (groupView != null)
                {
                    //patch in the decimal places
                    groupView.DecimalPlaces = m_DecimalPlaces;
                }
            }
        }

        private void ActionSuppressGroup(MetricAnalysisGroup analysisGroup, bool suppress)
        {
            using (new CommandMetric("ActionSuppressGroup"))
            {
                // The same method handles both suppressing and unsuppressing, chosen by the flag.
                SetGroupSuppression(analysisGroup, suppress);
            }
        }

        private void ActionSortAscending()
        {
            using (new CommandMetric("ActionSortAscending", "Setting chart sort to ascending", "Finished setting chart sort to ascending"))
            {
                // Ascending and descending sorting both go through SetDisplaySortOrder and differ
                // only in the SortingMode passed.
                SetDisplaySortOrder(SortingMode.Ascending);
            }
        }

        private void ActionSortDescending()
        {
            using (new CommandMetric("ActionSortDescending", "Setting chart sort to descending", "Finished setting chart sort to descending"))
            {
                SetDisplaySortOrder(SortingMode.Descending);
            }
        }
        #endregion
    }
}
