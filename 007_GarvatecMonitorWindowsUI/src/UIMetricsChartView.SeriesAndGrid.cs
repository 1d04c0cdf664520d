using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;
using Janus.Data;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// User control for displaying an analysis of metrics using a chart and a grid.
  /// </summary>
  public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl, IUIContainer, ISynchronizeInvoke
  {
    private void ActionSeparateAxis(bool useSeparate)
    {
      using (CommandMetric command = new CommandMetric("ActionSeparateAxis", "Setting Separate Axis to {0}",
                                                       "Finished setting Separate Axis to {0}", useSeparate))
      {
        SetDisplaySeparateAxis(useSeparate);
      }
    }

    private void ActionShowPointLabels(Series selectedSeries, bool showLabels)
    {
      using (CommandMetric command = new CommandMetric("ActionShowPointLabels", "Setting Show Point Labels to {0}",
                                                       "Finished setting Show Point Labels to {0}", showLabels))
      {
        SetDisplayShowPointLabels(selectedSeries, showLabels);
      }
    }

    private void ActionShowDetails(bool showGrid)
    {
      using (CommandMetric command = new CommandMetric("ActionShowDetails", "Setting Show Details to {0}",
                                                       "Finished setting Show Details to {0}", showGrid))
      {
        SetDisplayShowDetails(showGrid);
      }
    }

    private void SetChartingOptions()
    {
      // SetChartingOptions compares each setting before assigning it, so chart properties that
      // already match are left untouched.
      if (m_ChartDefinition != null) //can occur if event fires in designer
      {
        //set axis label, title and header options.
        XYDiagram xyDiagram = metricChart.Diagram as XYDiagram;
        if (xyDiagram != null)
        {
          if (xyDiagram.AxisX.Label.Visible != m_ChartDefinition.ShowGroupLabels)
          {
            xyDiagram.AxisX.Label.Visible = m_ChartDefinition.ShowGroupLabels;
          }

          if (xyDiagram.AxisX.Title.Visible != m_ChartDefinition.ShowGroupTitle)
          {
            xyDiagram.AxisX.Title.Visible = m_ChartDefinition.ShowGroupTitle;
          }
        }

        //and apply this to all titles
        foreach (ChartTitle title in metricChart.Titles)
        {
          if (title.Visible != m_ChartDefinition.ShowTitle)
          {
            title.Visible = m_ChartDefinition.ShowTitle;
          }
        }

        //and apply the visibility option to the chart legend.
        if (metricChart.Legend.Visible != m_ChartDefinition.ShowLegend)
        {
          metricChart.Legend.Visible = m_ChartDefinition.ShowLegend;
        }
      }
    }

    private void SetDataTypeCode(GridEXColumn column, MetricAnalysisArgumentDefinition argumentDefinition)
    {
      //map from .NET type to GridEX DataTypeCode
      Type type = argumentDefinition.Type;
      TypeCode typeCode;

      // Types that are not listed, including TimeSpan, fall back to String. DateTimeOffset shares
      // the DateTime code.
      if (type == typeof(bool)) { typeCode = TypeCode.Boolean; }
      else if (type == typeof(char)) { typeCode = TypeCode.Char; }
      else if (type == typeof(sbyte)) { typeCode = TypeCode.SByte; }
      else if (type == typeof(byte)) { typeCode = TypeCode.Byte; }
      else if (type == typeof(Int16)) { typeCode = TypeCode.Int16; }
      else if (type == typeof(UInt16)) { typeCode = TypeCode.UInt16; }
      else if (type == typeof(Int32)) { typeCode = TypeCode.Int32; }
      else if (type == typeof(UInt32)) { typeCode = TypeCode.UInt32; }
      else if (type == typeof(Int64)) { typeCode = TypeCode.Int64; }
      else if (type == typeof(UInt64)) { typeCode = TypeCode.UInt64; }
      else if (type == typeof(Single)) { typeCode = TypeCode.Single; }
      else if (type == typeof(double)) { typeCode = TypeCode.Double; }
      else if (type == typeof(decimal)) { typeCode = TypeCode.Decimal; }
      else if (type == typeof(DateTime) || type == typeof(DateTimeOffset)) { typeCode = TypeCode.DateTime; }
      else { typeCode = TypeCode.String; }

      //set the value
      column.DataTypeCode = typeCode;
    }

    private void SetDataTypeCode(GridEXColumn column, MetricAnalysisValueDefinition valueDefinition)
    {
      //all our values are typed double except count which is Int32
      if (valueDefinition.Summarization == ValueSummary.Count)
      {
        column.DataTypeCode = TypeCode.Int32;
        return;
      }

      column.DataTypeCode = TypeCode.Double;
    }

    #region Series Event Handlers

    private void SeriesAdd(MetricAnalysisSeriesDefinition series)
    {
      //if this is the first series, we need to hide the nothing screen
      bool initializing = lblNoSeries.Visible;

      using (WaitCursorManager cursor = new WaitCursorManager(this))
      {
        if (initializing)
        {
          metricChart.Visible = true;
          lblNoSeries.Visible = false;

          cmdViewPrintPreview.Enabled = Janus.Windows.UI.InheritableBoolean.True;
          cmdMetricAdd.Enabled = Janus.Windows.UI.InheritableBoolean.True;
          cmdMetricSortAscending.Enabled = Janus.Windows.UI.InheritableBoolean.True;
          cmdMetricSortDescending.Enabled = Janus.Windows.UI.InheritableBoolean.True;

          // The grid is bound only on the first add and unbound again when the last series is
          // removed. This keeps the ListChanged subscriptions in BindGrid balanced with
          // UnBindGrid.
          BindGrid();

          //since we just bound the grid, lets recalculate the maximum allowed axis length.
          CalculateLabelLength();
        }

        // The chart series keeps the definition in Tag. FindChartSeries matches on that reference,
        // not on the name.
        Series chartSeries = new Series(series.Id.ToString(), series.ViewType);
        chartSeries.Tag = series;

        metricChart.Series.Add(chartSeries);

        //select this series and refresh the UI
        EditSeries(chartSeries);

        if (initializing)
        {
          SetChartingOptions();
          SetDisplaySortOrder(m_ChartDefinition.PointSorting);
        }

        //Now cleanup the chart
        CleanupChart();
      }
    }

    private void SeriesRemove(MetricAnalysisSeriesDefinition series)
    {
      using (WaitCursorManager cursor = new WaitCursorManager(this))
      {
        //remove the appropriate series from the chart and remove selected status
        Series chartSeries = FindChartSeries(series);
        if (chartSeries != null)
        {
          metricChart.Series.Remove(chartSeries);
          if (ReferenceEquals(m_CurrentSeries, chartSeries)) //did we remove it?
          {
            SetCurrentSeries(null, null);
          }
        }

        // The check uses the definition's series count, so the definition must already have
        // dropped this series before the call. Otherwise the blank UI is never shown.
        if (m_ChartDefinition.Series.Count == 0)
        {
          //switch to blank UI
          lblNoSeries.Visible = true;
          metricChart.Visible = false;

          cmdViewPrintPreview.Enabled = Janus.Windows.UI.InheritableBoolean.False;
          cmdMetricAdd.Enabled = Janus.Windows.UI.InheritableBoolean.False;
          cmdMetricSortAscending.Enabled = Janus.Windows.UI.InheritableBoolean.False;
          cmdMetricSortDescending.Enabled = Janus.Windows.UI.InheritableBoolean.False;

          UnBindGrid();
        }

        //Now cleanup the chart
        CleanupChart();
      }
    }

    private void SeriesReset()
    {
      using (WaitCursorManager cursor = new WaitCursorManager(this))
      {
        //refresh our series list based on our definition - this clear cached data.
        try
        {
          metricChart.SuspendLayout();
          // Clearing the chart while the "no series" label stays hidden means SeriesAdd does not
          // treat this as the first add. The grid is therefore not rebound.
          metricChart.Series.Clear();

          foreach (MetricAnalysisSeriesDefinition series in m_ChartDefinition.Series)
          {
            // Every series is rebuilt through SeriesAdd, so each one gets EditSeries and
            // CleanupChart as it is added.
            SeriesAdd(series); //Do Series Add to reset the entire list
          }
        }
        finally
        {
          // The finally block guarantees layout resumes even if rebuilding a series throws.
          metricChart.ResumeLayout();
        }
      }
    }

    private void SeriesRefresh(MetricAnalysisSeriesDefinition series)
    {
      using (WaitCursorManager cursor = new WaitCursorManager(this))
      {
        Series chartSeries = FindChartSeries(series);
        if (chartSeries != null)
        {
          EditSeries(chartSeries);
        }

        //Now cleanup the chart
        CleanupChart();
      }
    }

    private Series FindChartSeries(MetricAnalysisSeriesDefinition series)
    {
      Series result = null;

      foreach (SeriesBase seriesBase in metricChart.Series)
      {
        Series workingSeries = seriesBase as Series;
        // Matching is by reference, so an equal but different definition instance will not be
        // found.
        if (workingSeries != null && ReferenceEquals(workingSeries.Tag, series))
        {
          result = workingSeries;
          break;
        }
      }

      return result;
    }

    #endregion

    #region Grid Binding

    private void BindGrid()
    {
      using (new WaitCursorManager(this))
      {
        // These handlers are removed in UnBindGrid. Binding twice without unbinding would
        // subscribe them twice.
        m_ChartDefinition.Arguments.ListChanged += Arguments_ListChanged;
        m_ChartDefinition.Values.ListChanged += Values_ListChanged;

        BindMetricsGrid();
        BindMetricSeriesGrid();
      }
    }

    private void BindMetricsGrid()
    {
      metricsGrid.SetDataBinding(m_ChartDefinition.Metrics, String.Empty);

      metricsGrid.Enabled = true;
    }

    private void BindMetricSeriesGrid()
    {
      // The root table is rebuilt from scratch on every bind, so the columns always reflect the
      // current definition.
      metricSeriesGrid.RootTable = new GridEXTable();
      metricSeriesGrid.RootTable.Key = "groups";
      metricSeriesGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;

      //create the columns we want for groups - pre-defined
      GridEXColumnCollection columns = metricSeriesGrid.RootTable.Columns;

      GridEXColumn column = columns.Add("Label", ColumnType.Text, EditType.TextBox);
      column.HeaderAlignment = TextAlignment.Center;

      //ugly value column that's completely set by our event handlers for clarity.
      {
        GridEXColumn valueColumn = columns.Add("Value", ColumnType.Text, EditType.NoEdit);
        valueColumn.HeaderAlignment = TextAlignment.Center;
        valueColumn.MaxLines = GridMaxLines;
        valueColumn.MaxLength = GridMaxCharacters;
        valueColumn.WordWrap = true;

        //edit the group argument definition - previously we preset a few here and now that handles every argument
        GridEditGroupArgumentDefinition(m_ChartDefinition.GroupArgument, valueColumn);
      }

      foreach (MetricAnalysisValueDefinition valueDefinition in m_ChartDefinition.Values)
      {
        GridAddValueDefinition(valueDefinition, columns);
      }

      //indicate the point sorting mode
      GridSetSorting(m_ChartDefinition);

      //and create detail columns
      {
        GridEXTable childTable = new GridEXTable();
        childTable.DataMember = "Details";
        childTable.Key = "details";

        columns = childTable.Columns;

        column = columns.Add("Suppress", ColumnType.CheckBox, EditType.CheckBox);
        column.Caption = "Suppress";
        column.HeaderToolTip = "Check to remove this item from the results";
        column.HeaderAlignment = TextAlignment.Center;
        column.AutoSizeMode = ColumnAutoSizeMode.AllCells;

        //ugly Argument_ columns adds
        foreach (MetricAnalysisArgumentDefinition argumentDefinition in m_ChartDefinition.Arguments)
        {
          GridAddArgumentDefinition(argumentDefinition, columns);
        }

        metricSeriesGrid.Hierarchical = true;
        metricSeriesGrid.RootTable.ChildTables.Add(childTable);

        metricSeriesGrid.SetDataBinding(m_ChartDefinition.Analysis.Groups, String.Empty);
      }

      metricSeriesGrid.Enabled = true;
    }

    private void GridAddArgumentDefinition(MetricAnalysisArgumentDefinition argumentDefinition,
                                           GridEXColumnCollection columns)
    {
      GridEXColumn column = columns.Add(String.Concat("Argument_", argumentDefinition.Name), ColumnType.Text, EditType.NoEdit);
      column.Tag = argumentDefinition;
      column.BoundMode = ColumnBoundMode.Unbound;
      column.HeaderAlignment = TextAlignment.Center;
      column.TextAlignment = (argumentDefinition.IsTrendable) ? TextAlignment.Far : TextAlignment.Near;

      //Since the columns might be used just as common data, we provide additional formatting options when it's not a trend.
      
      SetDataTypeCode(column, argumentDefinition);

      if (argumentDefinition.Type == typeof(DateTimeOffset))
      {
        // DateTimeOffset columns bypass the trend and aggregate setup entirely and keep their
        // default aggregate.
        column.FormatString = "G"; //general format
        column.TextAlignment = TextAlignment.Far;
      }
      else
      {
        if (argumentDefinition.IsTrendable)
        {
          SetDecimalPlaces(column);

          //Aggregation
          switch (argumentDefinition.DefaultTrend)
          {
            case ValueSummary.Average:
              column.AggregateFunction = AggregateFunction.Average;
              break;
            case ValueSummary.Count:
              column.AggregateFunction = AggregateFunction.Count;
              break;
            case ValueSummary.Sum:
              column.AggregateFunction = AggregateFunction.Sum;
              break;
            default:
              column.AggregateFunction = AggregateFunction.None;
              break;
          }
        }
        else
        {
          column.MaxLines = GridMaxLines;
          column.MaxLength = GridMaxCharacters;
          column.WordWrap = true;
          // Columns that are not trendable get a count of their values as the total, instead of a
          // numeric aggregate.
          column.AggregateFunction = AggregateFunction.ValueCount;
        }
      }      

      GridEditArgumentDefinition(argumentDefinition, column);
    }

    private void GridEditArgumentDefinition(MetricAnalysisArgumentDefinition argumentDefinition, GridEXColumn column)
    {
      column.Caption = argumentDefinition.Caption;
      column.HeaderToolTip = argumentDefinition.Description;

      bool hasSingleMetric = (m_ChartDefinition.Metrics.Count == 1);
      bool isSingleDefinition = m_ChartDefinition.IsSingleDefinition;

      // Fixed metric columns are hidden only when every row would show the same value.
      if (argumentDefinition.Fixed && (isSingleDefinition || hasSingleMetric))
      {
        switch (argumentDefinition.Name)
        {
          case "~~Fixed~Metric.Caption":
          case "~~Fixed~Metric.Category":
          case "~~Fixed~Metric.CounterName":
          case "~~Fixed~Metric.Name":
            //we don't display the caption, category, counter name, of metric name if we only have one metric or we are a
            //single definition, because it would be completely repetitive.
            column.Visible = (!isSingleDefinition);
            break;

          case "~~Fixed~Metric.InstanceName":
            //we don't display the instance name if we only have one metric and we are not a single definition OR
            //we have one metric and we are a single definition, because it would be completely repetitive.
            column.Visible = (!hasSingleMetric);
            break;
        }
      }
      else if (ReferenceEquals(argumentDefinition, m_ChartDefinition.GroupArgument) && !argumentDefinition.IsTrendable)
      {
        //if we are the group argument and not trendable then we don't bother displaying because the user didn't want to expose that info.
        if (column.Visible)
        {
          column.Visible = false;
        }
      }
      else if (!column.Visible)
      {
        //in all other cases, we make sure the column is visible
        column.Visible = true;
      }
    }

    private void GridAddValueDefinition(MetricAnalysisValueDefinition valueDefinition,
                                           GridEXColumnCollection columns)
    {
      GridEXColumn column = columns.Add(valueDefinition.Id.ToString(), ColumnType.Text, EditType.NoEdit);
      column.Tag = valueDefinition;
      column.BoundMode = ColumnBoundMode.Unbound;
      column.HeaderAlignment = TextAlignment.Center;
      column.AutoSizeMode = ColumnAutoSizeMode.DisplayedCellsAndHeader;

      //Since the columns might be used just as common data, we provide additional formatting options when the summarization isn't None
      if (valueDefinition.IsTrendable)
      {
        //Aggregation
        switch (valueDefinition.Summarization)
        {
          case ValueSummary.Average:
            column.AggregateFunction = AggregateFunction.Average;
            break;
          case ValueSummary.Count:
            column.AggregateFunction = AggregateFunction.Count;
            break;
          case ValueSummary.Sum:
            column.AggregateFunction = AggregateFunction.Sum;
            break;
          default:
            column.AggregateFunction = AggregateFunction.None;
            break;
        }
      }
      else
      {
        column.AggregateFunction = AggregateFunction.ValueCount;
      }

      GridEditValueDefinition(valueDefinition, column);
    }

    private void GridEditValueDefinition(MetricAnalysisValueDefinition valueDefinition,
                                         GridEXColumn column)
    {
      column.Caption = valueDefinition.Caption;
      column.HeaderToolTip = ((string.IsNullOrEmpty(valueDefinition.Description)) ? valueDefinition.Caption : valueDefinition.Description);
      column.TextAlignment = (valueDefinition.IsTrendable) ? TextAlignment.Far : TextAlignment.Near;

      SetDataTypeCode(column, valueDefinition);

      if (valueDefinition.IsTrendable)
      {
        SetDecimalPlaces(column);
      }
      else
      {
        column.MaxLines = GridMaxLines;
        column.MaxLength = GridMaxCharacters;
        column.WordWrap = true;
      }
    }

    private void GridEditGroupArgumentDefinition(MetricAnalysisArgumentDefinition definition,
                                                 GridEXColumn column)
    {
      column.Caption = definition.Caption;
      column.HeaderToolTip = definition.Description;

      bool stringDefinition = definition.Type == typeof (string);

      if (stringDefinition)
      {
        //in this case the string will likely be long.
        column.Width = (int) Math.Min(metricSeriesGrid.Width*0.75, GridMaxCharacters);
      }
      else
      {
        //formatting is only necessary if it is not a string type
        SetDecimalPlaces(column);
        column.AutoSize();
      }
    }

    private void GridSetHighlightCondition(GridEXFilterCondition condition)
    {
      if (metricSeriesGrid.RootTable != null)
      {
        GridEXFormatConditionCollection formatConditions = metricSeriesGrid.RootTable.FormatConditions;

        //Remove existing condition if it exists.
        if (formatConditions.Count > 0)
        {
          try
          {
            // The indexer or Remove can throw when there is no condition with this key, and that
            // exception is deliberately swallowed.
            formatConditions.Remove(formatConditions[HighlightFormatCondition]);
          }
          catch
          {
            //no worries, we didn't have it before.
          }
        }

        //Add our format condition if there's a row filter
        if (condition != null)
        {
          GridEXFormatCondition formatCondition = new GridEXFormatCondition();
          GridEXFormatStyle sourceStyle = metricSeriesGrid.FormatStyles[HighlightFormatStyle];
          formatCondition.FormatStyle.BackColor = sourceStyle.BackColor;
          formatCondition.FormatStyle.BackColorGradient = sourceStyle.BackColorGradient;
          formatCondition.FormatStyle.BackgroundGradientMode = sourceStyle.BackgroundGradientMode;

          formatCondition.Key = HighlightFormatCondition;
          // The condition is cloned so that later changes to the caller's filter do not alter the
          // highlight.
          formatCondition.FilterCondition = condition.Clone();

          formatConditions.Add(formatCondition);
        }
      }
    }

    private void GridSetSorting(MetricAnalysisDefinition definition)
    {
      if (metricSeriesGrid.RootTable != null)
      {
        GridEXSortKeyCollection sortKeys = metricSeriesGrid.RootTable.SortKeys;
        if (sortKeys.Count > 0)
        {
          //remove any existing sort
          sortKeys.Clear();
        }

        if (definition.PointSorting != SortingMode.None)
        {
          //redefine our column sort
          GridEXColumnCollection columns = metricSeriesGrid.RootTable.Columns;
          GridEXColumn column = null;

          // The Value_1 to Value_4 keys index the value list directly. The list must therefore
          // hold at least that many values, or the indexer throws.
          switch (definition.PointSortingKey)
          {
            case SeriesPointKey.Argument:
              column = columns["Value"];
              break;
            case SeriesPointKey.Value_1:
              column = columns[definition.Values[0].Id.ToString()];
              break;
            case SeriesPointKey.Value_2:
              column = columns[definition.Values[1].Id.ToString()];
              break;
            case SeriesPointKey.Value_3:
              column = columns[definition.Values[2].Id.ToString()];
              break;
            case SeriesPointKey.Value_4:
              column = columns[definition.Values[3].Id.ToString()];
              break;
            default:
              // Any new sorting key must be added here, or setting sorting throws.
              throw new ArgumentOutOfRangeException();
          }

          Janus.Windows.GridEX.SortOrder sortOrder = ((definition.PointSorting == SortingMode.Ascending) ? Janus.Windows.GridEX.SortOrder.Ascending : Janus.Windows.GridEX.SortOrder.Descending);
          sortKeys.Add(column, sortOrder);
        }
      }
    }

    /// <summary>
    /// This must mirror BindGrid. The handlers are unsubscribed before the structure is cleared.
    /// </summary>
    private void UnBindGrid()
    {
      //clear all our bindings and reset ourselves.
      m_ChartDefinition.Arguments.ListChanged -= Arguments_ListChanged;
      m_ChartDefinition.Values.ListChanged -= Values_ListChanged;

      metricSeriesGrid.ClearStructure();
      metricsGrid.DataSource = null;
    }

    #endregion

    #region Chart Bound Calculation

    private static SeriesPoint[] CalculateSumTimeSpan(Series series, object argument, string[] functionArguments, DataSourceValues[] values)
    {
      TimeSpan sum = new TimeSpan(0);

      for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
      {
        // The cast throws if the data member named by the first function argument holds anything
        // other than a TimeSpan.
        TimeSpan value = (TimeSpan)values[valueIndex][functionArguments[0]];
        sum += value;
      }

      return new[]
               {
                 new SeriesPoint(argument, sum.TotalSeconds)
               };
    }

    private static SeriesPoint[] CalculateAverageTimeSpan(Series series, object argument, string[] functionArguments, DataSourceValues[] values)
    {
      long sum = 0;
      for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
      {
        TimeSpan value = (TimeSpan)values[valueIndex][functionArguments[0]];
        sum += value.Ticks;
      }

      long averageSum = 0;
      // The guard means a zero or negative total plots as 0, and an empty values array never
      // reaches the division by zero.
      if (sum > 0)
      {
        averageSum = sum / values.Length;
      }

      TimeSpan averageValue = new TimeSpan(averageSum);

      return new[]
               {
                 new SeriesPoint(argument, averageValue.TotalSeconds)
               };
    }

    #endregion

    /// <summary>
    /// After adding or removing a Series or before saving, call this method<br/>
    /// to remove Panes and Axes not being used by plotted series.
    /// </summary>
    private void CleanupChart()
    {
      using (WaitCursorManager cursor = new WaitCursorManager(this))
      {
        // Only XY views carry secondary axes and panes. The cast to XYDiagram below assumes every
        // series shares the view type of the first one.
        if (m_ChartDefinition.Series.Count > 0 && m_ChartDefinition.Series[0].ViewType != ViewType.Pie)
        {
          XYDiagram xyDiagram = (XYDiagram)metricChart.Diagram;

          //Remove unused secondary Y axes 
          List<AxisYBase> axes = new List<AxisYBase>(xyDiagram.SecondaryAxesY.Count);

          // The axes are copied into a list first, because removing them while enumerating the
          // diagram's own collection would invalidate the enumerator.
          foreach (SecondaryAxisY axis in xyDiagram.SecondaryAxesY)
          {
            axes.Add(axis);
          }

          foreach (Series seriesPart in metricChart.Series)
          {
            XYDiagramSeriesViewBase view = (XYDiagramSeriesViewBase)seriesPart.View;
            axes.Remove(view.AxisY);
          }

          foreach (AxisYBase axis in axes)
          {
            xyDiagram.SecondaryAxesY.Remove((SecondaryAxisY)axis);
          }

          // Remove unused diagram panes which don't contain series. 
          List<XYDiagramPaneBase> panes = new List<XYDiagramPaneBase>();

          foreach (XYDiagramPane pane in xyDiagram.Panes)
          {
            panes.Add(pane);
          }

          foreach (Series seriesPart in metricChart.Series)
          {
            XYDiagramSeriesViewBase view = (XYDiagramSeriesViewBase)seriesPart.View;
            panes.Remove(view.Pane);
          }

          foreach (XYDiagramPaneBase pane in panes)
          {
            xyDiagram.Panes.Remove(pane);
          }

          //Show the X axis only at the last pane with series. 
          if (xyDiagram.Panes.Count == 0)
          {
            xyDiagram.AxisX.SetVisibilityInPane(true, xyDiagram.DefaultPane);
          }
          else
          {
            xyDiagram.AxisX.SetVisibilityInPane(false, xyDiagram.DefaultPane);
            XYDiagramPaneBase lastPane = xyDiagram.Panes[xyDiagram.Panes.Count - 1];

            foreach (XYDiagramPaneBase pane in xyDiagram.Panes)
            {
              bool visible = ReferenceEquals(pane, lastPane);
              xyDiagram.AxisX.SetVisibilityInPane(visible, pane);
            }
          }
        }
      }
    }

    private void RefreshChartData()
    {
      foreach (MetricAnalysisSeriesDefinition series in m_ChartDefinition.Series)
      {
        SeriesRefresh(series);
      }

      CleanupChart();
    }

    private void CalculateLabelLength()
    {
      //compare a sample label width with the space available for axis labels
      Font font = FormTools.OSFont;
      SizeF sampleSize = m_Graphics.MeasureString("NNNNN", font);
      // Axis labels may use up to 30% of the chart height. If even a five-character sample will
      // not fit, the limit becomes 0.
      double availableLength = metricChart.Height * 0.3;

      if (sampleSize.Width > availableLength)
      {
        m_MaxAxisLabelLength = 0;
        return;
      }

      m_MaxAxisLabelLength = (int)availableLength;
    }
  }
}
