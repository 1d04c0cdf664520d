namespace Garvatec.Monitor.Windows.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using DevExpress.XtraBars;
    using DevExpress.XtraCharts;
    using DevExpress.XtraEditors;

    using Janus.Windows.GridEX;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    using Garvatec.Analyst.Data;
    using Garvatec.Monitor.Windows.UI.Internal;
    using Garvatec.Monitor.Windows.UI.TreeNodes;
    using Garvatec.Windows.UI;

    /// <summary>
    /// The view of a metric analysis chart
    /// </summary>
    public partial class UIMetricsChartView : XtraUserControl, IUIContainer, ISynchronizeInvoke
    {
        private static List<EventMetric> FindContainedMetrics(UIMetricCategoryTreeNode categoryNode, UIMetricDefinitionsTreeNode definitionsNode, UIMetricDefinitionTreeNode definitionNode, UIMetricTreeNode metricNode)
        {
            // Keyed by metric name, so a metric reached through several nodes appears once. Where
            // names collide, the first node wins, in this order: category, definitions,
            // definition, then the single metric node. Null nodes are skipped, and non-event
            // metrics are dropped. With all nodes null, the list is empty.
            Dictionary<string, EventMetric> metrics = new Dictionary<string, EventMetric>();

            if (categoryNode != null)
            {
                foreach (Metric categoryMetric in categoryNode.Metrics())
                {
                    if ((categoryMetric is EventMetric) == false)
                        continue;

                    if (metrics.ContainsKey(categoryMetric.Name))
                        continue;

                    metrics.Add(categoryMetric.Name, (EventMetric)categoryMetric);
                }
            }

            if (definitionsNode != null)
            {
                foreach (Metric definitionMetric in definitionsNode.Metrics())
                {
                    if ((definitionMetric is EventMetric) == false)
                        continue;

                    if (metrics.ContainsKey(definitionMetric.Name))
                        continue;

                    metrics.Add(definitionMetric.Name, (EventMetric)definitionMetric);
                }
            }

            if (definitionNode != null)
            {
                foreach (Metric metric in definitionNode.Metrics())
                {
                    if ((metric is EventMetric) == false)
                        continue;

                    if (metrics.ContainsKey(metric.Name))
                        continue;

                    metrics.Add(metric.Name, (EventMetric)metric);
                }
            }

            if (metricNode != null)
            {
                if ((metricNode.Metric is EventMetric) && (metrics.ContainsKey(metricNode.Metric.Name) == false))
                    metrics.Add(metricNode.Metric.Name, (EventMetric)metricNode.Metric);
            }

            // The order follows the dictionary's Values enumeration, not the order of the tree
            // nodes.
            return new List<EventMetric>(metrics.Values);
        }

        #region Source Editor Control Events

        private void metricChart_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks change the current series and point. Right clicks are left to the
            // context menu, which does its own hit test.
            if (e.Button != MouseButtons.Left)
                return;

            //! record the series, series point/argument, and if one is selected, the metric analysis group if any
            Series series;
            SeriesPoint point;
            MetricAnalysisGroup group;
            CalculateChartHitInfo(e.Location, out series, out point, out group);

            // The series and point are set even when they are null, so clicking empty chart space
            // clears the selection. The current group only changes when a group was hit.
            SetCurrentSeries(series, point);

            if (group != null)
                SetCurrentGroup(group);
        }

        /// <summary>
        /// Handle a double-click by opening up the appropriate form (such as series editing for series double-click)
        /// </summary>
        private void metricChart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ChartHitInfo info = metricChart.CalcHitInfo(e.X, e.Y);

            //! always determine if we hit a series point, because that's what user really wants.
            if (info.SeriesPoint != null)
            {
                //! this is a hit in or near a series point.  If we find a group there, open that.
                MetricAnalysisGroup group = info.SeriesPoint.Tag as MetricAnalysisGroup;

                if (group != null)
                {
                    ActionOpenGroup(group);
                    return;
                }
            }
            else
            {
                //! not on a series point, so maybe they just double-clicked on a series itself (not its point), in which case we open up the series editor form.
                Series series = (info.Series as Series);

                if (series != null)
                {
                    ActionEditSeries(series);
                }
            }
        }

        /// <summary>
        /// Handle mouse button being pressed.
        /// </summary>
        private void metricChart_MouseDown(object sender, MouseEventArgs e)
        {
            //! record the current state about where our mouse is so we can figure out what the user is talking about later when they choose a context menu option.
            m_LastMousePosition = e.Location;
        }

        private void metricChart_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            Series series = e.Object as Series;
            SeriesPoint point = e.AdditionalObject as SeriesPoint;
            // Which object is set depends on what the mouse is over, so the axis label check has
            // to come before the series and point casts are trusted.
            AxisLabelItemBase axisLabel = e.HitInfo.AxisLabelItem;

            //! OK, so if we're looking at an axis label, the Object is the axis, the AdditionalObject is the string text of the label, and AxisLabelItem is the label rendering object.
            //! If we're looking at the normal data, the Object is the series object, the AdditionalObject is the SeriesPoint, and AxisLabelItem is null.

            if (axisLabel != null)
            {
                //! this is a label hit.
                string valueText = axisLabel.AxisValue as string;

                if (valueText == null)
                    chartToolTipGenerator.HideHint();
                else if (valueText != axisLabel.Text) //!! if these are the same, then no ToolTip yet!
                    chartToolTipGenerator.ShowHint(EnforceMaxStringLength(valueText, ToolTipMaxCharacters));
                else
                    chartToolTipGenerator.HideHint();

                e.Cancel = true; //! don't pass it to the chart default mouse handler
                m_ToolTipSeriesPoint = null;
                return;
            }

            if ((series == null) || (point == null))
            {
                //! there's an issue if we have any null refs here.
                e.Cancel = true; //! don't pass it to the chart default mouse handler
                chartToolTipGenerator.HideHint();
                m_ToolTipSeriesPoint = null;
                return;
            }

            // Hot-track events repeat while the mouse stays over the same point, so returning here
            // keeps the hint from being rebuilt and flickering. This check relies on the point
            // being cleared to null whenever the mouse leaves data, as the two branches above do.
            if (ReferenceEquals(point, m_ToolTipSeriesPoint))
                return; //! we're already showing this point's tool tip!

            m_ToolTipSeriesPoint = point;

            MetricAnalysisSeriesDefinition metricAnalysisSeriesDefinition = series.Tag as MetricAnalysisSeriesDefinition;

            if (metricAnalysisSeriesDefinition != null)
            {
                // use the Series to show the right summary for this series.
                string title = metricAnalysisSeriesDefinition.ChartDefinition.Caption;
                string additionalToolTip;
                string groupCaption = metricAnalysisSeriesDefinition.ChartDefinition.GroupArgument.Caption;

                // Count series show the raw count. Other summaries show the value to four
                // decimals, plus the unit caption when one is set.
                if (metricAnalysisSeriesDefinition.Summarization == ChartSummary.Count)
                {
                    additionalToolTip = string.Format(CultureInfo.CurrentCulture,
                        "Count of {0}:  {1}",
                        groupCaption,
                        point.Values[0]);
                }
                else
                {
                    additionalToolTip = string.Format(CultureInfo.CurrentCulture,
                                                      "{0} of {1}: {2:N4}",
                                                      GetSummaryCaption(metricAnalysisSeriesDefinition.Summarization),
                                                      metricAnalysisSeriesDefinition.Argument.Caption,
                                                      point.Values[0]);

                    if (string.IsNullOrEmpty(metricAnalysisSeriesDefinition.Argument.UnitCaption) == false)
                        additionalToolTip += string.Format(CultureInfo.CurrentCulture, " ({0})", metricAnalysisSeriesDefinition.Argument.UnitCaption);
                }

                // The point argument is shortened to the tooltip limit, so one very long group
                // value cannot make the hint huge.
                string toolTip = string.Format(CultureInfo.CurrentCulture,
                                               "{0}: {1}\r\n{2}\r\n",
                                               groupCaption,
                                               EnforceMaxStringLength(point.Argument, ToolTipMaxCharacters),
                                               additionalToolTip);

                if (String.IsNullOrEmpty(toolTip))
                {
                    chartToolTipGenerator.HideHint();
                    return;
                }

                chartToolTipGenerator.ShowHint(toolTip, title);
            }
        }

        private void metricChart_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            Series series = e.Object as Series;

            //! can only select series, not axis labels or any other object.
            if (series == null)
                e.Cancel = true;
        }

        #endregion

        #region Context Menu Events

        private void cmdOpenGroup_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if (m_CurrentGroup == null)
                return; //! no current group.

            ActionOpenGroup(m_CurrentGroup);
        }

        private void cmdGroupSuppress_Click(object sender, CommandEventArgs e)
        {
            // When a chart popup command fired, the group found at popup time is used and the flag
            // is cleared, so later toolbar clicks fall back to the current group. If the popup
            // found no group, nothing is suppressed, even if a current group exists.
            if (m_ContextMenuActive)
            {
                m_ContextMenuActive = false;

                if (m_PopupGroup != null)
                    ActionSuppressGroup(m_PopupGroup, true);
            }
            else
            {
                if (m_CurrentGroup == null)
                    return; //! no current group.

                ActionSuppressGroup(m_CurrentGroup, true);
            }
        }

        private void cmdMetricAdd_Click(object sender, CommandEventArgs e)
        {
            // The flag is cleared here as well, so a popup click does not leave a stale flag for
            // the next suppress command.
            m_ContextMenuActive = false;

            ActionAddSeries();
        }



        #endregion

        #region Other Control Events

        private void metricChart_Resize(object sender, EventArgs e)
        {
            CalculateLabelLength();
            CalculateScrollableRegion();
        }

        #endregion

        #region Grid event handlers

        void metricsGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            // Menu items are created once, when the menu is built. The display handlers later only
            // toggle their visibility.
            m_RemoveMetricCommand = e.ContextMenu.AddCommand("Remove Metric", MenuKeyRemoveMetric, true).Item as BarButtonItem;
            m_RemoveMetricCommand.ItemClick += cmdRemoveMetric_Click;
        }

        void metricsGrid_ContextMenuDisplay(object sender, UIGridEXContextMenuEventArgs e)
        {
            // Remove Metric is shown only on data record rows. Header, group-by and empty rows
            // hide it.
            if ((e.Row == null) || (e.Row.RowType != RowType.Record))
            {
                m_RemoveMetricCommand.Visibility = BarItemVisibility.Never;
                return;
            }

            m_RemoveMetricCommand.Visibility = BarItemVisibility.Always;
        }

        private void GridEX_Error(object sender, ErrorEventArgs e)
        {
            Log.RecordException(0, e.Exception, null, LogCategory, true); //!! this is interesting.  How do they get here?
            // The exception is logged, and the grid's own error dialog is turned off.
            e.DisplayErrorMessage = false;
        }

        private void metricSeriesGrid_CellValueChanged(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            // A drop-down selection stays pending until the edit is committed, so UpdateData
            // pushes it to the data source right away.
            if (e.Column.EditType == EditType.DropDownList)
                metricSeriesGrid.UpdateData(); //! need to finish this edit to make sure it updates immediately.
        }

        private void metricSeriesGrid_GetChildList(object sender, GetChildListEventArgs e)
        {
            //! if this is a group row (vs. header row), set the details object as the childlist to be displayed
            if (e.ParentRow.RowType == RowType.Record)
            {
                //! see if this is a group row.
                MetricAnalysisGroup group = (e.ParentRow.DataRow as MetricAnalysisGroup);

                if (group != null)
                {
                    //! OK, so let the details list be the Children of this group!
                    e.ChildList = group.Details;
                }
                else
                {
                    //! no group list.
                    e.ChildList = null;
                }
            }
        }

        private void metricSeriesGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            m_OpenGroupCommand = e.ContextMenu.AddCommand("Open Group...", MenuKeyOpenGroup, true).Item as BarButtonItem;
            m_OpenGroupCommand.ItemClick += cmdOpenGroup_Click;
            m_OpenGroupCommand.Hint = "Display the selected group's details in a new window";

            m_SuppressGroupCommand = e.ContextMenu.AddCommand(MenuSuppressAllCaption, MenuKeySuppressAll, true).Item as BarButtonItem;
            m_SuppressGroupCommand.ItemClick += cmdSuppressGroup_Click;
            m_SuppressGroupCommand.Hint = "Exclude data samples from the analysis";

            // Only Open and Suppress All start visible. The rest stay hidden until the display
            // handler decides based on the clicked row.
            m_UnsuppressGroupCommand = e.ContextMenu.AddCommand(MenuUnsuppressAllCaption, MenuKeyUnsupressAll, false).Item as BarButtonItem;
            m_UnsuppressGroupCommand.ItemClick += cmdUnsuppressGroup_Click;
            m_UnsuppressGroupCommand.Hint = "Stop excluding data samples from the analysis";

            m_SuppressDataCommand = e.ContextMenu.AddCommand(MenuSuppressOneCaption, MenuKeySuppressOne, false).Item as BarButtonItem;
            m_SuppressDataCommand.ItemClick += cmdSuppressData_Click;
            m_SuppressDataCommand.Hint = "Exclude data samples from the analysis";

            m_UnsuppressDataCommand = e.ContextMenu.AddCommand(MenuUnsuppressOneCaption, MenuKeyUnsupressOne, false).Item as BarButtonItem;
            m_UnsuppressDataCommand.ItemClick += cmdUnsuppressData_Click;
            m_UnsuppressDataCommand.Hint = "Stop excluding data samples from the analysis";
        }

        private void metricSeriesGrid_ContextMenuDisplay(object sender, UIGridEXContextMenuEventArgs e)
        {
            if ((e.Table == null) || (e.Row == null))
            {
                m_OpenGroupCommand.Visibility = BarItemVisibility.Never;

                m_SuppressGroupCommand.Visibility = BarItemVisibility.Never;
                m_UnsuppressGroupCommand.Visibility = BarItemVisibility.Never;

                m_SuppressDataCommand.Visibility = BarItemVisibility.Never;
                m_UnsuppressDataCommand.Visibility = BarItemVisibility.Never;
                return;
            }

            // The child table key decides which menu set applies. "details" rows get per-sample
            // commands, and root rows get group commands.
            if (e.Table.Key == "details")
            {
                // Right-clicking inside a multi-row selection offers both commands, because the
                // selected rows may be in mixed states.
                if (e.Row.Selected && (e.Row.GridEX.SelectedItems.Count > 1))
                {
                    //! multiple detail rows selected, so offer both options.
                    m_SuppressDataCommand.Visibility = BarItemVisibility.Always;
                    m_SuppressDataCommand.Enabled = true;
                    m_UnsuppressDataCommand.Visibility = BarItemVisibility.Always;
                    m_UnsuppressDataCommand.Enabled = true;
                }
                else if (((MetricAnalysisDetail)e.Row.DataRow).Suppress)
                {
                    //! detail row selected and suppressed.
                    m_SuppressDataCommand.Visibility = BarItemVisibility.Always;
                    m_UnsuppressDataCommand.Visibility = BarItemVisibility.Always;
                    m_UnsuppressDataCommand.Enabled = true;
                }
                else
                {
                    //! detail row selected but not suppressed.
                    m_SuppressDataCommand.Visibility = BarItemVisibility.Always;
                    m_SuppressDataCommand.Enabled = true;
                    m_UnsuppressDataCommand.Visibility = BarItemVisibility.Never;
                }

                m_OpenGroupCommand.Visibility = BarItemVisibility.Never;
                m_SuppressGroupCommand.Visibility = BarItemVisibility.Never;
                m_UnsuppressGroupCommand.Visibility = BarItemVisibility.Never;
            }
            else
            {
                //! group row.
                m_OpenGroupCommand.Visibility = BarItemVisibility.Always;
                m_SuppressGroupCommand.Visibility = BarItemVisibility.Always;
                m_UnsuppressGroupCommand.Visibility = BarItemVisibility.Always;
                m_SuppressDataCommand.Visibility = BarItemVisibility.Never;
                m_UnsuppressDataCommand.Visibility = BarItemVisibility.Never;
            }
        }

        private void metricSeriesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            GridEXRow row = e.Row;

            //! doing formatting tweaks at a row level means being careful about which kind of row we are.
            if ((row.RowType != RowType.Record) || (row.Table.Key != "groups"))
                return;

            GridEXCell labelCell = e.Row.Cells["Label"];
            string cellValue = labelCell.Value as string;
            
            if (cellValue != null)
                labelCell.Text = EnforceMaxStringLength(cellValue);

            labelCell = e.Row.Cells["Value"];
            cellValue = labelCell.Value as string;
            
            if (cellValue != null)
                labelCell.Text = EnforceMaxStringLength(cellValue);
        }

        private void graphContextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            //! the user selected one of the items in the context menu, so they recognize what they are doing.
            m_ContextMenuActive = true;
        }

        private void graphContextMenu_Popup(object sender, EventArgs e)
        {
            // The hit test uses the position saved at MouseDown, not the current cursor, because
            // the menu pops up after the mouse may have moved. The results are kept in fields so
            // that the command handlers act on what was under the click.
            CalculateChartHitInfo(m_LastMousePosition, out m_PopupMenuSeries, out m_PopupMenuSeriesPoint, out m_PopupGroup);

            //! now enable/disable the menu items based on the series found.  By default, we disable everything.
            Janus.Windows.UI.InheritableBoolean groupSuppression = Janus.Windows.UI.InheritableBoolean.False;
            Janus.Windows.UI.InheritableBoolean pointEditing = Janus.Windows.UI.InheritableBoolean.False;
            Janus.Windows.UI.InheritableBoolean seriesDelete = Janus.Windows.UI.InheritableBoolean.False;
            
            if (m_PopupMenuSeries != null)
            {
                groupSuppression = Janus.Windows.UI.InheritableBoolean.True;

                if (m_PopupMenuSeriesPoint != null)
                    pointEditing = Janus.Windows.UI.InheritableBoolean.True;

                // Series removal needs more than one series, so the chart always keeps at least
                // one.
                if (m_ChartDefinition.Series.Count > 1)
                    seriesDelete = Janus.Windows.UI.InheritableBoolean.True;
            }

            // Suppressing a group and exploding points need a point under the click, while editing
            // the series and showing point labels only need a series.
            cmdGroupSuppressPopup.Enabled = pointEditing; //! if you can show something created by this series, then it makes sense to allow you to suppress a group.
            cmdMetricDetailsPopup.Enabled = pointEditing; //! explode points
            cmdMetricEditPopup.Enabled = groupSuppression; //! if there's a series under the mouse click, let's show its editor form.
            cmdMetricRemovePopup.Enabled = seriesDelete; //! can only delete a series if there's more than one.
            cmdMetricShowPointLabelsPopup.Enabled = groupSuppression;
        }

        private void metricSeriesGrid_LoadingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
        {
            GridEXRow row = e.Row;

            //! the columns in the child table (details) should be bound directly because they are named the same as the arguments.
            //! the columns in the group table need to be mapped by name.

            if (row.RowType != RowType.Record)
                return; //! no row population to be done on empty rows or fill rows

            if (row.Table.Key == "details")
            {
                //! populating a detail row, this is easy via direct column mapping.
                MetricAnalysisDetail detail = (MetricAnalysisDetail)row.DataRow;

                //! first, make sure the Arguments part is up to date.
                foreach (MetricAnalysisArgumentDefinition argument in detail.Arguments)
                {
                    object cellValue = detail.GetSampleValue(argument);
                    string stringValue = cellValue as string;

                    if (stringValue != null)
                        cellValue = EnforceMaxStringLength(stringValue); //! prune long arguments to keep them under a reasonable length

                    // Argument columns are named "Argument_" plus the argument name. This must
                    // match the naming in Arguments_ListChanged, or the cell lookup fails.
                    row.Cells["Argument_" + argument.Name].Value = cellValue;
                }
            }
            else
            {
                //! populating a group row, this is harder
                MetricAnalysisGroup group = (MetricAnalysisGroup)row.DataRow;

                GridEXColumnCollection columns = row.Table.Columns;

                BindingList<MetricAnalysisValueDefinition> values = group.Analysis.Definition.Values;
                object[] calculatedValues = group.SecondaryValues;

                // Values are matched to calculated results by position, so both lists must have
                // the same order and length. The loop bounds on the calculated array, so a longer
                // definition list leaves extra columns empty. A shorter one throws on
                // values[valueIndex].
                if (values.Count != calculatedValues.Length)
                {
                    //! this should never happen.
                    Log.Write(LogMessageSeverity.Error, LogCategory, "Definitions and data are not in sync for the current row",
                        "While attempting to read the current row we found that the value definitions and calculated values are not in sync.  A subsequent error while displaying is likely.\r\nDefined Values: {0}\r\nCalculated Values: {1}",
                        values.Count, calculatedValues.Length);

                    System.Diagnostics.Debugger.Break();
                }

                for (int valueIndex = 0; valueIndex < calculatedValues.Length; valueIndex++)
                {
                    MetricAnalysisValueDefinition value = values[valueIndex];

                    //! set up the cell in this row for this value (summarized value), if there is one.
                    string cellName = value.Id.ToString();

                    // A definition can exist before its column has been added, so a missing column
                    // is skipped rather than indexed.
                    if (columns.Contains(cellName))
                        row.Cells[cellName].Value = calculatedValues[valueIndex];
                }
            }
        }

        private void metricSeriesGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            //! OK, so a row was double clicked, we are ONLY interested in group rows...we don't do drill down at the data detail level
            if ((e.Row.RowType == RowType.Record) && (e.Row.DataRow is MetricAnalysisGroup))
            {
                MetricAnalysisGroup group = (MetricAnalysisGroup)e.Row.DataRow;
                ActionOpenGroup(group);
            }
        }

        private void metricSeriesGrid_SelectionChanged(object sender, EventArgs e)
        {
            // SetCurrentGroup changes the grid selection itself, so handling this event during
            // that change would re-enter it and could loop.
            if (m_CurrentGroupChanging)
                return; //! we can't change the group ourselves in response to this event, because this event gets thrown by us changing the group.

            if (metricSeriesGrid.RootTable == null)
                return; //! not bound yet.

            foreach (GridEXSelectedItem item in metricSeriesGrid.SelectedItems)
            {
                // Only group rows of the root table qualify. Selected detail rows in the child
                // table are skipped, so the first selected group becomes current.
                if (!ReferenceEquals(metricSeriesGrid.RootTable, item.Table) || (item.RowType != RowType.Record))
                    continue;

                MetricAnalysisGroup metricAnalysisGroup = (item.GetRow().DataRow as MetricAnalysisGroup);

                if (metricAnalysisGroup == null)
                    continue;

                //! have a group, now set it as the current group (and just take the first one we found in this loop
                SetCurrentGroup(metricAnalysisGroup);
                break;
            }
        }

        #endregion

        #region Metric Definition Editing Form Event Handlers

        private void Definition_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Until the grid has a root table there are no columns to adjust, so changes made
            // during setup are ignored.
            if (metricSeriesGrid.RootTable == null)
                return; //! not bound to a data table, probably our form is still uninitialized.

            bool group = false;
            bool sorting = false;

            // Caption and chart option changes are applied at once. Group and sorting changes are
            // only flagged and applied after the switch, which uses the grid's Value column and
            // the current definition.
            switch (e.PropertyName)
            {
                case "Caption":
                    SetTitle();
                    break;
                case "GroupArgument":
                    group = true;
                    break;
                case "PointSorting":
                case "PointSortingKey":
                    sorting = true;
                    break;
                case "ShowGroupLabels":
                case "ShowGroupTitle":
                case "ShowLegend":
                case "ShowTitle":
                    SetChartingOptions();
                    break;
                default:
                    break;
            }

            if (group)
            {
                //! adjust the group values in the grid, if they changed.
                GridEXColumn groupColumn = metricSeriesGrid.RootTable.Columns["Value"];
                GridEditGroupArgumentDefinition(m_ChartDefinition.GroupArgument, groupColumn);
            }

            if (sorting)
                GridSetSorting(m_ChartDefinition);
        }

        private void definitionEditor_SelectedSeriesChanged(object sender, MetricAnalysisSeriesDefinitionEventArgs e)
        {
            Series series = FindChartSeries(e.Definition);

            if (series != null)
            {
                // SetCurrentSeries is skipped when the series is already current, to avoid
                // redundant updates if the event comes back from this view's own selection.
                if (!ReferenceEquals(series, m_CurrentSeries))
                    SetCurrentSeries(series, null);
            }
        }

        void definitionEditor_SeriesOpened(object sender, MetricAnalysisSeriesDefinitionEventArgs e)
        {
            Series series = FindChartSeries(e.Definition);

            if (series != null)
                ActionEditSeries(series);
        }

        private void Arguments_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                // Binding is suspended while columns are added and removed, so rows are not
                // reloaded against a half-updated column set. The finally block always resumes it,
                // even when an exception is logged.
                metricSeriesGrid.SuspendBinding(); //! we can do this when we're still bound to the data because we changed the data definition.
                GridEXColumnCollection columns = metricSeriesGrid.RootTable.ChildTables["details"].Columns;

                foreach (MetricAnalysisArgumentDefinition definition in m_ChartDefinition.Arguments)
                {
                    string columnName = "Argument_" + definition.Name;
                    if (!columns.Contains(columnName))
                        GridAddArgumentDefinition(definition, columns); //! new column...
                    else
                        GridEditArgumentDefinition(definition, columns[columnName]); //! existing column
                }

                //! now look for any that we don't need anymore and delete them.  Which means enumerate the columns and see if any aren't configured anymore
                List<GridEXColumn> doomedColumns = new List<GridEXColumn>();
                // Columns to remove are gathered first, because removing from the collection while
                // enumerating it would invalidate the enumerator.
                foreach (GridEXColumn column in columns)
                {
                    // Bound columns come from the data source and carry no argument tag, so only
                    // unbound columns tagged with an argument definition are candidates for
                    // removal.
                    if (column.BoundMode == ColumnBoundMode.Bound)
                        continue; //! our remaining columns were created by the query, we can't delete those (and we don't want to)

                    MetricAnalysisArgumentDefinition gridArgument = (column.Tag as MetricAnalysisArgumentDefinition);

                    if (gridArgument == null)
                        continue; //! this isn't one of our columns
                        
                    // A column is removed when its tagged definition instance is no longer in the
                    // list. A renamed argument gets a new column under the new name, and the old
                    // one goes here.
                    if (m_ChartDefinition.Arguments.Contains(gridArgument) == false)
                        doomedColumns.Add(column);
                }

                //! now delete the doomed columns.
                foreach (GridEXColumn doomedColumn in doomedColumns)
                    columns.Remove(doomedColumn);
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, LogCategory, true, false);
            }
            finally
            {
                metricSeriesGrid.ResumeBinding();
            }
        }

        private void Values_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                metricSeriesGrid.SuspendBinding();
                GridEXColumnCollection columns = metricSeriesGrid.RootTable.Columns;

                foreach (MetricAnalysisValueDefinition definition in m_ChartDefinition.Values)
                {
                    //! we index these by ID.
                    string columnID = definition.Id.ToString();

                    if (!columns.Contains(columnID))
                        GridAddValueDefinition(definition, columns); //! new column...
                    else
                        GridEditValueDefinition(definition, columns[columnID]); //! existing column
                }

                //! now look for any that we don't need anymore and delete them.  Which means enumerate the columns and see if any aren't configured anymore
                List<GridEXColumn> doomedColumns = new List<GridEXColumn>();
                // Same two-pass removal as for argument columns, over root table columns tagged
                // with value definitions.
                foreach (GridEXColumn column in columns)
                {
                    if (column.BoundMode == ColumnBoundMode.Bound)
                        continue; //! the bound columns aren't defined via our metric value definitions list

                    MetricAnalysisValueDefinition definition = (column.Tag as MetricAnalysisValueDefinition);

                    if (definition == null)
                        continue; //! unrecognized column, not one of ours.

                    if (m_ChartDefinition.Values.Contains(definition) == false)
                        doomedColumns.Add(column);
                }

                //! now delete the doomed columns.
                foreach (GridEXColumn doomedColumn in doomedColumns)
                    columns.Remove(doomedColumn);
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, LogCategory, true, false);
            }
            finally
            {
                metricSeriesGrid.ResumeBinding();
            }
        }

        private void Groups_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                switch (e.ListChangedType)
                {
                    // Any change to the groups list, including a single changed item, rebuilds the
                    // chart data. Other change types, such as property descriptor changes, are
                    // ignored.
                    case ListChangedType.Reset:
                    case ListChangedType.ItemAdded:
                    case ListChangedType.ItemDeleted:
                    case ListChangedType.ItemMoved:
                    case ListChangedType.ItemChanged:
                        //! the data has changed for the chart so regenerate chart data or reset the data used with the chart
                        RefreshChartData();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, LogCategory, true, false);
            }
        }
        
        private void Series_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                switch (e.ListChangedType)
                {
                    case ListChangedType.Reset:
                        //! since we don't support removing multiple items at once, can (probably) only be because of being completely regenerated, which means we should resync the chart series to the definition.
                        SeriesReset();
                        break;
                    case ListChangedType.ItemAdded:
                        //! we have a new series added, in this case we can just regenerate the data without affecting the other data.
                        SeriesAdd(m_ChartDefinition.Series[e.NewIndex]);
                        break;
                    case ListChangedType.ItemDeleted:
                        //! a series was deleted, need to remove it from the chart.
                        try
                        {
                            // The index refers to the definition list after the removal. It is
                            // used against the chart series, which still holds the removed series.
                            // This assumes chart series and definitions share order. An index past
                            // the end is skipped instead of throwing.
                            if (e.NewIndex < metricChart.Series.Count)
                            {
                                Series series = metricChart.Series[e.NewIndex];
                                MetricAnalysisSeriesDefinition seriesDefinition = (MetricAnalysisSeriesDefinition) series.Tag;

                                SeriesRemove(seriesDefinition);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures while removing one series are logged here, so they do not
                            // reach the outer handler.
                            Log.RecordException(0, ex, null, LogCategory, true);
                        }
                        break;
                    case ListChangedType.ItemMoved:
                    case ListChangedType.ItemChanged:
                        //! a series was changed.  If we're still backed by the same Series instance, great, otherwise regenerate the chart.
                        SeriesRefresh(m_ChartDefinition.Series[e.NewIndex]);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ReportException(0, ex, null, LogCategory, true, false);
            }
        }
        #endregion

    }
}
