/*
 * Hosts the analysis-group control in a form for a single MetricAnalysisGroup, titles the window
 * from the group's label, and keeps the "preformatted" checkbox, the control and saved user
 * preferences in step. Preferences are loaded only in OnShown and written back on close or through
 * SaveSettings. Closing raises ViewClosing and then ViewClosed for subscribers, and records how
 * long the view was open as a usage metric.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Windows.UI;
using Garvatec.Monitor.Windows.UI.Internal.Controls;

namespace Garvatec.Monitor.Windows.UI.Internal
{
  internal partial class UIMetricAnalysisGroupView : XtraForm, IUIView
  {
    #region Private data fields

    /// <summary>
    /// Null until OnShown creates it, and still null if that creation throws; SaveSettings and
    /// OnFormClosed check for null before writing to it.
    /// </summary>
    private UIMetricAnalysisGroupViewUserPreferences m_UserPreferences;
    private MetricAnalysisGroup m_Group;
    /// <summary>
    /// Stamped in OnShown; OnFormClosed subtracts it from the current time to get the open
    /// duration.
    /// </summary>
    private DateTimeOffset m_LastShowDt;

    #endregion

    #region Construction and Destruction

    public UIMetricAnalysisGroupView(MetricAnalysisGroup group)
    {
      InitializeComponent();

      // Gives the hosted control the ribbon's bar manager; the ribbon itself is hidden.
      analysisGroup.BarManager = ribbonControl.Manager;

      //Apply the default OS font to the window and all its controls.
      FormTools.ApplyOSFont(this);

      //Update our initial view...
      SetDisplayAnalysisGroup(group);
    }

    #endregion

    #region Public methods

    public void RefreshData()
    {
      // no-op, since we've got a single-thread architecture.
    }

    public bool Close(CloseReason closeReason)
    {
      return true;
    }

    public Janus.Windows.UI.CommandBars.UICommandManager CommandManager
    {
      get {return null;}
    }

    #endregion

    #region Public events that relay child events

    public event EventHandler ViewClosed;
    public event FormClosingEventHandler ViewClosing;

    #endregion

    #region Public properties

    public MetricAnalysisGroup AnalysisGroup { get { return m_Group; } }

    [Description("The number of decimal places to show for the value")]
    [DefaultValue(4)]
    public int DecimalPlaces
    {
      get { return analysisGroup.DecimalPlaces; }
      set { analysisGroup.DecimalPlaces = value; }
    }

    /// <summary>
    /// The equality check ends the round trip: the checkbox handler calls back into this setter,
    /// which then finds the checkbox already matching and stops.
    /// </summary>
    public bool ShowValuePreformated
    {
      get { return analysisGroup.ShowValuePreformatted; }
      set
      {
        analysisGroup.ShowValuePreformatted = value;
        
        //update checkbox too
        if (chkShowValuePreformatted.Checked != value) chkShowValuePreformatted.Checked = value;
      }
    }

    #endregion

    #region Protected methods

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      //if we were minimized, restore prior to size if we were maximized previously.
      if (WindowState == FormWindowState.Minimized)
      {
        // Restoring from minimized picks maximized or normal from the saved preference.
        WindowState = m_UserPreferences.MainWindowMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // A failure here is only logged as a warning, so the form keeps the control's default
      // preformatted setting.
      try
      {
        //load up user preferences
        m_UserPreferences = new UIMetricAnalysisGroupViewUserPreferences(this);

        //Force the values of controls impacted by user preferences
        ShowValuePreformated = m_UserPreferences.ShowValuePreformatted;
      }
      catch (Exception ex)
      {
        //if this fails it should not impact normal program function.
        Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Session Viewer", "Exception forming user preferences.", null);
      }   

      RefreshData();

      m_LastShowDt = DateTimeOffset.Now;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      //Tell everyone who is watching that we are closing.
      OnViewClosed(new EventArgs());

      // Elapsed time since OnShown; a view shown 330 seconds before closing records a TimeSpan of
      // 00:05:30.
      UsageMetrics.RecordMetricAnalysisGroupViewUsageMetric(DateTimeOffset.Now - m_LastShowDt);

      // Preferences are written back only if OnShown managed to load them.
      if (m_UserPreferences != null)
      {
        m_UserPreferences.ShowValuePreformatted = ShowValuePreformated;
      }

      base.OnFormClosed(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      OnViewClosing(e);

      base.OnFormClosing(e);
    }


    #endregion

    #region Protected "On" event methods

    protected void OnViewClosed(EventArgs e)
    {
      EventHandler handler = ViewClosed;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected void OnViewClosing(FormClosingEventArgs e)
    {
      FormClosingEventHandler handler = ViewClosing;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Internal methods

    internal void SaveSettings()
    {
      if (m_UserPreferences != null)
      {
        m_UserPreferences.ShowValuePreformatted = ShowValuePreformated;
      }
    }

    #endregion

    #region Private methods

    private void SetDisplayAnalysisGroup(MetricAnalysisGroup newGroup)
    {
      // Passing the current group does nothing; in the constructor m_Group starts null, so a null
      // group returns here and the designer's title stays.
      if (ReferenceEquals(m_Group, newGroup)) return;

      m_Group = newGroup;

      if (m_Group == null)
      {
        Text = "(No group)";
      }
      else
      {
        string displayLabel = m_Group.Label;
        // Long labels are cut for the title bar: a 150-character label becomes its first 100
        // characters plus "...", 103 in all.
        if (displayLabel.Length > 100) displayLabel = displayLabel.Substring(0, 100) + "...";

        Text = displayLabel;
      }

      analysisGroup.AnalysisGroup = m_Group;
    }      

    #endregion

    #region UI event handlers 

    /// <summary>
    /// A user click on the checkbox goes through the property so the control is updated too.
    /// </summary>
    private void chkShowValuePreformatted_CheckedChanged(object sender, EventArgs e)
    {
      ShowValuePreformated = chkShowValuePreformatted.Checked;
    }

    #endregion

  }
}
