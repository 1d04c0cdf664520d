/*
 * Runs a modal dialog where the user picks which values of one metric to add, as trends, to a
 * trend analysis definition. SelectMetrics builds a scratch TrendAnalysis, and DisplayMetric fills
 * it (one trend per value when the metric is an event metric) and binds the grid to its trend list
 * before the dialog is shown. Grid events keep the preview graph showing a copy of the selected or
 * current trend, and tick the Visible cell of rows the user edits. ValidateData enables OK only
 * while some row is visible. On OK, each visible trend is copied into the caller's definition,
 * with its metric added first if it is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;


namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal class NewMetricTrendDialog : XtraForm
    {
        /// <summary>
        /// Scratch analysis, replaced on every SelectMetrics call. The grid is bound to its Trends,
        /// so user edits land here and reach the caller only on OK.
        /// </summary>
        private TrendAnalysis m_Analysis;

        public NewMetricTrendDialog(VisualStyle visualStyle)
        {
            InitializeComponent();

            // The hidden ribbon's bar manager is shared by the preview graph here and by the grid
            // in InitializeGrid.
            previewGraph.BarManager = ribbonControl.Manager;

            // this is required for Windows7 display woes
            FormTools.ApplyOSFont(this);

            // now fix the chm file path for help
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            // Must follow InitializeComponent, because it reads the "interval" column from the
            // designer layout.
            InitializeGrid();

            // Set after the grid exists, since the property only forwards to the grid.
            VisualStyle = visualStyle;
        }

        #region Public Methods and Properties

        /// <summary>
        /// Adds the selected metric  (or the requested metric instance if any) to the provided trend analysis 
        /// definition as a visible trend.  User interaction triggers by selecting the metric and multiple 
        /// trend definitions are added if user chose that.
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="selectedMetric"></param>
        /// <returns>true if the user cancelled the dialog, false otherwise.</returns>
        public bool SelectMetrics(TrendAnalysisDefinition definition, Garvatec.Monitor.Metric selectedMetric)
        {
            // A fresh analysis per call keeps trends from an earlier call out of this one.
            m_Analysis = new TrendAnalysis();
            DisplayMetric(selectedMetric);

            // Blocks until the user closes the dialog; OK and Cancel set the result through their
            // DialogResult properties.
            DialogResult result = base.ShowDialog();
            if (result == DialogResult.OK)
            {
                //first we need to get the metrics we'll need
                foreach (TrendAnalysisTrendDefinition trend in m_Analysis.Definition.Trends)
                {
                    if (trend.Visible)
                    {
                        // Several visible values of one event metric share one metric entry. For
                        // example, three ticked rows add the metric once and three trend copies.
                        if (!(definition.Metrics.Contains(trend.Metric)))
                        {
                            definition.Metrics.Add(trend.Metric);
                        }

                        //add a copy
                        definition.Trends.Add(new TrendAnalysisTrendDefinition(definition, trend));
                    }
                }
            }

            // OK yields false and Cancel yields true, matching the documented return value.
            return (result == DialogResult.Cancel);
        }

        #region VisualStyle support

        /// <summary>
        /// The visual style of this window
        /// </summary>
        public VisualStyle VisualStyle
        {
            get
            {
                return metricsGrid.VisualStyle;
            }

            set
            {
                metricsGrid.VisualStyle = value;
            }
        }

        #endregion

        #endregion

        #region Private Methods
        private void DisplayCurrentTrend(TrendAnalysisTrendDefinition curTrend)
        {
            // A null trend (nothing selected) clears the preview instead.
            if (curTrend != null)
            {
                try
                {
                    // BeginInit/EndInit batch the clear and the add so the graph refreshes once.
                    // The finally block still ends the batch if the add throws.
                    previewGraph.Analysis.BeginInit();
                    // The graph gets its own copy forced to Visible, so the preview shows even for
                    // an unticked row and never shares the grid's trend object.
                    previewGraph.Analysis.Definition.Trends.Clear();

                    //add a copy
                    previewGraph.Analysis.Definition.Trends.Add(new TrendAnalysisTrendDefinition(previewGraph.Analysis.Definition, curTrend) { Visible = true });
                }
                finally
                {
                    previewGraph.Analysis.EndInit();
                }
            }
            else
            {
                previewGraph.Clear();
            }
        }
        private void DisplayMetric(Garvatec.Monitor.Metric selectedMetric)
        {
            // The caption is formatted with the current culture, like other user-facing text.
            lblCaption.Text = string.Format(CultureInfo.CurrentCulture, "Adding {0} To Graph", selectedMetric.Caption);

            TrendAnalysisTrendDefinition defaultTrend = null;
            // The metric is registered even when it yields no trends (a sampled metric or another
            // kind). The grid is then empty and ValidateData leaves OK disabled.
            m_Analysis.Definition.Metrics.Add(selectedMetric);
            //start by getting the sample interval
            if (!(selectedMetric is SampledMetric))
            {
                if (selectedMetric is EventMetric)
                {
                    TimeSpan intervalSpan = selectedMetric.EndDateTime - selectedMetric.StartDateTime;
                    MetricSampleInterval interval = MetricSampleInterval.Default;
                    // Shorter spans get finer intervals. A 2-second span gives TenthSecond, a
                    // 90-second span gives HalfSecond, and a 10-minute span keeps Default.
                    if (intervalSpan.TotalMinutes < 3.0)
                    {
                        if (intervalSpan.TotalSeconds < 3.0)
                        {
                            interval = MetricSampleInterval.TenthSecond;
                        }
                        else
                        {
                            interval = MetricSampleInterval.HalfSecond;
                        }
                    }

                    EventMetricDefinition metricDef = ((EventMetric)selectedMetric).Definition;
                    // If the definition has no default value this is null, and no row is
                    // preselected.
                    EventMetricValueDefinition defaultValue = (EventMetricValueDefinition)metricDef.DefaultValue;
                    foreach (EventMetricValueDefinition valueDef in metricDef.Values)
                    {
                        // One trend per event value, all built with the interval chosen above.
                        TrendAnalysisTrendDefinition trend = m_Analysis.Definition.Trends.Add(selectedMetric, valueDef, false, interval, 1);
                        trend.Caption = valueDef.Caption; //just tweak it.

                        // Matched by identity, so only the exact object listed in Values becomes
                        // the default row.
                        if ((defaultValue != null) && (ReferenceEquals(valueDef, defaultValue)))
                        {
                            defaultTrend = trend;
                        }
                    }
                }
            }

            //now we need to populate the grid and select the correct row.
            metricsGrid.SetDataBinding(m_Analysis.Definition.Trends, string.Empty);
            ((Control)metricsGrid).BindingContext = new BindingContext();

            // Clearing first leaves the default row as the only selection. Setting Row and calling
            // EnsureVisible make it current and scroll it into view.
            if (defaultTrend != null)
            {
                GridEXRow newRow = metricsGrid.GetRow(defaultTrend);
                metricsGrid.SelectedItems.Clear();
                metricsGrid.SelectedItems.Add(newRow.Position);
                metricsGrid.Row = newRow.Position;
                metricsGrid.EnsureVisible(newRow.Position);
            }

            // Sets the initial OK state for the freshly bound rows.
            ValidateData();
        }
        /// <summary>
        /// Internally used methos to initialize the datagrid with column properties and default visible data
        /// </summary>
        private void InitializeGrid()
        {
            //first we set up our Ribbon control
            metricsGrid.BarManager = ribbonControl.Manager;

            // Overwrite the values list for the Interval to make the caption nicer
            GridEXValueListItemCollection intervalItems = metricsGrid.RootTable.Columns["interval"].ValueList;
            // The designer's list is replaced by one entry per MetricSampleInterval value, each
            // captioned with its enum name.
            intervalItems.Clear();

            foreach (Enum enumVal in Enum.GetValues(typeof(MetricSampleInterval)))
            {
                intervalItems.Add(enumVal, enumVal.ToString());
            }
        }
        private void SetRowToDisplay(GridEXRow row)
        {
            // Ticking Visible means any trend the user edits is returned to the caller on OK.
            row.Cells["Visible"].Value = true; //we just wen tto select this thing to do stuff with it. checked!

            // Re-evaluated because the tick may be the first visible row.
            ValidateData();
        }

        /// <summary>
        /// Enables the OK button only when at least one row is marked visible
        /// </summary>
        private void ValidateData()
        {
            bool visibleExists = false;
            // Stops at the first ticked row. With no rows at all, OK stays disabled.
            foreach (GridEXRow row in metricsGrid.GetRows())
            {
                if ((bool)(row.Cells["Visible"].Value))
                {
                    visibleExists = true;
                    break;
                }
            }

            btnOK.Enabled = visibleExists;
        }

        #endregion

        #region Events
        private void metricsGrid_SelectionChanged(object sender, EventArgs e)
        {
            TrendAnalysisTrendDefinition curTrend = null;

            // The grid allows multiple selection, but the preview shows only the first selected
            // item that maps to a trend. If none maps, the graph is cleared.
            foreach (GridEXSelectedItem item in metricsGrid.SelectedItems)
            {
                TrendAnalysisTrendDefinition itemTrend = metricsGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(item.GetRow());
                if (itemTrend != null)
                {
                    curTrend = itemTrend;
                    break;
                }
            }

            DisplayCurrentTrend(curTrend);
        }

        private void metricsGrid_CellUpdated(object sender, ColumnActionEventArgs e)
        {
            // The preview follows the current row, and OK is re-checked because the updated cell
            // may be Visible.
            TrendAnalysisTrendDefinition curTrend = metricsGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(metricsGrid.CurrentRow);

            DisplayCurrentTrend(curTrend);

            ValidateData();
        }

        private void metricsGrid_DropDownHide(object sender, DropDownHideEventArgs e)
        {
            // Commits the dropdown's choice to the bound trend first; otherwise the preview would
            // read the old value.
            metricsGrid.UpdateData();
            TrendAnalysisTrendDefinition curTrend = metricsGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(metricsGrid.CurrentRow);
            DisplayCurrentTrend(curTrend);

            // Ticks the current row and re-validates, so the changed trend is kept.
            SetRowToDisplay(metricsGrid.CurrentRow); //always do this if you changed something        
        }

        private void metricsGrid_ColumnButtonClick(object sender, ColumnActionEventArgs e)
        {
            TrendAnalysisTrendDefinition curTrend = metricsGrid.ObjectFromRow<TrendAnalysisTrendDefinition>(metricsGrid.CurrentRow);

            // Copies are passed by reference to the editor, so the trend changes only if the
            // editor returns OK.
            MetricSampleInterval interval = curTrend.Interval;
            int intervals = curTrend.Intervals;

            DialogResult editResult;
            using (UIMetricSampleIntervalDialog editor = new UIMetricSampleIntervalDialog())
            {
                editor.VisualStyle = this.VisualStyle;
                editResult = editor.EditInterval(ref interval, ref intervals);
            }

            if (editResult == DialogResult.OK)
            {
                //accept results
                curTrend.Intervals = intervals;
                curTrend.Interval = interval;

                // The cell text is set from the trend's caption so the row shows values that were
                // edited outside the grid.
                metricsGrid.CurrentRow.Cells[e.Column].Text = curTrend.IntervalCaption;
                DisplayCurrentTrend(curTrend);
                SetRowToDisplay(metricsGrid.CurrentRow); //always do this if you changed something
            }
        }

        private void metricsGrid_CellValueChanged(object sender, ColumnActionEventArgs e)
        {
            // The column key is compared case-insensitively, and committing at once lets
            // ValidateData see the new tick.
            if (e.Column.Key.Equals("Visible", StringComparison.OrdinalIgnoreCase))
            {
                //commit the changes -- otherwise we have caching
                metricsGrid.UpdateData();
            }
        }
        #endregion

        #region Auto-generated Code

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no container-owned components. The base
            // call disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout. It loads the grid's column layout from resources, wires the five
        /// grid handlers, and makes OK and Cancel the Enter and Escape buttons of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout metricsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewMetricTrendDialog));
            this.metricGridPreviewSplitContainer = new System.Windows.Forms.SplitContainer();
            this.metricsGrid = new Garvatec.Windows.UI.UIGridEX();
            this.previewGraph = new Garvatec.Monitor.Windows.UI.UIMetricGraph();
            this.lblInstruction = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.commandPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.dialogBackgroundPanel = new Janus.Windows.EditControls.UIGroupBox();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.contentPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.metricGridPreviewSplitContainer)).BeginInit();
            this.metricGridPreviewSplitContainer.Panel1.SuspendLayout();
            this.metricGridPreviewSplitContainer.Panel2.SuspendLayout();
            this.metricGridPreviewSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).BeginInit();
            this.commandPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).BeginInit();
            this.dialogBackgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // metricGridPreviewSplitContainer
            // 
            this.metricGridPreviewSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.metricGridPreviewSplitContainer.BackColor = System.Drawing.Color.Transparent;
            this.metricGridPreviewSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.metricGridPreviewSplitContainer.Location = new System.Drawing.Point(12, 65);
            this.metricGridPreviewSplitContainer.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
            this.metricGridPreviewSplitContainer.Name = "metricGridPreviewSplitContainer";
            this.metricGridPreviewSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // metricGridPreviewSplitContainer.Panel1
            // 
            this.metricGridPreviewSplitContainer.Panel1.Controls.Add(this.metricsGrid);
            // 
            // metricGridPreviewSplitContainer.Panel2
            // 
            this.metricGridPreviewSplitContainer.Panel2.Controls.Add(this.previewGraph);
            this.metricGridPreviewSplitContainer.Size = new System.Drawing.Size(532, 261);
            this.metricGridPreviewSplitContainer.SplitterDistance = 144;
            this.metricGridPreviewSplitContainer.TabIndex = 0;
            // 
            // metricsGrid
            // 
            this.metricsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.metricsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.metricsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.AdmitMoreInfo;
            metricsGrid_DesignTimeLayout.LayoutString = resources.GetString("metricsGrid_DesignTimeLayout.LayoutString");
            this.metricsGrid.DesignTimeLayout = metricsGrid_DesignTimeLayout;
            this.metricsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metricsGrid.EnterKeyBehavior = Janus.Windows.GridEX.EnterKeyBehavior.MoveToNextCell;
            this.metricsGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.metricsGrid.GroupByBoxVisible = false;
            this.metricsGrid.Location = new System.Drawing.Point(0, 0);
            this.metricsGrid.Name = "metricsGrid";
            this.metricsGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.metricsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.metricsGrid.Size = new System.Drawing.Size(532, 144);
            this.metricsGrid.TabIndex = 0;
            this.metricsGrid.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.metricsGrid_CellValueChanged);
            this.metricsGrid.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.metricsGrid_CellUpdated);
            this.metricsGrid.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.metricsGrid_ColumnButtonClick);
            this.metricsGrid.DropDownHide += new Janus.Windows.GridEX.DropDownHideEventHandler(this.metricsGrid_DropDownHide);
            this.metricsGrid.SelectionChanged += new System.EventHandler(this.metricsGrid_SelectionChanged);
            // 
            // previewGraph
            // 
            this.previewGraph.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.previewGraph.Appearance.Options.UseFont = true;
            this.previewGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewGraph.Location = new System.Drawing.Point(0, 0);
            this.previewGraph.Name = "previewGraph";
            this.previewGraph.ShowAxis = false;
            this.previewGraph.ShowHorizontalGridLines = false;
            this.previewGraph.ShowLegend = false;
            this.previewGraph.ShowTitle = false;
            this.previewGraph.ShowVerticalGridLines = false;
            this.previewGraph.Size = new System.Drawing.Size(532, 113);
            this.previewGraph.TabIndex = 2;
            this.previewGraph.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            // 
            // lblInstruction
            // 
            this.lblInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblInstruction.BackColor = System.Drawing.Color.Transparent;
            this.lblInstruction.Location = new System.Drawing.Point(12, 34);
            this.lblInstruction.Margin = new System.Windows.Forms.Padding(0);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(535, 28);
            this.lblInstruction.TabIndex = 1;
            this.lblInstruction.Text = "The selected metric can be graphed in multiple ways.  Please select the different" +
                " metric values you want to add to the graph:";
            // 
            // lblCaption
            // 
            this.lblCaption.AutoEllipsis = true;
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(12, 12);
            this.lblCaption.Margin = new System.Windows.Forms.Padding(0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(192, 13);
            this.lblCaption.TabIndex = 2;
            this.lblCaption.Text = "Adding <Metric Name> To Graph";
            // 
            // commandPanel
            // 
            this.commandPanel.BackColor = System.Drawing.Color.Transparent;
            this.commandPanel.ColumnCount = 4;
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.commandPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.commandPanel.Controls.Add(this.btnCancel, 2, 0);
            this.commandPanel.Controls.Add(this.btnOK, 1, 0);
            this.commandPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.commandPanel.Location = new System.Drawing.Point(0, 358);
            this.commandPanel.Name = "commandPanel";
            this.commandPanel.RowCount = 1;
            this.commandPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.commandPanel.Size = new System.Drawing.Size(585, 37);
            this.commandPanel.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(215, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // dialogBackgroundPanel
            // 
            this.dialogBackgroundPanel.Controls.Add(this.ribbonControl);
            this.dialogBackgroundPanel.Controls.Add(this.contentPanel);
            this.dialogBackgroundPanel.Controls.Add(this.commandPanel);
            this.dialogBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogBackgroundPanel.FormatStyle.BackColor = System.Drawing.Color.White;
            this.dialogBackgroundPanel.FormatStyle.BackColorGradient = System.Drawing.Color.LightSteelBlue;
            this.dialogBackgroundPanel.FormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
            this.dialogBackgroundPanel.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.dialogBackgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogBackgroundPanel.Margin = new System.Windows.Forms.Padding(0);
            this.dialogBackgroundPanel.Name = "dialogBackgroundPanel";
            this.dialogBackgroundPanel.Size = new System.Drawing.Size(585, 395);
            this.dialogBackgroundPanel.TabIndex = 4;
            this.dialogBackgroundPanel.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
            // 
            // ribbonControl
            // 
            // 
            // 
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 1;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Size = new System.Drawing.Size(585, 47);
            this.ribbonControl.Visible = false;
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contentPanel.Controls.Add(this.lblCaption);
            this.contentPanel.Controls.Add(this.lblInstruction);
            this.contentPanel.Controls.Add(this.metricGridPreviewSplitContainer);
            this.contentPanel.Location = new System.Drawing.Point(12, 12);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(561, 340);
            this.contentPanel.TabIndex = 4;
            // 
            // NewMetricTrendDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(585, 395);
            this.Controls.Add(this.dialogBackgroundPanel);
            this.HelpButton = true;
            this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_MetricGraph_Introduction.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimizeBox = false;
            this.Name = "NewMetricTrendDialog";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Metric To Graph";
            this.metricGridPreviewSplitContainer.Panel1.ResumeLayout(false);
            this.metricGridPreviewSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.metricGridPreviewSplitContainer)).EndInit();
            this.metricGridPreviewSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).EndInit();
            this.commandPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dialogBackgroundPanel)).EndInit();
            this.dialogBackgroundPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer metricGridPreviewSplitContainer;
        /// <summary>
        /// Bound to m_Analysis trends by DisplayMetric. Each row maps back to a
        /// TrendAnalysisTrendDefinition through ObjectFromRow.
        /// </summary>
        private UIGridEX metricsGrid;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.TableLayoutPanel commandPanel;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        /// <summary>
        /// Shows only a single trend copy at a time, with axis, legend, title and grid lines turned
        /// off.
        /// </summary>
        private UIMetricGraph previewGraph;
        private HelpProvider garvatecHelpProvider;
        private Janus.Windows.EditControls.UIGroupBox dialogBackgroundPanel;
        private System.Windows.Forms.Panel contentPanel;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;

        #endregion

        #endregion
    }
}
