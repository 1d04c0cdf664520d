/*
 * Shows daily repository submission metrics as DevExpress line charts in three stacked panes:
 * session counts (all, critical, error), unique clients, and bytes received. Setting
 * SubmissionMetrics binds the metric array as the chart's data source. The first time non-empty
 * data arrives, it also builds the series, panes, secondary axes and alternating-week strips,
 * guarded by m_GraphInitialized. Later assignments only rebind the data, so the X range and strips
 * stay as they were computed from the first data set. The CustomDrawAxisLabel handler rewrites the
 * bytes pane's axis labels into KB/MB/GB text through FormatDataVolume.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Garvatec.Server.Data;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Repository Submission Metrics graph.
    /// </summary>
    public class UIRepositorySubmissionMetricsGraph : XtraUserControl
    {
        /// <summary>
        /// Each series name is the legend text and also the switch key in DisplayChartSeries that
        /// picks the crosshair pattern, so renaming a constant changes both.
        /// </summary>
        private const string AllSessionsSeriesName = "All Sessions";
        private const string CriticalSessionsSeriesName = "Critical";
        private const string ErrorSessionsSeriesName = "Error";
        private const string ClientsSeriesName = "Clients";
        private const string TrafficSeriesName = "Traffic";

        /// <summary>
        /// The bytes pane and its secondary Y axis share this name, and
        /// submissionStatisticsChart_CustomDrawAxisLabel finds the axis by it to reformat labels.
        /// </summary>
        private const string BytesReceivedAxisName = "Bytes_Received";

        /// <summary>
        /// Holds the last assigned value, even when it is null or empty and the chart is hidden.
        /// </summary>
        private RepositorySubmissionMetricsXml m_SubmissionMetrics;
        /// <summary>
        /// Becomes true on the first non-empty assignment, so series, panes, axes and strips are
        /// added only once rather than duplicated on every refresh.
        /// </summary>
        private Boolean m_GraphInitialized;

        #region Construction and Destruction

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public UIRepositorySubmissionMetricsGraph()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The submission metrics displayed in the graph.
        /// </summary>
        public RepositorySubmissionMetricsXml SubmissionMetrics
        {
            get { return m_SubmissionMetrics; }
            set { SetDisplaySubmissionMetrics(value); }
        }

        #endregion

        #region Private Properties and Methods

        private void SetDisplaySubmissionMetrics(RepositorySubmissionMetricsXml submissionMetrics)
        {
            m_SubmissionMetrics = submissionMetrics;

            // Null or empty input only hides the chart; the previous DataSource and layout stay on
            // the control and reappear with the next non-empty data.
            if ((submissionMetrics == null) ||
                (submissionMetrics.metric == null) ||
                (submissionMetrics.metric.Length == 0))
            {
                submissionStatisticsChart.Visible = false;
                return;  // nothing else to do.
            }
            else
            {
                // Sets the start of the initially visible X range to one calendar month before
                // today's midnight, and also the starting value of historyCutoff.
                DateTime recentDate = DateTime.Today.AddMonths(-1);
                
                submissionStatisticsChart.DataSource = submissionMetrics.metric;

                // Moves back to the earliest metric date, so it is never later than recentDate; it
                // only bounds how far back the week strips reach.
                DateTime historyCutoff = recentDate;
                long maxObservedBytes = 0;

                //Now determine the earliest available date/max Byte Size
                foreach (RepositorySubmissionMetricXml submissionMetric in submissionMetrics.metric)
                {
                    if (historyCutoff > submissionMetric.date)
                    {
                        historyCutoff = submissionMetric.date;
                    }

                    maxObservedBytes = Math.Max(maxObservedBytes, submissionMetric.bytesReceived);
                }

                if (m_GraphInitialized == false)
                {
                    m_GraphInitialized = true;

                    // The session series are added and committed in their own init batch before
                    // the diagram is cast at the "all sessions" step, because the chart's Diagram
                    // is created to match the series view type.
                    submissionStatisticsChart.BeginInit();

                    submissionStatisticsChart.RefreshDataOnRepaint = false;
                    submissionStatisticsChart.CacheToMemory = true;
                    submissionStatisticsChart.RuntimeHitTesting = false;

                    // The crosshair draws only the vertical date line and labels the nearest
                    // series across all panes, not just the focused one.
                    submissionStatisticsChart.CrosshairEnabled = DefaultBoolean.True;
                    submissionStatisticsChart.CrosshairOptions.CrosshairLabelMode = CrosshairLabelMode.ShowForNearestSeries;
                    submissionStatisticsChart.CrosshairOptions.ShowArgumentLine = true;
                    submissionStatisticsChart.CrosshairOptions.ShowValueLine = false;
                    submissionStatisticsChart.CrosshairOptions.ShowOnlyInFocusedPane = false;
                    submissionStatisticsChart.CrosshairOptions.HighlightPoints = false;
                    submissionStatisticsChart.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Left;
                    submissionStatisticsChart.Legend.Direction = LegendDirection.LeftToRight;

                    // Null pane and axis place these three series in the default pane on the
                    // primary Y axis; All Sessions takes its colour from the palette.
                    DisplayChartSeries(submissionStatisticsChart, AllSessionsSeriesName, "sessions", recentDate, null, null);
                    DisplayChartSeries(submissionStatisticsChart, CriticalSessionsSeriesName, "criticalSessions", recentDate, null, null, Color.FromArgb(182, 3, 3));
                    DisplayChartSeries(submissionStatisticsChart, ErrorSessionsSeriesName, "errorSessions", recentDate, null, null, Color.FromArgb(226, 57, 3));
                    submissionStatisticsChart.EndInit();

                    submissionStatisticsChart.BeginInit();

                    //all sessions
                    XYDiagram sessionsDiagram = (XYDiagram)submissionStatisticsChart.Diagram;
                    sessionsDiagram.EnableAxisXScrolling = true;
                    sessionsDiagram.EnableAxisXZooming = true;

                    sessionsDiagram.DefaultPane.SizeMode = PaneSizeMode.UseSizeInPixels;

                    // Need to use SizeInPixels because it is not known at this point if the Chart is oriented Vertical or Horizontal.
                    sessionsDiagram.DefaultPane.SizeInPixels = 120;

                    sessionsDiagram.DefaultPane.ScrollBarOptions.XAxisScrollBarVisible = false;

                    sessionsDiagram.AxisX.Label.Angle = 15;
                    sessionsDiagram.AxisX.Label.EnableAntialiasing = DefaultBoolean.True;
                    sessionsDiagram.AxisX.Range.SideMarginsEnabled = false;
                    // Only the last month is shown at first; with X scrolling enabled, the user
                    // can scroll back to older points in the data source.
                    sessionsDiagram.AxisX.Range.SetMinMaxValues(recentDate, DateTime.Today);
                    sessionsDiagram.AxisX.Range.ScrollingRange.SideMarginsEnabled = false;
                    // Manual scale mode with a Day measure unit keeps one point per day instead of
                    // aggregating; weekly grid lines with 6 minor ticks split each week into 7
                    // daily intervals.
                    sessionsDiagram.AxisX.DateTimeScaleMode = DateTimeScaleMode.Manual;
                    sessionsDiagram.AxisX.DateTimeGridAlignment = DateTimeMeasurementUnit.Week; //only align to visible grid lines.
                    sessionsDiagram.AxisX.DateTimeMeasureUnit = DateTimeMeasurementUnit.Day;
                    sessionsDiagram.AxisX.MinorCount = 6;

                    sessionsDiagram.AxisY.Alignment = AxisAlignment.Far;
                    sessionsDiagram.AxisY.Title.Text = "Sessions";
                    sessionsDiagram.AxisY.Title.Visible = true;

                    // Zero pane distance and left margin stack the three panes flush so they read
                    // as one timeline.
                    sessionsDiagram.PaneDistance = 0;
                    sessionsDiagram.Margins.Left = 0;

                    //unique clients
                    XYDiagramPane clientsPane = new XYDiagramPane("Unique_Clients");
                    // The unique-hosts series gets its own 60-pixel pane and secondary Y axis;
                    // both are added to the diagram before the series is bound to them.
                    SecondaryAxisY clientsAxis = new SecondaryAxisY("Unique_Clients");

                    clientsPane.SizeMode = PaneSizeMode.UseSizeInPixels;

                    // Need to use SizeInPixels because it is not known at this point if the Chart is oriented Vertical or Horizontal.
                    clientsPane.SizeInPixels = 60;

                    clientsPane.ScrollBarOptions.XAxisScrollBarVisible = false;

                    sessionsDiagram.Panes.Add(clientsPane);
                    sessionsDiagram.SecondaryAxesY.Add(clientsAxis);

                    clientsAxis.Title.Text = ClientsSeriesName;
                    clientsAxis.Title.Visible = true;
                    clientsAxis.GridLines.Visible = true;

                    Series uniqueClientSeries = DisplayChartSeries(submissionStatisticsChart, ClientsSeriesName, "uniqueHosts", recentDate, clientsPane, clientsAxis);
                    uniqueClientSeries.ShowInLegend = false;

                    //network traffic
                    XYDiagramPane bytesPane = new XYDiagramPane(BytesReceivedAxisName);
                    // The bytes pane and axis both use BytesReceivedAxisName, which is what lets
                    // the label handler convert this axis's raw byte counts.
                    SecondaryAxisY bytesAxis = new SecondaryAxisY(BytesReceivedAxisName);

                    bytesPane.SizeMode = PaneSizeMode.UseSizeInPixels;

                    // Need to use SizeInPixels because it is not known at this point if the Chart is oriented Vertical or Horizontal.
                    bytesPane.SizeInPixels = 90;

                    sessionsDiagram.Panes.Add(bytesPane);
                    sessionsDiagram.SecondaryAxesY.Add(bytesAxis);

                    bytesAxis.Title.Text = "Size";
                    bytesAxis.Title.Visible = true;
                    bytesAxis.GridLines.Visible = true;

                    Series uniqueBytesSeries = DisplayChartSeries(submissionStatisticsChart, TrafficSeriesName, "bytesReceived", recentDate, bytesPane, bytesAxis);
                    uniqueBytesSeries.Label.PointOptions.ValueNumericOptions.Format = NumericFormat.FixedPoint;
                    uniqueBytesSeries.ShowInLegend = false;

                    //create the strips
                    for (DateTime weekStart = FirstDayOfWeek(DateTime.Today, DayOfWeek.Sunday); weekStart > historyCutoff; weekStart = weekStart.AddDays(-14))
                    {
                        // The strip loop begins at the most recent Sunday on or before today and
                        // shades the seven days that end there, then steps back 14 days so every
                        // other week is shaded, stopping once weekStart is no longer after
                        // historyCutoff. For example, on a Wednesday the first strip ends three
                        // days ago. The strip name is a culture-dependent short date.
                        DateTime weekEnd = weekStart.AddDays(-7);
                        Strip highlightedWeek = new Strip(weekStart.Date.ToShortDateString(), weekEnd, weekStart);
                        highlightedWeek.Color = Color.FromArgb(247, 247, 247);
                        highlightedWeek.Visible = true;
                        highlightedWeek.FillStyle.FillMode = FillMode.Solid;
                        highlightedWeek.ShowInLegend = false;

                        sessionsDiagram.AxisX.Strips.Add(highlightedWeek);
                    }

                    submissionStatisticsChart.EndInit();

                    //hide X axes except for the last graph.

                    sessionsDiagram.AxisX.SetVisibilityInPane(false, sessionsDiagram.DefaultPane);
                    sessionsDiagram.AxisX.SetVisibilityInPane(false, clientsPane);
                }

                // Reached on every non-empty assignment, which undoes any hide from an earlier
                // empty input.
                submissionStatisticsChart.Visible = true;
                
            }
        }

        /// <summary>
        /// Creates a line series that reads its X value from each record's "date" member and its Y
        /// value from dataMember, adds it to the chart and returns it so callers can adjust it
        /// further. A null pane, axis or colour leaves the library default in place.
        /// </summary>
        private Series DisplayChartSeries(ChartControl chartControl, String seriesName, String dataMember, DateTime historyCutoff, XYDiagramPane seriesPane, SecondaryAxisY secondaryAxisY, Color? seriesColor = null)
        {
            Series series = new Series(seriesName, ViewType.Line);
            series.LegendText = seriesName;
           
            chartControl.Series.Add(series);

            series.ArgumentScaleType = ScaleType.DateTime;
            series.ArgumentDataMember = "date";
            series.ValueDataMembers.AddRange(new [] { dataMember });
            series.LabelsVisibility = DefaultBoolean.False;

            series.CrosshairLabelVisibility = DefaultBoolean.True;

            // {A:d} prints the date argument as a short date and {V:N0} prints the value with
            // group separators and no decimals; an unknown name keeps the default crosshair
            // pattern.
            switch (seriesName)
            {
                case (AllSessionsSeriesName) :
                    series.CrosshairLabelPattern = "Sessions on {A:d}: {V:N0}";
                    break;
                case (CriticalSessionsSeriesName) :
                    series.CrosshairLabelPattern = "Critical Sessions on {A:d}: {V:N0}";
                    break;
                case (ErrorSessionsSeriesName) :
                    series.CrosshairLabelPattern = "Error Sessions on {A:d}: {V:N0}";
                    break;
                case (ClientsSeriesName) :
                    series.CrosshairLabelPattern = "Unique Sessions on {A:d}: {V:N0}";
                    break;
                case (TrafficSeriesName) :
                    series.CrosshairLabelPattern = "Traffic on {A:d}: {V:N0} Bytes";
                    break;
                default :
                    break;
                        
            }

            LineSeriesView seriesView = (LineSeriesView)series.View;
            seriesView.LineMarkerOptions.Visible = false;

            XYDiagramSeriesViewBase view = (XYDiagramSeriesViewBase)series.View;

            if (secondaryAxisY != null)
            {
                view.AxisY = secondaryAxisY;
            }

            if (seriesPane != null)
            {
                view.Pane = seriesPane;
            }

            if (seriesColor != null)
            {
                view.Color = seriesColor.Value;
            }

            return series;
        }

        /// <summary>
        /// Walks back one day at a time, taking at most six steps, and returns referenceDate
        /// unchanged when it already falls on weekStarts; the time of day is kept.
        /// </summary>
        private static DateTime FirstDayOfWeek(DateTime referenceDate, DayOfWeek weekStarts)
        {
            DateTime startDate = referenceDate;

            while (startDate.DayOfWeek != weekStarts)
            {
                startDate = startDate.AddDays(-1);
            }

            return startDate;
        }

        /// <summary>
        /// Runs for every axis label but rewrites only those on the bytes axis, using decimal
        /// (1000-based) units; Convert.ToInt64 rounds the axis value to whole bytes.
        /// </summary>
        private void submissionStatisticsChart_CustomDrawAxisLabel(object sender, CustomDrawAxisLabelEventArgs e)
        {
            AxisLabelItemBase label = e.Item;

            if (label.Axis.Name == BytesReceivedAxisName)
            {
                label.Text = FormatDataVolume(Convert.ToInt64(label.AxisValue), use1024Offsets: false);
            }
        }

        /// <summary>
        /// Always divides once to reach KB, then moves up a unit when the value is at least 10× the
        /// unit, or at least 1× with no remainder. For example, 2,500,000 bytes gives 2500 KB with
        /// remainder 0, which is promoted to 2 MB with remainder 500, so the result is "2.5 MB". By
        /// contrast, 1,500,001 bytes stays "1500.001 KB". Any remainder from a lower level is
        /// discarded when the value is promoted.
        /// </summary>
        private static string FormatDataVolume(long rawBytes, bool use1024Offsets)
        {
            long unitOffset = use1024Offsets ? 1024 : 1000;
            long value = rawBytes;
            
            long remainder = value % unitOffset;

            value = value / unitOffset;

            String unitName = "KB";

            if ((value >= unitOffset * 10) || (value >= unitOffset && remainder == 0))
            {
                remainder = value % unitOffset;
                value = value / unitOffset;

                if ((value >= unitOffset * 10) || (value >= unitOffset && remainder == 0))
                {
                    remainder = value % unitOffset;
                    value = value / unitOffset;

                    unitName = "GB";
                }
                else
                {
                    unitName = "MB";
                }
            }

            string resultString;

            if (remainder == 0)
            {
                // InvariantCulture fixes the separator as a dot whatever the user's locale is.
                resultString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", value, unitName);
            }
            else
            {
                string decimalString = string.Empty;

                // Emits the three-digit remainder as decimal digits without trailing zeros: 500
                // gives "5", 50 gives "05", and 999 gives "999".
                while (remainder > 0)
                {
                    decimalString = decimalString + (remainder / 100);
                    remainder = (remainder * 10) % 1000;
                }

                resultString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1} {2}", value, decimalString, unitName);
            }
            return resultString;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The chart is in Controls, so base Control disposal releases it along with the other
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.PointOptions pointOptions1 = new DevExpress.XtraCharts.PointOptions();
            this.submissionStatisticsChart = new DevExpress.XtraCharts.ChartControl();
            ((System.ComponentModel.ISupportInitialize)(this.submissionStatisticsChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            this.SuspendLayout();
            // 
            // submissionStatisticsChart
            // 
            this.submissionStatisticsChart.CrosshairOptions.ArgumentLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
            this.submissionStatisticsChart.CrosshairOptions.ValueLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
            this.submissionStatisticsChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.submissionStatisticsChart.Location = new System.Drawing.Point(0, 0);
            this.submissionStatisticsChart.Name = "submissionStatisticsChart";
            this.submissionStatisticsChart.PaletteName = "Origin";
            this.submissionStatisticsChart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            pointOptions1.ArgumentNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
            pointOptions1.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
            sideBySideBarSeriesLabel1.PointOptions = pointOptions1;
            this.submissionStatisticsChart.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.submissionStatisticsChart.Size = new System.Drawing.Size(595, 340);
            this.submissionStatisticsChart.TabIndex = 0;
            this.submissionStatisticsChart.CustomDrawAxisLabel += new DevExpress.XtraCharts.CustomDrawAxisLabelEventHandler(this.submissionStatisticsChart_CustomDrawAxisLabel);
            // 
            // UIRepositorySubmissionMetricsGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.submissionStatisticsChart);
            this.Name = "UIRepositorySubmissionMetricsGraph";
            this.Size = new System.Drawing.Size(595, 340);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.submissionStatisticsChart)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The only chart on the control; InitializeComponent creates it, docks it to fill the
        /// control and wires its label handler.
        /// </summary>
        private DevExpress.XtraCharts.ChartControl submissionStatisticsChart;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
