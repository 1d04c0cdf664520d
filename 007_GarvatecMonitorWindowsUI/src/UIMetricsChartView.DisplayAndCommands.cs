/*
 * Implements the display, grid-selection, hit-testing and command-handling side of the metric
 * chart view. Click handlers either act directly on rows picked from the metrics grid or the
 * series grid, or forward to Action methods. When m_ContextMenuActive is set they target the
 * series or group captured for the popup menu (m_PopupMenuSeries, m_PopupGroup) instead of
 * m_CurrentSeries or m_CurrentGroup. The SetDisplay methods keep toolbar check states and the
 * persisted chart and series definitions in step with a choice. Custom-draw handlers shorten pie
 * and X-axis labels through ShrinkTextToFit, which shares m_Graphics, m_MaxAxisLabelLength and
 * m_LastLabelLengthHint across calls, and drag handlers turn dropped metric tree nodes into added
 * metrics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using Janus.Windows.GridEX;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using InheritableBoolean = Janus.Windows.UI.InheritableBoolean;

using Garvatec.Windows.UI;

using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Monitor.Windows.UI.Internal;

using Garvatec.Analyst.Data;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Displays a Monitor Metric Analysis Chart
    /// </summary>
    public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl, IUIContainer
    {
        #region Private Methods

        #region Display Methods

        /// <summary>
        /// Applies a point sort order and mirrors it on the two sort commands. Only the first
        /// series in the chart is consulted: its definition's PointSorting is updated and pushed to
        /// the series only when it differs, so choosing the current order again does no chart work.
        /// The toolbar checks are updated either way, even when the chart has no series.
        /// </summary>
        private void SetDisplaySortOrder(SortingMode sortOrder)
        {
            using (new WaitCursorManager(this)) //can potentially take a long time depending on how large the chart data is
            {
                // With no series there is nothing to re-sort, but the toolbar state below is still
                // brought in line.
                if (metricChart.Series.Count > 0)
                {
                    using (new WaitCursorManager(this)) //can potentially take a long time depending on how large the chart data is
                    {
                        Series selectedSeries = metricChart.Series[0];
                        if (selectedSeries != null)
                        {
                            //update our definition so we persist this choice
                            MetricAnalysisSeriesDefinition seriesDefinition = selectedSeries.Tag as MetricAnalysisSeriesDefinition;
                            // The Tag must hold the series definition. A series tagged with
                            // anything else is left unsorted and its stored choice is not changed.
                            if ((seriesDefinition != null) && (seriesDefinition.ChartDefinition.PointSorting != sortOrder))
                            {
                                seriesDefinition.ChartDefinition.PointSorting = sortOrder;
                                SetPointSorting(selectedSeries, seriesDefinition);
                            }
                        }
                    }
                }

                // Any mode other than Ascending, SortingMode.None included, checks the Descending
                // command and unchecks Ascending.
                if (sortOrder == SortingMode.Ascending)
                {
                    // Each Checked property is written only when it differs from the wanted value,
                    // so repeated calls leave the commands untouched.
                    if (cmdMetricSortAscending.Checked != InheritableBoolean.True)
                    {
                        cmdMetricSortAscending.Checked = InheritableBoolean.True;
                    }
                    if (cmdMetricSortDescending.Checked != InheritableBoolean.False)
                    {
                        cmdMetricSortDescending.Checked = InheritableBoolean.False;
                    }
                }
                else
                {
                    if (cmdMetricSortAscending.Checked != InheritableBoolean.False)
                    {
                        cmdMetricSortAscending.Checked = InheritableBoolean.False;
                    }
                    if (cmdMetricSortDescending.Checked != InheritableBoolean.True)
                    {
                        cmdMetricSortDescending.Checked = InheritableBoolean.True;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the detail panel and keeps the Show Details command's check state
        /// matching. Unlike the other SetDisplay methods it persists nothing to a definition.
        /// </summary>
        private void SetDisplayShowDetails(bool show)
        {
            if (show)
            {
                if (cmdViewShowDetails.Checked != InheritableBoolean.True)
                {
                    cmdViewShowDetails.Checked = InheritableBoolean.True;
                }
            }
            else
            {
                if (cmdViewShowDetails.Checked != InheritableBoolean.False)
                {
                    cmdViewShowDetails.Checked = InheritableBoolean.False;
                }
            }

            // The panel's visibility is assigned only on a real change, so calling this with the
            // current state causes no layout work.
            if (contentDetailPanel.Visible != show)
            {
                contentDetailPanel.Visible = show;
            }
        }

        /// <summary>
        /// Records the separate-axis choice on the chart definition and the toggle command. Nothing
        /// on the chart itself is redrawn here. With no chart definition loaded, only the command
        /// state changes.
        /// </summary>
        private void SetDisplaySeparateAxis(bool useSeparate)
        {
            using (new WaitCursorManager(this))
            {
                if (useSeparate)
                {
                    if (cmdViewSeparateAxis.Checked != InheritableBoolean.True)
                    {
                        cmdViewSeparateAxis.Checked = InheritableBoolean.True;
                    }
                }
                else
                {
                    if (cmdViewSeparateAxis.Checked != InheritableBoolean.False)
                    {
                        cmdViewSeparateAxis.Checked = InheritableBoolean.False;
                    }
                }

                if (m_ChartDefinition != null)
                {
                    m_ChartDefinition.SeparateAxis = useSeparate;
                }
            }
        }

        /// <summary>
        /// Turns point labels on or off for one series, updating the toolbar check, the series
        /// definition that persists the choice, and the series' LabelsVisibility. A null series
        /// does nothing at all, not even a change to the command state.
        /// </summary>
        private void SetDisplayShowPointLabels(Series selectedSeries, bool showLabels)
        {
            if (selectedSeries != null)
            {
                using (new WaitCursorManager(this)) //can potentially take a long time depending on how large the chart data is
                {
                    // The bool is mapped onto DevExpress DefaultBoolean, so labels are always
                    // explicitly True or False and never left as Default.
                    DefaultBoolean showEnum = (showLabels ? DefaultBoolean.True : DefaultBoolean.False);
                    if (showLabels)
                    {
                        if (cmdMetricShowPointLabels.Checked != InheritableBoolean.True)
                        {
                            cmdMetricShowPointLabels.Checked = InheritableBoolean.True;
                        }
                    }
                    else
                    {
                        if (cmdMetricShowPointLabels.Checked != InheritableBoolean.False)
                        {
                            cmdMetricShowPointLabels.Checked = InheritableBoolean.False;
                        }
                    }

                    //update our definition so we persist - and others understand - this choice
                    MetricAnalysisSeriesDefinition seriesDefinition = selectedSeries.Tag as MetricAnalysisSeriesDefinition;
                    if (seriesDefinition != null)
                    {
                        seriesDefinition.ShowPointLabel = showLabels;
                    }

                    // The series is written only when its visibility actually differs. A
                    // same-value assignment can make the chart redo label layout.
                    if (showEnum != selectedSeries.LabelsVisibility)
                    {
                        selectedSeries.LabelsVisibility = showEnum;
                    }
                }
            }
        }

        /// <summary>
        /// Suppresses or restores every item of one analysis group in a single call. A null group
        /// is ignored.
        /// </summary>
        private void SetGroupSuppression(MetricAnalysisGroup analysisGroup, bool suppress)
        {
            if (analysisGroup != null)
            {
                using (new WaitCursorManager(this))
                {
                    if (suppress)
                    {
                        analysisGroup.SuppressAll();
                    }
                    else
                    {
                        analysisGroup.UnsuppressAll();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the series's point options based on the ChartDefinition
        /// </summary>
        private void SetPointOptions(SeriesBase series, MetricAnalysisSeriesDefinition definition)
        {
            // The argument format is set only for numeric argument scales. With m_DecimalPlaces =
            // 2, an argument of 3.14159 is labelled 3.14. Qualitative or date-time arguments keep
            // their existing format.
            if (series.ArgumentScaleType == ScaleType.Numerical)
            {
                series.Label.PointOptions.ArgumentNumericOptions.Format = NumericFormat.FixedPoint;
                series.Label.PointOptions.ArgumentNumericOptions.Precision = m_DecimalPlaces;
            }

            if (series.ValueScaleType == ScaleType.Numerical)
            {
                // Pie labels show each slice's share as a percentage, whatever summarization the
                // definition uses.
                if (definition.ViewType == ViewType.Pie)
                {
                    //percent
                    series.Label.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
                }
                else
                {
                    // A Count summary yields whole numbers, so precision 0 is used. For example 7
                    // is shown as 7 and never as 7.00. All other summaries use the view's current
                    // m_DecimalPlaces.
                    if (definition.Summarization == ChartSummary.Count)
                    {
                        series.Label.PointOptions.ValueNumericOptions.Format = NumericFormat.Number;
                        series.Label.PointOptions.ValueNumericOptions.Precision = 0;
                    }
                    else
                    {
                        series.Label.PointOptions.ValueNumericOptions.Format = NumericFormat.FixedPoint;
                        series.Label.PointOptions.ValueNumericOptions.Precision = m_DecimalPlaces;
                    }
                }
            }

            //finally, resolve any overlaps
            series.Label.ResolveOverlappingMode = ResolveOverlappingMode.Default;
            // Overlapping labels are kept at least 5 units apart after the chart moves them.
            series.Label.ResolveOverlappingMinIndent = 5;

            // Label visibility is taken from the definition, so a rebuilt series restores the
            // choice saved by SetDisplayShowPointLabels.
            series.LabelsVisibility = definition.ShowPointLabel ? DefaultBoolean.True : DefaultBoolean.False;
        }

        /// <summary>
        /// Copies both the sort mode and the sort key from the chart-level definition reached
        /// through the series definition, so every series sharing that chart definition is sorted
        /// the same way once this runs for each.
        /// </summary>
        private void SetPointSorting(Series series, MetricAnalysisSeriesDefinition seriesDefinition)
        {
            series.SeriesPointsSorting = seriesDefinition.ChartDefinition.PointSorting;
            series.SeriesPointsSortingKey = seriesDefinition.ChartDefinition.PointSortingKey;
        }

        /// <summary>
        /// Sets the Label according to the current state of our definition...
        /// </summary>
        private void SetTitle()
        {
            // Title shows a placeholder when no chart definition is loaded. The chart's own title
            // object is only touched when a definition exists, so with none it keeps whatever text
            // it last had.
            this.Title = (m_ChartDefinition == null ? "(No current metrics)" : m_ChartDefinition.Caption);

            if (m_ChartDefinition != null)
            {
                // The first chart title is created on demand, so later calls reuse Titles[0]
                // rather than adding more titles.
                if (metricChart.Titles.Count == 0)
                {
                    metricChart.Titles.Add(new ChartTitle());
                }
                ChartTitle title = metricChart.Titles[0];
                if (title.Text != m_ChartDefinition.Caption)
                {
                    title.Text = m_ChartDefinition.Caption;
                }
            }
        }

        #endregion Display Methods

        #region Dimension Helpers

        /// <summary>
        /// Returns the rectangle the chart actually plots series into, for code that maps screen
        /// positions onto the plot. If the bounds cannot be read, the result stays an empty
        /// rectangle at 0,0.
        /// </summary>
        private Rectangle GetPaneDimensions()
        {
            Rectangle pane = new Rectangle();

            //If we don't have the Mapping Bounds field, get it now - it lets us know the actual rectangle *for the Series itself* on the chart which is what we want...
            if (m_ChartLastMappingBounds == null)
            {
                // DevExpress does not expose this value publicly, so the non-public instance field
                // is looked up once and cached in m_ChartLastMappingBounds for later calls. The
                // field must exist on XYDiagramPaneBase in the loaded DevExpress assembly.
                m_ChartLastMappingBounds = typeof(XYDiagramPaneBase).GetField("lastMappingBounds", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            }

            //Ok, now that we have a way to get that actual mapping bounds let's use it...
            XYDiagram diagram = (XYDiagram)metricChart.Diagram;
            // The diagram is cast to XYDiagram, so this helper is only valid for XY chart types
            // and not for pie views.
            object boundsObject = m_ChartLastMappingBounds.GetValue(diagram.DefaultPane);
            if (boundsObject != null)
            {
                pane = (Rectangle)(boundsObject);
            }

            //it's also quite possible that the mapping bounds turd is billions and billions of pixels wide (larger than the chart!)...
            if (pane.Width > metricChart.Width)
            {
                // The fallback uses the chart control's Location, which is relative to its parent,
                // together with its Size. For example a 600 px wide chart at (10,40) reporting a
                // 2,000,000 px pane yields (10,40,600,height).
                pane = new Rectangle(metricChart.Location, metricChart.Size);
            }

            return pane;
        }
        #endregion Dimension Helpers

        #region Grid Helpers
        /// <summary>
        /// Collects the EventMetric objects behind the metrics grid rows a command should act on. A
        /// null or selected current row means the grid's selection is used, keeping only record
        /// rows. Otherwise the unselected current row alone is used.
        /// </summary>
        private List<EventMetric> GridGetSelectedMetricRows()
        {
            List<EventMetric> metricRows = new List<EventMetric>();
            if ((metricsGrid.CurrentRow == null) || metricsGrid.CurrentRow.Selected)
            {
                //there are multiple rows selected (is there a better way to determine this?)
                foreach (GridEXSelectedItem eachItem in metricsGrid.SelectedItems)
                {
                    if (eachItem.RowType == RowType.Record)
                    {
                        // Every record row in this grid must be bound to an EventMetric. The hard
                        // cast throws if one is not.
                        metricRows.Add((EventMetric)eachItem.GetRow().DataRow);
                    }
                }
            }
            else
            {
                //just need this current row - regardless of whether it was the one selected or not
                GridEXRow eachRow = metricsGrid.CurrentRow;
                if (eachRow != null)
                {
                    metricRows.Add((EventMetric)eachRow.DataRow);
                }
            }

            return metricRows;
        }

        /// <summary>
        /// Returns the analysis groups to act on from the series grid. From a multi-row selection
        /// only rows bound directly to a group count, and selected detail rows are skipped. From
        /// the single current row, a detail row is resolved to its owning group.
        /// </summary>
        private List<MetricAnalysisGroup> GridGetSelectedGroupRows()
        {
            List<MetricAnalysisGroup> groupRows = new List<MetricAnalysisGroup>();

            if ((metricSeriesGrid.CurrentRow == null) || metricSeriesGrid.CurrentRow.Selected)
            {
                //there are multiple rows selected (is there a better way to determine this?)
                foreach (GridEXSelectedItem eachItem in metricSeriesGrid.SelectedItems)
                {
                    if (eachItem.RowType == RowType.Record)
                    {
                        GridEXRow row = eachItem.GetRow();
                        // The as-cast skips record rows bound to something other than a group
                        // instead of throwing.
                        MetricAnalysisGroup group = row.DataRow as MetricAnalysisGroup;
                        if (group != null)
                        {
                            groupRows.Add(group);
                        }
                    }
                }
            }
            else
            {
                //just need this current row - regardless of whether it was the one selected or not
                GridEXRow currentRow = metricSeriesGrid.CurrentRow;
                if (currentRow != null)
                {
                    MetricAnalysisGroup group = currentRow.DataRow as MetricAnalysisGroup;
                    MetricAnalysisDetail detail = currentRow.DataRow as MetricAnalysisDetail;
                    if (detail != null)
                    {
                        group = detail.Group;
                    }

                    if (group != null)
                    {
                        groupRows.Add(group);
                    }
                }
            }

            return groupRows;
        }

        /// <summary>
        /// Returns the analysis details to act on. A selected group row contributes all of its
        /// details and a detail row contributes itself. If a group and one of its own details are
        /// both selected, that detail appears twice in the list.
        /// </summary>
        private List<MetricAnalysisDetail> GridGetSelectedDetailRows()
        {
            List<MetricAnalysisDetail> detailRows = new List<MetricAnalysisDetail>();

            if ((metricSeriesGrid.CurrentRow == null) || metricSeriesGrid.CurrentRow.Selected)
            {
                //there are multiple rows selected (is there a better way to determine this?)
                foreach (GridEXSelectedItem eachItem in metricSeriesGrid.SelectedItems)
                {
                    if (eachItem.RowType == RowType.Record)
                    {
                        GridGetRowDetails(detailRows, eachItem.GetRow());
                    }
                }
            }
            else
            {
                //just need this current row - regardless of whether it was the one selected or not
                GridEXRow currentRow = metricSeriesGrid.CurrentRow;
                GridGetRowDetails(detailRows, currentRow);
            }

            return detailRows;
        }
        /// <summary>
        /// Appends to the caller's list rather than returning a new one, so the multi-selection
        /// loop can gather all rows into one result. Rows that are not records, or that have no
        /// bound data, add nothing.
        /// </summary>
        private void GridGetRowDetails(List<MetricAnalysisDetail> details, GridEXRow currentRow)
        {
            if ((currentRow.RowType == RowType.Record) && (currentRow.DataRow != null))
            {
                MetricAnalysisGroup group = currentRow.DataRow as MetricAnalysisGroup;
                if (group != null)
                {
                    details.AddRange(group.Details);
                }
                else
                {
                    MetricAnalysisDetail detail = currentRow.DataRow as MetricAnalysisDetail;
                    if (detail != null)
                    {
                        details.Add(detail);
                    }
                }
            }            
        }
        #endregion Grid Helpers

        #region Click Processing

        /// <summary>
        /// Hit-tests a chart location and reports the series, point and analysis group under it.
        /// Any of the three outputs may be null. The group comes from the clicked point's Tag, or
        /// failing that from a clicked X-axis label.
        /// </summary>
        private void CalculateChartHitInfo(Point location, out Series selectedSeries, out SeriesPoint selectedPoint, out MetricAnalysisGroup selectedGroup)
        {
            selectedGroup = null;
            // CalcHitInfo works in chart client coordinates, so the caller must pass a location
            // already relative to metricChart.
            ChartHitInfo hitInfo = metricChart.CalcHitInfo(location);
            selectedSeries = hitInfo.Series as Series;
            selectedPoint = hitInfo.SeriesPoint;

            if (selectedPoint != null)
            {
                selectedGroup = selectedPoint.Tag as MetricAnalysisGroup;
            }

            if (selectedGroup == null)
            {
                if (hitInfo.AxisLabelItem != null)
                {
                    //maybe they right clicked on the X axis label?
                    AxisLabelItemBase labelItemBase = hitInfo.AxisLabelItem;
                    XYDiagram diagram = (XYDiagram)metricChart.Diagram;
                    // Only labels on the primary X axis are matched to groups. Labels on Y or
                    // secondary axes leave the group null.
                    if (ReferenceEquals(labelItemBase.Axis, diagram.AxisX))
                    {
                        //yep, we clicked on a label for our X axis (hacky, but it seems to work for now)
                        foreach (MetricAnalysisGroup group in m_ChartDefinition.Analysis.Groups)
                        {
                            // The first group in m_ChartDefinition.Analysis.Groups whose Value is
                            // equal under == to the label's AxisValue is chosen. This path needs
                            // m_ChartDefinition to be loaded.
                            if (group.Value == labelItemBase.AxisValue)
                            {
                                selectedGroup = group;
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion Click Processing

        #region Private Utility Methods

        /// <summary>
        /// Uses the class-wide GridMaxCharacters limit for text shown in the grids.
        /// </summary>
        private static string EnforceMaxStringLength(string rawValue)
        {
            return EnforceMaxStringLength(rawValue, GridMaxCharacters);
        }

        //Prevents our grid from getting overloaded when someone pastes in the entire works of Shakespeare...
        private static string EnforceMaxStringLength(string rawValue, int maxCharacters)
        {
            string boundedString = rawValue;

            // Null and short strings come back as passed in. With maxCharacters = 5, "abcdefgh"
            // becomes "abcde...", eight characters, so the result can exceed the limit by the
            // three ellipsis characters.
            if ((boundedString != null) && (boundedString.Length > maxCharacters))
            {
                boundedString = StringReference.GetReference(boundedString.Substring(0, maxCharacters) + "...");
            }

            return boundedString;
        }

        #endregion

        /// <summary>
        /// Works from the series-grid selection, not from the chart's popup target.
        /// </summary>
        private void cmdUnsuppressGroup_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<MetricAnalysisGroup> groups = GridGetSelectedGroupRows();

            foreach (MetricAnalysisGroup eachGroup in groups)
            {
                eachGroup.UnsuppressAll();
            }
        }

        private void cmdSuppressGroup_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<MetricAnalysisGroup> groups = GridGetSelectedGroupRows();

            foreach (MetricAnalysisGroup eachGroup in groups)
            {
                eachGroup.SuppressAll();
            }
        }

        /// <summary>
        /// Detail-level suppression flips each selected detail individually. A duplicated detail in
        /// the list just receives the same value twice.
        /// </summary>
        private void cmdUnsuppressData_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<MetricAnalysisDetail> details = GridGetSelectedDetailRows();

            foreach (MetricAnalysisDetail eachDetail in details)
            {
                eachDetail.Suppress = false;
            }
        }

        private void cmdSuppressData_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<MetricAnalysisDetail> details = GridGetSelectedDetailRows();

            foreach (MetricAnalysisDetail eachDetail in details)
            {
                eachDetail.Suppress = true;
            }
        }

        private void cmdRemoveMetric_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<EventMetric> metrics = GridGetSelectedMetricRows();
            if (metrics.Count > 0)
            {
                BindingList<EventMetric> definitionMetrics = m_ChartDefinition.Metrics;

                try
                {
                    // List-changed events are off during the loop so bound controls do not refresh
                    // once per removed metric.
                    definitionMetrics.RaiseListChangedEvents = false; //we're only going to remove, and we want to do it in batch
                    foreach (EventMetric metric in metrics)
                    {
                        definitionMetrics.Remove(metric);
                    }
                }
                finally
                {
                    // Done in finally so events are re-enabled even if a Remove throws.
                    // ResetBindings then raises a single reset notification so listeners rebuild
                    // once from the final list.
                    definitionMetrics.RaiseListChangedEvents = true;
                    definitionMetrics.ResetBindings();
                }
            }
        }

        private void cmdViewFewerDecimals_Click(object sender, CommandEventArgs e)
        {
            ActionFewerDecimals();
        }

        private void cmdViewMoreDecimals_Click(object sender, CommandEventArgs e)
        {
            ActionMoreDecimals();
        }

        private void cmdMetricShowPointLabels_Click(object sender, CommandEventArgs e)
        {
            // The command's Checked state has already toggled by the time the click arrives, so it
            // is read as the wanted new value.
            bool showPointLabel = (e.Command.Checked == InheritableBoolean.True);

            // A popup menu shares these commands with the toolbar. The flag is cleared on use so
            // the next plain toolbar click targets the current series again.
            if (m_ContextMenuActive)
            {
                m_ContextMenuActive = false;
                ActionShowPointLabels(m_PopupMenuSeries, showPointLabel);
            }
            else
            {
                ActionShowPointLabels(m_CurrentSeries, showPointLabel);
            }
        }

        private void cmdMetricSortAscending_Click(object sender, CommandEventArgs e)
        {
            ActionSortAscending();
        }

        private void cmdMetricSortDescending_Click(object sender, CommandEventArgs e)
        {
            ActionSortDescending();
        }

        /// <summary>
        /// Opens details for the popup's group when the click came from the context menu, otherwise
        /// for the current group. A null target does nothing, but the flag is still cleared.
        /// </summary>
        private void cmdMetricDetails_Click(object sender, CommandEventArgs e)
        {
            if (m_ContextMenuActive)
            {
                m_ContextMenuActive = false;
                if (m_PopupGroup != null)
                {
                    ActionOpenGroup(m_PopupGroup);
                }
            }
            else
            {
                if (m_CurrentGroup != null)
                {
                    ActionOpenGroup(m_CurrentGroup);
                }
            }
        }

        /// <summary>
        /// Edit and Remove follow the same rule: the popup series wins while the context-menu flag
        /// is set, and a null series is ignored.
        /// </summary>
        private void cmdMetricEdit_Click(object sender, CommandEventArgs e)
        {
            if (m_ContextMenuActive)
            {
                m_ContextMenuActive = false;
                if (m_PopupMenuSeries != null)
                {
                    ActionEditSeries(m_PopupMenuSeries);
                }
            }
            else
            {
                if (m_CurrentSeries != null)
                {
                    ActionEditSeries(m_CurrentSeries);
                }
            }
        }

        private void cmdMetricRemove_Click(object sender, CommandEventArgs e)
        {
            if (m_ContextMenuActive)
            {
                m_ContextMenuActive = false;
                if (m_PopupMenuSeries != null)
                {
                    ActionRemoveSeries(m_PopupMenuSeries);
                }
            }
            else
            {
                if (m_CurrentSeries != null)
                {
                    ActionRemoveSeries(m_CurrentSeries);
                }
            }
        }

        private void cmdViewPrintPreview_Click(object sender, CommandEventArgs e)
        {
            ActionPrintPreview();
        }

        private void cmdViewSeparateAxis_Click(object sender, CommandEventArgs e)
        {
            ActionSeparateAxis(e.Command.Checked == InheritableBoolean.True);
        }

        private void cmdViewShowGrid_Click(object sender, CommandEventArgs e)
        {
            // The Show Grid command drives the detail panel through ActionShowDetails, using the
            // command's already-toggled check state.
            ActionShowDetails(e.Command.Checked == InheritableBoolean.True);
        }

        /// <summary>
        /// Only pie series are changed here. Other views keep DevExpress's default label and legend
        /// text.
        /// </summary>
        private void metricChart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            if (e.Series.View is PieSeriesView)
            {
                // A maximum label width of 0 marks the chart as hidden. Labels and legend text are
                // blanked so nothing is measured or drawn.
                if (m_MaxAxisLabelLength == 0)
                {
                    //hidden chart - so don't care about this (make them go away because they take time to render and that slows us way down)
                    e.Series.LabelsVisibility = DefaultBoolean.False;
                    e.LegendText = string.Empty;
                    return;
                }

                //hack code to ensure that wide text will get compressed into the proper size for the pie chart...
                if (e.Series.LabelsVisibility != DefaultBoolean.True)
                {
                    e.Series.LabelsVisibility = DefaultBoolean.True;
                }

                string originalText = e.LabelText;
                if (!string.IsNullOrEmpty(originalText))
                {
                    Font referenceFont = e.Series.Label.Font;
                    // Label and legend text are shortened separately against the label font, and
                    // each call updates the shared length hint.
                    e.LabelText = ShrinkTextToFit(referenceFont, originalText);
                }

                originalText = e.LegendText;
                if (!string.IsNullOrEmpty(originalText))
                {
                    Font referenceFont = e.Series.Label.Font;
                    e.LegendText = ShrinkTextToFit(referenceFont, originalText);
                }
            }
        }

        /// <summary>
        /// Shortens X-axis labels to the available width, and hides the whole axis while the chart
        /// is hidden, marked by a width of 0.
        /// </summary>
        private void metricChart_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
        {
            AxisX xAxis = e.Item.Axis as AxisX;
            if (xAxis != null)
            {
                if (m_MaxAxisLabelLength == 0)
                {
                    //hidden chart - so don't care about this (make them go away because they take time to render and that slows us way down)
                    xAxis.Visible = false;
                    return;
                }
                
                if (!xAxis.Visible)
                {
                    xAxis.Visible = true;
                }

                // Only string axis values are shortened. Numeric or date values are drawn as
                // DevExpress formats them.
                string originalText = e.Item.AxisValue as string;
                if (!string.IsNullOrEmpty(originalText))
                {
                    Font referenceFont = xAxis.Label.Font;
                    e.Item.Text = ShrinkTextToFit(referenceFont, originalText);
                }
            }
        }

        /// <summary>
        /// Returns originalText if it fits within m_MaxAxisLabelLength, otherwise the prefix plus
        /// ".." found by stepping one character at a time from m_LastLabelLengthHint. Starting from
        /// the previous result makes consecutive labels of similar size cheap to fit.
        /// </summary>
        private string ShrinkTextToFit(Font referenceFont, string originalText)
        {
            const string ellipsis = "..";

            string resultText = originalText;
            
            //first check whether it would all fit.
            SizeF textSize = m_Graphics.MeasureString(originalText, referenceFont);

            // Text that already fits is returned as is and leaves the hint unchanged.
            if (textSize.Width > m_MaxAxisLabelLength)
            {
                int hintLength = Math.Min(m_LastLabelLengthHint, originalText.Length);
                string checkText = originalText.Substring(0, hintLength) + ellipsis;
                // The direction is fixed once. If the hinted prefix is narrower than the limit the
                // loop grows it, otherwise it shrinks it.
                bool adding = (m_Graphics.MeasureString(checkText, referenceFont).Width < m_MaxAxisLabelLength);

                while (true)
                {
                    //ok - because we have control of our own labels, we know they are progressively smaller...
                    //so we can cheat for speed a little
                    if (adding)
                    {
                        hintLength = hintLength + 1;
                    }
                    else
                    {
                        hintLength = hintLength - 1;
                    }

                    checkText = originalText.Substring(0, hintLength) + ellipsis;
                    textSize = m_Graphics.MeasureString(checkText, referenceFont);

                    // When growing, the loop stops at the first prefix whose width reaches or
                    // exceeds the limit, so the chosen text can be slightly wider than
                    // m_MaxAxisLabelLength. For example, with a limit of 100 and widths of 92, 97
                    // and 103 for 10, 11 and 12 characters, the 12-character version is kept.
                    if (adding)
                    {
                        //not done until we exceed
                        if (textSize.Width < m_MaxAxisLabelLength)
                        {
                            continue; //adding more, but haven't crossed the limit
                        }
                    }

                    // When shrinking, the loop stops at the first prefix whose width is at or
                    // under the limit.
                    if (!adding && (textSize.Width > m_MaxAxisLabelLength))
                    {
                        continue; //adding less - but haven't got there yet
                    }

                    break; //done!
                }

                resultText = checkText;
                // The hint stores the full checked length, ellipsis included, so the next call
                // starts two characters longer than the prefix just chosen.
                m_LastLabelLengthHint = checkText.Length;
            }

            return resultText;
        }

        /// <summary>
        /// The dropped payload is resolved again here rather than trusting DragEnter. An empty
        /// result is logged as an error instead of being added.
        /// </summary>
        private void metricChartView_DragDrop(object sender, DragEventArgs e)
        {
            using (CommandMetric command = new CommandMetric("ActionAddMetricDragDrop", "Adding New Metric to Graph from drag & drop"))
            {
                List<EventMetric> metrics = FindContainedMetrics(e);
                if (metrics.Count > 0)
                {
                    ActionAddMetric(metrics);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Session Viewer", "Unexpected invalid drag drop operation received.", "Sender object is of type {0}", sender.GetType());
                }
            }
        }

        private void metricChartView_DragEnter(object sender, DragEventArgs e)
        {
            //we handle showing the invalid cursor rather than the default behavior
            if ((m_ChartDefinition != null) && (m_ChartDefinition.Series.Count == 1) && (m_ChartDefinition.Series[0].ViewType == ViewType.Pie))
            {
                e.Effect = DragDropEffects.None; //disallowed
                return;
            }

            List<EventMetric> metrics = FindContainedMetrics(e);
            // Copy is offered only when the payload yields at least one metric, so unsupported
            // data shows the no-drop cursor.
            e.Effect = (metrics.Count > 0 ? DragDropEffects.Copy : DragDropEffects.None);
        }

        /// <summary>
        /// Checks the drag data for the four tree node types in a fixed priority, from a single
        /// metric up to a category. Only the first type present is used, and the overload does the
        /// expansion into metrics.
        /// </summary>
        private static List<EventMetric> FindContainedMetrics(DragEventArgs e)
        {
            UIMetricTreeNode metricNode = null;
            UIMetricDefinitionTreeNode definitionNode = null;
            UIMetricDefinitionsTreeNode definitionsNode = null;
            UIMetricCategoryTreeNode categoryNode = null;

            if (e.Data.GetDataPresent(typeof(UIMetricTreeNode)))
            {
                metricNode = (UIMetricTreeNode)e.Data.GetData(typeof(UIMetricTreeNode));
            }
            else if (e.Data.GetDataPresent(typeof(UIMetricDefinitionTreeNode)))
            {
                definitionNode = (UIMetricDefinitionTreeNode)e.Data.GetData(typeof(UIMetricDefinitionTreeNode));
            }
            else if (e.Data.GetDataPresent(typeof(UIMetricDefinitionsTreeNode)))
            {
                definitionsNode = (UIMetricDefinitionsTreeNode)e.Data.GetData(typeof(UIMetricDefinitionsTreeNode));
            }
            else if (e.Data.GetDataPresent(typeof(UIMetricCategoryTreeNode)))
            {
                categoryNode = (UIMetricCategoryTreeNode)e.Data.GetData(typeof(UIMetricCategoryTreeNode));
            }

            List<EventMetric> containedMetrics;
            if ((categoryNode != null) || (definitionsNode != null) || (definitionNode != null) || (metricNode != null))
            {
                containedMetrics = FindContainedMetrics(categoryNode, definitionsNode, definitionNode, metricNode);
            }
            else
            {
                // An empty list, never null, is returned for unrecognised data, so callers can
                // test Count directly.
                containedMetrics = new List<EventMetric>();
            }
            return containedMetrics;
        }
        #endregion Private Methods
    }
}
