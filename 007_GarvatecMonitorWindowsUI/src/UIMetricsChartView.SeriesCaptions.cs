using System;
using System.Collections.Generic;
using System.Drawing;

using Janus.Windows.GridEX;
using DevExpress.XtraCharts;

using Garvatec;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl, IUIContainer, System.ComponentModel.ISynchronizeInvoke
    {
        #region Private properties and methods

        /// <summary>
        /// Sets the X axis scroll window from the first series only. It does nothing when there are
        /// no series, no points, or the diagram is not an XYDiagram. DateTime arguments are left
        /// alone, and any other scale type throws.
        /// </summary>
        private void CalculateScrollableRegion()
        {
            if (metricChart.Series.Count > 0)
            {
                //get the series
                DevExpress.XtraCharts.Series series = metricChart.Series[0];
                if (series.Points.Count > 0 && metricChart.Diagram is XYDiagram)
                {
                    XYDiagram xyDiagram = (XYDiagram)metricChart.Diagram;

                    //first set the scrolling
                    AxisXRange axisXRange = (AxisXRange)xyDiagram.AxisX.Range;
                    // Side margins keep the first and last points from being clipped at the pane
                    // edges when the range is fixed.
                    axisXRange.SideMarginsEnabled = true;

                    //get the maximum size of major axis grid - so we show as many as will fit in a label
                    double minMarkerInterval = xyDiagram.AxisX.Label.Font.Height * 2;
                    // The pane width is preferred because it excludes axis titles and legends. The
                    // whole control size is only a fallback while the pane has not been laid out
                    // yet (width 0).
                    Rectangle paneBounds = GetPaneDimensions();

                    Size chartSize = (paneBounds.Width > 0 ? paneBounds.Size : metricChart.Size);

                    switch (series.ArgumentScaleType)
                    {
                        case ScaleType.DateTime:
                            // No sense in scrolling this in this particular situation.  This was causing flickering
                            break;

                        case ScaleType.Qualitative:
                            // This is how many argument labels fit side by side. For example, a
                            // 600 pixel pane with a 13 pixel font gives a 26 pixel spacing, so 600
                            // / 26 ≈ 23 points are visible at once.
                            double maxSkippedPoints = chartSize.Width / minMarkerInterval;

                            // All points already fit, so the axis goes back to automatic range and
                            // scrolling is turned off.
                            if (maxSkippedPoints >= series.Points.Count)
                            {
                                //then I need to not allow scrolling at all
                                xyDiagram.EnableAxisXZooming = false;
                                xyDiagram.EnableAxisXScrolling = false;
                                axisXRange.Auto = true;
                            }
                            else
                            {
                                xyDiagram.EnableAxisXZooming = false;
                                xyDiagram.EnableAxisXScrolling = true;
                                axisXRange.Auto = false;

                                axisXRange.ScrollingRange.SideMarginsEnabled = true;
                                // Qualitative points are addressed by index, so the visible window
                                // is given as internal values from index 0 up to the number of
                                // points that fit.
                                axisXRange.SetInternalMinMaxValues(0, maxSkippedPoints);
                            }

                            break;

                        case ScaleType.Numerical:
                            MetricAnalysis analysis = m_ChartDefinition.Analysis;
                            // Converts the fitting label count into argument units. For example,
                            // 23 labels with a group interval of 5 gives a visible span of 115.
                            double skippedTime = chartSize.Width / minMarkerInterval * analysis.ArgumentGroupInverval;
                            // The whole argument range fits inside the visible span, so no
                            // scrolling is needed.
                            if (skippedTime > analysis.ArgumentGroupRangeEnd - analysis.ArgumentGroupRangeStart)
                            {
                                //then I need to not allow scrolling at all
                                xyDiagram.EnableAxisXZooming = false;
                                xyDiagram.EnableAxisXScrolling = false;
                                axisXRange.Auto = true;
                            }
                            else
                            {
                                xyDiagram.EnableAxisXZooming = false;
                                xyDiagram.EnableAxisXScrolling = true;
                                axisXRange.Auto = false;

                                axisXRange.ScrollingRange.SideMarginsEnabled = true;
                                // The window starts at the first group and is as wide as the span
                                // that fits. The user scrolls to reach the rest.
                                axisXRange.SetMinMaxValues(analysis.ArgumentGroupRangeStart, analysis.ArgumentGroupRangeStart + skippedTime);
                            }

                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        private void SetSeriesLegend(Series series)
        {
            MetricAnalysisSeriesDefinition tag = (MetricAnalysisSeriesDefinition)series.Tag;
            series.LegendText = tag.Caption;
        }

        /// <summary>
        /// Rebuilds one series from the current analysis: its points, scale types, view, and Y axis
        /// and pane placement. It returns early with no points when there is no group argument or
        /// no details. Pie series skip all axis and pane handling.
        /// </summary>
        private void EditSeries(Series series)
        {
            using (new WaitCursorManager(this))
            {
                MetricAnalysisSeriesDefinition tag = (MetricAnalysisSeriesDefinition)series.Tag;
                // Reference comparison is used because only the first series in the chart's
                // collection owns the X axis title and may take over the default Y axis.
                bool isFirstSeries = object.ReferenceEquals(series, metricChart.Series[0]);

                SetSeriesLegend(series);

                series.Points.Clear();
                // The points were cleared before this check, so an empty analysis leaves the
                // series visible but empty rather than showing stale data.
                if (m_ChartDefinition.GroupArgument == null || m_ChartDefinition.Analysis.Details.Count == 0)
                    return;

                if (m_ChartDefinition.GroupArgument.IsTrendable)
                    series.ArgumentScaleType = ScaleType.Numerical;
                else
                    series.ArgumentScaleType = ScaleType.Qualitative;

                // pie charts only support numeric value scale types
                if (tag.Summarization != ChartSummary.Count)
                {
                    series.ValueScaleType = tag.ValueIsTrendable ? ScaleType.Numerical : ScaleType.Qualitative;
                }

                // BeginUpdate/EndUpdate stops the chart from redrawing for every added point. The
                // finally block makes sure updates are resumed even if building a point throws.
                series.Points.BeginUpdate();
                try
                {
                    bool argumentIsQualitative = !m_ChartDefinition.GroupArgument.IsTrendable;

                    //if we're a bar chart do a half line adjustment, otherwise don't...
                    double halfway = tag.ViewType == ViewType.Bar ? m_ChartDefinition.Analysis.ArgumentGroupInverval / 2.0 : 0;

                    // A negative index means there is no secondary value column for this series,
                    // so it stays empty.
                    int valueIndex = tag.Index;
                    if (valueIndex >= 0)
                    {
                        foreach (MetricAnalysisGroup group in m_ChartDefinition.Analysis.Groups)
                        {
                            if (group.HasAnyDetails)
                            {
                                // "Other" groups have no numeric position, so they are only
                                // plotted on qualitative arguments.
                                if (!group.IsOther || argumentIsQualitative)
                                {
                                    SeriesPoint point = argumentIsQualitative
                                                            ? new SeriesPoint(group.Label, group.SecondaryValues[valueIndex])
                                                            : new SeriesPoint((double)group.Value + halfway, group.SecondaryValues[valueIndex]);
                                    // The group is stored on the point so that selecting a point
                                    // can find the matching group again. SetCurrentGroup relies on
                                    // this tag.
                                    point.Tag = group;
                                    series.Points.Add(point);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    series.Points.EndUpdate();
                }

                SetPointSorting(series, tag);

                SetPointOptions(series, tag);

                // Pie charts have no axes or panes. Adding secondary series is disabled while a
                // pie is shown.
                if (tag.ViewType == ViewType.Pie)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Metric Chart Series is Pie Chart", "The series being edited is for a pie chart so just default pie view options will be set");

                    series.LegendPointOptions.PointView = PointView.ArgumentAndValues;
                    ((PiePointOptions)series.Label.PointOptions).PointView = PointView.ArgumentAndValues;

                    SecondarySeriesDisable();
                }
                else
                {
                    // Only change the view if we're switching between area/bar/line and need to
                    bool viewTypeChanged = false;
                    // Only the cases where the current view really differs from the requested type
                    // are flagged. Calling ChangeView unconditionally would recreate the view and
                    // lose its axis and pane assignments.
                    if (series.View is AreaSeriesView && tag.ViewType != ViewType.StackedArea)
                    {
                        viewTypeChanged = true;
                    }
                    else if (series.View is BarSeriesView && tag.ViewType != ViewType.Bar)
                    {
                        viewTypeChanged = true;
                    }
                    else if (series.View is LineSeriesView && tag.ViewType != ViewType.Line)
                    {
                        viewTypeChanged = true;
                    }

                    if (viewTypeChanged)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Metric Chart Series View Changed", "Changing view of current series from {0} to {1}", series.View.TypeNameSerializable, tag.ViewType);
                        series.ChangeView(tag.ViewType);
                    }

                    // This keys on the definition index rather than isFirstSeries. The scroll
                    // region itself is always computed from the chart's first series.
                    if (tag.Index == 0)
                    {
                        //this is the first series, it needs special handling because it sets the X axis and possibly the Y Axis...

                        CalculateScrollableRegion();
                    }

                    SecondarySeriesEnable();

                    //we're not a pie so we set additional options now

                    if (series.View is BarSeriesView)
                    {
                        BarSeriesView view = (BarSeriesView)series.View;

                        // On a numerical axis, BarWidth is in argument units. Matching the group
                        // interval makes adjacent groups' bars touch.
                        if (series.ArgumentScaleType == ScaleType.Numerical)
                        {
                            //we are numeric, width should be set to match the grouping interval
                            view.BarWidth = tag.ChartDefinition.Analysis.ArgumentGroupInverval;
                        }
                        else
                        {
                            //we're qualitative, our width should be set to half way around our current size which is crude
                            view.BarWidth = .6;
                        }
                    }

                    if (series.Label is BarSeriesLabel)
                    {
                        BarSeriesLabel label = (BarSeriesLabel)series.Label;
                        label.ShowForZeroValues = true;
                    }

                    //now set the axis labels
                    XYDiagram xyDiagram = (XYDiagram)metricChart.Diagram;
                    //set the X axis label based on whether this is the first series or not...
                    if (isFirstSeries)
                    {
                        //this is our first series, it sets the X axis label...
                        string label = m_ChartDefinition.GroupCaption;

                        AxisLabel axisLabel = xyDiagram.AxisX.Label;
                        // Each property is compared before it is set, here and below. This avoids
                        // assigning a value it already holds.
                        if (axisLabel.Angle != 30)
                        {
                            axisLabel.Angle = 30;
                        }

                        if (axisLabel.EnableAntialiasing != DevExpress.Utils.DefaultBoolean.True)
                        {
                            axisLabel.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
                        }

                        AxisTitle axisXTitle = xyDiagram.AxisX.Title;
                        if (axisXTitle.Text != label)
                        {
                            axisXTitle.Text = label;
                        }

                        if (!axisXTitle.Visible)
                        {
                            axisXTitle.Visible = true;
                        }

                        // Panes are stacked vertically so that separate panes share the same X
                        // axis width.
                        if (xyDiagram.PaneLayoutDirection != PaneLayoutDirection.Vertical)
                            xyDiagram.PaneLayoutDirection = PaneLayoutDirection.Vertical;
                    }

                    //now set the Y axis - if we don't have a matching one already...
                    string valueAxis = GetValueAxisCaption(tag);
                    AxisYBase newAxisY = null;

                    // Y axis choice, in order: reuse the default axis if it is untitled, already
                    // matches, or still has the default caption; otherwise, for the first series,
                    // move other users of the default axis to a new secondary axis and take over
                    // the default one; otherwise reuse a matching or untitled secondary axis;
                    // otherwise create one.
                    string axisCaption = xyDiagram.AxisY.Title.Text;

                    //First check to see if the first axis is applicable....
                    if (String.IsNullOrEmpty(axisCaption)
                        || axisCaption.Equals(valueAxis, StringComparison.OrdinalIgnoreCase)
                        || axisCaption.Equals("Axis of values", StringComparison.OrdinalIgnoreCase))
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Using Initial Y Axis", "The default Y axis doesn't have a title yet so it'll be used and assigned '{0}'.",
                                  valueAxis);
                        //cool, we'll use this default axis...
                        newAxisY = xyDiagram.AxisY;
                        xyDiagram.AxisY.Name = valueAxis;
                        xyDiagram.AxisY.Title.Text = valueAxis;
                        xyDiagram.AxisY.Title.Visible = true;
                    }

                    //If we don't yet have an axis, see if we can replicate an existing one...
                    if (newAxisY == null)
                    {
                        // The first series always claims the default Y axis. Any series already on
                        // it are moved first so that they keep a scale titled with this value
                        // caption.
                        if (isFirstSeries)
                        {
                            //this means we're switching the Y Axis to use a separate one, so we need to remove and reassign all pre-existing series using any pre-existing secondary axis...
                            List<XYDiagramSeriesViewBase> oldAxisSeries = new List<XYDiagramSeriesViewBase>();

                            //first loop through the series to find any that are using the same axis (once we have a new axis we always set them all to default since they'll use that first axis from then on).
                            foreach (DevExpress.XtraCharts.Series otherSeries in metricChart.Series)
                            {
                                XYDiagramSeriesViewBase otherView = (XYDiagramSeriesViewBase)otherSeries.View;

                                // The default Y axis is matched by reference, so only views bound
                                // directly to it are moved.
                                if (object.ReferenceEquals(otherView.AxisY, xyDiagram.AxisY))
                                {
                                    oldAxisSeries.Add(otherView);
                                }
                            }

                            if (oldAxisSeries.Count > 0)
                            {
                                //ok we have some that we need to handle - create a secondary axis for them...
                                SecondaryAxisY replicatedAxisY = new SecondaryAxisY(axisCaption);
                                xyDiagram.SecondaryAxesY.Add(replicatedAxisY);
                                replicatedAxisY.Title.Text = axisCaption;
                                replicatedAxisY.Title.Visible = true;
                                replicatedAxisY.GridLines.Visible = true;

                                //and loop through our axes, setting them to the appropriate axis
                                foreach (XYDiagramSeriesViewBase otherSeries in oldAxisSeries)
                                {
                                    otherSeries.AxisY = replicatedAxisY;
                                }
                            }

                            //now replace the default axis...
                            newAxisY = xyDiagram.AxisY;
                            xyDiagram.AxisY.Name = valueAxis;
                            xyDiagram.AxisY.Title.Text = valueAxis;
                            xyDiagram.AxisY.Title.Visible = true;
                        }
                    }

                    if (newAxisY == null)
                    {
                        //still haven't assigned it...let's see if there's an existing one that applies...
                        foreach (AxisYBase existingAxis in xyDiagram.SecondaryAxesY)
                        {
                            axisCaption = existingAxis.Title.Text;
                            // An untitled secondary axis is reused as-is. Its title is not set
                            // here.
                            if (String.IsNullOrEmpty(axisCaption) || axisCaption.Equals(valueAxis, StringComparison.OrdinalIgnoreCase))
                            {
                                newAxisY = existingAxis; //use this axis!
                                break;
                            }
                        }
                    }

                    if (newAxisY == null)
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "No Matching Y Axis", "No axis could be found with the title '{0}' so a new Y axis will be added.", valueAxis);

                        //doggonnit...now we have to create a new axis...sigh
                        SecondaryAxisY newSecondaryAxisY = new SecondaryAxisY(valueAxis);
                        xyDiagram.SecondaryAxesY.Add(newSecondaryAxisY);
                        newAxisY = newSecondaryAxisY;
                        newSecondaryAxisY.Title.Text = valueAxis;
                        newSecondaryAxisY.Title.Visible = true;
                        newSecondaryAxisY.GridLines.Visible = true;
                    }

                    //Ok, now set the pane, if appropriate....
                    XYDiagramPaneBase newPane = null;
                    // With separate axes, every series after the first gets a pane named after its
                    // value caption. A series that shares the default axis's caption stays in the
                    // default pane.
                    if (m_ChartDefinition.SeparateAxis && isFirstSeries == false)
                    {
                        if (xyDiagram.AxisY.Name.Equals(valueAxis, StringComparison.OrdinalIgnoreCase))
                        {
                            newPane = xyDiagram.DefaultPane;
                        }
                        else
                        {
                            //ok our axis isn't the default axis - see if there's an existing pane for it...
                            foreach (XYDiagramPaneBase existingPane in xyDiagram.Panes)
                            {
                                if (existingPane.Name.Equals(valueAxis, StringComparison.OrdinalIgnoreCase))
                                {
                                    newPane = existingPane;
                                    break;
                                }
                            }

                            //no existing pane - create it
                            if (newPane == null)
                            {
                                //we need a new pane...
                                XYDiagramPane pane = new XYDiagramPane(valueAxis);
                                xyDiagram.Panes.Add(pane);
                                newPane = pane;
                            }
                        }
                    }

                    // This covers the case where separate axes are off, and the case of the first
                    // series.
                    if (newPane == null)
                    {
                        //default to assigning our first pane.
                        newPane = xyDiagram.DefaultPane;
                    }

                    //finally, assign our new axis to our series (which will actually change the pane if need be - so we do that afterwards).
                    XYDiagramSeriesViewBase xyView = (XYDiagramSeriesViewBase)series.View;
                    // The axis is assigned before the pane, because changing the axis can move the
                    // series to another pane. Assigning the pane last makes the chosen pane win.
                    if (!object.ReferenceEquals(xyView.AxisY, newAxisY))
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Changing Series Axis", "The current Y axis isn't the same as the new calculated value, moving to new axis.");
                        xyView.AxisY = newAxisY;
                    }


                    //configure axis visibility and placement
                    AxisAlignment placement = (m_ChartDefinition.SeparateAxis || isFirstSeries) ? AxisAlignment.Near : AxisAlignment.Far;

                    // Only the first series, or every series when axes are separate, gets a
                    // near-side axis with grid lines. Shared secondary axes go to the far side
                    // without grid lines so they do not overlap the primary grid.
                    if (newAxisY.Alignment != placement)
                    {
                        newAxisY.Alignment = placement;
                    }

                    bool gridVisible = m_ChartDefinition.SeparateAxis || isFirstSeries;
                    if (newAxisY.GridLines.Visible != gridVisible)
                    {
                        newAxisY.GridLines.Visible = gridVisible;
                    }

                    //and assign it now...

                    if (!object.ReferenceEquals(xyView.Pane, newPane))
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, "Changing Series Pane", "The current pane isn't the same as the new calculated value, moving to new pane.");
                        xyView.Pane = newPane;
                    }
                }
            }
        }

        /// <summary>
        /// Count summaries share a single "Count" axis. Other summaries are grouped by unit
        /// caption, falling back to the argument caption, so values with the same unit share one
        /// axis.
        /// </summary>
        private static string GetValueAxisCaption(MetricAnalysisSeriesDefinition definition)
        {
            string returnValue;

            if (definition.Summarization == ChartSummary.Count)
            {
                returnValue = "Count";
            }
            else
            {
                returnValue = definition.Argument.UnitCaption;

                if (String.IsNullOrEmpty(returnValue))
                {
                    returnValue = definition.Argument.Caption;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Builds text such as "Average Duration (ms)". Count uses the group argument's caption,
        /// because there is no value argument to count.
        /// </summary>
        private static string GetValueCaption(MetricAnalysisSeriesDefinition definition)
        {
            string returnValue;

            if (definition.Summarization == ChartSummary.Count)
            {
                returnValue = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", GetSummaryCaption(definition.Summarization), definition.ChartDefinition.GroupArgument.Caption);
            }
            else
            {
                returnValue = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", GetSummaryCaption(definition.Summarization), definition.Argument.Caption);
                if (String.IsNullOrEmpty(definition.Argument.UnitCaption) == false)
                {
                    returnValue += String.Format(System.Globalization.CultureInfo.CurrentCulture, " ({0})", definition.Argument.UnitCaption);
                }
            }

            return returnValue;
        }

        private static string GetSummaryCaption(ChartSummary trend)
        {
            string returnValue;

            switch (trend)
            {
                case ChartSummary.Average:
                    returnValue = "Average";
                    break;
                case ChartSummary.Count:
                    returnValue = "Number of";
                    break;
                case ChartSummary.Max:
                    returnValue = "Maximum";
                    break;
                case ChartSummary.Min:
                    returnValue = "Minimum";
                    break;
                case ChartSummary.Sum:
                    returnValue = "Total";
                    break;
                case ChartSummary.Percentile:
                    returnValue = "95th Percentile";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("trend");
            }

            return returnValue;
        }

        private void SecondarySeriesDisable()
        {
            cmdMetricAdd.Enabled = Janus.Windows.UI.InheritableBoolean.False;
        }

        private void SecondarySeriesEnable()
        {
            cmdMetricAdd.Enabled = Janus.Windows.UI.InheritableBoolean.True;
        }

        /// <summary>
        /// Object columns are included so that TimeSpan values get the same fixed-point format. Any
        /// other type has its format string cleared.
        /// </summary>
        private void SetDecimalPlaces(GridEXColumn column)
        {
            if (column.DataTypeCode == TypeCode.Double || column.DataTypeCode == TypeCode.Decimal || column.DataTypeCode == TypeCode.Object)
            {
                //handles TimeSpans
                column.FormatString = "F" + m_DecimalPlaces;
            }
            else
            {
                column.FormatString = String.Empty;
            }
        }

        /// <summary>
        /// Applies m_DecimalPlaces to the chart labels, the grid columns, the group details and the
        /// child group views. With a series selected, only that series and its matching value
        /// columns are updated. Otherwise every series and every trendable root and detail column
        /// is updated.
        /// </summary>
        private void SetDecimalPlaces()
        {
            using (new WaitCursorManager(this))
            {
                //and update the display of our metric view...
                if (m_CurrentSeries != null && m_CurrentSeries.Tag is MetricAnalysisSeriesDefinition)  //we're some kind of series
                {
                    MetricAnalysisSeriesDefinition definition = (MetricAnalysisSeriesDefinition)m_CurrentSeries.Tag;

                    SetPointOptions(m_CurrentSeries, definition);

                    // Only trendable values are numeric, so qualitative value columns keep their
                    // format.
                    if (definition.ValueIsTrendable)
                    {
                        //update the formatting of any double-formatted columns.
                        foreach (GridEXColumn column in metricSeriesGrid.RootTable.Columns)
                        {
                            MetricAnalysisValueDefinition columnDefinition = column.Tag as MetricAnalysisValueDefinition;
                            if (columnDefinition != null && object.ReferenceEquals(columnDefinition.Argument, definition.Argument))
                                SetDecimalPlaces(column);
                        }
                    }
                }
                else //we're not a series but we might wish to update all our series regardless.
                {
                    foreach (DevExpress.XtraCharts.Series series in metricChart.Series)
                    {
                        MetricAnalysisSeriesDefinition definition = series.Tag as MetricAnalysisSeriesDefinition;

                        if (definition != null)
                            SetPointOptions(series, definition);
                    }

                    //update the formatting of any double-formatted columns...
                    if (metricSeriesGrid.RootTable != null)
                    {
                        foreach (GridEXColumn column in metricSeriesGrid.RootTable.Columns)
                        {
                            MetricAnalysisValueDefinition columnDefinition = column.Tag as MetricAnalysisValueDefinition;
                            if (columnDefinition != null && columnDefinition.IsTrendable)
                                SetDecimalPlaces(column);
                        }

                        // This expects the root table to have a child table named "details".
                        foreach (GridEXColumn detailsColumn in metricSeriesGrid.RootTable.ChildTables["details"].Columns)
                        {
                            EventMetricValueDefinition detailDefinition = detailsColumn.Tag as EventMetricValueDefinition;
                            if (detailDefinition != null && detailDefinition.IsTrendable)
                                SetDecimalPlaces(detailsColumn);
                        }
                    }
                }

                //update our increase/decrease decimals command
                if (m_DecimalPlaces == 0)
                    cmdViewFewerDecimals.Enabled = Janus.Windows.UI.InheritableBoolean.False;
                else
                    cmdViewFewerDecimals.Enabled = Janus.Windows.UI.InheritableBoolean.True;

                //Ensure the grid doesn't overlay it's updated row
                metricSeriesGrid.Refresh();

                //update the details for our current group.
                analysisGroupDetails.DecimalPlaces = m_DecimalPlaces;

                //finally, update all of our child views' values.
                foreach (IUIView view in m_ChildViews.Values)
                {
                    // Only group views take a decimal setting. Other child view types are skipped.
                    UIMetricAnalysisGroupView childView = view as UIMetricAnalysisGroupView;
                    if (childView != null)
                    {
                        childView.DecimalPlaces = m_DecimalPlaces;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the given series current, syncs the selected group or chart selection, and updates
        /// the series commands. A null series clears the editor and disables these commands.
        /// </summary>
        private void SetCurrentSeries(DevExpress.XtraCharts.Series series, SeriesPoint seriesPoint)
        {
            //load the data table items for our new series...
            using (new WaitCursorManager(this))
            {
                m_CurrentSeries = series;

                //update the commands...
                bool seriesEnabled = false;
                bool allowRemoval = false;
                bool allowToggling = false;
                bool showPointLabel = false;
                if (m_CurrentSeries == null)
                {
                    definitionEditor.SelectedSeries = null;
                }
                else
                {
                    MetricAnalysisSeriesDefinition definition = m_CurrentSeries.Tag as MetricAnalysisSeriesDefinition;
                    if (definition != null)
                    {
                        seriesEnabled = true;
                        // Removal is blocked when only one series remains, so the chart is never
                        // left with no series.
                        allowRemoval = m_ChartDefinition.Series.Count > 1; //ok to remove if we have more than 1.
                        allowToggling = true;
                        showPointLabel = definition.ShowPointLabel;
                    }

                    //finally update the command references and chart selection...
                    if (seriesPoint != null && m_CurrentGroupChanging == false) //we tried changing the selected series...make sure we're synched up.
                    {
                        MetricAnalysisGroup group = seriesPoint.Tag as MetricAnalysisGroup;
                        if (group != null) //cool...
                        {
                            SetCurrentGroup(group);
                        }
                    }
                    else if (seriesPoint == null) //this means whatever selected our group highlighted our series instead - make sure we select at least that - that will update our group too
                    {
                        // The whole series is selected in the chart when no point was given.
                        metricChart.SetObjectSelection(series);
                    }

                    definitionEditor.SelectedSeries = definition;
                }

                //now update the item states automatically too
                cmdMetricEdit.Enabled = seriesEnabled ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                cmdMetricRemove.Enabled = allowRemoval ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                cmdMetricShowPointLabels.Enabled = allowToggling ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                if (allowToggling)
                    cmdMetricShowPointLabels.Checked = showPointLabel ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
            }
        }

        /// <summary>
        /// Selects a group in the grid, the chart and the details panel. The m_CurrentGroupChanging
        /// flag stops re-entry, because the chart and grid selections made here raise events that
        /// call back into this method.
        /// </summary>
        private void SetCurrentGroup(MetricAnalysisGroup group)
        {
            using (new WaitCursorManager(this))
            {
                //if this is the same as the current group, do nothing (we got a spurrious notification).
                if (m_CurrentGroupChanging)
                    return;
                // Selecting the same non-null group again is ignored. Null is always applied so
                // that a selection can be cleared.
                if (object.ReferenceEquals(m_CurrentGroup, group) && group != null)
                    return;

                m_CurrentGroupChanging = true;
                try
                {
                    m_CurrentGroup = group;

                    //highlight and select - if based on user input this reinforces what the user did.
                    if (m_CurrentGroup == null)
                    {
                        GridSetHighlightCondition(null);
                    }
                    else
                    {
                        //select it in the grid (highlights it and scrolls to it)
                        if (metricSeriesGrid.RootTable != null)
                        {
                            // The row is found by the group's Value, so it assumes there is a
                            // column named "Value" and that values are unique per group.
                            GridEXFilterCondition condition = new GridEXFilterCondition(metricSeriesGrid.RootTable.Columns["Value"], ConditionOperator.Equal, group.Value);
                            GridSetHighlightCondition(condition);
                            // The search runs over all rows forward from the start, moving to and
                            // scrolling to the first match.
                            metricSeriesGrid.Find(condition, -1, 1);
                        }

                        //select it in the chart if we're the first series
                        if (metricChart.Series.Count > 0)
                        {
                            // Only the first series is searched, which is enough because every
                            // series builds its points from the same groups.
                            DevExpress.XtraCharts.Series series = metricChart.Series[0];

                            //ok, now select the appropriate point - based on tags if there are any;
                            foreach (DevExpress.Charts.Native.ISeriesPoint seriesPoint in series.Points)
                            {
                                SeriesPoint testPoint = seriesPoint as SeriesPoint;
                                if (testPoint != null && object.ReferenceEquals(testPoint.Tag, group))
                                {
                                    //found it!  Now go select it...
                                    metricChart.SetObjectSelection(testPoint);
                                    break;
                                }
                            }
                        }
                    }

                    //select its details if that control is visible
                    analysisGroupDetails.AnalysisGroup = m_CurrentGroup;

                    cmdMetricDetails.Enabled = m_CurrentGroup == null ? Janus.Windows.UI.InheritableBoolean.False : Janus.Windows.UI.InheritableBoolean.True;
                }
                finally
                {
                    // The flag is cleared in finally, so an exception cannot leave further group
                    // changes permanently blocked.
                    m_CurrentGroupChanging = false;
                }
            }
        }
        
        #endregion
    }
}
