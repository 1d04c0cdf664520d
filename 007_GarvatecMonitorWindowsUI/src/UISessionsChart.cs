/*
 * Charts a collection of session summaries in one of four groupings chosen by the base view's
 * Mode: sessions per application, severity counts per application, sessions per operating system,
 * or sessions per duration range. SetDisplaySessions is the single entry point; it clears the
 * chart, releases groupings that belong to a replaced collection, and calls the Display method for
 * the current Mode. That method builds or reuses a grouping collection, binds it as the chart's
 * data source, adds its series, and stores the matching selection calculator. When a chart point
 * is clicked, that calculator turns the point's grouping item into a session predicate and a
 * caption, which the base view reads back through the overridden getters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// A summary view whose content is a single chart control. The chart state, the bound grouping
  /// collections and the current selection all live in the private fields below and are replaced
  /// together whenever the sessions or the mode change.
  /// </summary>
  public class UISessionsChart : UISummaryViewBase
  {
    /// <summary>
    /// Signature shared by the per-mode selection handlers. Each handler sets both
    /// m_CurrrentPredicate and m_SummarySessionsLabel from the clicked point.
    /// </summary>
    private delegate void CalculateSelectedItems(Series series, SeriesPoint selectedPoint);

    /// <summary>
    /// Starting value for MinLabelSize before any control scaling is applied.
    /// </summary>
    private const int BaseMinLabelSize = 50;

    /// <summary>
    /// Only ScaleControl changes this value, multiplying it by the width factor each time scaling
    /// happens.
    /// </summary>
    private int MinLabelSize = BaseMinLabelSize;
    /// <summary>
    /// The collection currently charted; null means the chart is empty and selections are ignored.
    /// </summary>
    private SessionSummaryCollection m_Sessions;
    /// <summary>
    /// The duration ranges, built lazily by DisplaySessionsByDuration; each item is disposed in
    /// ReleaseManagedResources.
    /// </summary>
    private BindingList<SessionsByDuration> m_SessionsByTimeframe;
    /// <summary>
    /// Grouping shared by both per-application modes, so switching between them does not regroup
    /// the sessions.
    /// </summary>
    private SessionsByApplicationCollection m_SessionsByApplication;
    private SessionsByOperatingSystemCollection m_SessionsByOs;
    /// <summary>
    /// Filter for the sessions in the selected chart point; null means no selection.
    /// </summary>
    private Predicate<ISessionSummary> m_CurrrentPredicate = null;
    /// <summary>
    /// Set by whichever Display method ran last, so a click is interpreted according to the
    /// grouping on screen.
    /// </summary>
    private CalculateSelectedItems m_CurrentSelectionCalculator = null;
    private string m_SummarySessionsLabel = null;

    public UISessionsChart()
    {
      InitializeComponent();

      FormTools.ApplyOSFont(this);

      currentChart.CacheToMemory = true;
      currentChart.Legend.Font = FormTools.OSFont;
      currentChart.Legend.Visible = false;

      this.Mode = SummaryViewMode.SessionsByApplication;
    }

    /// <summary>
    /// A mode change re-renders the same collection. Because the reference is unchanged, the cached
    /// groupings are kept and only the series are rebuilt.
    /// </summary>
    protected override void OnSummaryViewModeChange()
    {
      SetDisplaySessions(m_Sessions);
    }

    protected override void OnSessionSummariesChanged()
    {
      // The base property is cast to SessionSummaryCollection, so any other implementation
      // assigned there throws here.
      SetDisplaySessions((SessionSummaryCollection)SessionSummaries);
    }

    protected override Predicate<ISessionSummary> OnSelectedItemsFilterGet()
    {
      return m_CurrrentPredicate;
    }

    protected override string OnSummarySessionsLabelGet()
    {
      return m_SummarySessionsLabel;
    }

    /// <summary>
    /// Called when our selection status changes (from one version to another)
    /// </summary>
    protected virtual void OnSelectionChanged(Series series, SeriesPoint selectedPoint)
    {
      // With no sessions loaded there is nothing to filter, so no selection events are raised
      // either.
      if (m_Sessions == null)
        return;

      // Both arguments null, or no calculator for the current mode, clears the selection so the
      // base view sees no filter and no label.
      if (((series == null) && (selectedPoint == null)) || (m_CurrentSelectionCalculator == null))
      {
        m_SummarySessionsLabel = null;
        m_CurrrentPredicate = null;
      }
      else
      {
        //Method for determining the selection filter for a series
        m_CurrentSelectionCalculator(series, selectedPoint);
      }
      // Notifies listeners only after the predicate and label are updated, because the base view
      // reads them through OnSelectedItemsFilterGet and OnSummarySessionsLabelGet.
      OnSelectionChanged(new EventArgs());
      OnSelectView();
    }

    protected override void OnViewSizeChanged()
    {
      // Only the two known sizes map to heights taken from the base view; any other value throws.
      switch (ViewSize)
      {
        case SummaryViewSize.Regular:
          Height = RegularViewHeight;
          break;
        case SummaryViewSize.Small:
          Height = SmallViewHeight;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      } // switch
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      switch (Mode)
      {
        case SummaryViewMode.SessionsByApplication:
          break;
        case SummaryViewMode.SeverityByApplication:
          break;
      } // switch
    }

    protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
    {
      base.ScaleControl(factor, specified);

      if ((specified & BoundsSpecified.Width) == BoundsSpecified.Width)
      {
        // The width factor is applied to the current value, not the base, so repeated scaling
        // compounds: 50 at factor 1.25 gives 62 after truncation, and another 1.25 gives 77.
        int nSize = (int)(factor.Width * MinLabelSize);
        MinLabelSize = nSize;
      }
    }

    /// <summary>
    /// Detaches this control's update handlers from every grouping and from the source collection,
    /// and disposes the duration items. The application and OS groupings themselves are disposed by
    /// SetDisplaySessions, not here.
    /// </summary>
    protected virtual void ReleaseManagedResources()
    {
      if (m_SessionsByApplication != null)
      {
        m_SessionsByApplication.BeginUpdate -= DataSource_BeginUpdate;
        m_SessionsByApplication.EndUpdate -= DataSource_EndUpdate;
      }
      if (m_SessionsByOs != null)
      {
        m_SessionsByOs.BeginUpdate -= DataSource_BeginUpdate;
        m_SessionsByOs.EndUpdate -= DataSource_EndUpdate;
      }
      if (m_Sessions != null)
      {
        m_Sessions.BeginUpdate -= DataSource_BeginUpdate;
        m_Sessions.EndUpdate -= DataSource_EndUpdate;
      }
      if (m_SessionsByTimeframe != null)
      {
        foreach (SessionsByDuration item in m_SessionsByTimeframe)
        {
          item.Dispose();
        } // foreach
      }
    }

    /// <summary>
    /// Changed the displayed sessions
    /// </summary>
    private void SetDisplaySessions(SessionSummaryCollection sessions)
    {
      // Handlers come off the old collection before anything else. The new collection is
      // subscribed further down, so passing the same collection again on a mode change does not
      // attach the handlers twice.
      if (m_Sessions != null)
      {
        m_Sessions.BeginUpdate -= DataSource_BeginUpdate;
        m_Sessions.EndUpdate -= DataSource_EndUpdate;
      }
      if (!ReferenceEquals(sessions, m_Sessions))
      {
        // The groupings were built on the old collection, so they are released and rebuilt on
        // the new one when next shown.
        ReleaseManagedResources();
        // Releasing the groupings and nulling the fields forces the Display methods to rebuild
        // them against the new collection.
        if (m_SessionsByApplication != null)
          m_SessionsByApplication.Dispose();
        if (m_SessionsByOs != null)
          m_SessionsByOs.Dispose();
        m_SessionsByApplication = null;
        m_SessionsByOs = null;
        m_SessionsByTimeframe = null;
      }

      try
      {
        // Series changes are batched inside BeginInit; the finally block always calls EndInit,
        // including on the early return for a null collection.
        currentChart.BeginInit();
        currentChart.Series.Clear();

        m_Sessions = sessions;

        // A null collection leaves the chart with no series and clears the stored reference.
        if (m_Sessions == null)
          return; // we're done, we're just clearing everything

        if (m_Sessions != null)
        {
          m_Sessions.BeginUpdate += DataSource_BeginUpdate;
          m_Sessions.EndUpdate += DataSource_EndUpdate;
        } // if

        // Each case adds its series and sets m_CurrentSelectionCalculator; any unknown Mode
        // throws, and the finally still ends initialization.
        switch (Mode)
        {
          case SummaryViewMode.SessionsByApplication:
            DisplaySessionsByApplication();
            break;
          case SummaryViewMode.SessionsByDuration:
            DisplaySessionsByDuration();
            break;
          case SummaryViewMode.SeverityByApplication:
            DisplaySeverityByApplications();
            break;
          case SummaryViewMode.SessionsByOS:
            DisplaySessionsByOs();
            break;
          default:
            throw new ArgumentOutOfRangeException();
        } // switch
      }
      finally
      {
        currentChart.EndInit();
      }
    }

    /// <summary>
    /// Draws three bar series over the per-application grouping, one per severity, each bound to a
    /// different count column.
    /// </summary>
    private void DisplaySeverityByApplications()
    {
      m_CurrentSelectionCalculator = SeverityByApplicationCalculateSelectedItems;
      SetTitle("Severity by Application");

      // The application grouping is built once and shared with the Sessions by Application view,
      // so both modes chart the same grouped data; it is rebuilt when the sessions are
      // replaced.
      if (m_SessionsByApplication == null)
      {
        m_SessionsByApplication = new SessionsByApplicationCollection(m_Sessions);
        m_SessionsByApplication.BeginUpdate += DataSource_BeginUpdate;
        m_SessionsByApplication.EndUpdate += DataSource_EndUpdate;
      }

      currentChart.DataSource = m_SessionsByApplication;

      // Make three series - Critical, Error, and Warning.  They'll all have the same data source, but filtered to their particular level
      Series currentSeries = new Series("Critical", ViewType.Bar);
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentChart.Series.Add(currentSeries);

      // The init block is closed and reopened so the chart applies the newly added series before
      // its Diagram is read and cast to XYDiagram below. Reopening keeps the BeginInit/EndInit
      // pair balanced with the finally in SetDisplaySessions.
      currentChart.EndInit();
      currentChart.BeginInit();

      currentChart.CrosshairEnabled = DevExpress.Utils.DefaultBoolean.True;

      XYDiagram diagram = (XYDiagram)currentChart.Diagram;

      diagram.EnableAxisXScrolling = false;
      diagram.EnableAxisXZooming = false;
      diagram.EnableAxisYScrolling = false;
      diagram.EnableAxisYZooming = false;

      AxisX axisX = diagram.AxisX;
      // Overlapping application names may be hidden or staggered but not rotated, and each label
      // may wrap onto at most two lines.
      axisX.Label.ResolveOverlappingOptions.AllowHide = true;
      axisX.Label.ResolveOverlappingOptions.AllowRotate = false;
      axisX.Label.ResolveOverlappingOptions.AllowStagger = true;
      axisX.Label.MaxLineCount = 2;

      // Set the ranges for the primary y axis
      AxisY axisY = diagram.AxisY;
      // Automatic scale breaks allow up to three gaps on the value axis, so one very large count
      // does not flatten the other bars.
      axisY.AutoScaleBreaks.Enabled = true;
      axisY.AutoScaleBreaks.MaxCount = 3;
      axisY.ScaleBreakOptions.SizeInPixels = 3;

      // ********** CRITICAL SERIES
      currentSeries.DataSource = currentChart.DataSource;
      // Applications with zero sessions at this severity are filtered out, so they get no bar in
      // this series.
      currentSeries.DataFilters.Add("CriticalSessions", "System.Int32", DevExpress.XtraCharts.DataFilterCondition.NotEqual, 0);
      currentSeries.ArgumentDataMember = "Application";
      currentSeries.ValueDataMembers.AddRange(new string[] { "CriticalSessions" });
      currentSeries.View.Color = System.Drawing.Color.FromArgb(182, 3, 3);
      currentSeries.CrosshairEnabled = DevExpress.Utils.DefaultBoolean.True;
      currentSeries.CrosshairLabelPattern = "{A}: {V:N0} Critical Sessions";
      // Make SideBySideBar fill with solid colors, default is to add a gradient
      ((FillStyle2D)(((SideBySideBarSeriesView)currentSeries.View).FillStyle)).FillMode = DevExpress.XtraCharts.FillMode.Solid;
      ((SideBySideBarSeriesView)currentSeries.View).EqualBarWidth = true;

      // ********** ERROR SERIES
      currentSeries = new Series("Error", ViewType.Bar);
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentChart.Series.Add(currentSeries);

      // All three series share the chart's data source and differ only in filter, value column and
      // colour.
      currentSeries.DataSource = currentChart.DataSource;
      currentSeries.DataFilters.Add("ErrorSessions", "System.Int32", DevExpress.XtraCharts.DataFilterCondition.NotEqual, 0);
      currentSeries.ArgumentDataMember = "Application";
      currentSeries.ValueDataMembers.AddRange(new string[] { "ErrorSessions" });
      currentSeries.View.Color = System.Drawing.Color.FromArgb(226, 57, 3);
      currentSeries.CrosshairLabelPattern = "{A}: {V:N0} Error Sessions";
      // Make SideBySideBar fill with solid colors, default is to add a gradient
      ((FillStyle2D)(((SideBySideBarSeriesView)currentSeries.View).FillStyle)).FillMode = DevExpress.XtraCharts.FillMode.Solid;
      ((SideBySideBarSeriesView)currentSeries.View).EqualBarWidth = true;

      // ********** WARNING SERIES
      currentSeries = new Series("Warning", ViewType.Bar);
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentChart.Series.Add(currentSeries);

      currentSeries.DataSource = currentChart.DataSource;
      currentSeries.DataFilters.Add("WarningSessions", "System.Int32", DevExpress.XtraCharts.DataFilterCondition.NotEqual, 0);
      currentSeries.ArgumentDataMember = "Application";
      currentSeries.ValueDataMembers.AddRange(new string[] { "WarningSessions" });
      currentSeries.View.Color = System.Drawing.Color.FromArgb(255, 222, 0);
      currentSeries.CrosshairLabelPattern = "{A}: {V:N0} Warning Sessions";
      // Make SideBySideBar fill with solid colors, default is to add a gradient
      ((FillStyle2D)(((SideBySideBarSeriesView)currentSeries.View).FillStyle)).FillMode = DevExpress.XtraCharts.FillMode.Solid;
      ((SideBySideBarSeriesView)currentSeries.View).EqualBarWidth = true;
      
      // Make sure we display the right fonts to prevent horrendous choice of Microsoft Sans Serif
      FixFonts();
    }

    /// <summary>
    /// Builds tooltip text for one severity bar. When the point's Tag is not an application group,
    /// it returns an empty string.
    /// </summary>
    private string SeverityByApplicationCalculateToolTip(Series series, SeriesPoint selectedPoint)
    {
      SessionsByApplication group = selectedPoint.Tag as SessionsByApplication;
      string resultString = String.Empty;

      if (group != null)
      {
        //This gets the right column to use even when they're reordered
        int Sessions = (int)selectedPoint[0];
        double fPercent = 0;

        // Guards the division: with 12 critical sessions out of 48 for the application, the
        // fraction is 0.25 and formats as 25%. With zero of either count, the percent stays 0.
        if ((group.Sessions > 0) && (Sessions > 0))
        {
          fPercent = (double)Sessions / (double)group.Sessions;          
        }

        resultString = String.Format("Application: {0}\r\n{1} Sessions: {2:N0}\r\nTotal Sessions: {3:N0}\r\nPercent: {4:0%}",
                                     group.Caption, series.Name, Sessions, group.Sessions, fPercent);
      }

      return resultString;
    }

    /// <summary>
    /// Picks the severity-specific match from the clicked application group. The cast requires
    /// every point's Tag to be a SessionsByApplication.
    /// </summary>
    private void SeverityByApplicationCalculateSelectedItems(Series series, SeriesPoint selectedPoint)
    {
      SessionsByApplication selectedItem = (SessionsByApplication)selectedPoint.Tag;

      // These case strings must equal the series names given in DisplaySeverityByApplications. A
      // name matching none of them leaves the previous predicate in place while the label is still
      // rewritten.
      switch (series.Name)
      {
        case "Warning":
          m_CurrrentPredicate = selectedItem.WarningMatch;
          break;
        case "Error":
          m_CurrrentPredicate = selectedItem.ErrorMatch;
          break;
        case "Critical":
          m_CurrrentPredicate = selectedItem.CriticalMatch;
          break;
      }

      m_SummarySessionsLabel = String.Format("For {0} with {1} Messages", selectedPoint.Argument, series.Name);
    }

    /// <summary>
    /// Draws a single bar per application showing its total session count, reusing the grouping
    /// shared with the severity view.
    /// </summary>
    private void DisplaySessionsByApplication()
    {
      m_CurrentSelectionCalculator = SessionsByApplicationCalculateSelectedItems;
      SetTitle("Sessions by Application");

      if (m_SessionsByApplication == null)
      {
        m_SessionsByApplication = new SessionsByApplicationCollection(m_Sessions);
        m_SessionsByApplication.BeginUpdate += DataSource_BeginUpdate;
        m_SessionsByApplication.EndUpdate += DataSource_EndUpdate;
      }

      currentChart.DataSource = m_SessionsByApplication;

      Series currentSeries = new Series("Session Count", ViewType.Bar);
      currentSeries.DataSource = currentChart.DataSource;
      currentSeries.ArgumentDataMember = "Application";
      currentSeries.ValueDataMembers.AddRange(new string[] { "Sessions" });
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentChart.Series.Add(currentSeries);

      // The init block is closed and reopened so the chart takes on the added bar series before
      // its Diagram is cast to XYDiagram.
      currentChart.EndInit();
      currentChart.BeginInit();
      
      XYDiagram diagram = (XYDiagram)currentChart.Diagram;

      diagram.EnableAxisXScrolling = false;
      diagram.EnableAxisXZooming = false;
      diagram.EnableAxisYScrolling = false;
      diagram.EnableAxisYZooming = false;

      AxisX axisX = diagram.AxisX;
      axisX.Label.ResolveOverlappingOptions.AllowHide = true;
      axisX.Label.ResolveOverlappingOptions.AllowRotate = false;
      axisX.Label.ResolveOverlappingOptions.AllowStagger = true;
      axisX.Label.MaxLineCount = 2;

      // Set the ranges for the primary y axis
      AxisY axisY = diagram.AxisY;
      axisY.AutoScaleBreaks.Enabled = true;
      axisY.AutoScaleBreaks.MaxCount = 3;
      axisY.ScaleBreakOptions.SizeInPixels = 3;

      // Make sure we display the right fonts to prevent horrendous choice of Microsoft Sans Serif
      FixFonts();
    }

    /// <summary>
    /// Formats the application name and the point's first value with thousands separators.
    /// </summary>
    private static string SessionsByApplicationCalculateToolTip(Series series, SeriesPoint point)
    {
      return String.Format("Application: {0}\r\nSessions: {1:N0}", point.Argument, point[0]);
    }

    /// <summary>
    /// The clicked application's own match becomes the filter, so the selection is every session of
    /// that application.
    /// </summary>
    private void SessionsByApplicationCalculateSelectedItems(Series series, SeriesPoint selectedPoint)
    {
      SessionsByApplication selectedItem = (SessionsByApplication)selectedPoint.Tag;
      m_CurrrentPredicate = selectedItem.Match;
      m_SummarySessionsLabel = String.Format("For {0}", selectedPoint.Argument);
    }

    /// <summary>
    /// Draws a pie of session counts per operating system family, with value labels shown on the
    /// slices.
    /// </summary>
    private void DisplaySessionsByOs()
    {
      m_CurrentSelectionCalculator = SessionsByOsCalculateSelectedItems;
      SetTitle("Sessions by Operating System");

      // The OS grouping is created on first use and then reused until the sessions are
      // replaced.
      if (m_SessionsByOs == null)
      {
        // The grouping is built over the current sessions; the second constructor argument is
        // passed as false.
        m_SessionsByOs = new SessionsByOperatingSystemCollection(m_Sessions, false);
        m_SessionsByOs.BeginUpdate += DataSource_BeginUpdate;
        m_SessionsByOs.EndUpdate += DataSource_EndUpdate;
      }

      currentChart.DataSource = m_SessionsByOs;

      Series currentSeries = new Series("Session Count", ViewType.Pie);
      currentSeries.DataSource = currentChart.DataSource;
      currentSeries.ArgumentDataMember = "OSFamilyName";
      currentSeries.ValueDataMembers.AddRange(new string[] { "Sessions" });
      currentSeries.Label.PointOptions.PointView = DevExpress.XtraCharts.PointView.Values;
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentSeries.CrosshairLabelPattern = "{A} Sessions: {V:N0}";
      // The comment's rule matters here: the series is added only after every option is set.
      currentChart.Series.Add(currentSeries); // Don't add the series until we're done setting all the options that require it

      // Tooltips are turned off, leaving the crosshair label pattern above as the hover text.
      currentChart.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.False;

      // The pie view has no XYDiagram, so after this flush FixFonts skips the axis fonts.
      currentChart.EndInit();
      currentChart.BeginInit();

      // Make sure we display the right fonts to prevent horrendous choice of Microsoft Sans Serif
      FixFonts();
    }

    private void SessionsByOsCalculateSelectedItems(Series series, SeriesPoint selectedPoint)
    {
      // The cast requires each pie point's Tag to be a SessionsByOperatingSystem; its caption
      // fills the label.
      SessionsByOperatingSystem selectedItem = (SessionsByOperatingSystem)selectedPoint.Tag;
      m_CurrrentPredicate = selectedItem.Match;
      m_SummarySessionsLabel = String.Format("Running On {0}", selectedItem.Caption);
    }

    /// <summary>
    /// Display the sessions by duration view
    /// </summary>
    private void DisplaySessionsByDuration()
    {
      // Draws one bar per fixed duration range, counting the sessions that fall within each range.
      m_CurrentSelectionCalculator = SessionsByDurationCalculateSelectedItems;
      SetTitle("Session Duration");

      // create the minute categories
      if (m_SessionsByTimeframe == null)
      {
        // Create the session ranges (by minute and hour)
        m_SessionsByTimeframe = new BindingList<SessionsByDuration>();
        // Thirteen contiguous ranges run from zero to 172800 seconds (two days). Each range's
        // upper bound is the next range's lower bound, so which side gets a session on a boundary
        // is decided inside SessionsByDuration.
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "< 1 Min", "Less Than 1 Minute in Duration", TimeSpan.Zero, TimeSpan.FromSeconds(60)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "1 Min", "Between 1 and 2 Minutes in Duration", TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(120)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "2 Min", "Between 2 and 5 Minutes in Duration", TimeSpan.FromSeconds(120), TimeSpan.FromSeconds(300)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "5 Min", "Between 5 and 10 Minutes in Duration", TimeSpan.FromSeconds(300), TimeSpan.FromSeconds(600)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "10 Min", "Between 10 and 15 Minutes in Duration", TimeSpan.FromSeconds(600), TimeSpan.FromSeconds(900)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "15 Min", "Between 15 and 30 Minutes in Duration", TimeSpan.FromSeconds(900), TimeSpan.FromSeconds(1800)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "30 Min", "Between 30 and 45 Minutes in Duration", TimeSpan.FromSeconds(1800), TimeSpan.FromSeconds(2700)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "45 Min", "Between 45 and 1 Hour in Duration", TimeSpan.FromSeconds(2700), TimeSpan.FromSeconds(3600)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "1 Hour", "Between 1 and 4 Hours in Duration", TimeSpan.FromSeconds(3600), TimeSpan.FromSeconds(14400)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "4 Hours", "Between 4 and 8 Hours in Duration", TimeSpan.FromSeconds(14400), TimeSpan.FromSeconds(28800)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "8 Hours", "Between 8 and 12 Hours in Duration", TimeSpan.FromSeconds(28800), TimeSpan.FromSeconds(43200)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "12 Hours", "Between 12 and 4 Hours in Duration", TimeSpan.FromSeconds(43200), TimeSpan.FromSeconds(86400)));
        m_SessionsByTimeframe.Add(new SessionsByDuration(m_Sessions, "1 Day", "Between 1 and 2 Days in Duration", TimeSpan.FromSeconds(86400), TimeSpan.FromSeconds(172800)));
      }

      // A BindingList of ranges is bound rather than a grouping collection, so these items raise
      // no BeginUpdate or EndUpdate handled here.
      currentChart.DataSource = m_SessionsByTimeframe;

      Series currentSeries = new Series("Session Count", ViewType.Bar);
      currentSeries.ArgumentDataMember = "Caption";
      currentSeries.ValueDataMembers.AddRange(new string[] { "Count" });
      currentSeries.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(currentSeries.Label.Font);
      currentSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
      currentSeries.CrosshairLabelPattern = "Sessions with {A} duration: {V:N0}";
      currentChart.Series.Add(currentSeries);

      currentChart.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.False;

      // Flushes the added series so the chart's Diagram is available as an XYDiagram before
      // scrolling and zooming are turned off.
      currentChart.EndInit();
      currentChart.BeginInit();

      XYDiagram diagram = (XYDiagram)currentChart.Diagram;

      diagram.EnableAxisXScrolling = false;
      diagram.EnableAxisXZooming = false;
      diagram.EnableAxisYScrolling = false;
      diagram.EnableAxisYZooming = false;

      // The series is bound only after the diagram is configured, unlike the other modes, which
      // bind before adding.
      currentSeries.DataSource = currentChart.DataSource;

      // Make sure we display the right fonts to prevent horrendous choice of Microsoft Sans Serif
      FixFonts();
    }

    private void SessionsByDurationCalculateSelectedItems(Series series, SeriesPoint selectedPoint)
    {
      // The range's own match and label become the selection filter and caption.
      SessionsByDuration selectedItem = (SessionsByDuration)selectedPoint.Tag;
      m_CurrrentPredicate = selectedItem.Match;
      m_SummarySessionsLabel = selectedItem.Label;
    }

    private void FixFonts()
    {
      // Axis fonts are merged and axis text turned black, overriding the SteelBlue set in the
      // designer. Diagrams that are not XY are left alone.
      XYDiagram diagram = currentChart.Diagram as XYDiagram;
      if (diagram != null)
      {
        diagram.AxisX.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(diagram.AxisX.Label.Font);
        diagram.AxisX.Label.TextColor = System.Drawing.Color.Black;
        diagram.AxisY.Label.Font = Garvatec.Windows.UI.FormTools.MergeFont(diagram.AxisY.Label.Font);
        diagram.AxisY.Label.TextColor = System.Drawing.Color.Black;
      }
    }

    /// <summary>
    /// Sets the title of the whole diagram
    /// </summary>
    /// <param name="newTitle">The new title</param>
    private void SetTitle(string newTitle)
    {
      // The chart has no title of its own; the view caption from the base class serves as the
      // title.
      Caption = newTitle;
    }

    #region Event Sinks

    /// <summary>
    /// Hot tracking is cancelled unless the cursor is over a specific point of a series, so only
    /// points highlight.
    /// </summary>
    private void currentChart_ObjectHotTracked(object sender, HotTrackEventArgs e)
    {
      Series series = e.Object as Series;
      SeriesPoint selectedPoint = e.AdditionalObject as SeriesPoint;
      if ((series == null) || (selectedPoint == null))
        e.Cancel = true;
    }

    /// <summary>
    /// Only a click on a point inside a series changes the selection. Other clicks are cancelled
    /// and leave the current filter unchanged.
    /// </summary>
    private void currentChart_ObjectSelected(object sender, HotTrackEventArgs e)
    {
      Series series = e.Object as Series;
      SeriesPoint selectedPoint = e.AdditionalObject as SeriesPoint;
      if ((series != null) && (selectedPoint != null))
        OnSelectionChanged(series, selectedPoint);
      else
        e.Cancel = true;
    }

    /// <summary>
    /// Every grouping and the source collection share this handler, and the reference check limits
    /// it to whichever collection is currently bound. Chart redraws are then suspended until the
    /// matching EndUpdate.
    /// </summary>
    private void DataSource_BeginUpdate(object sender, EventArgs e)
    {
      if ((currentChart != null) && ReferenceEquals(sender, currentChart.DataSource))
      {
        currentChart.BeginInit();
        currentChart.Series.BeginUpdate();
      }
    }

    /// <summary>
    /// Pairs with DataSource_BeginUpdate under the same sender check, ending initialization and
    /// resuming series updates so the chart redraws once after a bulk change.
    /// </summary>
    private void DataSource_EndUpdate(object sender, EventArgs e)
    {
      if ((currentChart != null) && ReferenceEquals(sender, currentChart.DataSource))
      {
        currentChart.EndInit();
        currentChart.Series.EndUpdate();
      }
    }

    #endregion Event Sinks

    #region Component Designer generated code

    /// <summary>
    /// Managed cleanup runs only when disposing explicitly and the designer container exists,
    /// before the container and the base control are disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        ReleaseManagedResources();

        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraCharts.ChartControl currentChart;
    private System.Windows.Forms.ImageList buttonImageList;

    /// <summary>
    /// Designer setup of the chart control, its XY diagram with SteelBlue axes, two placeholder bar
    /// series, the image list and the size limits. The placeholder series are removed by the
    /// Series.Clear call in SetDisplaySessions.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
      DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
      DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
      DevExpress.XtraCharts.PointOptions pointOptions1 = new DevExpress.XtraCharts.PointOptions();
      DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
      DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel2 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
      DevExpress.XtraCharts.PointOptions pointOptions2 = new DevExpress.XtraCharts.PointOptions();
      DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel3 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
      DevExpress.XtraCharts.PointOptions pointOptions3 = new DevExpress.XtraCharts.PointOptions();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionsChart));
      this.currentChart = new DevExpress.XtraCharts.ChartControl();
      this.buttonImageList = new System.Windows.Forms.ImageList(this.components);
      this.contentPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.currentChart)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).BeginInit();
      this.SuspendLayout();
      // 
      // contentPanel
      // 
      this.contentPanel.Controls.Add(this.currentChart);
      this.contentPanel.Size = new System.Drawing.Size(491, 262);
      // 
      // currentChart
      // 
      this.currentChart.CrosshairOptions.ArgumentLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
      this.currentChart.CrosshairOptions.ValueLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(57)))), ((int)(((byte)(205)))));
      xyDiagram1.AxisX.Color = System.Drawing.Color.SteelBlue;
      xyDiagram1.AxisX.Label.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      xyDiagram1.AxisX.Label.Staggered = true;
      xyDiagram1.AxisX.Label.TextColor = System.Drawing.Color.SteelBlue;
      xyDiagram1.AxisX.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      xyDiagram1.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
      xyDiagram1.AxisX.Range.SideMarginsEnabled = true;
      xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
      xyDiagram1.AxisY.Color = System.Drawing.Color.SteelBlue;
      xyDiagram1.AxisY.Label.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      xyDiagram1.AxisY.Label.TextColor = System.Drawing.Color.SteelBlue;
      xyDiagram1.AxisY.NumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      xyDiagram1.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
      xyDiagram1.AxisY.Range.SideMarginsEnabled = true;
      xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
      this.currentChart.Diagram = xyDiagram1;
      this.currentChart.Dock = System.Windows.Forms.DockStyle.Fill;
      this.currentChart.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Right;
      this.currentChart.Legend.MaxHorizontalPercentage = 35D;
      this.currentChart.Location = new System.Drawing.Point(0, 0);
      this.currentChart.Name = "currentChart";
      this.currentChart.RefreshDataOnRepaint = false;
      this.currentChart.RuntimeSelection = true;
      this.currentChart.RuntimeSeriesSelectionMode = DevExpress.XtraCharts.SeriesSelectionMode.Series;
      sideBySideBarSeriesLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      sideBySideBarSeriesLabel1.LineVisible = true;
      pointOptions1.ArgumentNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      pointOptions1.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      sideBySideBarSeriesLabel1.PointOptions = pointOptions1;
      sideBySideBarSeriesLabel1.Position = DevExpress.XtraCharts.BarSeriesLabelPosition.Top;
      series1.Label = sideBySideBarSeriesLabel1;
      series1.Name = "Series 1";
      sideBySideBarSeriesLabel2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      sideBySideBarSeriesLabel2.LineVisible = true;
      pointOptions2.ArgumentNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      pointOptions2.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      sideBySideBarSeriesLabel2.PointOptions = pointOptions2;
      sideBySideBarSeriesLabel2.Position = DevExpress.XtraCharts.BarSeriesLabelPosition.Top;
      series2.Label = sideBySideBarSeriesLabel2;
      series2.Name = "Series 2";
      this.currentChart.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2};
      sideBySideBarSeriesLabel3.LineVisible = true;
      pointOptions3.ArgumentNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      pointOptions3.ValueNumericOptions.Format = DevExpress.XtraCharts.NumericFormat.General;
      sideBySideBarSeriesLabel3.PointOptions = pointOptions3;
      this.currentChart.SeriesTemplate.Label = sideBySideBarSeriesLabel3;
      this.currentChart.Size = new System.Drawing.Size(491, 262);
      this.currentChart.TabIndex = 0;
      this.currentChart.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.currentChart_ObjectSelected);
      this.currentChart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.currentChart_ObjectHotTracked);
      // 
      // buttonImageList
      // 
      this.buttonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImageList.ImageStream")));
      this.buttonImageList.TransparentColor = System.Drawing.Color.Magenta;
      this.buttonImageList.Images.SetKeyName(0, "graph");
      // 
      // UISessionsChart
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.Margin = new System.Windows.Forms.Padding(0);
      this.MaximumSize = new System.Drawing.Size(800, 264);
      this.MinimumSize = new System.Drawing.Size(241, 118);
      this.Name = "UISessionsChart";
      this.Size = new System.Drawing.Size(491, 262);
      this.contentPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.currentChart)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion Component Designer generated code
  }
}
