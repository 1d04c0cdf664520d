using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using DevExpress.XtraPrinting;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// A user-control that displays the metric trends.
  /// </summary>
  public class UIMetricGraph : DevExpress.XtraEditors.XtraUserControl, ISyncView
  {
    /// <summary>
    /// The category string also keys saved user UI settings, so renaming it separates existing
    /// users from their stored settings.
    /// </summary>
    private const string LogCategory = "Garvatec.User Interface.Session Viewer.Metric Graph"; //this value is relied upon by user defined UI settings, do not change without good reason.

    #region Fields

    private readonly TrendAnalysis m_TrendAnalysis;
    private readonly TrendAnalysisGraph m_TrendGraphOverride = new TrendAnalysisGraph();
    private readonly Dictionary<string, PaneGroupBinding> m_PaneGroups = new Dictionary<string, PaneGroupBinding>();
    private readonly Dictionary<AxisXBase, AxisRangeManager> m_AxisXManagers = new Dictionary<AxisXBase, AxisRangeManager>();
    private VisualStyle m_VisualStyle;
    private SyncViewManager m_SyncViewManager;
    private bool m_ContextMenuInitialized;
    private bool m_UseExternalContextMenu;
    private bool m_AllowCustomization;
    private bool m_AnalysisEventsBound;
    private bool m_TrackTimeMarker;
    private ConstantLine m_SelectedTimeIndicator;
    private DateTime? m_SelectedTime;
    private ConstantLine m_MouseTrackTimeIndicator;
    private BarManager m_BarManager;
    private PopupMenu m_ContextMenu;
    private DateTime? m_MouseTrackArgumentValue;
    private IContainer components;
    private ChartControl metricGraph;

    /// <summary>
    /// A constant for the Customize menu item.
    /// </summary>
    protected const string MenuKeyCustomize = "ftnCustomizeGraph"; // customize graph setting

    /// <summary>
    /// A constant for the ResetAxis menu item.
    /// </summary>
    protected const string MenuKeyResetZoom = "ftnResetZoom"; // graph axis menu key

    /// <summary>
    /// A constant for the FullScreenView menu item
    /// </summary>
    protected const string MenuKeyFullScreenView = "ftnFullScreenView"; // graph options menu key

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public UIMetricGraph()
    {
      InitializeComponent();
      FormTools.ApplyOSFont(this);
      m_TrendAnalysis = new TrendAnalysis();

      // Init events are hooked for the whole life of the control. They unbind and rebind the
      // per-definition handlers around each reload.
      m_TrendAnalysis.InitBegin += AnalysisInitBegin;
      m_TrendAnalysis.InitEnd += AnalysisInitEnd;

      //also bind each sub-object and forward their property change events to us.
      BindToAnalysisEvents();
      Clear();
    }


    #region View Sync Support

    /// <summary>
    /// A reference to the shared sync view manager.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SyncViewManager SyncViewManager
    {
      get { return m_SyncViewManager; }
      set
      {
        // The manager can be set only once, and later assignments, including null, are ignored.
        // Dispose detaches from it.
        if (m_SyncViewManager == null && value != null)
        {
          m_SyncViewManager = value;
          m_SyncViewManager.AttachView(this);
        }
      }
    }

    /// <summary>
    /// Sync to support lockstep operations on all registered views - this function just receives notification
    /// from the sync view manager that some other view has selected a new time.
    /// </summary>
    public void TimeSelected(DateTimeOffset selectedTime)
    {
      if (m_TrackTimeMarker == false)
      {
        m_SelectedTime = selectedTime.DateTime;
      }
      else
      {
        DisplayTimeMarker(selectedTime.DateTime);
      }
    }

    /// <summary>
    /// Implementation of time range set with start and end time.
    /// </summary>
    /// <param name="selectedStartTime">The selected start time <see cref="DateTimeOffset"/></param>
    /// <param name="selectedEndTime">The seleceted end time <see cref="DateTimeOffset"/></param>
    public void TimeRangeSelected(DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime)
    {
      // A range is reduced to its start time, and the end is ignored.
      TimeSelected(selectedStartTime);
    }

    #endregion

    #region Events

    /// <summary>
    /// Event called prior to the first time the context menu is displayed to allow one time initialization. The client will need
    /// create the context menu if it has not already been created and ensure all standard items exist.
    /// </summary>
    /// <example>
    /// Here is an example where the form itself has the context menu (perhaps it's being displayed in a separate tabbed window).
    /// 
    /// <code>
    /// private void orphan_ContextMenuCreate(object sender, AnalysisViewContextMenuEventArgs analysisViewContextMenuEventArgs)
    /// {
    ///     // Get a reference to the orphan panel for easy access.
    ///     AnalyticsView orphan = (AnalyticsView)sender;
    /// 
    ///     // Ensure that the context menu exists. This method handles the case if it already exists and returns the same bar.
    ///     PopupMenu display = analysisViewContextMenuEventArgs.ContextMenu;
    /// 
    ///     // Add a command to reset the zoom on all the graph view. Note that the standard context
    ///     // menu already provides this command and this event is only used because the context menu
    ///     // choices specific to this analysis are being blocked by setting AllowStandardContextMenu false.
    ///     FormExtensions.AddCommand(display, "Reset Zoom", "ResetZoom").Item.ItemClick += orphanResetZoomClicked;
    ///     
    ///     // Note that there is NO reason to make this a local event delegate since we don't need any data from the 
    ///     // form itself - instead we want the graph to manage it's own zoom state.
    /// }
    /// </code>
    /// </example>
    [Description("Called prior to the first time the context menu is displayed to allow one time initialization.")]
    public event EventHandler<ContextMenuEventArgs> ContextMenuCreate;

    /// <summary>
    /// Event called prior to every time the context menu is displayed to the end user to allow customization. 
    /// Typically used to check/uncheck menu items based on current state.
    /// </summary>
    /// <example>
    /// Here is an example of a chart that adds a SHOW/HIDE GRAPH menu choice to display and hide the control.
    /// 
    /// <code>
    /// public void ContextMenuCreated(object sender, AnalysisViewContextMenuEventArgs analysisViewContextMenuEventArgs)
    /// { 
    ///     //The default standard menu may not exist if the event delegated from the graph itself,
    ///     //but since we have a standard menu, we can ensure it exists using this function.
    ///     PopupMenu menu = analysisViewContextMenuEventArgs.ContextMenu;
    ///     
    ///     // Add a toggle visiblity command. Note that while we assign the method to handle the click event,
    ///     // we aren't getting the checked state from the command since that won't work after we save and reload
    ///     AddCommand(menu,"Show/Hide Trend Graph", "ShowHideGridlines").Item.ItemClick += MenuToggleVisibilityItemClick;
    /// }
    /// 
    /// private void MenuToggleVisibilityItemClick(object item, ItemClickEventArgs itemClickEventArgs)
    /// {
    ///     //just change the visiblity to the opposite state - the context menu is being displayed so the graph must be visible whatever we are toggling it to.
    ///     Analysis.Definition.Graph.ShowAxis = !Analysis.Definition.Graph.ShowAxis;
    /// }
    /// </code>
    /// </example>
    [Description("Called prior to every time the context menu is displayed to the end user to allow customization.")]
    public event EventHandler<ContextMenuEventArgs> ContextMenuDisplay;

    /// <summary>
    /// Event called instead of displaying the standard context menu or calling the ContextMenuDisplay method if 
    /// the UseExternalContextMenu option is true to provide the parent object the needed data to display a custom 
    /// context menu. Great for cases where the data analysis view object is just a sub-object on a larger context menu.
    /// </summary>
    /// <remarks>
    /// The UIMetricGraph is all about customization.  While the context menu is typically done -at the control
    /// level this event driven callback allows customization specific to a particular data presentation form. The primary goal of
    /// these callbacks is to allow behaviors that are specific to SessionViewer to be really seamless and NOT have any 
    /// extraneous artifacts of being in SessionViewer (no unused menu choices) but also not to prevent such customization
    /// for other scenarios where we might want a "dashboard" form that could be used inside other tools that
    /// is nearly identical but again has minor differences that the host can customize accordingly.
    /// </remarks>
    /// <example>
    /// This example author has set a Log Message Analysis View to use external context menu display. This
    /// ensures the LogView can actually filter based on the severity of the messages in it's result set, which is something
    /// that control does not support unless you host the control. This event can then display whatever context menu
    /// you want. In this specific case the parent of the control must handle the right-click itself - it will also be
    /// forwarded notifications of any mouse events it needs to display the correct context menu:
    /// 
    /// <code>
    /// private LogMessageAnalysisView m_LogView;
    /// 
    /// private void LogViewMouseDown(object sender, MouseEventArgs e)
    /// {
    ///   //very little to do here - we just show our ordinary context menu which is going to be manandated by our
    ///   //parent in this scenario since this analysis view is being used as part of a larger context.
    ///   CommonContextMenuHost host = new CommonContextMenuHost(DataContext);  //CommonContextMenuHost supports the standard menu choices that would be in every UIMessageView in sessionviewer.
    ///   host.Display(popupMenuStandard, new Point(e.X, e.Y));
    /// }
    /// 
    /// private void LogViewDisplayContextMenu(object sender, MouseEventArgs e)
    /// {
    ///   //Display the message view.
    ///   popupMenuMessageView.ShowPopup(this.PointToScreen(new Point(e.X, e.Y)));
    ///   //the values chosen from popupMenuMessageView directly affect our control by setting m_LogView.Analysis.Definition.Query.SeverityFilter to one or more
    ///   //specific message levels. This causes the aggregate counters at the top of the view to always only
    ///   //display results matching the specified severity criteria. These are inseperable characteristics of the control from the host.
    /// }
    /// </code>
    /// </example>
    [Description("Called to signal that an external context menu should be displayed when UseExternalContextMenu is set.")]
    public event EventHandler<MouseEventArgs> ExternalContextMenuDisplay;

    #endregion

    #region Properties

    /// <summary>
    /// The data analysis for display of graphs as defined by TrendAnalysisDefinition
    /// </summary>
    internal TrendAnalysis Analysis
    {
      get { return m_TrendAnalysis; }
    }

    /// <inheritdoc />
    [Description("The baseline visual style for the control and all of its contained controls.")]
    [Category("Appearance")]
    [DefaultValue(VisualStyle.Office2003)]
    [Browsable(true)]
    public VisualStyle VisualStyle
    {
      get { return m_VisualStyle; }
      set { m_VisualStyle = value; }
    }

    /// <summary>
    /// Clears all display state from this view. This is a hard clear - that is the view will not be refreshed
    /// until a new definition is assigned via LoadArguments or AnalyticsViewDefinition
    /// </summary>
    public void Clear()
    {
      m_TrendAnalysis.Definition.Clear();
    }

    #region Graph Specific Properties

    ///<summary>
    ///Indicates whether the Y axis is visible or not. The end user can override this using chart customization.
    ///If the end user customized the analysis previously, this control value is overridden by that previously saved configuration.
    ///</summary>
    [Category("Appearance")]
    [Description("Indicates whether the Y axis is visible or not.")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowAxis
    {
      get { return m_TrendGraphOverride.ShowAxis; }
      set { m_TrendGraphOverride.ShowAxis = value; }
    }

    ///<summary>
    ///Indicates whether the Y axis title is visible or not. The end user can override this using graph customization.
    ///</summary>
    [Category("Appearance")]
    [Description("Indicates whether the Y axis title is visible or not.")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowAxisTitle
    {
      get { return m_TrendGraphOverride.ShowAxisTitle; }
      set { m_TrendGraphOverride.ShowAxisTitle = value; }
    }

    /// <summary>
    /// Indicates if the graph legend is visible or not. The end user can override this using graph customization.
    /// </summary>
    [Category("Appearance")]
    [Description("Indicates whether the legend is visible or not.")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowLegend
    {
      get { return m_TrendGraphOverride.ShowLegend; }
      set { m_TrendGraphOverride.ShowLegend = value; }
    }

    ///<summary>
    ///Indicates whether the crosshairs are visible or not. The end user can override this using graph customization.
    ///</summary>
    [Category("Crosshairs")]
    [Description("Indicates whether the crosshairs are visible or not.")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowCrosshairs
    {
      get { return m_TrendGraphOverride.ShowCrosshairs; }
      set { m_TrendGraphOverride.ShowCrosshairs = value; }
    }

    ///<summary>
    ///Indicates whether the graph title is visible or not. The end user can override this using graph customization.
    ///The title text is as defined by the Caption member of the definition - the control does not provide a seperate setting
    ///for the text of the graph title.
    ///</summary>
    [Category("Appearance")]
    [Description("Indicates whether the graph title is visible or not.")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowTitle
    {
      get { return m_TrendGraphOverride.ShowTitle; }
      set { m_TrendGraphOverride.ShowTitle = value; }
    }

    /// <summary>
    /// Whether to show all data in a single graph, multiple graphs in tiles or merge multiple data types for simple comparisons.
    /// </summary>
    [Category("Data")]
    [Description("The way multiple independent data types are graphed.")]
    [Browsable(true)]
    [DefaultValue(MultiGraphStyle.VerticalTiles)]
    public MultiGraphStyle MultiGraphStyle
    {
      get { return m_TrendGraphOverride.MultiGraphStyle; }
      set { m_TrendGraphOverride.MultiGraphStyle = value; }
    }

    /// <summary>
    /// Allow personalization of the graph - if false, the user customization of the graph is not supported in this window instance.
    /// </summary>
    [Category("General")]
    [Description("Indicates if the end user is allowed to manually customize the graph's appearance.")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool AllowCustomization
    {
      get { return m_AllowCustomization; }
      set { m_AllowCustomization = value; }
    }

    ///<summary>
    /// Whether or not to show horizontal grid lines controls simple appearance.
    /// The user can override this using chart customization.
    /// </summary>
    [Category("Appearance")]
    [Description("Indicates whether horizontal grid lines should be displayed")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowHorizontalGridLines
    {
      get { return m_TrendGraphOverride.ShowHorizontalGridLines; }
      set { m_TrendGraphOverride.ShowHorizontalGridLines = value; }
    }

    ///<summary>
    /// Whether or not to show vertical grid lines controls simple appearance.
    ///</summary>
    [Category("Appearance")]
    [Description("Indicates whether vertical grid lines should be displayed")]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowVerticalGridLines
    {
      get { return m_TrendGraphOverride.ShowVerticalGridLines; }
      set { m_TrendGraphOverride.ShowVerticalGridLines = value; }
    }

    ///<summary>
    ///The width of a trend line. The user can override this using chart customization.
    ///</summary>
    [Category("Appearance")]
    [Description("The width of a trend line")]
    [Browsable(true)]
    [DefaultValue(1)]
    public int DefaultTrendLineWidth
    {
      get { return m_TrendGraphOverride.DefaultTrendLineWidth; }
      set { m_TrendGraphOverride.DefaultTrendLineWidth = value; }
    }

    /// <summary>
    /// When set to true the graph allows the end user to select a time on the graph and displays the selected time marker.
    /// </summary>
    [Category("General")]
    [Description("Indicates whether the user should be able to select the current time")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool TrackTimeMarker
    {
      get { return m_TrackTimeMarker; }
      set { SetDisplayTrackTimeMarker(value); }
    }

    #endregion

    /// <summary>
    /// Reset the zoom on all tab types within.
    /// </summary>
    public void ResetZoom()
    {
      XYDiagram diagram = metricGraph.Diagram as XYDiagram;

      if (diagram == null)
        return;

      // Hidden axes are skipped, so their zoom state is left as it is.
      if (diagram.AxisX.Visible)
      {
        ResetAxisZoom(diagram.AxisX);
      }

      foreach (AxisXBase secondaryAxisX in diagram.SecondaryAxesX)
      {
        if (secondaryAxisX.Visible)
          ResetAxisZoom(secondaryAxisX);
      }
    }
    #region Context Menu Related Properties & Methods

    /// <summary>
    /// If set to true than the UIMetricGraph relies on it's parent to provide the right-click context menu - it forwards
    /// notifications of the right-click to the parent and expects that the parent will handle it.
    /// </summary>
    /// <remarks>
    /// The UIMetricGraph is all about customization.  While the context menu is typically done -at the control
    /// level this flag allows customization specific to a particular data presentation form. The primary goal of
    /// this flag is to allow behaviors that are specific to SessionViewer to be really seemless and NOT have any
    /// extraneous artifacts of being in SessionViewer but also not to prevent such customization for other scenarios where
    /// we might want a "dashboard" form that could be used inside other tools that is nearly identical
    /// but again has minor differences that the host can customize accordingly.
    /// </remarks>
    [DefaultValue(false)]
    [Browsable(true)]
    [Category("General")]
    [Description("Indicates whether to generate its own context menu or rely on its container to generate a context menu.")]
    public bool UseExternalContextMenu
    {
      get { return m_UseExternalContextMenu; }
      set { m_UseExternalContextMenu = value; }
    }

    #endregion

    #region Empty Graph Properties

    /// <summary>
    /// Text to show when there are no trends to display
    /// </summary>
    [Category("Appearance")]
    [Description("Text to show when there are no trends to display")]
    [DefaultValue("")]
    [Browsable(true)]
    public string EmptyGraphText
    {
      get { return metricGraph.EmptyChartText.Text; }
      set { metricGraph.EmptyChartText.Text = value; }
    }

    #endregion

    /// <summary>
    /// Gets or sets the <see cref="BarManager"/> defined for the current component.
    /// </summary>
    /// <remarks>
    /// This component uses the DevExpress <see cref="BarManager"/> objects to display. By default,
    /// the main form does not have a bar manager set, but one is required for context menu display since the bar items are owned by it.
    /// The format of the context menu is a standard <see cref="PopupMenu"/>.
    /// </remarks>
    [Category("General")]
    [Description("A bar manager component to use for the context menu")]
    [Browsable(true)]
    [DefaultValue(null)]
    public BarManager BarManager
    {
      get { return m_BarManager; }
      set { m_BarManager = value; }
    }

    #region Export Methods

    /// <summary>
    /// Prompts the user to save a PNG file containing the current graph.
    /// </summary>
    public void ExportPng()
    {
      ActionExportPng();
    }

    #endregion

    #region Print Methods

    /// <summary>
    /// Generates a printable image of the graph and then displays it in a print preview.
    /// </summary>
    public void PrintPreview()
    {
      ActionPrintPreview();
    }

    #endregion

    #endregion

    #region Simple Static Tools

    /// <summary>
    /// Simple helper routine to format bytes into an easier to read (and small) format
    /// </summary>
    /// <param name="rawBytes">Number of bytes</param>
    /// <param name="use1024Offsets">Should KB be 1,024 bytes or 1000 bytes? Controls whether MB or GB are multiples of 1000 or 1024.</param>
    /// <returns>A properly formatted byte string with units.</returns>
    private static string FormatDataVolume(long rawBytes, bool use1024Offsets)
    {
      long unitSize = use1024Offsets ? 1024 : 1000;

      long remaining = rawBytes;
      long remainder = remaining % unitSize;   //the part that's not going to come home and eat dinner.
      remaining /= unitSize;

      string unitCaption = "KB";

      // Moves up a unit only when the value is at least 10 of that unit, or at least 1 of it with
      // no remainder. So 5,000,000 bytes becomes "5 MB", while 2,500,000 stays as "2500 KB".
      if ((remaining >= (unitSize * 10)) || ((remaining >= unitSize) && (remainder == 0)))
      {
        //greater than 10kb or greater than 1kb and a perfect result, try MB
        remainder = remaining % unitSize;   //the part that's not going to come home and eat dinner.
        remaining /= unitSize;

        if ((remaining >= (unitSize * 10)) || ((remaining >= unitSize) && (remainder == 0)))
        {
          //greater than 10mb or greater than 1mb and a perfect result, do GB
          remainder = remaining % unitSize;   //the part that's not going to come home and eat dinner.
          remaining /= unitSize;

          unitCaption = "GB";
        }
        else
        {
          unitCaption = "MB";
        }
      }

      string result;
      if (remainder == 0)
      {
        result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", remaining, unitCaption);
      }
      else
      {
        string nonstandardPart = string.Empty;

        // Writes the remainder as decimal digits, one hundreds digit per pass. For example 536
        // gives 5, then 3, then 6 (5360 % 1000 = 360, then 600, then 0), producing ".536".
        // Trailing zeros stop the loop early, so 500 gives ".5".
        while (remainder > 0)
        {
          nonstandardPart = nonstandardPart + (remainder / 100);
          remainder = (remainder * 10) % 1000;
        }

        result = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1} {2}", remaining, nonstandardPart, unitCaption);
      }

      return result;
    }

    #endregion

    /// <summary>
    /// Handler for the event indicating the analysis definition will be initialized from some form of storage or otherwise replaced.
    /// Typically you use this to forcibly break event bindings to the analysis prior to replacing it with a new definition.
    /// </summary>
    private void AnalysisInitBegin(object sender, EventArgs e)
    {
      // Handlers are removed before the definition is replaced, so nothing reacts while the reload
      // is partly done.
      UnbindToAnalysisEvents();
    }

    /// <summary>
    /// Handler for the event indicating the analysis definition has been initialized from some form of storage or otherwise replaced and
    /// should be visually refreshed.
    /// </summary>
    private void AnalysisInitEnd(object sender, EventArgs e)
    {
      // Rebinding comes first, so the refresh and later changes are seen by the new sub-objects.
      BindToAnalysisEvents();
      DisplayMetricGraph();
    }

    /// <summary>
    /// Handles property changes on our analysis definition (as opposed to children of the definition).
    /// </summary>
    private void AnalysisDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only Caption is handled here. Other definition properties reach the graph through the list
      // and graph-option events.
      switch (e.PropertyName)
      {
        case ("Caption"):
          DisplayShowTitle();
          break;
      }
    }

    /// <summary>
    /// One of the display options has changed - refresh the visible state.
    /// </summary>
    private void GraphOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // Since it affects the axis configuration, we re-display the graph if there is a change.
        case "ShowAxis":
          DisplayMetricGraph();
          break;

        // Controls display of the crosshairs.
        case "ShowCrosshairs":
          DisplayShowCrosshairs();
          break;

        // Controls the display of the legend of trends / series.
        case "ShowLegend":
          DisplayShowLegend();
          break;

        // Controls display of the title of the entire graph.
        case "ShowTitle":
          DisplayShowTitle();
          break;

        // Controls display of the axis titles.
        case "ShowAxisTitle":
          DisplayShowAxisTitle();
          break;
      }
    }

    /// <summary>
    /// Handler for the event indicating that the groups within the analysis definition have changed and we need refreshed display.
    /// </summary>
    private void AnalysisDefinitionGroupsChanged(object sender, ListChangedEventArgs e)
    {
      // Only list changes that alter membership or content trigger a rebuild. An unknown change
      // type throws.
      switch (e.ListChangedType)
      {
        case ListChangedType.Reset:
        case ListChangedType.ItemAdded:
        case ListChangedType.ItemDeleted:
        case ListChangedType.ItemChanged:
          DisplayMetricGraph();
          break;
        case ListChangedType.ItemMoved:
        case ListChangedType.PropertyDescriptorAdded:
        case ListChangedType.PropertyDescriptorDeleted:
        case ListChangedType.PropertyDescriptorChanged:
          //this doesn't affect our display in any way since we capture group data off the trend itself
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Handler for the event indicating that the trends within the analysis definition have changed and we need refreshed display.
    /// </summary>
    private void AnalysisDefinitionTrendsChanged(object sender, ListChangedEventArgs e)
    {
      switch (e.ListChangedType)
      {
        case ListChangedType.Reset:
        case ListChangedType.ItemAdded:
        case ListChangedType.ItemDeleted:
        case ListChangedType.ItemChanged:
          DisplayMetricGraph();
          break;
        case ListChangedType.ItemMoved:
        case ListChangedType.PropertyDescriptorAdded:
        case ListChangedType.PropertyDescriptorDeleted:
        case ListChangedType.PropertyDescriptorChanged:
          //this doesn't affect our display in any way since we capture group data off the trend itself
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    #region Context Menu Related Stuff

    /// <summary>
    /// The context menu owned by this control, created on first use with the current bar manager.
    /// </summary>
    private PopupMenu InternalContextMenu
    {
      get
      {
        // The menu is created lazily with whichever BarManager is current at first use. Changing
        // BarManager later does not move an existing menu.
        if (m_BarManager == null && BarManager == null)
        {
          throw new InvalidOperationException("There is no bar manager defined for the current component");
        }

        if (m_ContextMenu == null)
        {
          m_ContextMenu = new PopupMenu(m_BarManager);
        }

        return m_ContextMenu;
      }
    }

    /// <summary>
    /// Called to create the standard context menu the first time it is needed. Fires the ContextMenuCreate event and then
    /// adds the standard items.
    /// </summary>
    /// <param name="contextMenu">The popup menu to add customizations to.</param>
    protected virtual void OnContextMenuCreate(PopupMenu contextMenu)
    {
      if (m_ContextMenuInitialized)
      {
        return;
      }

      Log.Write(LogMessageSeverity.Verbose, LogCategory, "Firing Context Menu Create Event...", null);

      if (ContextMenuCreate != null)
      {
        try
        {
          ContextMenuCreate(this, new ContextMenuEventArgs(contextMenu));
          m_ContextMenuInitialized = true;
        }
        catch (Exception ex)
        {
          Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to create context menu due to exception in client event handler", "{0} exception:\r\n{1}", ex.GetType(), ex.Message);
        }
      }
      else
      {
        m_ContextMenuInitialized = true;
      }

      // The standard items are added after the client handler runs, so they appear after any
      // client items.
      if (m_ContextMenuInitialized)
      {
        //first time through, add our standard items.
        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Performing first time initialization of context menu with standard items.", null);

        contextMenu.AddCommand("Reset Zoom", MenuKeyResetZoom, true, null).Item.ItemClick += uicResetZoom_Click;
        contextMenu.AddCommand("Show Full Screen View...", MenuKeyFullScreenView, false, null).Item.ItemClick += uicShowFullScreenView_Click;
        contextMenu.AddCommand("Customize...", MenuKeyCustomize, false, null).Item.ItemClick += uicCustomizeGraph_Click;
      }
    }

    /// <summary>
    /// Called to allow customization of the context menu prior to each display/usage. Required, since some aspects of the menu must be checked at this
    /// time (like the checkbox correlating to the param/no param options)
    /// </summary>
    protected virtual void OnContextMenuDisplay(PopupMenu contextMenu)
    {
      Log.Write(LogMessageSeverity.Verbose, LogCategory, "Firing Context Menu Display Event...", null);

      if (ContextMenuDisplay != null)
      {
        try
        {
          ContextMenuDisplay(this, new ContextMenuEventArgs(contextMenu));
        }
        catch (Exception ex)
        {
          Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to display context menu due to exception in client event handler", "{0} exception:\r\n{1}", ex.GetType(), ex.Message);
        }
      }
    }

    /// <summary>
    /// Triggers the ExtenalContextMenuDisplay event while UseExternalContextMenu is true.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnExternalContextMenuDisplay(MouseEventArgs e)
    {
      if (ExternalContextMenuDisplay != null)
      {
        try
        {
          ExternalContextMenuDisplay(this, e);
        }
        catch (Exception ex)
        {
          Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to external context menu due to exception in client event handler", "{0} exception:\r\n{1}", ex.GetType(), ex.Message);
        }
      }
    }

    /// <summary>
    /// Triggered when the control receives mouse down notifications.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Right-click opens the menu. Any other button passes a time through TimeSelected.
      if (e.Button == MouseButtons.Right)
      {
        ActionDisplayContextMenu(e);
        return;
      }

      double xAxisPos = 0;
      double yAxisPos = 0;
      GetGraphXYPos(e.Location, ref xAxisPos, ref yAxisPos);

      // xAxisPos stays 0 unless GetGraphXYPos sets it, and FromOADate(0) is 30 Dec 1899.
      TimeSelected(DateTime.FromOADate(xAxisPos));
    }

    #endregion

    #region Print Methods

    /// <summary>
    /// Generates a printable image of the graph and then displays it in a print preview.
    /// </summary>
    private void ActionPrintPreview()
    {
      bool restoreIndicator = false;
      try
      {
        if (metricGraph.IsPrintingAvailable)
        {
          // The selected-time marker is hidden for the printout. The finally block restores it
          // even when preview creation throws.
          if ((m_SelectedTimeIndicator != null) && m_SelectedTimeIndicator.Visible)
          {
            restoreIndicator = true;
            m_SelectedTimeIndicator.Visible = false;
          }

          // Zoom replaces the designer's Stretch size mode, so the printed graph keeps its aspect
          // ratio. The setting stays changed afterward.
          metricGraph.OptionsPrint.SizeMode = PrintSizeMode.Zoom;

          //Create a printable component link
          PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());
          link.Component = metricGraph;
          //Create a report
          link.CreateDocument();

          // Configure the settings
          link.PrintingSystem.ExportOptions.Image.Format = ImageFormat.Png;
          link.PrintingSystem.ExportOptions.Image.PageBorderWidth = 0;
          // The print page is set to landscape because trends run along a wide time axis.
          link.PrintingSystem.PageSettings.Landscape = true;

          //Invoke the Report Preview form
          link.ShowPreviewDialog();
        }
      }
      catch (Exception e)
      {
        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, LogCategory, "Failed to display the print preview", e.Message);
      }
      finally
      {
        if (restoreIndicator == true)
        {
          m_SelectedTimeIndicator.Visible = true;
        }
      }
    }

    #endregion

    #region Export Methods

    /// <summary>
    /// Exports the graph as a high-resolution PNG file.
    /// </summary>
    private void ActionExportPng()
    {
      bool restoreIndicator = false;
      try
      {
        if (metricGraph.IsPrintingAvailable)
        {
          using (SaveFileDialog exportChart = new SaveFileDialog())
          {
            exportChart.Filter = "Portable Network Graphics|*.png|All Files|*.*";
            exportChart.FilterIndex = 0;
            exportChart.Title = "Export Chart to Graphic";
            // The suggested file name comes from the definition name without any escaping.
            exportChart.FileName = string.Format("{0}.png", m_TrendAnalysis.Definition.Name);

            if (exportChart.ShowDialog() == DialogResult.OK)
            {
              string fileName = exportChart.FileName;

              // The marker is hidden only after the user confirms a file name, so cancelling the
              // dialog leaves the graph untouched.
              if ((m_SelectedTimeIndicator != null) && m_SelectedTimeIndicator.Visible)
              {
                restoreIndicator = true;
                m_SelectedTimeIndicator.Visible = false;
              }

              //Create a printable component link
              metricGraph.OptionsPrint.SizeMode = PrintSizeMode.Zoom;

              PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());
              link.Component = metricGraph;
              //Create a report
              link.CreateDocument();

              //Configure the settings
              const int bannerResolution = 300;

              link.PrintingSystem.ExportOptions.Image.Format = ImageFormat.Png;
              link.PrintingSystem.ExportOptions.Image.PageBorderWidth = 0;
              // Exports at 300 dpi, for a larger image than the on-screen chart.
              link.PrintingSystem.ExportOptions.Image.Resolution = bannerResolution;

              //Export the report to a specific format
              link.PrintingSystem.ExportToImage(fileName);
            }
          }
        }
      }
      catch (Exception e)
      {
        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e, LogCategory, "Failed to export the graph to PNG", e.Message);
      }
      finally
      {
        if (restoreIndicator)
        {
          m_SelectedTimeIndicator.Visible = true;
        }
      }
    }

    #endregion

    #region Track Time Methods

    /// <summary>
    /// Places a time indicator marker on the graph.
    /// </summary>
    /// <param name="location">The screen coordinates where the time marker should be dropped</param>
    private void ActionSetTimeMarker(Point location)
    {
      XYDiagram diagram = metricGraph.Diagram as XYDiagram;

      if (diagram != null)
      {
        //When mouseDown, use cursor coordinates as the position for marker.
        DiagramCoordinates dia = diagram.PointToDiagram(location);

        if (dia.IsEmpty == false)
        {
          DisplayTimeMarker(dia.DateTimeArgument);
        }
      }
    }

    #endregion

    #region Binding and Event Handlers

    private void BindToAnalysisEvents()
    {
      if (m_AnalysisEventsBound == false)
      {
        m_TrendAnalysis.Definition.PropertyChanged += AnalysisDefinitionPropertyChanged;
        m_TrendAnalysis.Definition.Graph.PropertyChanged += GraphOptionsPropertyChanged;
        m_TrendAnalysis.Definition.Groups.ListChanged += AnalysisDefinitionGroupsChanged;
        m_TrendAnalysis.Definition.Trends.ListChanged += AnalysisDefinitionTrendsChanged;
        m_AnalysisEventsBound = true;
      }
    }

    private void UnbindToAnalysisEvents()
    {
      if (m_AnalysisEventsBound)
      {
        m_TrendAnalysis.Definition.PropertyChanged -= AnalysisDefinitionPropertyChanged;
        m_TrendAnalysis.Definition.Graph.PropertyChanged -= GraphOptionsPropertyChanged;
        m_TrendAnalysis.Definition.Groups.ListChanged -= AnalysisDefinitionGroupsChanged;
        m_TrendAnalysis.Definition.Trends.ListChanged -= AnalysisDefinitionTrendsChanged;
        m_AnalysisEventsBound = false;
      }
    }

    #endregion

    private void ActionDisplayContextMenu(MouseEventArgs e)
    {
      Log.Write(LogMessageSeverity.Verbose, LogCategory, "Display Context Menu Starting", "Displaying in position (X,Y) ({0}, {1})", e.X, e.Y);

      // With an external menu, the parent receives the mouse event and no BarManager is needed.
      if (UseExternalContextMenu)
      {
        OnExternalContextMenuDisplay(e);
        return;
      }

      if (BarManager == null)
      {
        throw new InvalidOperationException("There is no bar manager defined for the current component");
      }

      OnContextMenuCreate(InternalContextMenu);
      OnContextMenuDisplay(InternalContextMenu);

      //turn on and off the allow customization/personalization settings based on the current settings override
      InternalContextMenu.FindCommandByName(MenuKeyCustomize).Visibility = AllowCustomization ? BarItemVisibility.Always : BarItemVisibility.Never;

      Log.Write(LogMessageSeverity.Verbose, LogCategory, "Display Metric Graph Context Menu", null);
      InternalContextMenu.ShowPopup(this.PointToScreen(e.Location));
      Log.Write(LogMessageSeverity.Verbose, LogCategory, "Hiding Metric Graph Context Menu", null);
    }

    /// <summary>
    /// Detaching the view is wrapped so that a sync manager failure cannot stop Dispose.
    /// </summary>
    private void ReleaseManagedResources()
    {
      //detach from the view manager
      try
      {
        if (m_SyncViewManager != null)
        {
          m_SyncViewManager.DetachView(this);
        }
      }
      catch (Exception ex)
      {
        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Error thrown while detaching from the sync view manager", "{0} Exception:\r\n{1}", ex.GetType(), ex.Message);
      }
    }

    /// <summary>
    /// Displays the mouse tracking marker on the graph. Mouse tracking is currently not displayed.
    /// </summary>
    /// <param name="location">The screen coordinates where the graph should be marked.</param>
    private void DisplayMouseTrackMarker(Point location)
    {
    }
 
    /// <summary>
    /// Displays the current selected time marker onto the graph.
    /// </summary>
    /// <param name="selectedTime">Time when the marker is to be placed</param>
    private void DisplayTimeMarker(DateTime selectedTime)
    {
      XYDiagram diagram = metricGraph.Diagram as XYDiagram;

      if (diagram == null)
        return;

      //Set selected time.
      m_SelectedTime = selectedTime;
      if (m_SelectedTimeIndicator == null)
      {
        // Create the time marker.
        m_SelectedTimeIndicator = new ConstantLine("Selected Time")
        {
          AxisValue = m_SelectedTime,
          Color = Color.DodgerBlue,
          ShowInLegend = false
        };
        m_SelectedTimeIndicator.Title.Visible = false;

        // The current time marker.
        m_SelectedTimeIndicator.LineStyle.Thickness = 2;
        diagram.AxisX.ConstantLines.Add(m_SelectedTimeIndicator);
      }
      else
      {
        // Updating the time marker.
        m_SelectedTimeIndicator.AxisValue = m_SelectedTime;
      }

      // Notify the sync view manager to inform the other view controls.
      if (m_SyncViewManager != null)
      {
        m_SyncViewManager.TimeSelected(this, selectedTime);
      }
    }

    /// <summary>
    /// Sets the displaying property of tracking time marker.
    /// </summary>
    /// <param name="value">A boolean value to determine if we want to display tracking time marker.</param>
    private void SetDisplayTrackTimeMarker(bool value)
    {
      // Reapplying the same value does nothing. Turning tracking off hides the marker but keeps
      // m_SelectedTime.
      if (m_TrackTimeMarker == value) return; //no change

      m_TrackTimeMarker = value;

      // With no marker yet, the flag only takes effect on the next click or rebuild.
      if (m_SelectedTimeIndicator != null)
      {
        m_SelectedTimeIndicator.Visible = m_TrackTimeMarker;
      }
    }

    /// <summary>
    /// Displays whether we wanted to show the axis title.
    /// </summary>
    private void DisplayShowAxisTitle()
    {
      // Each display flag is the AND of the saved definition and the control's override, so either
      // side can hide the element but neither can force it on over the other.
      bool show = m_TrendAnalysis.Definition.Graph.ShowAxisTitle && m_TrendGraphOverride.ShowAxisTitle;

      XYDiagram diagram = metricGraph.Diagram as XYDiagram;

      if (diagram != null && (diagram.AxisY != null))
      {
        if (diagram.AxisY.Visible)
          diagram.AxisY.Title.Visible = show;

        foreach (AxisYBase item in diagram.SecondaryAxesY)
        {
          if (item.Visible)
            item.Title.Visible = show;
        }
      }
    }

    /// <summary>
    /// Displays whether we wanted to show the legend in the graph
    /// </summary>
    private void DisplayShowLegend()
    {
      bool show = m_TrendAnalysis.Definition.Graph.ShowLegend && m_TrendGraphOverride.ShowLegend;
      metricGraph.Legend.Visible = show;
    }

    /// <summary>
    /// Displays whether we wanted to show the crosshair
    /// </summary>
    private void DisplayShowCrosshairs()
    {
      bool show = m_TrendAnalysis.Definition.Graph.ShowCrosshairs && m_TrendGraphOverride.ShowCrosshairs;
      metricGraph.CrosshairEnabled = show ? DefaultBoolean.True : DefaultBoolean.False;
    }

    /// <summary>
    /// Displays whether we wanted to show the title
    /// </summary>
    private void DisplayShowTitle()
    {
      bool show = m_TrendAnalysis.Definition.Graph.ShowTitle && m_TrendGraphOverride.ShowTitle;
      try
      {

      // The title is shown only when the flags allow it and there is a caption. An empty caption
      // removes the title.
      if (show && !string.IsNullOrEmpty(m_TrendAnalysis.Definition.Caption))
      {
        ChartTitle title;
          if (metricGraph.Titles.Count == 0)
          {
            title = new ChartTitle();
            metricGraph.Titles.Add(title);
          }
          else
          {
            title = metricGraph.Titles[0];
          }
        title.Text = m_TrendAnalysis.Definition.Caption;
      }
      else
      {
        if (metricGraph.Titles.Count > 0)
        {
          //if we are supposed to clear the titles do so.
          metricGraph.Titles.Clear();
        }
      }
      }
      catch (Exception ex)
      {
        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Failed to display chart title", ex.Message);
      }
    }

    /// <summary>
    /// Makes the actual call to the chart and displays the metric data on our UI.
    /// </summary>
    private void DisplayMetricGraph()
    {
      //For UI responsiveness, always display a WaitCursor while populating a graph.
      using (WaitCursorManager waitCursorMgr = new WaitCursorManager(this))
      {
        // The graph is rebuilt from scratch inside BeginInit/EndInit. The reset is closed off with
        // its own EndInit so that the new series and panes are added to an already cleared
        // diagram.
        metricGraph.BeginInit();

        //Signify rebuilding so it is like we are building a new graph.
        ResetGraph();

        metricGraph.EndInit();
        metricGraph.BeginInit();


        DisplayShowLegend();
        DisplayShowTitle();

        foreach (TrendAnalysisTrendDefinition trend in m_TrendAnalysis.Definition.Trends)
        {
          if (!trend.Visible)
          {
            continue;
          }

          try
          {
            Series series = null;

            //get a series of the proper type generally based on the group membership
            ViewType viewType = (trend.Group == null) ? ViewType.Line : trend.Group.ViewType;

            series = new Series(trend.Name, viewType) {Tag = trend};
            metricGraph.Series.Add(series);


            // First time adding the series, we need to init the graph again.
            if (metricGraph.Series.Count == 1)
            {
              metricGraph.EndInit();
              metricGraph.BeginInit();
            }

            EditSeries(series);
          }
          catch (Exception ex)
          {
            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to display analysis trend", "While attempting to display the trend {0} an exception was thrown:\r\n{1}", trend.Caption, ex.Message);
          }
        }

        //configure how the crosshairs are displayed
        DisplayShowCrosshairs();
        metricGraph.CrosshairOptions.ShowArgumentLine = true;
        metricGraph.CrosshairOptions.ShowValueLine = true;
        // Crosshair labels show only the nearest series, while the argument and value lines span
        // all panes.
        metricGraph.CrosshairOptions.CrosshairLabelMode = CrosshairLabelMode.ShowForNearestSeries;
        metricGraph.CrosshairOptions.ShowOnlyInFocusedPane = false;
        metricGraph.CrosshairOptions.HighlightPoints = false;

        //and whether or not tool tips are enabled.
        metricGraph.ToolTipEnabled = DefaultBoolean.False;

        metricGraph.EndInit();

        XYDiagram diagram = (XYDiagram)metricGraph.Diagram;
        //hide all the X labels on all the axis that aren't last
        if (m_TrendAnalysis.Definition.Graph.UseIndependentTimeframes == false && metricGraph.Series.Count > 1 && diagram.Panes.Count > 0)
        {
          diagram.AxisX.SetVisibilityInPane(false, diagram.DefaultPane);

          for (int x = 0; (x < diagram.Panes.Count - 1); x++)
          {
            XYDiagramPane pane = diagram.Panes[x];
            try
            {
              diagram.AxisX.SetVisibilityInPane(false, pane);
            }
            catch { }

            pane.ScrollBarOptions.XAxisScrollBarVisible = false;
          }

          XYDiagramPane lastPane = diagram.Panes[diagram.Panes.Count - 1];
          lastPane.Weight = 1.2;
        }

        if (diagram != null)
        {
          diagram.EnableAxisXScrolling = true;
          diagram.EnableAxisXZooming = true;

          // A time picked while tracking was off, or before this rebuild, is redrawn here.
          // ResetGraph dropped the previous marker.
          if ((m_SelectedTime.HasValue) && m_TrackTimeMarker)
          {
            DisplayTimeMarker(m_SelectedTime.Value);
          }

          DisplayMouseTrackMarker(Cursor.Position);
        }
      }
    }

    /// <summary>
    /// This method handles all the setup for the series' appearance
    /// </summary>
    /// <param name="series">The series to customize with standard properties</param>
    private void EditSeries(Series series)
    {
      TrendAnalysisTrendDefinition trend = (TrendAnalysisTrendDefinition)series.Tag;
      series.ArgumentScaleType = ScaleType.DateTime;
      series.ValueScaleType = ScaleType.Numerical;

      series.Name = trend.Name;
      series.LegendText = trend.Caption;

      series.LabelsVisibility = DefaultBoolean.False; //we don't show any labels.
      // The cast assumes that every group ViewType produces a view derived from LineSeriesView.
      // Any other view type throws, and the per-trend catch in DisplayMetricGraph logs it and
      // skips the trend.
      LineSeriesView view = (LineSeriesView)series.View;
      view.MarkerVisibility = DefaultBoolean.False;
      view.LineStyle.Thickness = trend.LineWidth;

      string groupName = trend.Group == null ? string.Empty : trend.Group.Name;

      var diagram = (XYDiagram)(metricGraph.Diagram);
      bool newAxis = false;
      PaneGroupBinding binding;
      // Panes are keyed by group name, and ungrouped trends share the empty-string key. The first
      // group uses the default pane and the primary axes. Each later group gets its own pane and Y
      // axis, and also its own X axis only when timeframes are independent.
      if (m_PaneGroups.TryGetValue(groupName, out binding) == false)
      {
        // newAxis tells ConfigureYAxis whether this series is the first one placed on this axis.
        newAxis = true; //first series we've put on this axis.

        if (m_PaneGroups.Count == 0)
        {
          binding = new PaneGroupBinding(diagram.DefaultPane, trend.Group, diagram.AxisX, diagram.AxisY);
        }
        else
        {
          //need to create panes and axis levels for all the y axis.
          XYDiagramPane pane = new XYDiagramPane(groupName);
          diagram.Panes.Add(pane);
          pane.SizeMode = PaneSizeMode.UseWeight;
          pane.Weight = 1.0;

          AxisXBase xAxis = null;
          if (m_TrendAnalysis.Definition.Graph.UseIndependentTimeframes)
          {
            xAxis = new SecondaryAxisX(groupName);
            diagram.SecondaryAxesX.Add((SecondaryAxisX)xAxis);
          }
          else
          {
            xAxis = diagram.AxisX;
          }

          AxisYBase yAxis = new SecondaryAxisY(groupName);
          diagram.SecondaryAxesY.Add((SecondaryAxisY)yAxis);

          binding = new PaneGroupBinding(pane, trend.Group, xAxis, yAxis);
        }

        m_PaneGroups.Add(groupName, binding);
      }

      view.Pane = binding.Pane;
      view.AxisX = binding.XAxis;
      view.AxisY = binding.YAxis;

      series.Visible = trend.Visible;
      series.DataSource = trend.Values;
      series.ArgumentDataMember = "LocalTimeStamp";

      NumericOptions tooltipLabelOptions = series.Label.PointOptions.ValueNumericOptions;
      if (trend.IsPercentage)
      {
        tooltipLabelOptions.Format = NumericFormat.Percent;
        tooltipLabelOptions.Precision = 0;
        series.CrosshairLabelPattern = trend.Caption + " at {A}: {V:P0}";
      }
      else
      {
        tooltipLabelOptions.Format = NumericFormat.Number;
        tooltipLabelOptions.Precision = 0;
        series.CrosshairLabelPattern = trend.Caption + " at {A}: {V:N0} " + trend.UnitCaption;
      }

      series.ValueDataMembers.AddRange(new[] {"Value"});

      // A trend with no values still appears as a series, but it does not set up its axes, because
      // AxisRangeManager reads the first value and the last value.
      if (trend.Values.Count > 0)
      {
        ConfigureYAxis(trend, view.AxisY, newAxis);
        ConfigureXAxis(trend, view.AxisX);
      }

      //we add constant lines to each series, but they really are rendered onto to the axis, so we pick it up there.
      foreach (ConstantLineDefinition definition in trend.ConstantLines)
      {
        AxisYBase axis = view.AxisY;
        ConstantLine line = new ConstantLine(definition.Caption, definition.EffectiveValue);
        axis.ConstantLines.Add(line);
      }
    }

    /// <summary>
    /// One AxisRangeManager is kept for each X axis, so every trend on that axis feeds the same
    /// manager. The manager's latest results overwrite the axis grid settings each time.
    /// </summary>
    private void ConfigureXAxis(TrendAnalysisTrendDefinition trend, AxisXBase xAxis)
    {
      xAxis.Label.Font = FormTools.MergeFont(xAxis.Label.Font);

      AxisRangeManager manager;
      if (m_AxisXManagers.TryGetValue(xAxis, out manager) == false)
      {
        manager = new AxisRangeManager(xAxis);
        m_AxisXManagers.Add(xAxis, manager);
      }

      manager.AddTrend(trend);

      xAxis.DateTimeMeasureUnit = manager.TimeMeasureUnit;
      xAxis.DateTimeGridAlignment = manager.TimeGridAlignment;
      xAxis.Alignment = AxisAlignment.Near; // Always set to near.
      xAxis.GridSpacingAuto = false;
      xAxis.GridSpacing = manager.GridSpacing;
      xAxis.MinorCount = manager.MinorCount;
      // Auto range and side margins are turned off so the axis ends at the data. ResetAxisZoom
      // depends on ScrollingRange for the full extent.
      xAxis.Range.Auto = false;
      xAxis.Range.SideMarginsEnabled = false;
      xAxis.Range.ScrollingRange.SideMarginsEnabled = false;

      //apply our custom options
      xAxis.GridLines.Visible = (trend.AnalysisDefinition.Graph.ShowVerticalGridLines && m_TrendGraphOverride.ShowVerticalGridLines);

      xAxis.Label.ResolveOverlappingOptions.AllowHide = true;
      xAxis.Label.ResolveOverlappingOptions.AllowRotate = false;
      xAxis.Visible = trend.AnalysisDefinition.Graph.ShowAxis && m_TrendGraphOverride.ShowAxis;
    }

    private void ConfigureYAxis(TrendAnalysisTrendDefinition trend, AxisYBase yAxis, bool firstSeriesOnPane)
    {
      yAxis.Label.Font = FormTools.MergeFont(yAxis.Label.Font);

      //for now we ALWAYS want to format Y axis - we currently don't let you specify an axis format in the grouping of a trend - after all, they are already grouped by format.
      bool percentageFormat = trend.IsPercentage;
      //full stacked views always display percentages.
      if ((trend.Group != null) && (trend.Group.ViewType == ViewType.FullStackedLine))
      {
        percentageFormat = true;
      }
      if (percentageFormat)
      {
        yAxis.NumericOptions.Format = NumericFormat.Percent;
        yAxis.NumericOptions.Precision = 0;
      }
      else
      {
        yAxis.NumericOptions.Format = NumericFormat.Number;
        yAxis.NumericOptions.Precision = 0;
      }

      //set the axis caption if it isn't already shown
      if ((yAxis.Title.Visible == false) && (string.IsNullOrEmpty(trend.UnitCaption) == false))
      {
        yAxis.Title.Text = trend.UnitCaption;
        yAxis.Title.Visible = trend.AnalysisDefinition.Graph.ShowAxisTitle && m_TrendGraphOverride.ShowAxisTitle;
      }

      //apply our custom options
      yAxis.Alignment = AxisAlignment.Near; // Always set to near.
      yAxis.GridLines.Visible = trend.AnalysisDefinition.Graph.ShowHorizontalGridLines && m_TrendGraphOverride.ShowHorizontalGridLines;
      yAxis.Visible = trend.AnalysisDefinition.Graph.ShowAxis && m_TrendGraphOverride.ShowAxis;
    }


    /// <summary>
    /// Destroys chart content and resets it back to its default state.
    /// </summary>
    private void ResetGraph()
    {
      m_PaneGroups.Clear();
      m_AxisXManagers.Clear();

      // Caching is enabled and repaint refresh is disabled for smooth panning. As a result, data
      // changes appear only through a rebuild.
      metricGraph.CacheToMemory = true; //Get faster graphing (locks in time).
      metricGraph.RefreshDataOnRepaint = false; //to get smooth panner and slider repainting
      metricGraph.RuntimeHitTesting = false;  //shouldn't be any need - we don't have selections in this control

      //Set Legend so that the items are listed in one row (if possible).
      metricGraph.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Right;
      metricGraph.Legend.AlignmentVertical = LegendAlignmentVertical.Top;
      metricGraph.Legend.Direction = LegendDirection.LeftToRight;

      // Cleanup Chart and ensure their is no other object.  
      metricGraph.ClearCache();
      metricGraph.ClearSelection(true);
      metricGraph.Series.Clear();

      XYDiagram diagram = metricGraph.Diagram as XYDiagram;
      if (diagram != null)
      {
        // The marker references are dropped because the constant lines that held them are cleared
        // just below. DisplayTimeMarker then creates a new marker.
        m_SelectedTimeIndicator = null;
        m_MouseTrackTimeIndicator = null;
        m_MouseTrackArgumentValue = null;

        diagram.AxisX.ConstantLines.Clear();
        diagram.AxisY.ConstantLines.Clear();
        diagram.Panes.Clear();
        diagram.SecondaryAxesX.Clear();
        diagram.SecondaryAxesY.Clear();
      }
    }

    /// <summary>
    /// Get the XY of that clicked point. Currently leaves the values unchanged.
    /// </summary>
    /// <param name="point">The point we had clicked on.</param>
    /// <param name="x">x in X axis.</param>
    /// <param name="y">y in Y axis.</param>
    private void GetGraphXYPos(Point point, ref double x, ref double y)
    {
    }

    /// <summary>
    /// Resets the zoom of the given axis back to its full scrolling range.
    /// </summary>
    /// <param name="axisX">The axis we want to zoom.</param>
    private void ResetAxisZoom(AxisXBase axisX)
    {
      AxisRange zoomX = axisX.Range;

      //reverts the scale with the orignal range.
      zoomX.SetMinMaxValues(zoomX.ScrollingRange.MinValue, zoomX.ScrollingRange.MaxValue);
    }

    #region ISyncView Members

    string ISyncView.Name
    {
      get { return this.Name; }
    }

    #endregion

    #region Events Handler

    private void metricGraph_MouseDown(object sender, MouseEventArgs e)
    {
      OnMouseDown(e);
    }

    /// <summary>
    /// Handles the Click event of the uicResetZoom control.
    /// </summary>
    /// <param name="itemClickEventArgs">Arguments for the <see cref="ItemClickEventArgs"/>.</param>
    private void uicResetZoom_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ResetZoom();
    }

    /// <summary>
    /// This event fires whenever the DevExpress graph is going to render an axis label message. We use this to correct some labels that don't
    /// come out the right way.
    /// </summary>
    private void metricGraph_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
    {
      SwiftPlotDiagramAxisX axisX = e.Item.Axis as SwiftPlotDiagramAxisX;
      AxisXBase axisNewX = e.Item.Axis as AxisXBase;
      AxisYBase axisY = e.Item.Axis as AxisYBase;

      // Only DateTime arguments are rewritten here. Other axis value types keep the label the
      // chart control produced.
      if ((axisNewX != null) || (axisX != null))
      {
        bool processedSpecially = false;
        if (e.Item.AxisValue is DateTime)
        {
          DateTime time = (DateTime)e.Item.AxisValue;

          // Midnight ticks show only the date. Ticks at 6, 12 and 18 show the time, which matches
          // the 6-hour grid above. Every other tick also shows the time.
          if (time.Hour == 0)
          {
            //start of day, we don't display a time, just a day.
            e.Item.Text = time.ToShortDateString();
            processedSpecially = true;
          }

          if ((time.Hour == 6) || (time.Hour == 12) || (time.Hour == 18))
          {
            //matches our "gridline every 6 hours" hours.
            e.Item.Text = time.ToShortTimeString();
            processedSpecially = true;
          }

          if (processedSpecially == false)
          {
            //we didn't match any of the above cases so display a label appropriate for the span.
            string newText = null;
            AxisRange axisRange = (axisNewX != null) ? axisNewX.Range : axisX.Range;
            TimeSpan spanSpanned = ((DateTime)axisRange.MaxValue - (DateTime)axisRange.MinValue);
            if (spanSpanned.TotalDays < 6)
            {
              newText = time.ToShortTimeString();
            }
            else
            {
              newText = time.ToShortTimeString();
            }

            e.Item.Text = newText;
          }
        }
      }

      // Percent axes are left alone. Other Y axes are reformatted only when their title, which is
      // the unit caption, names a byte-based unit.
      if ((axisY != null) && (axisY.NumericOptions.Format != NumericFormat.Percent))
      {
        //see if the unit is bytes, if so, format into KB/MB/GB
        AxisLabelItemBase text = e.Item;
        bool doNumericFormat = false;
        string unitCaption = axisY.Title.Text.ToLowerInvariant();

        if (unitCaption.Contains("byte"))
        {
          doNumericFormat = true;
        }
        else
        {
          switch (unitCaption.ToLowerInvariant())
          {
            case "gb/s":
            case "gb/sec":
            case "gbit":
            case "gb":
            case "gbps":
            case "mb/s":
            case "mb/sec":
            case "mbit":
            case "mb":
            case "mbps":
            case "kb/s":
            case "kb/sec":
            case "kbit":
            case "kb":
            case "kbps":
              doNumericFormat = true;
              break;
          }
        }

        if (doNumericFormat)
        {
          // Always uses a unit of 1000 here, so axis labels read in decimal KB/MB/GB.
          text.Text = FormatDataVolume(Convert.ToInt64(text.AxisValue), false);
        }
      }
    }

    /// <summary>
    /// Handles the Click event of the uicCustomizeGraph control.
    /// </summary>
    private void uicCustomizeGraph_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
    }

    /// <summary>
    /// Handles the Click event of the uicViewFullScreen control.
    /// </summary>
    /// <param name="itemClickEventArgs">Arguments for the <see cref="ItemClickEventArgs"/>.</param>
    private void uicShowFullScreenView_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ActionPrintPreview();
    }

    private void metricGraph_MouseClick(object sender, MouseEventArgs e)
    {
      // The chart raises its own click events. Right-click is handled here as well as in
      // OnMouseDown.
      if (e.Button == MouseButtons.Right)
      {
        ActionDisplayContextMenu(e);
        return;
      }

      if (e.Button == MouseButtons.Left && m_TrackTimeMarker)
      {
        ActionSetTimeMarker(e.Location);
      }
    }

    private void metricGraph_MouseMove(object sender, MouseEventArgs e)
    {
      DisplayMouseTrackMarker(new Point(e.X, e.Y));
    }

    #endregion
  
    #region Dispose Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        ReleaseManagedResources();
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the components container on first access.
    /// </summary>
    private IContainer InternalComponents
    {
      get
      {
        if (components == null)
        {
          components = new Container();
        }

        return components;
      }
    }

    #endregion

    #region Generated Code

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel5 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
      this.metricGraph = new DevExpress.XtraCharts.ChartControl();
      ((System.ComponentModel.ISupportInitialize)(this.metricGraph)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel5)).BeginInit();
      this.SuspendLayout();
      // 
      // metricGraph
      // 
      this.metricGraph.AppearanceNameSerializable = "Chameleon";
      this.metricGraph.BorderOptions.Visible = false;
      this.metricGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.metricGraph.Location = new System.Drawing.Point(0, 0);
      this.metricGraph.Name = "metricGraph";
      this.metricGraph.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;
      this.metricGraph.PaletteName = "Urban";
      this.metricGraph.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
      sideBySideBarSeriesLabel5.LineVisible = true;
      this.metricGraph.SeriesTemplate.Label = sideBySideBarSeriesLabel5;
      this.metricGraph.Size = new System.Drawing.Size(530, 432);
      this.metricGraph.TabIndex = 2;
      this.metricGraph.CustomDrawAxisLabel += new DevExpress.XtraCharts.CustomDrawAxisLabelEventHandler(this.metricGraph_CustomDrawAxisLabel);
      this.metricGraph.MouseClick += new System.Windows.Forms.MouseEventHandler(this.metricGraph_MouseClick);
      this.metricGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.metricGraph_MouseMove);
      // 
      // UIMetricGraph
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.metricGraph);
      this.Name = "UIMetricGraph";
      this.Size = new System.Drawing.Size(530, 432);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.metricGraph_MouseDown);
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.metricGraph)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    #endregion

    #region Pane Grouping Support

    /// <summary>
    /// A data class that holds the binding between a specific pane and the axis that pane is mapped to.
    /// </summary>
    /// <remarks>
    /// As we create new axis, we have to map the pane and axis settings together so we can
    /// retrieve them later in order to set the axis state of the series themselves.
    /// </remarks>
    private class PaneGroupBinding
    {
      private readonly XYDiagramPaneBase m_Pane;
      private readonly TrendGroupDefinition m_Group;
      private readonly AxisXBase m_XAxis;
      private readonly AxisYBase m_YAxis;

      /// <summary>
      /// Fixes the pane, group and axes for one group. The same binding is reused for every trend
      /// in that group during a rebuild.
      /// </summary>
      internal PaneGroupBinding(XYDiagramPaneBase pane, TrendGroupDefinition group, AxisXBase xAxis, AxisYBase yAxis)
      {
        m_Pane = pane;
        m_Group = group;
        m_XAxis = xAxis;
        m_YAxis = yAxis;
      }

      public AxisYBase YAxis
      {
        get { return m_YAxis; }
      }

      public AxisXBase XAxis
      {
        get { return m_XAxis; }
      }

      public TrendGroupDefinition Group
      {
        get { return m_Group; }
      }

      public XYDiagramPaneBase Pane
      {
        get { return m_Pane; }
      }
    }

    #endregion

    #region AxisRangeManager

    /// <summary>
    /// A class used to manage the autoranging, etc for an axisX.
    /// </summary>
    private class AxisRangeManager
    {
      /// <summary>
      /// Each manager is tied to a single X axis, and ResetGraph discards all managers.
      /// </summary>
      public AxisRangeManager(AxisXBase xAxis)
      {
        Axis = xAxis;
      }

      public AxisXBase Axis
      {
        get; private set;
      }

      public DateTime RangeStart
      {
        get; private set;
      }

      public DateTime RangeEnd
      {
        get; private set;
      }

      public DateTime MinimumValue
      {
        get; private set;
      }

      public DateTime MaxmumValue
      {
        get; private set;
      }

      public int MinorCount
      {
        get; private set;
      }

      public int GridSpacing
      {
        get; private set;
      }

      public DateTimeMeasurementUnit TimeGridAlignment
      {
        get; private set;
      }

      public DateTimeMeasurementUnit TimeMeasureUnit
      {
        get; private set;
      }

      /// <summary>
      /// The first trend value and the last trend value stand in for the start and end when the
      /// trend has no explicit timestamps. This needs at least one value, and the caller only calls
      /// it when Values.Count &gt; 0. Each call replaces the grid settings with those computed for
      /// this trend alone.
      /// </summary>
      public void AddTrend(TrendAnalysisTrendDefinition trend)
      {
        // StartTimestamp and EndTimestamp are DateTimeOffset values converted to DateTime, and the
        // offset is dropped.
        DateTime prospectiveRangeStart = trend.StartTimestamp.HasValue ? trend.StartTimestamp.Value.DateTime : trend.Values[0].Timestamp.DateTime;
        DateTime prospectiveRangeEnd = trend.EndTimestamp.HasValue ? trend.EndTimestamp.Value.DateTime : trend.Values[trend.Values.Count - 1].Timestamp.DateTime;

        //our axis range is always the union of all the trend ranges
        MinimumValue = (prospectiveRangeStart < MinimumValue) ? prospectiveRangeStart : MinimumValue;
        // The union of the ranges is kept across every trend added to this axis.
        MaxmumValue = (prospectiveRangeEnd > MaxmumValue) ? prospectiveRangeEnd : MaxmumValue;

        DateTime alignedRangeStart;
        DateTime alignedRangeEnd;
        DateTimeMeasurementUnit timeMeasurementUnit;
        DateTimeMeasurementUnit timeGridAlignment;
        int gridSpacing;
        int minorCount;

        CalculateAxisTimeMeasurement(prospectiveRangeStart, prospectiveRangeEnd, out alignedRangeStart, out alignedRangeEnd, out timeMeasurementUnit,
          out timeGridAlignment, out gridSpacing, out minorCount);

        RangeStart = alignedRangeStart;
        RangeEnd = alignedRangeEnd;
        TimeMeasureUnit = timeMeasurementUnit;
        TimeGridAlignment = timeGridAlignment;
        GridSpacing = gridSpacing;
        MinorCount = minorCount;
      }

      /// <summary>
      /// Picks the axis unit, grid spacing and minor tick count from the span of one trend, and
      /// widens the range outward to whole grid steps. Both ends move outward, so the aligned range
      /// always contains the input range.
      /// </summary>
      private static void CalculateAxisTimeMeasurement(DateTime rangeStart, DateTime rangeEnd, out DateTime alignedRangeStart, out DateTime alignedRangeEnd,
        out DateTimeMeasurementUnit timeMeasurementUnit, out DateTimeMeasurementUnit timeGridAlignment, out int gridSpacing, out int minorCount)
      {
        //set defaults     
        alignedRangeStart = rangeStart;
        alignedRangeEnd = rangeEnd;

        TimeSpan span = rangeEnd - rangeStart;
        // Under 10 minutes, seconds are trimmed from the start and the end is pushed to the next
        // whole minute, for example 10:03:27–10:07:45 becomes 10:03:00–10:08:00. An end already on
        // a whole minute still gains a full extra minute.
        if (span.TotalMinutes < 10)
        {
          // less than 10 minutes
          timeMeasurementUnit = DateTimeMeasurementUnit.Second;
          timeGridAlignment = DateTimeMeasurementUnit.Minute;
          gridSpacing = 1;
          minorCount = 3;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeEnd = rangeEnd.AddSeconds(60 - rangeEnd.Second);
        }
        else if (span.TotalMinutes < 60)
        {
          // greater than 10 minutes but less than 60.
          timeMeasurementUnit = DateTimeMeasurementUnit.Second;
          timeGridAlignment = DateTimeMeasurementUnit.Minute;
          gridSpacing = 15;
          minorCount = 14;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeEnd = rangeEnd.AddSeconds(60 - rangeEnd.Second);
        }
        else if (span.TotalHours < 6)
        {
          // 15 Minute alignment - greater than 60 minutes but less than 6 hours.
          timeMeasurementUnit = DateTimeMeasurementUnit.Second;
          timeGridAlignment = DateTimeMeasurementUnit.Minute;
          gridSpacing = 15;
          minorCount = 14;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeStart = alignedRangeStart.AddMinutes(-1 * (alignedRangeStart.Minute % 15));
          alignedRangeEnd = rangeEnd.AddSeconds(-1 * rangeEnd.Second);
          alignedRangeEnd = alignedRangeEnd.AddMinutes(15 - alignedRangeEnd.Minute % 15);
        }
        else if (span.TotalDays < 2)
        {
          // 1 Hour alignment - greater than 6 hours but less than 2 days.
          timeMeasurementUnit = DateTimeMeasurementUnit.Minute;
          timeGridAlignment = DateTimeMeasurementUnit.Hour;
          gridSpacing = 1;
          minorCount = 3;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeStart = alignedRangeStart.AddMinutes(-1 * alignedRangeStart.Minute);
          // This tests the unaligned rangeStart minute, not the already trimmed value, so the
          // check still sees the original minute.
          if (rangeStart.Minute > 30)
          {
            alignedRangeStart = alignedRangeStart.AddHours(-1);
          }
          alignedRangeEnd = rangeEnd.AddSeconds(-1 * rangeEnd.Second);
          alignedRangeEnd = alignedRangeEnd.AddMinutes(-1 * alignedRangeEnd.Minute);
          alignedRangeEnd = alignedRangeEnd.AddHours(1);
        }
        else if (span.TotalDays < 6)
        {
          // 6 Hour alignment - greater than 2 days but less than 6 days.
          timeMeasurementUnit = DateTimeMeasurementUnit.Minute;
          timeGridAlignment = DateTimeMeasurementUnit.Hour;
          gridSpacing = 6;
          minorCount = 5;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeStart = alignedRangeStart.AddMinutes(-1 * alignedRangeStart.Minute);
          alignedRangeStart = alignedRangeStart.AddHours(-1 * (alignedRangeStart.Hour % 6));
          alignedRangeEnd = rangeEnd.AddSeconds(-1 * rangeEnd.Second);
          alignedRangeEnd = alignedRangeEnd.AddMinutes(-1 * alignedRangeEnd.Minute);
          alignedRangeEnd = alignedRangeEnd.AddHours(6 - (alignedRangeEnd.Hour % 6));
        }
        else
        {
          // 1 day alignment - more than 6 days.
          timeMeasurementUnit = DateTimeMeasurementUnit.Minute;
          timeGridAlignment = DateTimeMeasurementUnit.Day;
          gridSpacing = 1;
          minorCount = 23;
          alignedRangeStart = rangeStart.AddSeconds(-1 * rangeStart.Second);
          alignedRangeStart = alignedRangeStart.AddMinutes(-1 * alignedRangeStart.Minute);
          alignedRangeStart = alignedRangeStart.AddHours(-1 * (alignedRangeStart.Hour % 6));
          alignedRangeEnd = rangeEnd.AddSeconds(-1 * rangeEnd.Second);
          alignedRangeEnd = alignedRangeEnd.AddMinutes(-1 * alignedRangeEnd.Minute);
          alignedRangeEnd = alignedRangeEnd.AddHours(6 - (alignedRangeEnd.Hour % 6));
        }
      }
    }

    #endregion
  }
}
