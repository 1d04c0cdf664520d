namespace Garvatec.Monitor.Windows.UI
{
    partial class UIMetricsGridView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIMetricsGridView));
            this.mainCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.metricToolBar = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdViewGroupBy1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewGroupBy");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdViewFewerDecimals1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewFewerDecimals");
            this.cmdViewMoreDecimals1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewMoreDecimals");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdViewClear1 = new Janus.Windows.UI.CommandBars.UICommand("cmdViewClear");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdMetricAnalyzeLabel1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAnalyzeLabel");
            this.cmdMetricAnalyze1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAnalyze");
            this.cmdMetricSortByLabel1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortByLabel");
            this.cmdMetricSortBy1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortBy");
            this.cmdMetricSortAscending1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortAscending");
            this.cmdMetricSortDescending1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortDescending");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdMetricExportExcel1 = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricExportExcel");
            this.cmdViewMoreDecimals = new Janus.Windows.UI.CommandBars.UICommand("cmdViewMoreDecimals");
            this.cmdViewFewerDecimals = new Janus.Windows.UI.CommandBars.UICommand("cmdViewFewerDecimals");
            this.cmdViewGroupBy = new Janus.Windows.UI.CommandBars.UICommand("cmdViewGroupBy");
            this.cmdViewClear = new Janus.Windows.UI.CommandBars.UICommand("cmdViewClear");
            this.cmdMetricAnalyze = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAnalyze");
            this.cmdMetricAnalyzeLabel = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricAnalyzeLabel");
            this.cmdMetricSortBy = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortBy");
            this.cmdMetricSortByLabel = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortByLabel");
            this.cmdMetricSortAscending = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortAscending");
            this.cmdMetricSortDescending = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricSortDescending");
            this.cmdMetricExportExcel = new Janus.Windows.UI.CommandBars.UICommand("cmdMetricExportExcel");
            this.imagesCommandManager = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.lblDragMetricHere = new System.Windows.Forms.Label();
            this.metricGrid = new UIMetricGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricToolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainCommandManager
            // 
            this.mainCommandManager.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "View";
            uiCommandCategory2.CategoryName = "Metric";
            this.mainCommandManager.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1,
            uiCommandCategory2});
            this.mainCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricToolBar});
            this.mainCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewMoreDecimals,
            this.cmdViewFewerDecimals,
            this.cmdViewGroupBy,
            this.cmdViewClear,
            this.cmdMetricAnalyze,
            this.cmdMetricAnalyzeLabel,
            this.cmdMetricSortBy,
            this.cmdMetricSortByLabel,
            this.cmdMetricSortAscending,
            this.cmdMetricSortDescending,
            this.cmdMetricExportExcel});
            this.mainCommandManager.ContainerControl = this;
            this.mainCommandManager.Id = new System.Guid("370c9ab9-3003-453a-a6be-c886c11dc15d");
            this.mainCommandManager.ImageList = this.imagesCommandManager;
            this.mainCommandManager.LeftRebar = this.LeftRebar1;
            this.mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            this.mainCommandManager.RightRebar = this.RightRebar1;
            this.mainCommandManager.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.mainCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 426);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(568, 0);
            // 
            // metricToolBar
            // 
            this.metricToolBar.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.metricToolBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.metricToolBar.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.metricToolBar.CommandManager = this.mainCommandManager;
            this.metricToolBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdViewGroupBy1,
            this.Separator1,
            this.cmdViewFewerDecimals1,
            this.cmdViewMoreDecimals1,
            this.Separator2,
            this.cmdViewClear1,
            this.Separator3,
            this.cmdMetricAnalyzeLabel1,
            this.cmdMetricAnalyze1,
            this.cmdMetricSortByLabel1,
            this.cmdMetricSortBy1,
            this.cmdMetricSortAscending1,
            this.cmdMetricSortDescending1,
            this.Separator4,
            this.cmdMetricExportExcel1});
            this.metricToolBar.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.metricToolBar.FullRow = true;
            this.metricToolBar.Key = "metricToolBar";
            this.metricToolBar.Location = new System.Drawing.Point(0, 0);
            this.metricToolBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.metricToolBar.Name = "metricToolBar";
            this.metricToolBar.RowIndex = 0;
            this.metricToolBar.Size = new System.Drawing.Size(568, 28);
            this.metricToolBar.Text = "Metrics Grid";
            // 
            // cmdViewGroupBy1
            // 
            this.cmdViewGroupBy1.Key = "cmdViewGroupBy";
            this.cmdViewGroupBy1.Name = "cmdViewGroupBy1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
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
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cmdViewClear1
            // 
            this.cmdViewClear1.Key = "cmdViewClear";
            this.cmdViewClear1.Name = "cmdViewClear1";
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // cmdMetricAnalyzeLabel1
            // 
            this.cmdMetricAnalyzeLabel1.Key = "cmdMetricAnalyzeLabel";
            this.cmdMetricAnalyzeLabel1.Name = "cmdMetricAnalyzeLabel1";
            // 
            // cmdMetricAnalyze1
            // 
            this.cmdMetricAnalyze1.Key = "cmdMetricAnalyze";
            this.cmdMetricAnalyze1.Name = "cmdMetricAnalyze1";
            // 
            // cmdMetricSortByLabel1
            // 
            this.cmdMetricSortByLabel1.Key = "cmdMetricSortByLabel";
            this.cmdMetricSortByLabel1.Name = "cmdMetricSortByLabel1";
            // 
            // cmdMetricSortBy1
            // 
            this.cmdMetricSortBy1.Key = "cmdMetricSortBy";
            this.cmdMetricSortBy1.Name = "cmdMetricSortBy1";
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
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // cmdMetricExportExcel1
            // 
            this.cmdMetricExportExcel1.Key = "cmdMetricExportExcel";
            this.cmdMetricExportExcel1.Name = "cmdMetricExportExcel1";
            // 
            // cmdViewMoreDecimals
            // 
            this.cmdViewMoreDecimals.ImageKey = "moredecimals";
            this.cmdViewMoreDecimals.Key = "cmdViewMoreDecimals";
            this.cmdViewMoreDecimals.Name = "cmdViewMoreDecimals";
            this.cmdViewMoreDecimals.Text = "More Decimals";
            this.cmdViewMoreDecimals.ToolTipText = "Show more decimal places for numbers";
            this.cmdViewMoreDecimals.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewMoreDecimals_Click);
            // 
            // cmdViewFewerDecimals
            // 
            this.cmdViewFewerDecimals.CategoryName = "View";
            this.cmdViewFewerDecimals.ImageKey = "fewerdecimals";
            this.cmdViewFewerDecimals.Key = "cmdViewFewerDecimals";
            this.cmdViewFewerDecimals.Name = "cmdViewFewerDecimals";
            this.cmdViewFewerDecimals.Text = "Fewer Decimals";
            this.cmdViewFewerDecimals.ToolTipText = "Show fewer decimal places for numbers";
            this.cmdViewFewerDecimals.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewFewerDecimals_Click);
            // 
            // cmdViewGroupBy
            // 
            this.cmdViewGroupBy.CategoryName = "View";
            this.cmdViewGroupBy.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdViewGroupBy.ImageKey = "showgroupbybox";
            this.cmdViewGroupBy.Key = "cmdViewGroupBy";
            this.cmdViewGroupBy.Name = "cmdViewGroupBy";
            this.cmdViewGroupBy.Text = "Group By Box Visible";
            this.cmdViewGroupBy.ToolTipText = "Show \\ Hide the Group By Box at the top of the grid";
            this.cmdViewGroupBy.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewGroupBy_Click);
            // 
            // cmdViewClear
            // 
            this.cmdViewClear.CategoryName = "View";
            this.cmdViewClear.ImageKey = "clear";
            this.cmdViewClear.Key = "cmdViewClear";
            this.cmdViewClear.Name = "cmdViewClear";
            this.cmdViewClear.Text = "Clear";
            this.cmdViewClear.ToolTipText = "Clear the grid of all metric data";
            this.cmdViewClear.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdViewClear_Click);
            // 
            // cmdMetricAnalyze
            // 
            this.cmdMetricAnalyze.CategoryName = "Metric";
            this.cmdMetricAnalyze.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.cmdMetricAnalyze.ControlWidth = 150;
            this.cmdMetricAnalyze.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.cmdMetricAnalyze.Key = "cmdMetricAnalyze";
            this.cmdMetricAnalyze.Name = "cmdMetricAnalyze";
            this.cmdMetricAnalyze.Text = "Analyze";
            this.cmdMetricAnalyze.ToolTipText = "Select a metric value to perform statistical analysis on";
            this.cmdMetricAnalyze.ControlValueChanged += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricAnalyze_ControlValueChanged);
            // 
            // cmdMetricAnalyzeLabel
            // 
            this.cmdMetricAnalyzeLabel.CategoryName = "Metric";
            this.cmdMetricAnalyzeLabel.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.cmdMetricAnalyzeLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Command;
            this.cmdMetricAnalyzeLabel.Key = "cmdMetricAnalyzeLabel";
            this.cmdMetricAnalyzeLabel.Name = "cmdMetricAnalyzeLabel";
            this.cmdMetricAnalyzeLabel.Text = "Analyze";
            // 
            // cmdMetricSortBy
            // 
            this.cmdMetricSortBy.CategoryName = "Metric";
            this.cmdMetricSortBy.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.cmdMetricSortBy.ControlWidth = 110;
            this.cmdMetricSortBy.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.cmdMetricSortBy.Key = "cmdMetricSortBy";
            this.cmdMetricSortBy.Name = "cmdMetricSortBy";
            this.cmdMetricSortBy.Text = "Sort By";
            this.cmdMetricSortBy.ToolTipText = "Sort groups of events by this analysis value";
            this.cmdMetricSortBy.ControlValueChanged += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricSortBy_ControlValueChanged);
            // 
            // cmdMetricSortByLabel
            // 
            this.cmdMetricSortByLabel.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.cmdMetricSortByLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Command;
            this.cmdMetricSortByLabel.Key = "cmdMetricSortByLabel";
            this.cmdMetricSortByLabel.Name = "cmdMetricSortByLabel";
            this.cmdMetricSortByLabel.Text = "Sort By";
            // 
            // cmdMetricSortAscending
            // 
            this.cmdMetricSortAscending.CategoryName = "Metric";
            this.cmdMetricSortAscending.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdMetricSortAscending.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdMetricSortAscending.ImageKey = "sortasc";
            this.cmdMetricSortAscending.Key = "cmdMetricSortAscending";
            this.cmdMetricSortAscending.Name = "cmdMetricSortAscending";
            this.cmdMetricSortAscending.Text = "Sort Ascending";
            this.cmdMetricSortAscending.ToolTipText = "Display values in ascending order";
            this.cmdMetricSortAscending.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricSortAscending_Click);
            // 
            // cmdMetricSortDescending
            // 
            this.cmdMetricSortDescending.CategoryName = "Metric";
            this.cmdMetricSortDescending.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdMetricSortDescending.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdMetricSortDescending.ImageKey = "sordesc";
            this.cmdMetricSortDescending.Key = "cmdMetricSortDescending";
            this.cmdMetricSortDescending.Name = "cmdMetricSortDescending";
            this.cmdMetricSortDescending.Text = "Sort Descending";
            this.cmdMetricSortDescending.ToolTipText = "Display values in descending order";
            this.cmdMetricSortDescending.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricSortDescending_Click);
            // 
            // cmdMetricExportExcel
            // 
            this.cmdMetricExportExcel.CategoryName = "Metric";
            this.cmdMetricExportExcel.ImageKey = "exportexcel";
            this.cmdMetricExportExcel.Key = "cmdMetricExportExcel";
            this.cmdMetricExportExcel.Name = "cmdMetricExportExcel";
            this.cmdMetricExportExcel.Text = "Export to Excel";
            this.cmdMetricExportExcel.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMetricExportExcel_Click);
            // 
            // imagesCommandManager
            // 
            this.imagesCommandManager.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesCommandManager.ImageStream")));
            this.imagesCommandManager.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesCommandManager.Images.SetKeyName(0, "folder_closed");
            this.imagesCommandManager.Images.SetKeyName(1, "folder_open");
            this.imagesCommandManager.Images.SetKeyName(2, "showhistogram");
            this.imagesCommandManager.Images.SetKeyName(3, "showfilter");
            this.imagesCommandManager.Images.SetKeyName(4, "showgroupbybox");
            this.imagesCommandManager.Images.SetKeyName(5, "showdetails");
            this.imagesCommandManager.Images.SetKeyName(6, "showcomments");
            this.imagesCommandManager.Images.SetKeyName(7, "eventmetric");
            this.imagesCommandManager.Images.SetKeyName(8, "metricdefinition");
            this.imagesCommandManager.Images.SetKeyName(9, "expandall");
            this.imagesCommandManager.Images.SetKeyName(10, "movefirst");
            this.imagesCommandManager.Images.SetKeyName(11, "moveprevious");
            this.imagesCommandManager.Images.SetKeyName(12, "movenext");
            this.imagesCommandManager.Images.SetKeyName(13, "movelast");
            this.imagesCommandManager.Images.SetKeyName(14, "reset");
            this.imagesCommandManager.Images.SetKeyName(15, "find");
            this.imagesCommandManager.Images.SetKeyName(16, "findnext");
            this.imagesCommandManager.Images.SetKeyName(17, "findprev");
            this.imagesCommandManager.Images.SetKeyName(18, "fewerdecimals");
            this.imagesCommandManager.Images.SetKeyName(19, "moredecimals");
            this.imagesCommandManager.Images.SetKeyName(20, "clear");
            this.imagesCommandManager.Images.SetKeyName(21, "sortasc");
            this.imagesCommandManager.Images.SetKeyName(22, "sordesc");
            this.imagesCommandManager.Images.SetKeyName(23, "exportexcel");
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.mainCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 26);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 400);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.mainCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(568, 26);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 400);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.metricToolBar});
            this.TopRebar1.CommandManager = this.mainCommandManager;
            this.TopRebar1.Controls.Add(this.metricToolBar);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(568, 28);
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // lblDragMetricHere
            // 
            this.lblDragMetricHere.BackColor = System.Drawing.SystemColors.Window;
            this.lblDragMetricHere.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.garvatecHelpProvider.SetHelpKeyword(this.lblDragMetricHere, "Viewer_Session_MetricGrid_Introduction.html");
            this.garvatecHelpProvider.SetHelpNavigator(this.lblDragMetricHere, System.Windows.Forms.HelpNavigator.Topic);
            this.garvatecHelpProvider.SetHelpString(this.lblDragMetricHere, "");
            this.lblDragMetricHere.Location = new System.Drawing.Point(3, 40);
            this.lblDragMetricHere.Name = "lblDragMetricHere";
            this.garvatecHelpProvider.SetShowHelp(this.lblDragMetricHere, true);
            this.lblDragMetricHere.Size = new System.Drawing.Size(565, 203);
            this.lblDragMetricHere.TabIndex = 11;
            this.lblDragMetricHere.Text = "Drag && drop a metric here to show a metric grid";
            this.lblDragMetricHere.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // metricGrid
            // 
            this.metricGrid.AllowDrop = true;
            this.metricGrid.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.metricGrid.Appearance.Options.UseFont = true;
            this.metricGrid.Location = new System.Drawing.Point(16, 266);
            this.metricGrid.Mode = MetricGridMode.Details;
            this.metricGrid.Name = "metricGrid";
            this.metricGrid.Size = new System.Drawing.Size(506, 134);
            this.metricGrid.TabIndex = 12;
            this.metricGrid.Title = "(No current metrics)";
            this.metricGrid.AnalysisValuesChanged += new System.EventHandler(this.metricGrid_AnalysisValuesChanged);
            this.metricGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.metricGrid_RowDoubleClick);
            // 
            // UIMetricsGridView
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metricGrid);
            this.Controls.Add(this.lblDragMetricHere);
            this.Controls.Add(this.TopRebar1);
            this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_MetricGrid_Introduction.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "UIMetricsGridView";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(568, 426);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.metricGridView_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.metricGridView_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.mainCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.metricToolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.UI.CommandBars.UICommandManager mainCommandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar metricToolBar;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewFewerDecimals1;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewMoreDecimals1;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewMoreDecimals;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewFewerDecimals;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewGroupBy;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewGroupBy1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private System.Windows.Forms.ImageList imagesCommandManager;
        private UIMetricGrid metricGrid;
        private System.Windows.Forms.Label lblDragMetricHere;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewClear1;
        private Janus.Windows.UI.CommandBars.UICommand Separator3;
        private Janus.Windows.UI.CommandBars.UICommand cmdViewClear;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricAnalyzeLabel1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricAnalyze1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortByLabel1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortBy1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricAnalyze;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricAnalyzeLabel;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortBy;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortByLabel;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortAscending1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortDescending1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortAscending;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricSortDescending;
        private Janus.Windows.UI.CommandBars.UICommand Separator4;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricExportExcel1;
        private Janus.Windows.UI.CommandBars.UICommand cmdMetricExportExcel;
    }
}
