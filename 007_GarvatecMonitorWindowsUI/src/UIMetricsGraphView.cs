/*
 * A WinForms control that shows a metric graph above a tabbed detail area for editing a single
 * trend analysis definition: the Metrics grid lists its trends, the Groups grid its groups, and
 * the Presentation tab holds an editor for the definition. The constructor builds the designer
 * layout, binds both grids to the definition's Trends and Groups lists, and refreshes the Group
 * column dropdown whenever the group list changes. Metrics arrive through AddMetric or by dropping
 * a metric tree node on the graph, and both routes go through ActionAddMetric. Adding and removing
 * trends happen inside BeginInit/EndInit on the analysis, and each completed add recomputes the
 * title, which raises TitleChanged only when the text actually differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraCharts;

using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// A control that displays mutliple metrics with users able to select which ones are displayed.
  /// </summary>
  public class UIMetricsGraphView : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>
    /// Raised when the title of the control changes.
    /// </summary>
    public event EventHandler TitleChanged;

    /// <summary>
    /// Backing field for Title, so that the setter can compare new and old values and only raise
    /// TitleChanged when they differ.
    /// </summary>
    private string m_Title = string.Empty;

    /// <summary>
    /// Create a new instance
    /// </summary>
    public UIMetricsGraphView()
      : base()
    {
      // Must run first, because every field used below (metricGraph, the grids, the commands and
      // the help provider) is created here.
      InitializeComponent();

      //make sure the OS defined font is used everywhere
      FormTools.ApplyOSFont(this);
      FormTools.FixHelpProviderPath(garvatecHelpProvider);
      // Runs before any metric is added, so the title normally starts as "(No current metrics)";
      // no outside handler can be attached yet during construction.
      SetTitle();

      // The ViewType value list is filled before the groups grid is bound two lines later.
      InitializeChart();
      InitializeGroupGrid();
      InitializeTrendGrid();

      trendDefinitionGrid.SetDataBinding(metricGraph.Analysis.Definition.Trends,string.Empty);     
      trendGroupsGrid.SetDataBinding(metricGraph.Analysis.Definition.Groups, string.Empty);
      // After this subscription, every change to the Groups list rebuilds the Group column
      // dropdown in the trend grid.
      metricGraph.Analysis.Definition.Groups.ListChanged += Groups_ListChanged;

      // The editor receives the same definition object the grids are bound to, so edits in any tab
      // act on one shared definition.
      definitionEditor.Definition = metricGraph.Analysis.Definition;

      //hook up our restored defaults
      cmdViewTimeMarker.IsChecked = true;
    }

    /// <summary>
    /// Raise the TitleChanged event.
    /// </summary>
    protected virtual void OnTitleChanged()
    {
      // The delegate is copied to a local first, so a handler detaching between the null check and
      // the call cannot cause a null invocation.
      EventHandler handler = TitleChanged;
      if (handler != null)
        handler(this, new EventArgs());
    }

    /// <summary>
    /// Handles the display for a newly selected metric
    /// </summary>
    /// <param name="metric"></param>
    public void AddMetric(Metric metric)
    {
      // Public entry point; drag-drop uses the same ActionAddMetric path, so both routes behave
      // identically.
      ActionAddMetric(metric);
    }

    #region Public properties

    /// <summary>
    /// Gets or sets the collection of user interface elements associated with the graph.
    /// </summary>
    [Description("The bar manager to use for context menus")]
    [DefaultValue(null)]
    [Browsable(true)]
    public DevExpress.XtraBars.BarManager BarManager
    {
      // The getter reads only the trend grid. The setter pushes the value to all three consumers,
      // so they stay consistent only while assignment goes through this property.
      get { return trendDefinitionGrid.BarManager; }
      set
      {
        metricGraph.BarManager = value;
        trendDefinitionGrid.BarManager = value;
        trendGroupsGrid.BarManager = value;
      }
    }

    /// <summary>
    /// Provides the title for the control.
    /// </summary>
    [Category("Appearance")]
    [Description("The display title for this graph.")]
    [DefaultValue("")]
    [Browsable(true)]
    public string Title
    {
      get
      {
        return m_Title;
      }
      set
      {
        // SetTitle is called after every add, and this equality check keeps an unchanged title
        // from raising TitleChanged again.
        if (value != m_Title)
        {
          m_Title = value;
          OnTitleChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets synchronized view manager for the metric graph.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SyncViewManager SyncViewManager
    {
      get { return metricGraph.SyncViewManager; }
      set { metricGraph.SyncViewManager = value; }
    }

    /// <summary>
    /// Provides the visual style for the control.
    /// </summary>
    [Category("Appearance")]
    [Description("The baseline visual style for the control and all of its contained controls.")]
    [DefaultValue(VisualStyle.Office2003)]
    [Browsable(true)]
    public VisualStyle VisualStyle
    {
      // The getter comes from the graph alone. The setter converts the style for the command
      // manager, the panel manager and the context menu, which use their own style enums.
      get { return metricGraph.VisualStyle; }
      set
      {
        metricGraph.VisualStyle = value;
        definitionEditor.VisualStyle = value;
        mainCommandManager.VisualStyle = VisualStyleConverter.ToUI(value);
        mainPanelManager.VisualStyle = VisualStyleConverter.ToPanel(value);
        uiContextMenu1.VisualStyle = VisualStyleConverter.ToUI(value);
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Adds the commands of this control to the provided command manager - it is expected that the control or its
    /// parent control are contained in the provided control's control collection.
    /// </summary>
    /// <param name="viewManager"></param>
    /// <remarks>This method must never be called for the same view manager container control more than once.</remarks>
    public void MergeCommands(UICommandManager viewManager)
    {
      //Not currently supported because we don't support a command manager for this item so no interface to merge from
    }

    /// <summary>
    /// Removes this control's commands from the provided command manager.
    /// </summary>
    /// <param name="viewManager"></param>
    public void UnmergeCommands(UICommandManager viewManager)
    {
      // Delegates entirely to the given manager; nothing from this control is passed to it.
      viewManager.UnmergeCommandManager();
    }

    #endregion

    private void InitializeChart()
    {
      // Copies the graph's line width (2 in the designer) into the definition's graph settings, so
      // trends use the same width the graph was configured with.
      metricGraph.Analysis.Definition.Graph.DefaultTrendLineWidth = metricGraph.DefaultTrendLineWidth;
    }

    private void InitializeGroupGrid()
    {
      // The "ValueList" indexer key must match a column in the grid's resource-loaded design-time
      // layout. Each entry maps a ViewType value to its display text.
      GridEXValueListItemCollection viewTypeValues = trendGroupsGrid.RootTable.Columns["ViewType"].ValueList;
      viewTypeValues.Add(ViewType.Line, "Line");
      viewTypeValues.Add(ViewType.Area, "Area");
      viewTypeValues.Add(ViewType.StackedArea, "Stacked Area");
      viewTypeValues.Add(ViewType.FullStackedArea, "Full Stacked Area");
    }

    private void InitializeTrendGrid()
    {
    }

    private void ActionAddMetric(Metric metric)
    {
      // Wraps the whole add. Its format strings receive metric.Name and "graph" as {0} and {1},
      // and it is disposed when the using block ends, including on an early return.
      using (var command = new CommandMetric("ActionAddMetric", "Adding Metric {0} to {1}", "Finished adding Metric {0} to {1}.", metric.Name, "graph"))
      {
        // Event metrics do not get an automatic trend here; a dialog is shown against the shared
        // definition instead.
        if (metric is EventMetric)
        {
          //we only have one series defined for an event metric - but we just have to ask which metric they want.
          using (var pickMetricDialog = new NewMetricTrendDialog(VisualStyle))
          {
            // A true result is treated as a cancel, and the early return skips both SetTitle and
            // the usage recording.
            bool didCancel = pickMetricDialog.SelectMetrics(metricGraph.Analysis.Definition, metric);
            if (didCancel)
              return;
          }
        }
        else
        {
          try
          {
            // Brackets the batch of definition edits. The finally block guarantees EndInit even if
            // adding the metric, trend or group throws.
            metricGraph.Analysis.BeginInit();

            // Local alias for the definition that the grids and the editor are also bound to.
            var definition = metricGraph.Analysis.Definition;

            //Add our metric to the metrics part of the definition
            if (definition.Metrics.Contains(metric) == false)
              definition.Metrics.Add(metric);

            //Create our trend
            var trend = definition.Trends.Add(metric);

            //place the series into the user group
            string chartGroupName = (string.IsNullOrEmpty(trend.UnitCaption) == false ? trend.UnitCaption : trend.Metric.Name);

            // Example: a new trend with UnitCaption "ms" joins the group of the first other trend
            // whose UnitCaption is "ms". With an empty UnitCaption, the metric name is compared
            // against the other trends' UnitCaption values instead.
            bool foundGroup = false;
            foreach (TrendAnalysisTrendDefinition nextTrend in definition.Trends)
            {
              // The new trend is already in Trends, so without this skip it would match its own
              // caption and be assigned its own, still unset, group.
              if (ReferenceEquals(nextTrend, trend))
                continue; //skip the one we just created

              if (nextTrend.UnitCaption == chartGroupName)
              {
                foundGroup = true;

                //assign it to the same group as this series.
                trend.Group = nextTrend.Group;
                break; //exit the loop
              }
            }

            // When no other trend matches, a new group is created, named by chartGroupName and
            // captioned with the unit caption, and shown as an area chart.
            if (foundGroup == false)
            {
              var userGroup = definition.Groups.Add(chartGroupName, trend.UnitCaption);
              userGroup.ViewType = ViewType.Area;
              trend.Group = userGroup;
            }
          }
          finally
          {
            metricGraph.Analysis.EndInit();
          }
        }

        // Reached for both the event-metric path and the normal path, but not after a cancelled
        // dialog.
        SetTitle();

        UsageMetrics.RecordMetricDisplay("graph", metric);
      }
    }

    /// <summary>
    /// Example: a 50-character caption becomes its first 40 characters plus "...", which is 43
    /// characters in all; a caption of exactly 40 characters is kept whole.
    /// </summary>
    private void SetTitle()
    {
      //Title should be something like: "(No current metrics)" or "*metric.name*"
      if (metricGraph.Analysis == null || metricGraph.Analysis.Definition.Trends.Count == 0)
        Title = "(No current metrics)"; //Unable to calculate Title.
      else
      {
        string titleString = metricGraph.Analysis.Definition.Caption;

        //truncate long captions so the title stays readable
        int maxLen = 40;
        if (titleString.Length > maxLen)
          titleString = titleString.Substring(0, maxLen) + "...";

        Title = titleString;
      }
    }

    private void cmdMetricRemove_Click(object sender, CommandEventArgs e)
    {
      // With no selection the command does nothing.
      if (trendDefinitionGrid.SelectedItems.Count > 0)
      {
        // Selected trends are collected first and removed afterwards, so SelectedItems is not
        // changed by removals while it is being enumerated.
        var metricsList = new List<TrendAnalysisTrendDefinition>();

        //Note that broken metrics will still show up the the list although this will never successfully remove them.
        foreach (GridEXSelectedItem nextItem in trendDefinitionGrid.SelectedItems)
        {
          // Skips group headers and other non-data rows that can also appear in SelectedItems.
          if (nextItem.RowType != RowType.Record)
            continue; //skip this selection - not a metric
          TrendAnalysisTrendDefinition nextTrend = trendDefinitionGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(nextItem.GetRow());
          metricsList.Add(nextTrend);
        }

        try
        {
          // Removes all collected trends in one batch, with EndInit guaranteed by the finally
          // block.
          metricGraph.Analysis.BeginInit();

          foreach (TrendAnalysisTrendDefinition nextTrend in metricsList)
          {
            metricGraph.Analysis.Definition.Trends.Remove(nextTrend);
          }
        }
        finally
        {
          metricGraph.Analysis.EndInit();
        }
      }
    }

    private void cmdViewTimeMarker_Click(object sender, CommandEventArgs e)
    {
      // This is a toggle command, so IsChecked already holds the new state when Click fires. The
      // designer sets TrackTimeMarker to true, matching the checked default set in the
      // constructor.
      bool isEnabled = e.Command.IsChecked;
      metricGraph.TrackTimeMarker = isEnabled;
    }

    // ReSharper disable InconsistentNaming
    private void cmdChartExportImage_Click(object sender, CommandEventArgs e)
    // ReSharper restore InconsistentNaming
    {
      // Export and print preview are handled entirely by the graph.
      metricGraph.ExportPng();
    }

    // ReSharper disable InconsistentNaming
    private void cmdViewPrintPreview_Click(object sender, CommandEventArgs e)
    // ReSharper restore InconsistentNaming
    {
      metricGraph.PrintPreview();
    }

    private void Groups_ListChanged(object sender, ListChangedEventArgs e)
    {
      try
      {
        // Rebuilds the Group column dropdown from the current Groups list, using Caption as the
        // display text. Any exception is swallowed, which leaves the previous dropdown in place
        // instead of disturbing the list change.
        GridEXValueListItemCollection groupValueList = trendDefinitionGrid.RootTable.Columns["Group"].ValueList;
        groupValueList.PopulateValueList(metricGraph.Analysis.Definition.Groups, "Caption");
      }
      catch (Exception)
      {
      }
    }

    private void metricGraph_DragDrop(object sender, DragEventArgs e)
    {
      using (var command = new CommandMetric("ActionAddMetricDragDrop", "Adding New Metric to Graph from drag & drop"))
      {
        // Accepts only a metric tree node, the same type that DragEnter allows. Any other payload
        // falls through to the warning log, which includes the sender's type.
        if (e.Data.GetDataPresent(typeof(Windows.UI.TreeNodes.UIMetricTreeNode)))
        {
          var metricNode = (Windows.UI.TreeNodes.UIMetricTreeNode)e.Data.GetData(typeof(Windows.UI.TreeNodes.UIMetricTreeNode));
          Metric metric = metricNode.Metric;
          ActionAddMetric(metric);
          return;
        }

        Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Session Viewer", "Unexpected invalid drag drop operation received.", "Sender object is of type {0}", sender.GetType());
      }
    }

    private void metricGraph_DragEnter(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(Windows.UI.TreeNodes.UIMetricTreeNode)))
      {
        // Copy tells the drag source that the node stays where it is; any other data shows the
        // no-drop effect.
        e.Effect = DragDropEffects.Copy;
        return;
      }

      e.Effect = DragDropEffects.None;
    }

    private void trendDefinitionGrid_SelectionChanged(object sender, EventArgs e)
    {
      // Enabled for any selection, including non-record rows, which the remove handler then skips.
      cmdMetricRemove.Enabled = (trendDefinitionGrid.SelectedItems.Count > 0) ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
    }

    private void trendDefinitionGrid_RowDoubleClick(object sender, RowActionEventArgs e)
    {
      // Non-record rows return here, and record rows fall through to no action, so a double-click
      // never changes anything.
      if (e.Row.RowType != RowType.Record)
        return; //must be a data row

      //Ignoring the double-click is safer as there's no risk of modifying something they don't expect.
    }

    private void trendDefinitionGrid_ColumnButtonClick(object sender, ColumnActionEventArgs e)
    {
      // The trend comes from the grid's current row, which is the row that owns the clicked
      // button.
      var trend = trendDefinitionGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(trendDefinitionGrid.CurrentRow);

      //Check the column...
      if (e.Column.Key == "Interval") //Aggregation button clicked
      {
        // Copies are passed by ref into the dialog and written back only on OK, so a cancel leaves
        // the trend untouched.
        MetricSampleInterval interval = trend.Interval;
        int intervals = trend.Intervals;

        DialogResult result;
        using (var dialog = new UIMetricSampleIntervalDialog())
        {
          dialog.VisualStyle = VisualStyle;
          result = dialog.EditInterval(ref interval, ref intervals);
        }

        if (result == DialogResult.OK)
        {
          trend.Intervals = intervals;
          trend.Interval = interval;

          // The trend was changed outside a grid edit, so the cell text is set from
          // IntervalCaption to keep the display current.
          trendDefinitionGrid.CurrentRow.Cells[e.Column].Text = trend.IntervalCaption;
        }
      }
      else if (e.Column.Key == "Edit") //Details button clicked
      {
        //Ignore Details - this control has no place to go with the information
      }
    }

    /// <summary>
    /// Occurs when the user is adding a new group row.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void trendGroupsGrid_GetNewRow(object sender, GetNewRowEventArgs e)
    {
      // A new group row is created against the current definition, so any group the user adds
      // belongs to this analysis.
      e.NewRow = new TrendGroupDefinition(metricGraph.Analysis.Definition);
    }

    private void trendDefinitionGrid_CellValueChanged(object sender, ColumnActionEventArgs e)
    {
      // Combo edits are committed as soon as the value changes, so the chosen value reaches the
      // bound trend right away.
      if (e.Column.EditType == EditType.Combo)
      {
        //We must commit our changes for the users or we end up with combo edit controls sticking around too long.
        trendDefinitionGrid.UpdateData();
      }
    }

    #region UI Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components owns the command manager, panel manager and image lists created with it in
      // InitializeComponent.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// InitializeComponent Method
    /// </summary>
    /// <remarks></remarks>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Janus.Windows.UI.CommandBars.UICommandCategory UiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
      Janus.Windows.UI.CommandBars.UICommandCategory UiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
      Janus.Windows.GridEX.GridEXLayout trendDefinitionGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsGraphView));
      Janus.Windows.GridEX.GridEXLayout trendGroupsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
      this.metricGraph = new Garvatec.Monitor.Windows.UI.UIMetricGraph();
      this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
      this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
      this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
      this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.cmdMetricRemove1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
      this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.cmdViewTimeMarker1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewTimeMarker");
      this.Separator5 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.cmdViewPrintPreview1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewPrintPreview");
      this.cmdViewExportPNG1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExportPNG");
      this.cmdMetricRemove = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
      this.cmdViewPrintPreview = new Janus.Windows.UI.CommandBars.UICommand("cmdViewPrintPreview");
      this.cmdViewExportPNG = new Janus.Windows.UI.CommandBars.UICommand("cmdViewExportPNG");
      this.cmdViewTimeMarker = new Janus.Windows.UI.CommandBars.UICommand("cmdViewTimeMarker");
      this.uiContextMenu1 = new Janus.Windows.UI.CommandBars.UIContextMenu();
      this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.cmdMetricRemove2 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
      this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
      this.imagesCommandManager = new System.Windows.Forms.ImageList(this.components);
      this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
      this.mainPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
      this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
      this.contentDetailPanel = new Janus.Windows.UI.Dock.UIPanelGroup();
      this.metricsPanel = new Janus.Windows.UI.Dock.UIPanel();
      this.metricsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
      this.trendDefinitionGrid = new Garvatec.Windows.UI.UIGridEX();
      this.groupsPanel = new Janus.Windows.UI.Dock.UIPanel();
      this.groupsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
      this.trendGroupsGrid = new Garvatec.Windows.UI.UIGridEX();
      this.chartPanel = new Janus.Windows.UI.Dock.UIPanel();
      this.chartPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
      this.definitionEditor = new Garvatec.Monitor.Windows.UI.Internal.UITrendAnalysisDefinition();
      this.contentPanel = new Janus.Windows.UI.Dock.UIPanel();
      this.contentPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
      ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
      this.TopRebar1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanel)).BeginInit();
      this.contentDetailPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.metricsPanel)).BeginInit();
      this.metricsPanel.SuspendLayout();
      this.metricsPanelContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trendDefinitionGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupsPanel)).BeginInit();
      this.groupsPanel.SuspendLayout();
      this.groupsPanelContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trendGroupsGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chartPanel)).BeginInit();
      this.chartPanel.SuspendLayout();
      this.chartPanelContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
      this.contentPanel.SuspendLayout();
      this.contentPanelContainer.SuspendLayout();
      this.SuspendLayout();
      //
      //metricGraph
      //
      this.metricGraph.AllowDrop = true;
      this.metricGraph.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25f);
      this.metricGraph.Appearance.Options.UseFont = true;
      this.metricGraph.DefaultTrendLineWidth = 2;
      this.metricGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.metricGraph.EmptyGraphText = "Drag & Drop a metric here to show a metric graph";
      this.metricGraph.Location = new System.Drawing.Point(0, 0);
      this.metricGraph.Name = "metricGraph";
      this.metricGraph.Size = new System.Drawing.Size(739, 295);
      this.metricGraph.TabIndex = 0;
      this.metricGraph.TrackTimeMarker = true;
      this.metricGraph.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
      this.metricGraph.DragDrop += this.metricGraph_DragDrop;
      this.metricGraph.DragEnter += this.metricGraph_DragEnter;
      //
      //garvatecHelpProvider
      //
      this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
      //
      //mainCommandManager
      //
      this.mainCommandManager.BottomRebar = this.BottomRebar1;
      UiCommandCategory1.CategoryName = "View";
      UiCommandCategory2.CategoryName = "Metric";
      this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
        UiCommandCategory1,
        UiCommandCategory2
      });
      this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] { this.uiCommandBar1 });
      this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
        this.cmdMetricRemove,
        this.cmdViewPrintPreview,
        this.cmdViewExportPNG,
        this.cmdViewTimeMarker
      });
      this.mainCommandManager.ContainerControl = this;
      this.mainCommandManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] { this.uiContextMenu1 });
      this.mainCommandManager.Id = new System.Guid("370c9ab9-3003-453a-a6be-c886c11dc15d");
      this.mainCommandManager.ImageList = this.imagesCommandManager;
      this.mainCommandManager.LeftRebar = this.LeftRebar1;
      this.mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
      this.mainCommandManager.RightRebar = this.RightRebar1;
      this.mainCommandManager.TopRebar = this.TopRebar1;
      this.mainCommandManager.VisualStyle = Janus.Windows.UI.VisualStyle.OfficeXP;
      //
      //BottomRebar1
      //
      this.BottomRebar1.CommandManager = this.mainCommandManager;
      this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
      this.BottomRebar1.Name = "BottomRebar1";
      this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
      //
      //uiCommandBar1
      //
      this.uiCommandBar1.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
      this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
      this.uiCommandBar1.CommandManager = this.mainCommandManager;
      this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
        this.Separator1,
        this.cmdMetricRemove1,
        this.Separator2,
        this.cmdViewTimeMarker1,
        this.Separator5,
        this.cmdViewPrintPreview1,
        this.cmdViewExportPNG1
      });
      this.uiCommandBar1.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextOnly;
      this.uiCommandBar1.FullRow = true;
      this.uiCommandBar1.Key = "metricCommandBar";
      this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
      this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
      this.uiCommandBar1.Name = "uiCommandBar1";
      this.uiCommandBar1.RowIndex = 0;
      this.uiCommandBar1.Size = new System.Drawing.Size(741, 28);
      this.uiCommandBar1.Text = "metricCommandBar";
      //
      //Separator1
      //
      this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator1.Key = "Separator";
      this.Separator1.Name = "Separator1";
      //
      //cmdMetricRemove1
      //
      this.cmdMetricRemove1.Key = "cmdMetricRemove";
      this.cmdMetricRemove1.Name = "cmdMetricRemove1";
      //
      //Separator2
      //
      this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator2.Key = "Separator";
      this.Separator2.Name = "Separator2";
      //
      //cmdViewTimeMarker1
      //
      this.cmdViewTimeMarker1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.ImageOnly;
      this.cmdViewTimeMarker1.Key = "cmdViewTimeMarker";
      this.cmdViewTimeMarker1.Name = "cmdViewTimeMarker1";
      //
      //Separator5
      //
      this.Separator5.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator5.Key = "Separator";
      this.Separator5.Name = "Separator5";
      //
      //cmdViewPrintPreview1
      //
      this.cmdViewPrintPreview1.Key = "cmdViewPrintPreview";
      this.cmdViewPrintPreview1.Name = "cmdViewPrintPreview1";
      //
      //cmdViewExportPNG1
      //
      this.cmdViewExportPNG1.Key = "cmdViewExportPNG";
      this.cmdViewExportPNG1.Name = "cmdViewExportPNG1";
      //
      //cmdMetricRemove
      //
      this.cmdMetricRemove.CategoryName = "Metric";
      this.cmdMetricRemove.ImageKey = "removeseries";
      this.cmdMetricRemove.Key = "cmdMetricRemove";
      this.cmdMetricRemove.Name = "cmdMetricRemove";
      this.cmdMetricRemove.Text = "Remove Series";
      this.cmdMetricRemove.ToolTipText = "Remove the highlighted metric series from the chart";
      this.cmdMetricRemove.Click += this.cmdMetricRemove_Click;
      //
      //cmdViewPrintPreview
      //
      this.cmdViewPrintPreview.CategoryName = "View";
      this.cmdViewPrintPreview.ImageKey = "printpreview";
      this.cmdViewPrintPreview.Key = "cmdViewPrintPreview";
      this.cmdViewPrintPreview.Name = "cmdViewPrintPreview";
      this.cmdViewPrintPreview.Text = "Print Preview";
      this.cmdViewPrintPreview.ToolTipText = "Show the Print Preview window that allows printing and exporting of the chart";
      this.cmdViewPrintPreview.Click += this.cmdViewPrintPreview_Click;
      //
      //cmdViewExportPNG
      //
      this.cmdViewExportPNG.CategoryName = "View";
      this.cmdViewExportPNG.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
      this.cmdViewExportPNG.Key = "cmdViewExportPNG";
      this.cmdViewExportPNG.Name = "cmdViewExportPNG";
      this.cmdViewExportPNG.Text = "Export PNG";
      this.cmdViewExportPNG.Click += this.cmdChartExportImage_Click;
      //
      //cmdViewTimeMarker
      //
      this.cmdViewTimeMarker.CategoryName = "View";
      this.cmdViewTimeMarker.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleCommand;
      this.cmdViewTimeMarker.Key = "cmdViewTimeMarker";
      this.cmdViewTimeMarker.Name = "cmdViewTimeMarker";
      this.cmdViewTimeMarker.Text = "Time Marker";
      this.cmdViewTimeMarker.Click += this.cmdViewTimeMarker_Click;
      //
      //uiContextMenu1
      //
      this.uiContextMenu1.CommandManager = this.mainCommandManager;
      this.uiContextMenu1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
        this.Separator3,
        this.cmdMetricRemove2,
        this.Separator4
      });
      this.uiContextMenu1.Key = "graphContextMenu";
      this.uiContextMenu1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
      //
      //Separator3
      //
      this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator3.Key = "Separator";
      this.Separator3.Name = "Separator3";
      //
      //cmdMetricRemove2
      //
      this.cmdMetricRemove2.Key = "cmdMetricRemove";
      this.cmdMetricRemove2.Name = "cmdMetricRemove2";
      this.cmdMetricRemove2.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.TopCenter;
      //
      //Separator4
      //
      this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
      this.Separator4.Key = "Separator";
      this.Separator4.Name = "Separator4";
      //
      //imagesCommandManager
      //
      this.imagesCommandManager.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imagesCommandManager.ImageStream");
      this.imagesCommandManager.TransparentColor = System.Drawing.Color.Magenta;
      this.imagesCommandManager.Images.SetKeyName(0, "showdetails");
      this.imagesCommandManager.Images.SetKeyName(1, "reset");
      this.imagesCommandManager.Images.SetKeyName(2, "fewerdecimals");
      this.imagesCommandManager.Images.SetKeyName(3, "moredecimals");
      this.imagesCommandManager.Images.SetKeyName(4, "sortasc");
      this.imagesCommandManager.Images.SetKeyName(5, "sordesc");
      this.imagesCommandManager.Images.SetKeyName(6, "printpreview");
      this.imagesCommandManager.Images.SetKeyName(7, "separateseries");
      this.imagesCommandManager.Images.SetKeyName(8, "newseries");
      this.imagesCommandManager.Images.SetKeyName(9, "removeseries");
      this.imagesCommandManager.Images.SetKeyName(10, "editseries");
      this.imagesCommandManager.Images.SetKeyName(11, "showpointlabels");
      this.imagesCommandManager.Images.SetKeyName(12, "opengroup");
      //
      //LeftRebar1
      //
      this.LeftRebar1.CommandManager = this.mainCommandManager;
      this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
      this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
      this.LeftRebar1.Name = "LeftRebar1";
      this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
      //
      //RightRebar1
      //
      this.RightRebar1.CommandManager = this.mainCommandManager;
      this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
      this.RightRebar1.Location = new System.Drawing.Point(0, 0);
      this.RightRebar1.Name = "RightRebar1";
      this.RightRebar1.Size = new System.Drawing.Size(0, 0);
      //
      //TopRebar1
      //
      this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] { this.uiCommandBar1 });
      this.TopRebar1.CommandManager = this.mainCommandManager;
      this.TopRebar1.Controls.Add(this.uiCommandBar1);
      this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
      this.TopRebar1.Location = new System.Drawing.Point(0, 0);
      this.TopRebar1.Name = "TopRebar1";
      this.TopRebar1.Size = new System.Drawing.Size(741, 28);
      //
      //mainPanelManager
      //
      this.mainPanelManager.AllowPanelDrag = false;
      this.mainPanelManager.AllowPanelDrop = false;
      this.mainPanelManager.ContainerControl = this;
      this.mainPanelManager.DefaultPanelSettings.AutoHideButtonVisible = false;
      this.mainPanelManager.DefaultPanelSettings.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.HideActivePanel;
      this.mainPanelManager.DefaultPanelSettings.CaptionVisible = false;
      this.mainPanelManager.DefaultPanelSettings.CloseButtonVisible = false;
      this.mainPanelManager.ImageList = this.smallIconImages;
      this.mainPanelManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
      this.mainPanelManager.PanelPadding.Bottom = 0;
      this.mainPanelManager.PanelPadding.Left = 0;
      this.mainPanelManager.PanelPadding.Right = 0;
      this.mainPanelManager.PanelPadding.Top = 0;
      this.mainPanelManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
      //
      //contentDetailPanel
      //
      this.contentDetailPanel.Id = new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c");
      this.contentDetailPanel.StaticGroup = true;
      //
      //metricsPanel
      //
      this.metricsPanel.Id = new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a");
      this.contentDetailPanel.Panels.Add(this.metricsPanel);
      //
      //groupsPanel
      //
      this.groupsPanel.Id = new System.Guid("92f81a52-ea83-42fd-9983-b45b9fef7160");
      this.contentDetailPanel.Panels.Add(this.groupsPanel);
      //
      //chartPanel
      //
      this.chartPanel.Id = new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13");
      this.contentDetailPanel.Panels.Add(this.chartPanel);
      this.mainPanelManager.Panels.Add(this.contentDetailPanel);
      //
      //contentPanel
      //
      this.contentPanel.Id = new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196");
      this.mainPanelManager.Panels.Add(this.contentPanel);
      this.mainPanelManager.BeginPanelInfo();
      this.mainPanelManager.AddDockPanelInfo(new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Bottom, true, new System.Drawing.Size(741, 200), true);
      this.mainPanelManager.AddDockPanelInfo(new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
      this.mainPanelManager.AddDockPanelInfo(new System.Guid("92f81a52-ea83-42fd-9983-b45b9fef7160"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
      this.mainPanelManager.AddDockPanelInfo(new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
      this.mainPanelManager.AddDockPanelInfo(new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196"), Janus.Windows.UI.Dock.PanelDockStyle.Fill, new System.Drawing.Size(741, 297), true);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("c82c07c2-bb02-4815-abf7-dd5e4eb73e83"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("7cccb93c-eb62-40b9-95bf-da855fc031e3"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("dc68b0db-02b7-4c25-baf5-a6207546ae64"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("e87d2a97-9508-444d-a43f-12cfc6ef6a55"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("92f81a52-ea83-42fd-9983-b45b9fef7160"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
      this.mainPanelManager.EndPanelInfo();
      //
      //smallIconImages
      //
      this.smallIconImages.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("smallIconImages.ImageStream");
      this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
      this.smallIconImages.Images.SetKeyName(0, "details");
      this.smallIconImages.Images.SetKeyName(1, "data");
      //
      //contentDetailPanel
      //
      this.contentDetailPanel.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
      this.contentDetailPanel.Location = new System.Drawing.Point(0, 325);
      this.contentDetailPanel.Name = "contentDetailPanel";
      this.contentDetailPanel.SelectedPanel = this.metricsPanel;
      this.contentDetailPanel.Size = new System.Drawing.Size(741, 200);
      this.contentDetailPanel.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Top;
      this.contentDetailPanel.TabIndex = 6;
      this.contentDetailPanel.Text = "Content Details";
      //
      //metricsPanel
      //
      this.metricsPanel.InnerContainer = this.metricsPanelContainer;
      this.metricsPanel.Location = new System.Drawing.Point(0, 23);
      this.metricsPanel.Name = "metricsPanel";
      this.metricsPanel.Size = new System.Drawing.Size(741, 177);
      this.metricsPanel.TabIndex = 2;
      this.metricsPanel.Text = "Metrics";
      //
      //metricsPanelContainer
      //
      this.metricsPanelContainer.Controls.Add(this.trendDefinitionGrid);
      this.metricsPanelContainer.Location = new System.Drawing.Point(1, 1);
      this.metricsPanelContainer.Name = "metricsPanelContainer";
      this.metricsPanelContainer.Size = new System.Drawing.Size(739, 175);
      this.metricsPanelContainer.TabIndex = 0;
      //
      //trendDefinitionGrid
      //
      this.trendDefinitionGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
      this.trendDefinitionGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
      this.trendDefinitionGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
      this.trendDefinitionGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.Disable;
      this.trendDefinitionGrid.ColumnAutoResizeMinWidth = 600;
      this.trendDefinitionGrid.ColumnAutoSizeMode = Janus.Windows.GridEX.ColumnAutoSizeMode.DataWidth;
      trendDefinitionGrid_DesignTimeLayout.LayoutString = resources.GetString("trendDefinitionGrid_DesignTimeLayout.LayoutString");
      this.trendDefinitionGrid.DesignTimeLayout = trendDefinitionGrid_DesignTimeLayout;
      this.trendDefinitionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.trendDefinitionGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
      this.trendDefinitionGrid.GroupByBoxVisible = false;
      this.trendDefinitionGrid.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
      this.trendDefinitionGrid.Location = new System.Drawing.Point(0, 0);
      this.trendDefinitionGrid.Name = "trendDefinitionGrid";
      this.trendDefinitionGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
      this.trendDefinitionGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
      this.trendDefinitionGrid.Size = new System.Drawing.Size(739, 175);
      this.trendDefinitionGrid.TabIndex = 2;
      this.trendDefinitionGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
      this.trendDefinitionGrid.RowDoubleClick += this.trendDefinitionGrid_RowDoubleClick;
      this.trendDefinitionGrid.CellValueChanged += this.trendDefinitionGrid_CellValueChanged;
      this.trendDefinitionGrid.ColumnButtonClick += this.trendDefinitionGrid_ColumnButtonClick;
      this.trendDefinitionGrid.SelectionChanged += this.trendDefinitionGrid_SelectionChanged;
      //
      //groupsPanel
      //
      this.groupsPanel.InnerContainer = this.groupsPanelContainer;
      this.groupsPanel.Location = new System.Drawing.Point(0, 23);
      this.groupsPanel.Name = "groupsPanel";
      this.groupsPanel.Size = new System.Drawing.Size(741, 177);
      this.groupsPanel.TabIndex = 4;
      this.groupsPanel.Text = "Groups";
      //
      //groupsPanelContainer
      //
      this.groupsPanelContainer.Controls.Add(this.trendGroupsGrid);
      this.groupsPanelContainer.Location = new System.Drawing.Point(1, 1);
      this.groupsPanelContainer.Name = "groupsPanelContainer";
      this.groupsPanelContainer.Size = new System.Drawing.Size(739, 175);
      this.groupsPanelContainer.TabIndex = 0;
      //
      //trendGroupsGrid
      //
      this.trendGroupsGrid.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
      this.trendGroupsGrid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
      this.trendGroupsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
      this.trendGroupsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
      this.trendGroupsGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
      this.trendGroupsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.Disable;
      this.trendGroupsGrid.ColumnAutoResize = true;
      this.trendGroupsGrid.ColumnAutoResizeMinWidth = 300;
      trendGroupsGrid_DesignTimeLayout.LayoutString = resources.GetString("trendGroupsGrid_DesignTimeLayout.LayoutString");
      this.trendGroupsGrid.DesignTimeLayout = trendGroupsGrid_DesignTimeLayout;
      this.trendGroupsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.trendGroupsGrid.GroupByBoxVisible = false;
      this.trendGroupsGrid.Location = new System.Drawing.Point(0, 0);
      this.trendGroupsGrid.Name = "trendGroupsGrid";
      this.trendGroupsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
      this.trendGroupsGrid.Size = new System.Drawing.Size(739, 175);
      this.trendGroupsGrid.TabIndex = 5;
      this.trendGroupsGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
      this.trendGroupsGrid.GetNewRow += this.trendGroupsGrid_GetNewRow;
      //
      //chartPanel
      //
      this.chartPanel.InnerContainer = this.chartPanelContainer;
      this.chartPanel.Location = new System.Drawing.Point(0, 23);
      this.chartPanel.Name = "chartPanel";
      this.chartPanel.Size = new System.Drawing.Size(741, 177);
      this.chartPanel.TabIndex = 3;
      this.chartPanel.Text = "Presentation";
      //
      //chartPanelContainer
      //
      this.chartPanelContainer.Controls.Add(this.definitionEditor);
      this.chartPanelContainer.Location = new System.Drawing.Point(1, 1);
      this.chartPanelContainer.Name = "chartPanelContainer";
      this.chartPanelContainer.Size = new System.Drawing.Size(739, 175);
      this.chartPanelContainer.TabIndex = 0;
      //
      //definitionEditor
      //
      this.definitionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.definitionEditor.Location = new System.Drawing.Point(0, 0);
      this.definitionEditor.Name = "definitionEditor";
      this.definitionEditor.Size = new System.Drawing.Size(739, 175);
      this.definitionEditor.TabIndex = 0;
      this.definitionEditor.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
      //
      //contentPanel
      //
      this.contentPanel.InnerContainer = this.contentPanelContainer;
      this.contentPanel.Location = new System.Drawing.Point(0, 28);
      this.contentPanel.Name = "contentPanel";
      this.contentPanel.Size = new System.Drawing.Size(741, 297);
      this.contentPanel.TabIndex = 7;
      this.contentPanel.Text = "Content";
      //
      //contentPanelContainer
      //
      this.contentPanelContainer.Controls.Add(this.metricGraph);
      this.contentPanelContainer.Location = new System.Drawing.Point(1, 1);
      this.contentPanelContainer.Name = "contentPanelContainer";
      this.contentPanelContainer.Size = new System.Drawing.Size(739, 295);
      this.contentPanelContainer.TabIndex = 0;
      //
      //UIMetricsGraphView
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.contentPanel);
      this.Controls.Add(this.contentDetailPanel);
      this.Controls.Add(this.TopRebar1);
      this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_MetricGraph_Introduction.html");
      this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.garvatecHelpProvider.SetHelpString(this, "");
      this.Name = "UIMetricsGraphView";
      this.garvatecHelpProvider.SetShowHelp(this, true);
      this.Size = new System.Drawing.Size(741, 525);
      ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
      this.TopRebar1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanel)).EndInit();
      this.contentDetailPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.metricsPanel)).EndInit();
      this.metricsPanel.ResumeLayout(false);
      this.metricsPanelContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.trendDefinitionGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupsPanel)).EndInit();
      this.groupsPanel.ResumeLayout(false);
      this.groupsPanelContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.trendGroupsGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chartPanel)).EndInit();
      this.chartPanel.ResumeLayout(false);
      this.chartPanelContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
      this.contentPanel.ResumeLayout(false);
      this.contentPanelContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Protected rather than private, so derived controls can reach the graph and its analysis
    /// directly.
    /// </summary>
    protected UIMetricGraph metricGraph;
    private System.Windows.Forms.HelpProvider garvatecHelpProvider;
    private Janus.Windows.UI.CommandBars.UICommandManager mainCommandManager;
    private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
    private System.Windows.Forms.ImageList imagesCommandManager;
    private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
    private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
    private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
    private Janus.Windows.UI.Dock.UIPanelManager mainPanelManager;
    private System.Windows.Forms.ImageList smallIconImages;
    private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
    private Janus.Windows.UI.CommandBars.UICommand Separator1;
    private Janus.Windows.UI.CommandBars.UICommand cmdMetricRemove1;
    private Janus.Windows.UI.CommandBars.UICommand Separator2;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewPrintPreview1;
    private Janus.Windows.UI.CommandBars.UICommand cmdMetricRemove;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewPrintPreview;
    private Janus.Windows.UI.CommandBars.UIContextMenu uiContextMenu1;
    private Janus.Windows.UI.CommandBars.UICommand Separator3;
    private Janus.Windows.UI.CommandBars.UICommand cmdMetricRemove2;
    private Janus.Windows.UI.CommandBars.UICommand Separator4;
    private Janus.Windows.UI.Dock.UIPanel contentPanel;
    private Janus.Windows.UI.Dock.UIPanelInnerContainer contentPanelContainer;
    private Janus.Windows.UI.Dock.UIPanelGroup contentDetailPanel;
    private Janus.Windows.UI.Dock.UIPanel metricsPanel;
    private Janus.Windows.UI.Dock.UIPanelInnerContainer metricsPanelContainer;
    private Janus.Windows.UI.Dock.UIPanel chartPanel;
    private Janus.Windows.UI.Dock.UIPanelInnerContainer chartPanelContainer;
    private Garvatec.Windows.UI.UIGridEX trendDefinitionGrid;
    private Janus.Windows.UI.Dock.UIPanel groupsPanel;
    private Janus.Windows.UI.Dock.UIPanelInnerContainer groupsPanelContainer;
    private Garvatec.Windows.UI.UIGridEX trendGroupsGrid;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewExportPNG1;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewExportPNG;
    private Garvatec.Monitor.Windows.UI.Internal.UITrendAnalysisDefinition definitionEditor;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewTimeMarker1;
    private Janus.Windows.UI.CommandBars.UICommand Separator5;
    private Janus.Windows.UI.CommandBars.UICommand cmdViewTimeMarker;

    #endregion
  }
}
