/*
 * Shows one session in a form. OnLoad sets the caption, shows a working panel with a marquee bar
 * and wait cursor, and loads saved user preferences. OnShown then passes the repository, add-in
 * manager and session to the embedded session control, hides the working panel and reapplies the
 * saved display toggles. F11 opens a full-screen view of the same session, kept in a field until
 * it closes. Closing raises ViewClosing and ViewClosed around the base events and records usage
 * metrics; disposal releases the preferences and the session's add-in manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.StatusBar;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
  /// <summary>
  /// Form to display the contents of a session file
  /// </summary>
  public class UISessionView : XtraForm, IUIView 
  {
    #region Private Fields

    private const string LogCategory = "Session Viewer";

    private readonly IAnalystRepository m_Repository;
    private readonly object m_State;
    private readonly Session m_Session;
    private readonly SessionAddInManager m_SessionAddInManager;
    private readonly object m_Lock = new object();

    /// <summary>
    /// Created in OnLoad and left null if its constructor throws, so SaveSettings and OnShown test
    /// for null before use.
    /// </summary>
    private UISessionViewUserPreferences m_UserPreferences;
    /// <summary>
    /// Holds the full-screen view opened by F11; it is cleared by its Closed handler or by Close so
    /// the next F11 builds a new one.
    /// </summary>
    private UISessionFullScreenView m_FullScreenView;
    /// <summary>
    /// Set in OnShown; OnFormClosed subtracts it from the current time to get how long the view
    /// stayed open.
    /// </summary>
    private DateTimeOffset m_LastShowDt;

    #endregion

    #region Events

    /// <summary>
    /// Event raised after the view is closed.
    /// </summary>
    public event EventHandler ViewClosed;

    /// <summary>
    /// Event raised before the view is closed.
    /// </summary>
    public event FormClosingEventHandler ViewClosing;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public UISessionView(IAnalystRepository repository, Session session, SessionAddInManager addInManager, object state)
    {
      m_Repository = repository;
      m_Session = session;
      m_SessionAddInManager = addInManager;
      m_State = state;

      // The fields above are set first, though OnLoad and OnShown are the first to read them.
      InitializeComponent();

      // We use a separate Ribbon control, so we need to tell the form to use it for the Session events.
      sessionView.BarManager = ribbonControl.Manager;
    }

    #region Public methods and properties

    /// <summary>
    /// Close the form
    /// </summary>
    /// <param name="closeReason"></param>
    /// <returns></returns>
    public bool Close(CloseReason closeReason)
    {
      // Closes and disposes any open full-screen view, then drops the reference; the method
      // returns true whether or not a view was open.
      if (m_FullScreenView != null)
      {
        UISessionFullScreenView fullScreenView = m_FullScreenView;
        fullScreenView.Close(closeReason);
        fullScreenView.Close();
        fullScreenView.Dispose();
        m_FullScreenView = null;
      }

      return true;
    }

    /// <summary>
    /// Refresh the data being displayed by the UI View
    /// </summary>
    public void RefreshData()
    { }

    /// <summary>
    /// The CommandManager used to control the commands in this view.
    /// </summary>
    public UICommandManager CommandManager 
    {
      get { return null; }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Copies the session control's four display toggles back into the preferences; does nothing if
    /// the preferences could not be created.
    /// </summary>
    internal void SaveSettings()
    {
      if (m_UserPreferences != null)
      {
        m_UserPreferences.ShowDetails = sessionView.ShowDetails;
        m_UserPreferences.ShowFilterEditor = sessionView.ShowFilterEditor;
        m_UserPreferences.ShowGroupByBox = sessionView.ShowGroupByBox;
        m_UserPreferences.ShowMetricsSummary = sessionView.ShowMetricsSummary;
      }
    }

    #endregion

    #region Base Class Overrides

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      //WindowState reported as Minimized from OnLoad, but we then try to restore to the last Maximized state.
      if (WindowState == FormWindowState.Minimized)
      {
        // Reads m_UserPreferences without a null check, so it depends on OnLoad having created the
        // preferences.
        WindowState = m_UserPreferences.MainWindowMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      FormTools.ApplyOSFont(this);
      FormTools.FixHelpProviderPath(garvatecHelpProvider);

      // The caption is set here and again by DisplayWorkingPanel, which appends a loading suffix.
      Text = CalculateCaption();

      DisplayWorkingPanel();

      try
      {
        // Failure here is logged as a warning rather than rethrown, so the form still opens with
        // default toggles.
        m_UserPreferences = new UISessionViewUserPreferences(this);
      }
      catch (System.Exception ex)
      {
        Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Session Viewer", "Exception forming user preferences.", null);
      }

      UseWaitCursor = true;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      m_LastShowDt = DateTimeOffset.Now;

      // DisplaySession runs before the preferences are applied, so the toggles are set on a
      // control that already has its session.
      DisplaySession();

      if (m_UserPreferences != null)
      {
        try
        {
          sessionView.ShowDetails = m_UserPreferences.ShowDetails;
          sessionView.ShowFilterEditor = m_UserPreferences.ShowFilterEditor;
          sessionView.ShowGroupByBox = m_UserPreferences.ShowGroupByBox;
          sessionView.ShowMetricsSummary = m_UserPreferences.ShowMetricsSummary;
        }
        catch (System.Exception ex)
        {
          Log.Write(LogMessageSeverity.Warning, LogWriteMode.WaitForCommit, ex, "Garvatec.User Interface.Session Viewer", "Exception forming user preferences.", null);
        }
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // Plain F11 only; casting Modifiers to int and comparing with zero excludes Shift, Ctrl and
      // Alt. KeyPreview is set, so the form sees the key before the focused child control.
      if (e.KeyCode == Keys.F11 && ((int)e.Modifiers == 0))
      {
        e.Handled = true;
        DisplayFullScreenView();
      }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // Duration is close time minus m_LastShowDt, recorded with the toggle states in effect at
      // close.
      Internal.UsageMetrics.RecordSessionViewUsageMetric(DateTimeOffset.Now - m_LastShowDt, sessionView.ShowDetails, sessionView.ShowFilterEditor,
                                                         sessionView.ShowGroupByBox, sessionView.ShowMetricsSummary);

      OnViewClosed(new EventArgs());
      base.OnFormClosed(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // Subscribers get the same arguments as the base FormClosing event and see them before it is
      // raised.
      OnViewClosing(e);
      base.OnFormClosing(e);
    }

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

    /// <summary>
    /// Disposes the preferences, then asks the repository's add-in manager to dispose this
    /// session's manager; any exception there is swallowed so Dispose still reaches components and
    /// the base class.
    /// </summary>
    protected virtual void ReleaseManagedResources()
    {
      if (m_UserPreferences != null)
      {
        m_UserPreferences.Dispose();
        m_UserPreferences = null;
      }

      try
      {
        if (m_SessionAddInManager != null)
          m_SessionAddInManager.RepositoryAddInManager.DisposeSessionManager(m_SessionAddInManager.Session);
      }
      catch
      {
        //no-op
      }
    }

    private void DisplayFullScreenView()
    {
      // Reuses an open full-screen view instead of creating a second one.
      if (m_FullScreenView == null)
      {
        m_FullScreenView = new UISessionFullScreenView(m_Session);
        m_FullScreenView.Closed += m_FullScreenView_Closed;
      }

      m_FullScreenView.Show();
    }

    private void DisplaySession()
    {
      // When called off the UI thread the call is queued with BeginInvoke and returns at once, so
      // the display happens later on the UI thread.
      if (InvokeRequired)
      {
        MethodInvoker methodInvoker = DisplaySession;
        BeginInvoke(methodInvoker);
        return;
      }

      Text = CalculateCaption();

      lblWorkingStatus.Text = "Displaying session data...";
      lblWorkingStatus.Invalidate();
      // Refresh repaints the label immediately, because the initialization below runs on the UI
      // thread and would hold off a normal paint.
      lblWorkingStatus.Refresh();

      // Initialize is called before Session is assigned, so the control already has the repository
      // and add-in manager when it receives the session.
      sessionView.Initialize(m_Repository, m_SessionAddInManager);
      sessionView.Session = m_Session;

      sessionView.Visible = true;

      // Only after layout completes are the working panel and wait cursor removed.
      sessionView.LayoutComplete();

      workingPanel.Visible = false;
      UseWaitCursor = false;
    }

    private void DisplayWorkingPanel()
    {
      if (InvokeRequired)
      {
        MethodInvoker methodInvoker = DisplayWorkingPanel;
        BeginInvoke(methodInvoker);
        return;
      }

      UseWaitCursor = true;

      workingPanel.Visible = true;
      workingPanel.Dock = DockStyle.Fill;

      workingProgressBar.Style = ProgressBarStyle.Marquee;
      workingProgressBar.Invalidate();

      sessionView.Dock = DockStyle.Fill;
      sessionView.Visible = false;

      Text = CalculateCaption() + " (Loading Session)";
    }

    /// <summary>
    /// Builds "Product Application on Host" plus a time range; returns an empty string when there
    /// is no session.
    /// </summary>
    private string CalculateCaption()
    {
      if (m_Session == null)
      {
        return string.Empty;
      }

      SessionSummary summary = m_Session.Summary;

      string caption = String.Format("{0} {1} on {2}", summary.Product, summary.Application, summary.HostName);

      // When start and end fall on the same day, the end shows only its short time, e.g. "(start
      // date and time - 5:40 PM)"; otherwise both show the general date and time.
      if (summary.StartDateTime.Date == summary.EndDateTime.Date)
      {
        caption += String.Format(" ({0:g} - {1:t})", summary.StartDateTime, summary.EndDateTime);
      }
      else
      {
        caption += String.Format(" ({0:g} - {1:g})", summary.StartDateTime, summary.EndDateTime);
      }

      return caption;
    }

    private void m_FullScreenView_Closed(object sender, EventArgs e)
    {
      // Unsubscribing and clearing the field lets the closed view be collected and makes the next
      // F11 create a fresh one.
      m_FullScreenView.Closed -= m_FullScreenView_Closed;
      m_FullScreenView = null;
    }

    #endregion

    #region Auto-Generated Code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Runs only for explicit disposal, before the designer components and the base form are
        // disposed.
        ReleaseManagedResources();

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionView));
      this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
      this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
      this.sessionView = new UISession();
      this.workingPanel = new System.Windows.Forms.Panel();
      this.lblWorkingStatus = new System.Windows.Forms.Label();
      this.workingProgressBar = new System.Windows.Forms.ProgressBar();
      this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
      this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
      this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
      this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
      this.workingPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
      this.SuspendLayout();
      // 
      // smallIconImages
      // 
      this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
      this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
      this.smallIconImages.Images.SetKeyName(0, "newgraphpanel");
      this.smallIconImages.Images.SetKeyName(1, "newgridpanel");
      // 
      // garvatecHelpProvider
      // 
      this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
      // 
      // sessionView
      // 
      this.sessionView.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
      this.sessionView.Appearance.Options.UseFont = true;
      this.sessionView.CommentFilter = OptionalFilter.DoNotFilter;
      this.sessionView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sessionView.Location = new System.Drawing.Point(0, 0);
      this.sessionView.Name = "sessionView";
      this.sessionView.Session = null;
      this.sessionView.SeverityFilter = Garvatec.Analyst.Data.LogMessageSeverity.Verbose;
      this.sessionView.ShowDetails = false;
      this.sessionView.ShowFilterEditor = false;
      this.sessionView.ShowGroupByBox = false;
      this.sessionView.ShowMetricsSummary = false;
      this.sessionView.Size = new System.Drawing.Size(1056, 711);
      this.sessionView.TabIndex = 1;
      this.sessionView.ThreadFilter = null;
      this.sessionView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
      // 
      // workingPanel
      // 
      this.workingPanel.BackColor = System.Drawing.Color.White;
      this.workingPanel.Controls.Add(this.lblWorkingStatus);
      this.workingPanel.Controls.Add(this.workingProgressBar);
      this.workingPanel.Location = new System.Drawing.Point(624, 149);
      this.workingPanel.Name = "workingPanel";
      this.workingPanel.Size = new System.Drawing.Size(311, 168);
      this.workingPanel.TabIndex = 6;
      // 
      // lblWorkingStatus
      // 
      this.lblWorkingStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.lblWorkingStatus.Location = new System.Drawing.Point(56, 54);
      this.lblWorkingStatus.Name = "lblWorkingStatus";
      this.lblWorkingStatus.Size = new System.Drawing.Size(198, 16);
      this.lblWorkingStatus.TabIndex = 1;
      this.lblWorkingStatus.Text = "Loading Session...";
      this.lblWorkingStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // workingProgressBar
      // 
      this.workingProgressBar.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.workingProgressBar.Location = new System.Drawing.Point(56, 73);
      this.workingProgressBar.MarqueeAnimationSpeed = 50;
      this.workingProgressBar.Name = "workingProgressBar";
      this.workingProgressBar.Size = new System.Drawing.Size(198, 19);
      this.workingProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      this.workingProgressBar.TabIndex = 0;
      // 
      // ribbonControl
      // 
      this.ribbonControl.ExpandCollapseItem.Id = 0;
      this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem});
      this.ribbonControl.Location = new System.Drawing.Point(0, 0);
      this.ribbonControl.MaxItemId = 1;
      this.ribbonControl.Name = "ribbonControl";
      this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
      this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
      this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
      this.ribbonControl.Size = new System.Drawing.Size(1056, 140);
      this.ribbonControl.Visible = false;
      // 
      // ribbonPage1
      // 
      this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
      this.ribbonPage1.Name = "ribbonPage1";
      this.ribbonPage1.Text = "ribbonPage1";
      // 
      // ribbonPageGroup1
      // 
      this.ribbonPageGroup1.Name = "ribbonPageGroup1";
      this.ribbonPageGroup1.Text = "ribbonPageGroup1";
      // 
      // defaultLookAndFeel
      // 
      this.defaultLookAndFeel.LookAndFeel.SkinName = "Office 2010 Silver";
      // 
      // UISessionView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1056, 711);
      this.Controls.Add(this.ribbonControl);
      this.Controls.Add(this.workingPanel);
      this.Controls.Add(this.sessionView);
      this.HelpButton = true;
      this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_Introduction.html");
      this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.garvatecHelpProvider.SetHelpString(this, "");
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "UISessionView";
      this.garvatecHelpProvider.SetShowHelp(this, true);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "UISessionView";
      this.workingPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private ImageList smallIconImages;
    /// <summary>
    /// Docked to fill and hidden until DisplaySession sets its session and makes it visible.
    /// </summary>
    private UISession sessionView;
    private IContainer components;
    private HelpProvider garvatecHelpProvider;
    /// <summary>
    /// Shown over the session control while it is loading; DisplaySession hides it again.
    /// </summary>
    private Panel workingPanel;
    private Label lblWorkingStatus;
    private ProgressBar workingProgressBar;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
    private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
    #endregion

  }
}
