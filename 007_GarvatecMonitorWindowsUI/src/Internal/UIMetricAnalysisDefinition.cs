/*
 * Edits a MetricAnalysisDefinition through a caption text box, four "Show" check boxes and a grid
 * bound directly to the definition's Series collection. Values flow both ways. Control handlers
 * write into the definition unless m_Loading is set, and Definition_PropertyChanged copies
 * definition changes back into the controls, assigning only when the values differ so the two
 * paths do not loop. Grid selection goes through SetDisplaySelectedSeries, which highlights the
 * series with a format condition and moves the grid to it; m_SelectedSeriesChanging stops the
 * selection events this causes from re-entering. The context menu items are created once, then
 * shown or hidden and tied to a row in m_CurrentSeries each time the menu opens.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;

using Garvatec.Monitor;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;


namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal partial class UIMetricAnalysisDefinition : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Key of the grid format style whose colors GridSetHighlightCondition copies into the
        /// highlight condition.
        /// </summary>
        private const string HighlightFormatStyle = "HighlightFormatStyle";

        /// <summary>
        /// Key of the single highlight format condition on the root table, used to find and remove
        /// the previous highlight before a new one is added.
        /// </summary>
        private const string HighlightFormatCondition = "Highlight";
        private const string MenuKeyEditSeries = "fnEditSeries";
        private const string MenuKeyRemoveSeries = "fnRemoveSeries";


        /// <summary>
        /// The definition being edited; null leaves every input disabled. While it is set, this
        /// control is subscribed to its PropertyChanged event.
        /// </summary>
        private MetricAnalysisDefinition m_Definition;
        private MetricAnalysisSeriesDefinition m_SelectedSeries;
        /// <summary>
        /// True while SetDisplayDefinition copies values into the controls, so the resulting
        /// TextChanged and CheckedChanged events do not write the same values back.
        /// </summary>
        private bool m_Loading;
        /// <summary>
        /// True while SetDisplaySelectedSeries runs, so grid selection changes caused by its own
        /// Find call, and nested calls to it, return early.
        /// </summary>
        private bool m_SelectedSeriesChanging;

        /// <summary>
        /// Created in seriesGrid_ContextMenuCreate; seriesGrid_ContextMenuDisplay sets their
        /// visibility on the assumption that they already exist.
        /// </summary>
        private BarItem m_EditSeriesCommand;
        private BarItem m_RemoveSeriesCommand;
        /// <summary>
        /// The series under the row where the context menu was opened, or null when it was opened
        /// off a record row; read by both menu click handlers.
        /// </summary>
        private MetricAnalysisSeriesDefinition m_CurrentSeries;


        /// <summary>
        /// Raised only when the user changes the grid selection, not when SelectedSeries is
        /// assigned in code.
        /// </summary>
        public event EventHandler<MetricAnalysisSeriesDefinitionEventArgs> SelectedSeriesChanged;
        /// <summary>
        /// Raised by double-clicking a record row or by the Edit Series menu item.
        /// </summary>
        public event EventHandler<MetricAnalysisSeriesDefinitionEventArgs> SeriesOpened;

        public UIMetricAnalysisDefinition()
        {
            InitializeComponent();

            //clear out the normal filter/sort since that doesn't make sense with this nice of a grid.
            seriesGrid.SetOption(UIGridEXCommand.ClearFilters, false);
            seriesGrid.SetOption(UIGridEXCommand.ClearGrouping, false);
            seriesGrid.SetOption(UIGridEXCommand.ClearSorting, false);
            seriesGrid.SetOption(UIGridEXCommand.ColumnChooser, false);
            seriesGrid.SetOption(UIGridEXCommand.FieldChooser, false);
            seriesGrid.SetOption(UIGridEXCommand.FileExport, false);
            seriesGrid.SetOption(UIGridEXCommand.FilterApply, false);
            seriesGrid.SetOption(UIGridEXCommand.FilterClear, false);
            seriesGrid.SetOption(UIGridEXCommand.FilterEditor, false);
            seriesGrid.SetOption(UIGridEXCommand.FilterFilter, false);
            seriesGrid.SetOption(UIGridEXCommand.GroupByBox, false);
            seriesGrid.SetOption(UIGridEXCommand.RemoveGroup, false);
            seriesGrid.SetOption(UIGridEXCommand.SortAscending, false);

            // m_Definition is still null here, and a null-to-null call is not skipped, so the
            // control starts with all inputs disabled and an empty title.
            SetDisplayDefinition(null);
        }


        [Description("The bar manager to use for context menus")]
        [Browsable(true), DefaultValue(null)]
        public BarManager BarManager
        {
            get
            {
                return seriesGrid.BarManager;
            }
            set
            {
                seriesGrid.BarManager = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MetricAnalysisDefinition Definition
        {
            get
            {
                return m_Definition;
            }
            set
            {
                // Assigning the same non-null instance is a no-op; a different instance unhooks
                // the old one and rebinds every control.
                SetDisplayDefinition(value);
            }
        }

        public MetricAnalysisSeriesDefinition SelectedSeries
        {
            get
            {
                return m_SelectedSeries;
            }
            set
            {
                // Highlights and moves to the series without raising SelectedSeriesChanged.
                SetDisplaySelectedSeries(value);
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [Description("The baseline visual style for the control and all of its contained controls.")]
        [DefaultValue(Janus.Windows.GridEX.VisualStyle.Office2007)]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get
            {
                return seriesGrid.VisualStyle;
            }
            set
            {
                seriesGrid.VisualStyle = value;

                // The grid style is converted into the check box style and the panel style so the
                // child controls match the grid.
                var janusStyle = VisualStyleConverter.ToUI(value);
                chkShowGroupLabels.VisualStyle = janusStyle;
                chkShowGroupTitle.VisualStyle = janusStyle;
                chkShowLegend.VisualStyle = janusStyle;
                chkShowTitle.VisualStyle = janusStyle;
                showGroupBox.VisualStyle = VisualStyleConverter.ToPanel(value);
            }
        }


        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // Keeps the title box and the group box on the same background as the control.
            SetDisplayBackColor();
        }

        private void ActionOpenSeries(MetricAnalysisSeriesDefinition series)
        {
            OnSeriesOpened(series);
        }

        private void GridSetHighlightCondition(GridEXFilterCondition condition)
        {
            // Only one highlight exists at a time: any previous one is removed before a new one is
            // added.
            GridEXFormatConditionCollection formatConditions = seriesGrid.RootTable.FormatConditions;

            if (formatConditions.Count > 0)
            {
                //remove the highlight format if we have one
                try
                {
                    // Any exception from looking up or removing the old condition is swallowed, so
                    // a missing highlight does not stop the new one from being applied.
                    formatConditions.Remove(formatConditions[HighlightFormatCondition]);
                }
// ReSharper disable once EmptyGeneralCatchClause
                catch
                {}
            }

            // A null condition only clears the highlight.
            if (condition == null) //without a selection, we're done
                return;

            //now we update the grid formatting to highlight the item that's being edited.
            GridEXFormatCondition format = new GridEXFormatCondition();

            GridEXFormatStyle highlightStyle = seriesGrid.FormatStyles[HighlightFormatStyle];

            //Janus makes it hard to set the backcolor without returning an empty object
            //(which causes the display problem I had in the first place), so I'm cloning
            //the colors into a new object.
            format.FormatStyle.BackColor = highlightStyle.BackColor;
            // Only the three color settings are copied from the named style into the new
            // condition's own style object.
            format.FormatStyle.BackColorGradient = highlightStyle.BackColorGradient;
            format.FormatStyle.BackgroundGradientMode = highlightStyle.BackgroundGradientMode;

            format.Key = HighlightFormatCondition;
            // A clone is stored, so the condition the caller also passes to Find is not shared
            // with the grid's format condition.
            format.FilterCondition = condition.Clone();

            formatConditions.Add(format);
        }



        private void SetDisplayBackColor()
        {
            txtChartTitle.BackColor = BackColor;
            showGroupBox.BackColor = BackColor;
        }


        private void SetDisplayDefinition(MetricAnalysisDefinition definition)
        {
            // The same non-null instance returns early; null to null falls through and runs the
            // disabled setup again.
            if (ReferenceEquals(m_Definition, definition))
            {
                if (definition != null)
                    return; //already set right
            }

            // Set before the control values are touched so the change handlers ignore them;
            // cleared at the end of the method.
            m_Loading = true;

            // Unhook the old definition so its later changes no longer reach this control.
            if (m_Definition != null)
                m_Definition.PropertyChanged -= Definition_PropertyChanged;

            m_Definition = definition;


            if (m_Definition == null)
            {
                txtChartTitle.Enabled = false;
                txtChartTitle.Text = string.Empty;

                showGroupBox.Enabled = false;

                //disable the grid
                seriesGrid.DataSource = null;
                seriesGrid.Enabled = false;

                //configure the comparison list
                chkShowGroupLabels.Enabled = false;
                chkShowGroupTitle.Enabled = false;
                chkShowLegend.Enabled = false;
                chkShowTitle.Enabled = false;

            }
            else
            {
                txtChartTitle.Text = m_Definition.Caption;
                txtChartTitle.Enabled = true;

                //populate the compare list
                chkShowGroupLabels.Checked = m_Definition.ShowGroupLabels;
                chkShowGroupTitle.Checked = m_Definition.ShowGroupTitle;
                chkShowLegend.Checked = m_Definition.ShowLegend;
                chkShowTitle.Checked = m_Definition.ShowTitle;

                showGroupBox.Enabled = true;
                chkShowGroupLabels.Enabled = true;
                chkShowGroupTitle.Enabled = true;
                chkShowLegend.Enabled = true;
                chkShowTitle.Enabled = true;
                               
                //populate the grid
                seriesGrid.SetDataBinding(m_Definition.Series, string.Empty);
                seriesGrid.Enabled = true;

                // Subscribed only after the controls show the definition's values.
                m_Definition.PropertyChanged += Definition_PropertyChanged;
            }

            m_Loading = false;
        }

        private void SetDisplaySelectedSeries(MetricAnalysisSeriesDefinition newSeries)
        {
            // The wait cursor covers the whole change, including the grid search.
            using (WaitCursorManager wait = new WaitCursorManager(this))
            {
                if (m_SelectedSeriesChanging)
                    return;

                // The same non-null series returns early; null to null clears the highlight again.
                if (ReferenceEquals(m_SelectedSeries, newSeries))
                {
                    if (newSeries != null)
                        return; //what we're getting is already selected
                }

                // Raising SelectedSeriesChanged is left to seriesGrid_SelectionChanged, which this
                // flag keeps quiet while the grid moves.
                m_SelectedSeriesChanging = true; //track this so we don't send events upstream.
                try
                {
                    m_SelectedSeries = newSeries;

                    if (m_SelectedSeries == null)
                    {
                        GridSetHighlightCondition(null);
                    }
                    else if (seriesGrid.RootTable != null)
                    {
                        // Matches the row whose Id column equals the selected series' Id; for
                        // example, a series with Id 7 highlights and finds the row where Id is 7.
                        // The root table must have an Id column.
                        GridEXFilterCondition condition = new GridEXFilterCondition(seriesGrid.RootTable.Columns["Id"], ConditionOperator.Equal, m_SelectedSeries.Id);

                        GridSetHighlightCondition(condition);

                        seriesGrid.Find(condition, -1, 1); //find next guy only, we should be sure to get the first one.
                    }
                }
                finally
                {
                    // Cleared in finally so an exception from the grid cannot leave the flag set
                    // and block every later selection.
                    m_SelectedSeriesChanging = false;
                }
            }
        }

        private void OnSelectedSeriesChanged(MetricAnalysisSeriesDefinition selectedSeries)
        {
            // The handler is copied to a local first, so one removed between the null check and
            // the call is not invoked as null.
            EventHandler<MetricAnalysisSeriesDefinitionEventArgs> handler = SelectedSeriesChanged;
            if (handler != null)
            {
                handler(this, new MetricAnalysisSeriesDefinitionEventArgs(selectedSeries));
            }
        }

        private void OnSeriesOpened(MetricAnalysisSeriesDefinition selectedSeries)
        {
            EventHandler<MetricAnalysisSeriesDefinitionEventArgs> handler = SeriesOpened;
            if (handler != null)
            {
                handler(this, new MetricAnalysisSeriesDefinitionEventArgs(selectedSeries));
            }
        }


        #region Form Events

        private void chkShowTitle_CheckedChanged(object sender, EventArgs e)
        {
            // Each check box handler ignores changes with no definition or during loading.
            // Otherwise it writes the value; the PropertyChanged that follows finds the check box
            // already equal and leaves it alone.
            if (m_Definition == null)
                return;

            if (m_Loading)
                return;

            m_Definition.ShowTitle = chkShowTitle.Checked;
        }

        private void chkShowGroupTitle_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Definition == null)
                return;

            if (m_Loading)
                return;

            m_Definition.ShowGroupTitle = chkShowGroupTitle.Checked;
        }

        private void chkShowGroupLabels_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Definition == null)
                return;

            if (m_Loading)
                return;

            m_Definition.ShowGroupLabels = chkShowGroupLabels.Checked;
        }

        private void chkShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Definition == null)
                return;

            if (m_Loading)
                return;

            m_Definition.ShowLegend = chkShowLegend.Checked;
        }

        /// <summary>
        /// Delete the specified series
        /// </summary>
        private void cmdRemoveSeries_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            // Null when the menu was opened off a record row, in which case the item was hidden
            // anyway.
            if (m_CurrentSeries != null)
            {
                try
                {
                    // Removes from the bound Series list directly; failures are logged and
                    // m_CurrentSeries is then left as it was.
                    m_Definition.Series.Remove(m_CurrentSeries); 
                    m_CurrentSeries = null;
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
                }
            }
        }

        /// <summary>
        /// Open the specified series for editing (pretty similar to just double-clicking)
        /// </summary>
        private void cmdEditSeries_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if (m_CurrentSeries != null)
            {
                // The same path as double-clicking a row: it only raises SeriesOpened.
                ActionOpenSeries(m_CurrentSeries);
            }
        }

        /// <summary>
        /// Migrate property changes from the definition to the UI
        /// </summary>
        private void Definition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_Definition == null)
                return;

            // Ignore changes raised while this control is itself loading the definition.
            if (m_Loading)
                return;

            switch (e.PropertyName)
            {
                case "Caption":
                    // Compare before assigning: setting Text raises TextChanged, which writes
                    // Caption. For example, typing "CPU" sets Caption to "CPU", the
                    // PropertyChanged that follows finds the text already equal, and the cycle
                    // ends there.
                    if (txtChartTitle.Text != m_Definition.Caption)
                        txtChartTitle.Text = m_Definition.Caption;
                    break;
                case "ShowGroupLabels":
                    if (chkShowGroupLabels.Checked != m_Definition.ShowGroupLabels)
                        chkShowGroupLabels.Checked = m_Definition.ShowGroupLabels;
                    break;
                case "ShowGroupTitle":
                    if (chkShowGroupTitle.Checked != m_Definition.ShowGroupTitle)
                        chkShowGroupTitle.Checked = m_Definition.ShowGroupTitle;
                    break;
                case "ShowLegend":
                    if (chkShowLegend.Checked != m_Definition.ShowLegend)
                        chkShowLegend.Checked = m_Definition.ShowLegend;
                    break;
                case "ShowTitle":
                    if (chkShowTitle.Checked != m_Definition.ShowTitle)
                        chkShowTitle.Checked = m_Definition.ShowTitle;
                    break;
            }

        }


        private void seriesGrid_CellValueChanged(object sender, ColumnActionEventArgs e)
        {
            // Check box cells are committed to the data source at once through UpdateData, rather
            // than waiting for the edit to be committed some other way.
            if (e.Column.EditType == EditType.CheckBox)
            {
                //commit the whole grid when we change a checkbox
                seriesGrid.UpdateData();
            }
        }


        /// <summary>
        /// Runs when the grid builds its context menu; the two items are stored so
        /// ContextMenuDisplay can show or hide them later.
        /// </summary>
        private void seriesGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            //add our grid-specific commands
            m_EditSeriesCommand = e.ContextMenu.AddCommand("Edit Series...", MenuKeyEditSeries, true).Item;
            m_EditSeriesCommand.ItemClick += cmdEditSeries_Click;

            m_RemoveSeriesCommand = e.ContextMenu.AddCommand("Remove Series", MenuKeyRemoveSeries).Item;
            m_RemoveSeriesCommand.ItemClick += cmdRemoveSeries_Click;
        }

        /// <summary>
        /// Adjust the visibility of the context menu strip to hide inapplicable items
        /// </summary>
        private void seriesGrid_ContextMenuDisplay(object sender, UIGridEXContextMenuEventArgs e)
        {
            // With no row, or a non-record row such as a group or header row, both items are
            // hidden and m_CurrentSeries is cleared, so no series is tied to the click.
            if (e.Row == null || e.Row.RowType != RowType.Record)
            {
                //the user didn't right click on a record row, so we can't edit a series
                m_EditSeriesCommand.Visibility = BarItemVisibility.Never;
                m_RemoveSeriesCommand.Visibility = BarItemVisibility.Never;

                m_CurrentSeries = null;
            }
            else
            {
                //user clicked on a record row - we can do some stuff for series
                m_EditSeriesCommand.Visibility = BarItemVisibility.Always;

                m_RemoveSeriesCommand.Visibility = BarItemVisibility.Always;

                // The grid is bound to the Series list, so a record row's DataRow is the series
                // itself.
                m_CurrentSeries = (MetricAnalysisSeriesDefinition)e.Row.DataRow;
            }
        }

        /// <summary>
        /// Ensures we don't delete the last series
        /// </summary>
        private void seriesGrid_DeletingRecord(object sender, RowActionCancelEventArgs e)
        {
            // The grid never deletes its last record: with 2 records a delete is allowed and
            // leaves 1, and the next delete is cancelled.
            if (seriesGrid.RecordCount > 1)
            {
                //more than one is OK
                e.Cancel = false;
            }
            else
            {
                //but we don't want you to be able to delete the last one!
                e.Cancel = true;
            }
        }

        private void seriesGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Ignore selection changes caused by SetDisplaySelectedSeries moving the grid.
            if (m_SelectedSeriesChanging)
                return;

            if (seriesGrid.RootTable == null)
                return;

            // The first selected record row holding a series wins; any others are ignored.
            foreach (GridEXSelectedItem item in seriesGrid.SelectedItems)
            {
                if (item.RowType == RowType.Record)
                {
                    MetricAnalysisSeriesDefinition series = item.GetRow().DataRow as MetricAnalysisSeriesDefinition;
                    if (series != null)
                    {
                        // Highlight first, then notify listeners with the same series.
                        SetDisplaySelectedSeries(series);
                        OnSelectedSeriesChanged(series);
                        break; //that's all we need.
                    }
                }
            }
        }

        /// <summary>
        /// Open the selected series for editing
        /// </summary>
        private void seriesGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // Only record rows open a series; double-clicks elsewhere are ignored.
            if (e.Row.RowType == RowType.Record)
            {
                MetricAnalysisSeriesDefinition series = e.Row.DataRow as MetricAnalysisSeriesDefinition;

                if (series != null)
                {
                    ActionOpenSeries(series);
                }
            }
        }

        /// <summary>
        /// Push from the UI to the definition
        /// </summary>
        private void txtChartTitle_TextChanged(object sender, EventArgs e)
        {
            if (m_Definition == null)
                return;

            if (m_Loading)
                return;

            // Write only on a real difference, which keeps the round trip through
            // Definition_PropertyChanged from repeating.
            if (txtChartTitle.Text != m_Definition.Caption)
            {
                m_Definition.Caption = txtChartTitle.Text;
            }
        }
        #endregion
    }
}
