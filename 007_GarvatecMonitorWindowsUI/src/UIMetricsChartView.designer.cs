namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Control to view a chart of a one or more event series.
    /// </summary>
    public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl, Garvatec.Windows.UI.IUIContainer, System.ComponentModel.ISynchronizeInvoke
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsChartView));
            DevExpress.XtraCharts.SideBySideBarSeriesLabel chartTemplateSeriesLabel = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.PointOptions pointTemplateSeriesLabelPointOptions = new DevExpress.XtraCharts.PointOptions();
            Janus.Windows.GridEX.GridEXLayout metricSeriesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            Janus.Windows.UI.CommandBars.UICommandCategory cmdCategoryView = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.CommandBars.UICommandCategory cmdCategoryMetric = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.GridEX.GridEXLayout metricsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.metricChart = new DevExpress.XtraCharts.ChartControl();
            this.lblNoSeries = new System.Windows.Forms.Label();
            this.metricSeriesGrid = new Garvatec.Windows.UI.UIGridEX();
            this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.graphContextMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.cmdGroupSuppressPopup = new Janus.Windows.UI.CommandBars.UICommand("cmdGroupSuppress");
            this.cmdMetricDetailsPopup = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricDetails");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdMetricEditPopup = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricEdit");
            this.cmdMetricShowPointLabelsPopup = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricShowPointLabels");
            this.cmdMetricRemovePopup = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdMetricAddPopup = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAdd");
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.metricCommandBar = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdViewFewerDecimals1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewFewerDecimals");
            this.cmdViewMoreDecimals1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewMoreDecimals");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdMetricAdd1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAdd");
            this.cmdMetricRemove1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
            this.cmdMetricEdit1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricEdit");
            this.cmdMetricDetails1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricDetails");
            this.cmdMetricShowPointLabels1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricShowPointLabels");
            this.cmdMetricSortAscending1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortAscending");
            this.cmdMetricSortDescending1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortDescending");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdViewSeparateAxis1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewSeparateAxis");
            this.cmdViewShowDetails1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewShowDetails");
            this.cmdViewPrintPreview1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewPrintPreview");
            this.cmdViewFewerDecimals = new Janus.Windows.UI.CommandBars.UICommand("cmdViewFewerDecimals");
            this.cmdViewMoreDecimals = new Janus.Windows.UI.CommandBars.UICommand("cmdViewMoreDecimals");
            this.cmdMetricAdd = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAdd");
            this.cmdMetricRemove = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricRemove");
            this.cmdMetricEdit = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricEdit");
            this.cmdMetricDetails = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricDetails");
            this.cmdViewPrintPreview = new Janus.Windows.UI.CommandBars.UICommand("cmdViewPrintPreview");
            this.cmdMetricSortAscending = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortAscending");
            this.cmdMetricSortDescending = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortDescending");
            this.cmdMetricShowPointLabels = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricShowPointLabels");
            this.cmdViewShowDetails = new Janus.Windows.UI.CommandBars.UICommand("cmdViewShowDetails");
            this.cmdViewSeparateAxis = new Janus.Windows.UI.CommandBars.UICommand("cmdViewSeparateAxis");
            this.cmdGroupSuppress = new Janus.Windows.UI.CommandBars.UICommand("cmdGroupSuppress");
            this.imagesCommandManager = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.chartToolTipGenerator = new DevExpress.Utils.ToolTipController(this.components);
            this.mainPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.contentDetailPanel = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.detailPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.detailPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.analysisGroupDetails = new Garvatec.Monitor.Windows.UI.Internal.Controls.UIMetricAnalysisGroup();
            this.dataPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.dataPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.metricsPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.metricsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.metricsGrid = new Garvatec.Windows.UI.UIGridEX();
            this.chartPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.chartPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.definitionEditor = new Garvatec.Monitor.Windows.UI.Internal.UIMetricAnalysisDefinition();
            this.contentPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.contentPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            ((System.ComponentModel.ISupportInitialize)(this.metricChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(chartTemplateSeriesLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricSeriesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.graphContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricCommandBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanel)).BeginInit();
            this.contentDetailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detailPanel)).BeginInit();
            this.detailPanel.SuspendLayout();
            this.detailPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataPanel)).BeginInit();
            this.dataPanel.SuspendLayout();
            this.dataPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.metricsPanel)).BeginInit();
            this.metricsPanel.SuspendLayout();
            this.metricsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartPanel)).BeginInit();
            this.chartPanel.SuspendLayout();
            this.chartPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contentPanel)).BeginInit();
            this.contentPanel.SuspendLayout();
            this.contentPanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // metricChart
            // 
            this.metricChart.AllowDrop = true;
            this.metricChart.AppearanceNameSerializable = "Chameleon";
            this.metricChart.BorderOptions.Visible = false;
            this.mainCommandManager.SetContextMenu(this.metricChart, this.graphContextMenu);
            this.metricChart.CrosshairOptions.ArgumentLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
            this.metricChart.CrosshairOptions.ValueLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
            this.metricChart.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Right;
            this.metricChart.Legend.Visible = false;
            this.metricChart.Location = new System.Drawing.Point(191, 50);
            this.metricChart.MinimumSize = new System.Drawing.Size(300, 100);
            this.metricChart.Name = "metricChart";
            this.metricChart.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;
            this.metricChart.PaletteName = "Urban";
            this.metricChart.RefreshDataOnRepaint = false;
            this.metricChart.RuntimeSelection = true;
            this.metricChart.RuntimeSeriesSelectionMode = DevExpress.XtraCharts.SeriesSelectionMode.Series;
            this.metricChart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            chartTemplateSeriesLabel.LineVisible = true;
            pointTemplateSeriesLabelPointOptions.ArgumentNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
            pointTemplateSeriesLabelPointOptions.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
            chartTemplateSeriesLabel.PointOptions = pointTemplateSeriesLabelPointOptions;
            this.metricChart.SeriesTemplate.Label = chartTemplateSeriesLabel;
            this.metricChart.Size = new System.Drawing.Size(300, 216);
            this.metricChart.TabIndex = 1;
            this.metricChart.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.metricChart_ObjectSelected);
            this.metricChart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.metricChart_ObjectHotTracked);
            this.metricChart.CustomDrawSeriesPoint += new DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler(this.metricChart_CustomDrawSeriesPoint);
            this.metricChart.CustomDrawAxisLabel += new DevExpress.XtraCharts.CustomDrawAxisLabelEventHandler(this.metricChart_CustomDrawAxisLabel);
            this.metricChart.DragDrop += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragDrop);
            this.metricChart.DragEnter += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragEnter);
            this.metricChart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.metricChart_MouseClick);
            this.metricChart.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.metricChart_MouseDoubleClick);
            this.metricChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.metricChart_MouseDown);
            this.metricChart.Resize += new System.EventHandler(this.metricChart_Resize);
            // 
            // lblNoSeries
            // 
            this.lblNoSeries.AllowDrop = true;
            this.lblNoSeries.BackColor = System.Drawing.Color.White;
            this.lblNoSeries.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoSeries.Location = new System.Drawing.Point(23, 50);
            this.lblNoSeries.Name = "lblNoSeries";
            this.lblNoSeries.Size = new System.Drawing.Size(149, 180);
            this.lblNoSeries.TabIndex = 0;
            this.lblNoSeries.Text = "Drag & drop an event metric here to show a metric chart";
            this.lblNoSeries.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoSeries.UseMnemonic = false;
            this.lblNoSeries.DragDrop += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragDrop);
            this.lblNoSeries.DragEnter += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragEnter);
            // 
            // metricSeriesGrid
            // 
            this.metricSeriesGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.metricSeriesGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.metricSeriesGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.metricSeriesGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.Cell;
            metricSeriesGrid_DesignTimeLayout.LayoutString = resources.GetString("metricSeriesGrid_DesignTimeLayout.LayoutString");
            this.metricSeriesGrid.DesignTimeLayout = metricSeriesGrid_DesignTimeLayout;
            this.metricSeriesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metricSeriesGrid.GroupByBoxVisible = false;
            this.metricSeriesGrid.HideSelection = Janus.Windows.GridEX.HideSelection.ItemActivated;
            this.metricSeriesGrid.Location = new System.Drawing.Point(0, 0);
            this.metricSeriesGrid.Name = "metricSeriesGrid";
            this.metricSeriesGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.metricSeriesGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricSeriesGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricSeriesGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.metricSeriesGrid.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricSeriesGrid.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricSeriesGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.metricSeriesGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
            this.metricSeriesGrid.Size = new System.Drawing.Size(503, 173);
            this.metricSeriesGrid.TabIndex = 0;
            this.metricSeriesGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.metricSeriesGrid.ContextMenuDisplay += new System.EventHandler<Garvatec.Windows.UI.UIGridEXContextMenuEventArgs>(this.metricSeriesGrid_ContextMenuDisplay);
            this.metricSeriesGrid.ContextMenuCreate += new System.EventHandler<Garvatec.Windows.UI.ContextMenuEventArgs>(this.metricSeriesGrid_ContextMenuCreate);
            this.metricSeriesGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.metricSeriesGrid_RowDoubleClick);
            this.metricSeriesGrid.GetChildList += new Janus.Windows.GridEX.GetChildListEventHandler(this.metricSeriesGrid_GetChildList);
            this.metricSeriesGrid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.metricSeriesGrid_CellValueChanged);
            this.metricSeriesGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.metricSeriesGrid_FormattingRow);
            this.metricSeriesGrid.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.metricSeriesGrid_LoadingRow);
            this.metricSeriesGrid.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.GridEX_Error);
            this.metricSeriesGrid.SelectionChanged += new System.EventHandler(this.metricSeriesGrid_SelectionChanged);
            // 
            // mainCommandManager
            // 
            this.mainCommandManager.BottomRebar = this.BottomRebar1;
            cmdCategoryView.CategoryName = "View";
            cmdCategoryMetric.CategoryName = "Metric";
            this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            cmdCategoryView,
            cmdCategoryMetric});
            this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricCommandBar});
            this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewFewerDecimals,
            this.cmdViewMoreDecimals,
            this.cmdMetricAdd,
            this.cmdMetricRemove,
            this.cmdMetricEdit,
            this.cmdMetricDetails,
            this.cmdViewPrintPreview,
            this.cmdMetricSortAscending,
            this.cmdMetricSortDescending,
            this.cmdMetricShowPointLabels,
            this.cmdViewShowDetails,
            this.cmdViewSeparateAxis,
            this.cmdGroupSuppress});
            this.mainCommandManager.ContainerControl = this;
            this.mainCommandManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.graphContextMenu});
            this.mainCommandManager.Id = new System.Guid("370c9ab9-3003-453a-a6be-c886c11dc15d");
            this.mainCommandManager.ImageList = this.imagesCommandManager;
            this.mainCommandManager.LeftRebar = this.LeftRebar1;
            this.mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.mainCommandManager.RightRebar = this.RightRebar1;
            this.mainCommandManager.TopRebar = this.TopRebar1;
            // 
            // graphContextMenu
            // 
            this.graphContextMenu.CommandManager = this.mainCommandManager;
            this.graphContextMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdGroupSuppressPopup,
            this.cmdMetricDetailsPopup,
            this.Separator3,
            this.cmdMetricEditPopup,
            this.cmdMetricShowPointLabelsPopup,
            this.cmdMetricRemovePopup,
            this.Separator4,
            this.cmdMetricAddPopup});
            this.graphContextMenu.Key = "graphContextMenu";
            this.graphContextMenu.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.graphContextMenu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.graphContextMenu_CommandClick);
            this.graphContextMenu.Popup += new System.EventHandler(this.graphContextMenu_Popup);
            // 
            // cmdGroupSuppressPopup
            // 
            this.cmdGroupSuppressPopup.Key = "cmdGroupSuppress";
            this.cmdGroupSuppressPopup.Name = "cmdGroupSuppressPopup";
            this.cmdGroupSuppressPopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // cmdMetricDetailsPopup
            // 
            this.cmdMetricDetailsPopup.Key = "cmdMetricDetails";
            this.cmdMetricDetailsPopup.Name = "cmdMetricDetailsPopup";
            this.cmdMetricDetailsPopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // cmdMetricEditPopup
            // 
            this.cmdMetricEditPopup.Key = "cmdMetricEdit";
            this.cmdMetricEditPopup.Name = "cmdMetricEditPopup";
            this.cmdMetricEditPopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // cmdMetricShowPointLabelsPopup
            // 
            this.cmdMetricShowPointLabelsPopup.Key = "cmdMetricShowPointLabels";
            this.cmdMetricShowPointLabelsPopup.Name = "cmdMetricShowPointLabelsPopup";
            this.cmdMetricShowPointLabelsPopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // cmdMetricRemovePopup
            // 
            this.cmdMetricRemovePopup.Key = "cmdMetricRemove";
            this.cmdMetricRemovePopup.Name = "cmdMetricRemovePopup";
            this.cmdMetricRemovePopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // cmdMetricAddPopup
            // 
            this.cmdMetricAddPopup.Key = "cmdMetricAdd";
            this.cmdMetricAddPopup.Name = "cmdMetricAddPopup";
            this.cmdMetricAddPopup.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.mainCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // metricCommandBar
            // 
            this.metricCommandBar.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.metricCommandBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.metricCommandBar.CommandManager = this.mainCommandManager;
            this.metricCommandBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewFewerDecimals1,
            this.cmdViewMoreDecimals1,
            this.Separator1,
            this.cmdMetricAdd1,
            this.cmdMetricRemove1,
            this.cmdMetricEdit1,
            this.cmdMetricDetails1,
            this.cmdMetricShowPointLabels1,
            this.cmdMetricSortAscending1,
            this.cmdMetricSortDescending1,
            this.Separator2,
            this.cmdViewSeparateAxis1,
            this.cmdViewShowDetails1,
            this.cmdViewPrintPreview1});
            this.metricCommandBar.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.metricCommandBar.FullRow = true;
            this.metricCommandBar.Key = "metricCommandBar";
            this.metricCommandBar.Location = new System.Drawing.Point(0, 0);
            this.metricCommandBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.metricCommandBar.Name = "metricCommandBar";
            this.metricCommandBar.RowIndex = 0;
            this.metricCommandBar.Size = new System.Drawing.Size(505, 28);
            this.metricCommandBar.Text = "Metric Chart Commands";
            // 
            // cmdViewFewerDecimals1
            // 
            this.cmdViewFewerDecimals1.Key = "cmdViewFewerDecimals";
            this.cmdViewFewerDecimals1.Name = "cmdViewFewerDecimals1";
            // 
            // cmdViewMoreDecimals1
            // 
            this.cmdViewMoreDecimals1.Key = "cmdViewMoreDecimals";
            this.cmdViewMoreDecimals1.Name = "cmdViewMoreDecimals1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // cmdMetricAdd1
            // 
            this.cmdMetricAdd1.ImageKey = "newseries";
            this.cmdMetricAdd1.Key = "cmdMetricAdd";
            this.cmdMetricAdd1.Name = "cmdMetricAdd1";
            // 
            // cmdMetricRemove1
            // 
            this.cmdMetricRemove1.Key = "cmdMetricRemove";
            this.cmdMetricRemove1.Name = "cmdMetricRemove1";
            // 
            // cmdMetricEdit1
            // 
            this.cmdMetricEdit1.Key = "cmdMetricEdit";
            this.cmdMetricEdit1.Name = "cmdMetricEdit1";
            // 
            // cmdMetricDetails1
            // 
            this.cmdMetricDetails1.Key = "cmdMetricDetails";
            this.cmdMetricDetails1.Name = "cmdMetricDetails1";
            // 
            // cmdMetricShowPointLabels1
            // 
            this.cmdMetricShowPointLabels1.Key = "cmdMetricShowPointLabels";
            this.cmdMetricShowPointLabels1.Name = "cmdMetricShowPointLabels1";
            // 
            // cmdMetricSortAscending1
            // 
            this.cmdMetricSortAscending1.Key = "cmdMetricSortAscending";
            this.cmdMetricSortAscending1.Name = "cmdMetricSortAscending1";
            // 
            // cmdMetricSortDescending1
            // 
            this.cmdMetricSortDescending1.Key = "cmdMetricSortDescending";
            this.cmdMetricSortDescending1.Name = "cmdMetricSortDescending1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cmdViewSeparateAxis1
            // 
            this.cmdViewSeparateAxis1.Key = "cmdViewSeparateAxis";
            this.cmdViewSeparateAxis1.Name = "cmdViewSeparateAxis1";
            // 
            // cmdViewShowDetails1
            // 
            this.cmdViewShowDetails1.Key = "cmdViewShowDetails";
            this.cmdViewShowDetails1.Name = "cmdViewShowDetails1";
            // 
            // cmdViewPrintPreview1
            // 
            this.cmdViewPrintPreview1.Key = "cmdViewPrintPreview";
            this.cmdViewPrintPreview1.Name = "cmdViewPrintPreview1";
            // 
            // cmdViewFewerDecimals
            // 
            this.cmdViewFewerDecimals.CategoryName = "View";
            this.cmdViewFewerDecimals.ImageKey = "fewerdecimals";
            this.cmdViewFewerDecimals.Key = "cmdViewFewerDecimals";
            this.cmdViewFewerDecimals.Name = "cmdViewFewerDecimals";
            this.cmdViewFewerDecimals.Text = "Fewer Decimal Places";
            this.cmdViewFewerDecimals.ToolTipText = "Decrease the number of decimal places numeric values are displayed to.";
            this.cmdViewFewerDecimals.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewFewerDecimals_Click);
            // 
            // cmdViewMoreDecimals
            // 
            this.cmdViewMoreDecimals.CategoryName = "View";
            this.cmdViewMoreDecimals.ImageKey = "moredecimals";
            this.cmdViewMoreDecimals.Key = "cmdViewMoreDecimals";
            this.cmdViewMoreDecimals.Name = "cmdViewMoreDecimals";
            this.cmdViewMoreDecimals.Text = "More Decimal Places";
            this.cmdViewMoreDecimals.ToolTipText = "Increase the number of decimal places numeric values are displayed to.";
            this.cmdViewMoreDecimals.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewMoreDecimals_Click);
            // 
            // cmdMetricAdd
            // 
            this.cmdMetricAdd.CategoryName = "Metric";
            this.cmdMetricAdd.ImageKey = "newseries";
            this.cmdMetricAdd.Key = "cmdMetricAdd";
            this.cmdMetricAdd.Name = "cmdMetricAdd";
            this.cmdMetricAdd.Text = "Add Series";
            this.cmdMetricAdd.ToolTipText = "Add a secondary metric series to the chart";
            this.cmdMetricAdd.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricAdd_Click);
            // 
            // cmdMetricRemove
            // 
            this.cmdMetricRemove.CategoryName = "Metric";
            this.cmdMetricRemove.ImageKey = "removeseries";
            this.cmdMetricRemove.Key = "cmdMetricRemove";
            this.cmdMetricRemove.Name = "cmdMetricRemove";
            this.cmdMetricRemove.Text = "Remove Series";
            this.cmdMetricRemove.ToolTipText = "Remove the highlighted metric series from the chart";
            this.cmdMetricRemove.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricRemove_Click);
            // 
            // cmdMetricEdit
            // 
            this.cmdMetricEdit.CategoryName = "Metric";
            this.cmdMetricEdit.ImageKey = "editseries";
            this.cmdMetricEdit.Key = "cmdMetricEdit";
            this.cmdMetricEdit.Name = "cmdMetricEdit";
            this.cmdMetricEdit.Text = "Edit Series...";
            this.cmdMetricEdit.ToolTipText = "Edit the highlighted metric series";
            this.cmdMetricEdit.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricEdit_Click);
            // 
            // cmdMetricDetails
            // 
            this.cmdMetricDetails.CategoryName = "Metric";
            this.cmdMetricDetails.ImageKey = "opengroup";
            this.cmdMetricDetails.Key = "cmdMetricDetails";
            this.cmdMetricDetails.Name = "cmdMetricDetails";
            this.cmdMetricDetails.Text = "Open Group";
            this.cmdMetricDetails.ToolTipText = "Display the current group in its own window";
            this.cmdMetricDetails.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricDetails_Click);
            // 
            // cmdViewPrintPreview
            // 
            this.cmdViewPrintPreview.CategoryName = "View";
            this.cmdViewPrintPreview.ImageKey = "printpreview";
            this.cmdViewPrintPreview.Key = "cmdViewPrintPreview";
            this.cmdViewPrintPreview.Name = "cmdViewPrintPreview";
            this.cmdViewPrintPreview.Text = "Print Preview";
            this.cmdViewPrintPreview.ToolTipText = "Show the Print Preview window that allows printing and exporting of the chart";
            this.cmdViewPrintPreview.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewPrintPreview_Click);
            // 
            // cmdMetricSortAscending
            // 
            this.cmdMetricSortAscending.CategoryName = "Metric";
            this.cmdMetricSortAscending.CommandType = Janus.Windows.UI.CommandBars.CommandType.CheckBox;
            this.cmdMetricSortAscending.ImageKey = "sortasc";
            this.cmdMetricSortAscending.Key = "cmdMetricSortAscending";
            this.cmdMetricSortAscending.Name = "cmdMetricSortAscending";
            this.cmdMetricSortAscending.Text = "Sort Ascending";
            this.cmdMetricSortAscending.ToolTipText = "Sort ascending";
            this.cmdMetricSortAscending.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricSortAscending_Click);
            // 
            // cmdMetricSortDescending
            // 
            this.cmdMetricSortDescending.CategoryName = "Metric";
            this.cmdMetricSortDescending.CommandType = Janus.Windows.UI.CommandBars.CommandType.CheckBox;
            this.cmdMetricSortDescending.ImageKey = "sordesc";
            this.cmdMetricSortDescending.Key = "cmdMetricSortDescending";
            this.cmdMetricSortDescending.Name = "cmdMetricSortDescending";
            this.cmdMetricSortDescending.Text = "Sort Descending";
            this.cmdMetricSortDescending.ToolTipText = "Sort descending";
            this.cmdMetricSortDescending.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricSortDescending_Click);
            // 
            // cmdMetricShowPointLabels
            // 
            this.cmdMetricShowPointLabels.CategoryName = "View";
            this.cmdMetricShowPointLabels.Checked = Janus.Windows.UI.InheritableBoolean.True;
            this.cmdMetricShowPointLabels.CommandType = Janus.Windows.UI.CommandBars.CommandType.CheckBox;
            this.cmdMetricShowPointLabels.ImageKey = "showpointlabels";
            this.cmdMetricShowPointLabels.Key = "cmdMetricShowPointLabels";
            this.cmdMetricShowPointLabels.Name = "cmdMetricShowPointLabels";
            this.cmdMetricShowPointLabels.Text = "Show Point Labels";
            this.cmdMetricShowPointLabels.ToolTipText = "Shows / Hides the data value for each point in the current series";
            this.cmdMetricShowPointLabels.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricShowPointLabels_Click);
            // 
            // cmdViewShowDetails
            // 
            this.cmdViewShowDetails.CategoryName = "View";
            this.cmdViewShowDetails.CommandType = Janus.Windows.UI.CommandBars.CommandType.CheckBox;
            this.cmdViewShowDetails.ImageKey = "showdetails";
            this.cmdViewShowDetails.Key = "cmdViewShowDetails";
            this.cmdViewShowDetails.Name = "cmdViewShowDetails";
            this.cmdViewShowDetails.Text = "Show Details";
            this.cmdViewShowDetails.ToolTipText = "Shows / Hides the detail panel at the bottom of the chart with full backup informa" +
                "tion on the charted data";
            this.cmdViewShowDetails.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewShowGrid_Click);
            // 
            // cmdViewSeparateAxis
            // 
            this.cmdViewSeparateAxis.CategoryName = "View";
            this.cmdViewSeparateAxis.CommandType = Janus.Windows.UI.CommandBars.CommandType.CheckBox;
            this.cmdViewSeparateAxis.ImageKey = "separateseries";
            this.cmdViewSeparateAxis.Key = "cmdViewSeparateAxis";
            this.cmdViewSeparateAxis.Name = "cmdViewSeparateAxis";
            this.cmdViewSeparateAxis.Text = "Separate Axis";
            this.cmdViewSeparateAxis.ToolTipText = "When enabled, displays series with different units on separate charts instead of m" +
                "erging axis to the same chart";
            this.cmdViewSeparateAxis.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewSeparateAxis_Click);
            // 
            // cmdGroupSuppress
            // 
            this.cmdGroupSuppress.CategoryName = "View";
            this.cmdGroupSuppress.Key = "cmdGroupSuppress";
            this.cmdGroupSuppress.Name = "cmdGroupSuppress";
            this.cmdGroupSuppress.Text = MenuSuppressAllCaption;
            this.cmdGroupSuppress.ToolTipText = "Mark all of the data in this group suppressed, removing them from the analysis";
            this.cmdGroupSuppress.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdGroupSuppress_Click);
            // 
            // imagesCommandManager
            // 
            this.imagesCommandManager.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesCommandManager.ImageStream")));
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
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.mainCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.mainCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricCommandBar});
            this.TopRebar1.CommandManager = this.mainCommandManager;
            this.TopRebar1.Controls.Add(this.metricCommandBar);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(505, 28);
            // 
            // chartToolTipGenerator
            // 
            this.chartToolTipGenerator.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.chartToolTipGenerator.Appearance.BackColor2 = System.Drawing.SystemColors.Info;
            this.chartToolTipGenerator.Appearance.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.chartToolTipGenerator.Appearance.ForeColor = System.Drawing.SystemColors.InfoText;
            this.chartToolTipGenerator.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.chartToolTipGenerator.Appearance.Options.UseBackColor = true;
            this.chartToolTipGenerator.Appearance.Options.UseBorderColor = true;
            this.chartToolTipGenerator.Appearance.Options.UseForeColor = true;
            this.chartToolTipGenerator.AutoPopDelay = 10000;
            this.chartToolTipGenerator.CloseOnClick = DevExpress.Utils.DefaultBoolean.True;
            this.chartToolTipGenerator.InitialDelay = 100;
            this.chartToolTipGenerator.Rounded = true;
            this.chartToolTipGenerator.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            // 
            // mainPanelManager
            // 
            this.mainPanelManager.AllowPanelDrag = false;
            this.mainPanelManager.AllowPanelDrop = false;
            this.mainPanelManager.ContainerControl = this;
            this.mainPanelManager.DefaultPanelSettings.AutoHideButtonVisible = false;
            this.mainPanelManager.DefaultPanelSettings.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.MaximizeRestore;
            this.mainPanelManager.DefaultPanelSettings.CaptionVisible = false;
            this.mainPanelManager.DefaultPanelSettings.CloseButtonVisible = false;
            this.mainPanelManager.ImageList = this.smallIconImages;
            this.mainPanelManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.mainPanelManager.PanelPadding.Bottom = 0;
            this.mainPanelManager.PanelPadding.Left = 0;
            this.mainPanelManager.PanelPadding.Right = 0;
            this.mainPanelManager.PanelPadding.Top = 0;
            this.contentDetailPanel.Id = new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c");
            this.contentDetailPanel.StaticGroup = true;
            this.detailPanel.Id = new System.Guid("c82c07c2-bb02-4815-abf7-dd5e4eb73e83");
            this.contentDetailPanel.Panels.Add(this.detailPanel);
            this.dataPanel.Id = new System.Guid("7cccb93c-eb62-40b9-95bf-da855fc031e3");
            this.contentDetailPanel.Panels.Add(this.dataPanel);
            this.metricsPanel.Id = new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a");
            this.contentDetailPanel.Panels.Add(this.metricsPanel);
            this.chartPanel.Id = new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13");
            this.contentDetailPanel.Panels.Add(this.chartPanel);
            this.mainPanelManager.Panels.Add(this.contentDetailPanel);
            this.contentPanel.Id = new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196");
            this.mainPanelManager.Panels.Add(this.contentPanel);
            this.mainPanelManager.BeginPanelInfo();
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Bottom, true, new System.Drawing.Size(505, 200), true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("c82c07c2-bb02-4815-abf7-dd5e4eb73e83"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("7cccb93c-eb62-40b9-95bf-da855fc031e3"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13"), new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), -1, true);
            this.mainPanelManager.AddDockPanelInfo(new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(505, 160), true);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("0b706c19-37ec-4e0e-8ee2-13e76b91e15c"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("c82c07c2-bb02-4815-abf7-dd5e4eb73e83"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("7cccb93c-eb62-40b9-95bf-da855fc031e3"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("1eefd69d-8936-4498-bb74-44ddde1e6196"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("0db234cb-0b83-471e-8573-d923063ba80a"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("2b95bd17-d25e-4ae0-8288-9a52819e7d13"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("dc68b0db-02b7-4c25-baf5-a6207546ae64"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.AddFloatingPanelInfo(new System.Guid("e87d2a97-9508-444d-a43f-12cfc6ef6a55"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.mainPanelManager.EndPanelInfo();
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "details");
            this.smallIconImages.Images.SetKeyName(1, "data");
            // 
            // contentDetailPanel
            // 
            this.contentDetailPanel.BackColor = System.Drawing.Color.White;
            this.contentDetailPanel.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            this.contentDetailPanel.Location = new System.Drawing.Point(0, 188);
            this.contentDetailPanel.Name = "contentDetailPanel";
            this.contentDetailPanel.SelectedPanel = this.metricsPanel;
            this.contentDetailPanel.Size = new System.Drawing.Size(505, 200);
            this.contentDetailPanel.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Top;
            this.contentDetailPanel.TabIndex = 4;
            this.contentDetailPanel.Text = "Content Details";
            this.contentDetailPanel.Resize += new System.EventHandler(this.contentDetailPanel_Resize);
            // 
            // detailPanel
            // 
            this.detailPanel.ImageKey = "details";
            this.detailPanel.InnerContainer = this.detailPanelContainer;
            this.detailPanel.Location = new System.Drawing.Point(0, 25);
            this.detailPanel.Name = "detailPanel";
            this.detailPanel.Size = new System.Drawing.Size(505, 175);
            this.detailPanel.TabIndex = 4;
            this.detailPanel.Text = "Current Group";
            // 
            // detailPanelContainer
            // 
            this.detailPanelContainer.Controls.Add(this.analysisGroupDetails);
            this.detailPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.detailPanelContainer.Name = "detailPanelContainer";
            this.detailPanelContainer.Size = new System.Drawing.Size(503, 173);
            this.detailPanelContainer.TabIndex = 0;
            // 
            // analysisGroupDetails
            // 
            this.analysisGroupDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analysisGroupDetails.Location = new System.Drawing.Point(0, 0);
            this.analysisGroupDetails.MinimumSize = new System.Drawing.Size(300, 52);
            this.analysisGroupDetails.Name = "analysisGroupDetails";
            this.analysisGroupDetails.ShowValuePreformatted = false;
            this.analysisGroupDetails.Size = new System.Drawing.Size(503, 173);
            this.analysisGroupDetails.TabIndex = 0;
            this.analysisGroupDetails.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // dataPanel
            // 
            this.dataPanel.ImageKey = "data";
            this.dataPanel.InnerContainer = this.dataPanelContainer;
            this.dataPanel.Location = new System.Drawing.Point(0, 25);
            this.dataPanel.Name = "dataPanel";
            this.dataPanel.Size = new System.Drawing.Size(505, 175);
            this.dataPanel.TabIndex = 4;
            this.dataPanel.Text = "Data";
            // 
            // dataPanelContainer
            // 
            this.dataPanelContainer.Controls.Add(this.metricSeriesGrid);
            this.dataPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.dataPanelContainer.Name = "dataPanelContainer";
            this.dataPanelContainer.Size = new System.Drawing.Size(503, 173);
            this.dataPanelContainer.TabIndex = 0;
            // 
            // metricsPanel
            // 
            this.metricsPanel.InnerContainer = this.metricsPanelContainer;
            this.metricsPanel.Location = new System.Drawing.Point(0, 25);
            this.metricsPanel.Name = "metricsPanel";
            this.metricsPanel.Size = new System.Drawing.Size(505, 175);
            this.metricsPanel.TabIndex = 4;
            this.metricsPanel.Text = "Metrics";
            // 
            // metricsPanelContainer
            // 
            this.metricsPanelContainer.Controls.Add(this.metricsGrid);
            this.metricsPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.metricsPanelContainer.Name = "metricsPanelContainer";
            this.metricsPanelContainer.Size = new System.Drawing.Size(503, 173);
            this.metricsPanelContainer.TabIndex = 0;
            // 
            // metricsGrid
            // 
            this.metricsGrid.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.metricsGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.metricsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.metricsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.metricsGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.metricsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.Cell;
            this.metricsGrid.ColumnAutoResizeMinWidth = 500;
            metricsGrid_DesignTimeLayout.LayoutString = resources.GetString("metricsGrid_DesignTimeLayout.LayoutString");
            this.metricsGrid.DesignTimeLayout = metricsGrid_DesignTimeLayout;
            this.metricsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metricsGrid.GroupByBoxVisible = false;
            this.metricsGrid.Location = new System.Drawing.Point(0, 0);
            this.metricsGrid.Name = "metricsGrid";
            this.metricsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.metricsGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricsGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricsGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.metricsGrid.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.metricsGrid.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.metricsGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.metricsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
            this.metricsGrid.Size = new System.Drawing.Size(503, 173);
            this.metricsGrid.TabIndex = 0;
            this.metricsGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.metricsGrid.ContextMenuDisplay += new System.EventHandler<Garvatec.Windows.UI.UIGridEXContextMenuEventArgs>(this.metricsGrid_ContextMenuDisplay);
            this.metricsGrid.ContextMenuCreate += new System.EventHandler<Garvatec.Windows.UI.ContextMenuEventArgs>(this.metricsGrid_ContextMenuCreate);
            this.metricsGrid.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.GridEX_Error);
            // 
            // chartPanel
            // 
            this.chartPanel.InnerContainer = this.chartPanelContainer;
            this.chartPanel.Location = new System.Drawing.Point(0, 25);
            this.chartPanel.Name = "chartPanel";
            this.chartPanel.Size = new System.Drawing.Size(505, 175);
            this.chartPanel.TabIndex = 4;
            this.chartPanel.Text = "Presentation";
            // 
            // chartPanelContainer
            // 
            this.chartPanelContainer.Controls.Add(this.definitionEditor);
            this.chartPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.chartPanelContainer.Name = "chartPanelContainer";
            this.chartPanelContainer.Size = new System.Drawing.Size(503, 173);
            this.chartPanelContainer.TabIndex = 0;
            // 
            // definitionEditor
            // 
            this.definitionEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.definitionEditor.Location = new System.Drawing.Point(0, 0);
            this.definitionEditor.Name = "definitionEditor";
            this.definitionEditor.SelectedSeries = null;
            this.definitionEditor.Size = new System.Drawing.Size(503, 173);
            this.definitionEditor.TabIndex = 0;
            this.definitionEditor.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.definitionEditor.SelectedSeriesChanged += new System.EventHandler<Garvatec.Monitor.Windows.UI.Internal.MetricAnalysisSeriesDefinitionEventArgs>(this.definitionEditor_SelectedSeriesChanged);
            this.definitionEditor.SeriesOpened += new System.EventHandler<Garvatec.Monitor.Windows.UI.Internal.MetricAnalysisSeriesDefinitionEventArgs>(this.definitionEditor_SeriesOpened);
            // 
            // contentPanel
            // 
            this.contentPanel.InnerContainer = this.contentPanelContainer;
            this.contentPanel.Location = new System.Drawing.Point(0, 28);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(505, 160);
            this.contentPanel.TabIndex = 4;
            this.contentPanel.Text = "Content";
            // 
            // contentPanelContainer
            // 
            this.contentPanelContainer.Controls.Add(this.lblNoSeries);
            this.contentPanelContainer.Controls.Add(this.metricChart);
            this.contentPanelContainer.Location = new System.Drawing.Point(1, 1);
            this.contentPanelContainer.Name = "contentPanelContainer";
            this.contentPanelContainer.Size = new System.Drawing.Size(503, 158);
            this.contentPanelContainer.TabIndex = 0;
            // 
            // UIMetricsChartView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.contentDetailPanel);
            this.Controls.Add(this.TopRebar1);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "UIMetricsChartView";
            this.Size = new System.Drawing.Size(505, 388);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.metricChartView_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(chartTemplateSeriesLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricSeriesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.graphContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricCommandBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentDetailPanel)).EndInit();
            this.contentDetailPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detailPanel)).EndInit();
            this.detailPanel.ResumeLayout(false);
            this.detailPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataPanel)).EndInit();
            this.dataPanel.ResumeLayout(false);
            this.dataPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.metricsPanel)).EndInit();
            this.metricsPanel.ResumeLayout(false);
            this.metricsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartPanel)).EndInit();
            this.chartPanel.ResumeLayout(false);
            this.chartPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contentPanel)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.contentPanelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
