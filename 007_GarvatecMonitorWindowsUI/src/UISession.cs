/*
 * Hosts the viewer for one session. It has a left navigation area with category and class filters
 * for log messages or a metrics tree, a tabbed content area, and a right-hand saved views group
 * that the designer starts closed. The content tabs are session details, log messages,
 * user-created metric views and a trailing New View tab. Callers construct it, call Initialize
 * with the repository and add-in manager, then assign Session, which fans out to the log, metrics
 * and details views; most filter, search and display members forward to the log messages view.
 * Picking New View runs a dialog that turns that tab into a graph, chart, grid or add-in view and
 * appends a fresh New View tab. The two SelectedPanelChanged handlers keep the navigation and
 * content selections paired, and the content handler also records how long each content tab stayed
 * selected as a usage metric.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.StatusBar;
using DevExpress.XtraBars;
using VisualStyle = Janus.Windows.GridEX.VisualStyle;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// This is the visualizer (viewer) for an individual session of data.
    /// </summary>
    public class UISession : XtraUserControl, IUIContainer, ISynchronizeInvoke
    {
        /// <summary>
        /// Category for this viewer's own log entries: the verbose note written when a session is
        /// displayed, and exceptions reported while creating an add-in view.
        /// </summary>
        internal const string LogCategory = "Garvatec.User Interface.Session Viewer";

        /// <summary>
        /// These tag strings classify content tabs. The handlers compare a panel's Tag against them
        /// to pick the navigation panel, decide which closed tabs are removed and disposed, and
        /// route double-clicked metrics. The graph, grid, chart and addin values also match key
        /// names set on smallIconImages, so a tag can double as an ImageKey.
        /// </summary>
        private const string SessionDetailsPanelTag = "sessionDetails";
        private const string MessagesPanelTag = "messages";
        /// <summary>
        /// Unlike the tags above, this value is compared against a panel's Name. Only the current
        /// New View tab carries it, because a converted tab is renamed to a fresh GUID.
        /// </summary>
        private const string NewSessionViewPanel = "newSessionViewPanel";
        private const string ChartPanelTag = "chart";
        private const string GraphPanelTag = "graph";
        private const string GridPanelTag = "grid";
        private const string AddInViewPanelTag = "addin";

        /// <summary>
        /// Set only at the end of the constructor. Both SelectedPanelChanged handlers return while
        /// it is false, so selections made by InitializeComponent and the constructor neither open
        /// the new-view dialog nor record a usage metric.
        /// </summary>
        private readonly bool m_Initialized;

        private IRepository m_Repository;
        private Session m_Session;
        private UICommandManager m_ViewCommandManager;
        /// <summary>
        /// Usage metric bookkeeping: the DateTimeOffset.Now ticks when the current content tab was
        /// selected, and the tag or extension name that tab's time is recorded under. The next
        /// content switch turns the pair into a duration.
        /// </summary>
        private long m_PanelEntryTicks;
        private string m_PanelMetricName;
        /// <summary>
        /// Shared by the log messages view and every graph and grid view created here, so they all
        /// work through one manager; chart and add-in views are not given it.
        /// </summary>
        private readonly SyncViewManager m_SyncViewManager = new SyncViewManager();
        /// <summary>
        /// Supplied by Initialize. The new-view dialog and add-in views read it, so Initialize must
        /// run before the user opens the New View tab.
        /// </summary>
        private SessionAddInManager m_SessionAddInManager;
        private BarManager m_BarManager;

        private System.ComponentModel.IContainer components;
        private Janus.Windows.UI.Dock.UIPanelManager mainPanelManager;
        private Janus.Windows.UI.Dock.UIPanel messagesPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer gridPanelContainer;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private System.Windows.Forms.ImageList smallIconImages;
        private Janus.Windows.UI.Dock.UIPanelGroup contentPanelGroup;
        private Janus.Windows.UI.Dock.UIPanel metricsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer metricsPanelContainer;
        private UIMetricsSelectionView metricsView;
        private UILogMessages logMessages;
        private Janus.Windows.UI.Dock.UIPanel sessionDetailsPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer sessionDetailsPanelContainer;
        private UISessionDetails sessionDetails;
        private Janus.Windows.UI.Dock.UIPanelGroup navigationPanelGroup;
        private Janus.Windows.UI.Dock.UIPanel categoriesPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer categoriesPanelContainer;
        private Janus.Windows.UI.Dock.UIPanel classesPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer classesPanelContainer;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private Janus.Windows.UI.Dock.UIPanelGroup logMessageNavigationPanelGroup;
        private Janus.Windows.UI.Dock.UIPanel newSessionViewPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer newSessionViewPanelContainer;
        private System.Windows.Forms.Panel blankSessionViewPanel;
        private System.Windows.Forms.Label lblNewSessionView;
        private Janus.Windows.UI.Dock.UIPanel viewPanel;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer viewPanelContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup viewPanelGroup;
        private UISessionViewSavedViews savedSessionViews;

        /// <summary>
        /// Construct a new instance of the control.
        /// </summary>
        public UISession()
        {
            // InitializeComponent must run first because every statement below touches
            // designer-created controls.
            InitializeComponent();

            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            // Goes through the VisualStyle property, so the log view, panel manager, metrics tree
            // and details view all switch to Windows7, replacing the Office2007 style the designer
            // gave the metrics tree and details view.
            VisualStyle = VisualStyle.Windows7;

            logMessages.SyncViewManager = m_SyncViewManager;
            // metricsView receives this control as its IUIContainer; every member of that
            // interface implemented below throws NotSupportedException.
            metricsView.UIContainer = this;

            // Only these two built-in tabs need tags here. newSessionViewPanel gets its tag from
            // the designer, and converted tabs get theirs when their view is created.
            sessionDetailsPanel.Tag = SessionDetailsPanelTag;
            messagesPanel.Tag = MessagesPanelTag;

            //set the session panel as the selected one, and record that this is the initial setup
            contentPanelGroup.SelectedPanel = messagesPanel;
            // Seeds the usage metric with the messages tag, so the first switch away from Log
            // Messages is recorded under that name.
            m_PanelMetricName = (string)contentPanelGroup.SelectedPanel.Tag;

            // Pairs the log-message filters with the Log Messages tab, replacing the designer's
            // choice of the metrics panel.
            navigationPanelGroup.SelectedPanel = logMessageNavigationPanelGroup;

            // The log view places its class and category filter controls into these navigation
            // containers, which the designer leaves empty.
            logMessages.InitializeClassesFilter(classesPanelContainer);
            logMessages.InitializeCategoryFilter(categoriesPanelContainer);

            m_Initialized = true;
        }

        /// <summary>
        /// This method is used to initialize the control with the repository to use as a source for data.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="sessionAddInManager"></param>
        public void Initialize(IRepository repository, SessionAddInManager sessionAddInManager)
        {
            // Both are kept for later use. The add-in manager also goes to the new-view dialog and
            // to add-in views, and both are passed on to the log view.
            m_Repository = repository;
            m_SessionAddInManager = sessionAddInManager;

            logMessages.Initialize(m_Repository, m_SessionAddInManager);
        }

        /// <summary>
        /// This method should be called by the parent/host after precent layouts (such as from UISessionGroup combine)
        /// have been completed. It calls back down in the layout hierarchy to finalize layouts that need it.
        /// </summary>
        public void LayoutComplete()
        {
            // Only the log view receives this final layout pass; the details and metrics views are
            // not called.
            logMessages.LayoutComplete();
        }

        /// <summary>
        /// Finds the next log message visible in the messages view whose message text or source contains the value that was searched for and selects it.
        /// Returns a boolean value indicating if a match was found for the specified value.
        /// </summary>
        /// <param name="value">The value being searched for. Should not be null or empty.</param>
        public bool Find(string value)
        {
            return logMessages.Find(value);
        }

        /// <summary>
        /// Finds the next log message after the currently selected message whose message text or source contains the value that was searched for and selects it.
        /// Returns a boolean value indicating if a match was found for the specified value.
        /// </summary>
        public bool FindNext()
        {
            return logMessages.FindNext();
        }

        /// <summary>
        /// Finds the previous log message before the currently selected message whose message text or source contains the value that was searched for and selects it.
        /// Returns a boolean value indicating if a match was found for the specified value.
        /// </summary>
        public bool FindPrevious()
        {
            return logMessages.FindPrevious();
        }

        /// <summary>
        /// The bar manager to use for metric chart and grid views that we create (so they will have context menus)
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Description("The bar manager to use for context menus in the tree view")]
        public BarManager BarManager
        {
            get { return m_BarManager; }
            // The value is pushed to the three child views right away. Graph, grid and chart views
            // read this property only when they are created, so a later change does not reach
            // views already open.
            set
            {
                m_BarManager = value;

                logMessages.BarManager = value;
                sessionDetails.BarManager = value;
                metricsView.BarManager = value;
            }
        }

        /// <summary>
        /// A dictionary of threads used as a filter.
        /// If null or no threads are being filtered, no threads are ignored in the view.
        /// </summary>
        [Browsable(false)]
        public Dictionary<Int32, ThreadInfo> ThreadFilter
        {
            // The thread, severity and comment filters are stored only in the log view; this
            // control keeps no copy.
            get { return logMessages.ThreadFilter; }
            set { logMessages.ThreadFilter = value; }
        }

        /// <summary>
        /// A filter indicating the severity of message to display in the view.
        /// If any value is specified multiple values may be OR'd together such as Verbose | Error.
        /// If null or LogMessageSeverity.None is specified no messages are ignored in the view.
        /// Error is included in all new view forms and all additional severities will display with it.
        /// </summary>
        [Browsable(false)]
        public LogMessageSeverity SeverityFilter
        {
            get { return logMessages.SeverityFilter; }
            set { logMessages.SeverityFilter = value; }
        }

        /// <summary>
        /// A Comment filter indicating the visibility of comments to display in the view.
        /// </summary>
        [Browsable(false)]
        public OptionalFilter CommentFilter
        {
            get { return logMessages.CommentFilter; }
            set { logMessages.CommentFilter = value; }
        }

        /// <summary>
        /// The session whose messages are being displayed.
        /// </summary>
        [Browsable(false)]
        public Session Session
        {
            // Reading returns the stored field, while setting goes through SetDisplaySession to
            // reach the child views.
            get { return m_Session; }
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// Provides direct access to the collection of selected messages.
        /// WARNING: This is used primarily to internally manage the communication between controls.
        /// NOTE: This can be a lengthy operation based on the number of messages selected.
        /// </summary>
        public List<Monitor.LogMessage> SelectedLogMessages
        {
            get { return logMessages.SelectedLogMessages; }
        }

        /// <summary>
        /// Controls whether the details panel is displayed.
        /// </summary>
        [Category("Presentation"), DefaultValue(true),
        Description("Indicates if the Details panel should be displayed.")]
        public bool ShowDetails
        {
            // These four display switches are stored only in the log view, where the designer sets
            // all four to false.
            get { return logMessages.ShowDetails; }
            set { logMessages.ShowDetails = value; }
        }

        /// <summary>
        /// Controls whether the filter editor panel is displayed at the top of the transaction grid.
        /// </summary>
        [Category("Presentation"), DefaultValue(true),
        Description("Indicates if the Filter Editor should be displayed.")]
        public bool ShowFilterEditor
        {
            get { return logMessages.ShowFilterEditor; }
            set { logMessages.ShowFilterEditor = value; }
        }

        /// <summary>
        /// Controls whether the group by box is displayed at the top of the transaction grid.
        /// </summary>
        [Category("Presentation"), DefaultValue(true),
        Description("Indicates if the Group By Box should be displayed.")]
        public bool ShowGroupByBox
        {
            get { return logMessages.ShowGroupByBox; }
            set { logMessages.ShowGroupByBox = value; }
        }

        /// <summary>
        /// Controls whether the metrics summary is displayed.
        /// </summary>
        [Category("Presentation"), DefaultValue(true),
        Description("Indicates if the metrics summary should be displayed.")]
        public bool ShowMetricsSummary
        {
            get { return logMessages.ShowMetricsSummary; }
            set { logMessages.ShowMetricsSummary = value; }
        }

        /// <summary>
        /// Controls the visual style of metric chart and grid views that we create
        /// </summary>
        [Browsable(true), Category("General"), DefaultValue(VisualStyle.Windows7)]
        [Description("Specifies the visual style to use for the grid")]
        public VisualStyle VisualStyle
        {
            // The log view holds the current style, so the getter reads it from there. The setter
            // converts the grid style to a panel style for the dock manager and passes the
            // original value to the metrics and details views.
            get { return logMessages.VisualStyle; }
            set
            {
                logMessages.VisualStyle = value;

                mainPanelManager.VisualStyle = VisualStyleConverter.ToPanel(value);

                metricsView.VisualStyle = value;
                sessionDetails.VisualStyle = value;
            }
        }

        /// <summary>
        /// Allows the UI Controller to merge view commands into the given manager
        /// </summary>
        /// <param name="viewManager"></param>
        public void MergeCommands(UICommandManager viewManager)
        {
            m_ViewCommandManager = viewManager;
        }

        /// <summary>
        /// The IUIContainer members are implemented explicitly and each throws
        /// NotSupportedException. Because the constructor hands this control to metricsView as its
        /// UIContainer, any call that reaches these members through the interface gets that
        /// exception.
        /// </summary>
        void IUIContainer.ActivateView(IUIView view)
        {
            throw new NotSupportedException();
        }

        void IUIContainer.CloseView(IUIView view)
        {
            throw new NotSupportedException();
        }

        void IUIContainer.DisplayView(IUIView view)
        {
            throw new NotSupportedException();
        }

        void IUIContainer.DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            throw new NotSupportedException();
        }

        void IUIContainer.QueueFinalization()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// You must override this property for any type implementing IUIContainer
        /// so that it knows how and where to store individual user preferences as
        /// an embedded resource.
        /// </summary>
        object IUIContainer.UserPreferenceManager
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returns early only when both the current and the new session are null. Any other call,
        /// including one that repeats the current session, logs a verbose entry and pushes the
        /// session to the log, metrics and details views in that order.
        /// </summary>
        private void SetDisplaySession(Session newSession)
        {
            if (m_Session == newSession && m_Session == null)
                return; //nothing to do because we're not changing.

            Monitor.Log.Write(LogMessageSeverity.Verbose, LogCategory, "Displaying a session.", null);

            m_Session = newSession;
            logMessages.Session = m_Session;
            metricsView.Session = m_Session;
            sessionDetails.Session = m_Session;
        }

        /// <summary>
        /// Keeps the Log Messages tab caption equal to the log view's Title; logMessages is the
        /// only control the designer wires to this handler.
        /// </summary>
        private void logMessages_TitleChanged(object sender, EventArgs e)
        {
            messagesPanel.Text = ((UILogMessages)sender).Title;
        }

        /// <summary>
        /// Keeps the content tab consistent with the navigation tab the user picks. It does nothing
        /// while construction is still running.
        /// </summary>
        private void navigationPanelGroup_SelectedPanelChanged(object sender, PanelActionEventArgs e)
        {
            if (m_Initialized == false)
                return;

            if (ReferenceEquals(e.Panel, metricsPanel))
            {
                //Only force the content panel selection if it is session details or messages
                if (ReferenceEquals(contentPanelGroup.SelectedPanel, sessionDetailsPanel) ||
                    ReferenceEquals(contentPanelGroup.SelectedPanel, messagesPanel))
                {
                    //may need to change the content panel selection to something we can display
                    UIPanelBase selectPanel = null;

                    // Choosing Metrics while Session Details or Log Messages is shown moves the
                    // content area to the first tab, in group order, that is either New View or
                    // tagged graph, grid, chart or addin. Other tagged tabs are skipped, and
                    // untagged ones match nothing. Example: with Session Details, Log Messages, a
                    // graph and New View, the graph is picked; with no custom views, New View is.
                    foreach (UIPanelBase panel in contentPanelGroup.Panels)
                    {
                        //the blank new view panel is always acceptable
                        if (string.Equals(panel.Name, NewSessionViewPanel, StringComparison.Ordinal))
                        {
                            selectPanel = panel;
                            break;
                        }

                        //examine custom panels
                        object tag = panel.Tag;
                        if (tag != null)
                        {
                            //it was a panel we assigned
                            if (tag.ToString() == GraphPanelTag || tag.ToString() == GridPanelTag || tag.ToString() == ChartPanelTag ||
                                tag.ToString() == AddInViewPanelTag)
                            {
                                selectPanel = panel;
                                break;
                            }

                            continue;
                        }
                    }

                    // If no tab qualifies, the content selection is left unchanged.
                    if (selectPanel != null)
                    {
                        //found a panel that's valid for this situation
                        contentPanelGroup.SelectedPanel = selectPanel;
                    }
                }
            }
            else if (ReferenceEquals(e.Panel, logMessageNavigationPanelGroup))
            {
                // Choosing the log-message filters while a metric view is shown switches back to
                // Log Messages. Session Details is left selected, because it pairs with these
                // filters too.
                if (ReferenceEquals(contentPanelGroup.SelectedPanel, sessionDetailsPanel) == false &&
                    ReferenceEquals(contentPanelGroup.SelectedPanel, messagesPanel) == false)
                {
                    //this is a log message panel so switch to the messages content panel
                    contentPanelGroup.SelectedPanel = messagesPanel;
                }
            }
        }

        /// <summary>
        /// Runs whenever a content tab is selected. Picking New View asks the user for a view type
        /// and converts that tab, while any other tab just supplies its Tag as the metric name.
        /// Then it pairs the navigation tab, tells log and grid views whether they are showing, and
        /// closes out the usage metric for the previous tab.
        /// </summary>
        private void contentPanelGroup_SelectedPanelChanged(object sender, PanelActionEventArgs e)
        {
            if (m_Initialized == false)
                return;

            string metricName; //the name we will attribute this view to in the last walk-away metric, if there is one.
            bool orderChanged = false;
            // New View is recognized by Name, not Tag, because the replacement tab created below
            // gets a Name but no Tag.
            if (e.Panel.Name == NewSessionViewPanel)
            {
                //we need to ask the user what kind of panel to create... (and adjust our metric name while we're doing it)
                using (NewSessionViewDialog dialog = new NewSessionViewDialog())
                {
                    NewSessionViewDialog.ViewType viewType;
                    SessionViewExtension viewExtension;
                    DialogResult result;

                    // On OK the dialog fills in the view type and, for add-in views, the extension
                    // to create the view from.
                    result = dialog.NewView(m_Session, m_SessionAddInManager, out viewType, out viewExtension);
                    if (result == DialogResult.OK)
                    {
                        ISessionView sessionView = null;
                        // The add-in view is created before the tab is touched. If CreateView
                        // throws or returns null, the exception is logged and the handler returns
                        // with the New View tab intact and the metric state unchanged.
                        if (viewType == NewSessionViewDialog.ViewType.AddIn)
                        {
                            try
                            {
                                sessionView = viewExtension.CreateView();
                            }
                            catch (Exception ex)
                            {
                                Monitor.Log.ReportException(0, ex, null, LogCategory, true, false);
                            }

                            if (sessionView == null)
                                return; //bail - something is wrong with the view
                        }

                        //the panel being converted keeps its place in its group and gets a unique name
                        UIPanelGroup parentGroup = e.Panel.ParentGroup;
                        // A fresh GUID name stops this tab from matching NewSessionViewPanel, so
                        // reselecting it does not reopen the dialog, and name lookups find only
                        // the replacement tab added below.
                        e.Panel.Name = Guid.NewGuid().ToString();
                        // Each case below calls ResumeLayout after filling the tab; the default
                        // case throws before doing so.
                        e.Panel.SuspendLayout();

                        switch (viewType)
                        {
                            case NewSessionViewDialog.ViewType.Graph:
                                {
                                    //we need to (re)create this as in a graph view
                                    UIMetricsGraphView newView = new UIMetricsGraphView();

                                    // The graph view shares the sync manager with the log view.
                                    // Its style and bar manager are copied from this control once,
                                    // at creation.
                                    newView.SyncViewManager = m_SyncViewManager;
                                    newView.VisualStyle = VisualStyle;
                                    newView.BarManager = BarManager;

                                    ((UIPanel)e.Panel).InnerContainer.Controls.Add(newView);
                                    newView.Dock = DockStyle.Fill;

                                    // ImageKey and Tag both use the graph string. The key picks
                                    // the icon from smallIconImages, and the tag is what the
                                    // close, double-click and selection handlers test.
                                    e.Panel.ImageKey = GraphPanelTag;
                                    e.Panel.Text = newView.Title;
                                    e.Panel.Tag = GraphPanelTag;
                                    e.Panel.ResumeLayout();

                                    metricName = GraphPanelTag;

                                    // Subscribed after the first title is copied, so later title
                                    // changes reach the tab caption through
                                    // UIControl_TitleChanged.
                                    newView.TitleChanged += UIControl_TitleChanged;
                                }
                                break;
                            case NewSessionViewDialog.ViewType.Chart:
                                {
                                    //this kind of view was requested
                                    UIMetricsChartView newView = new UIMetricsChartView();

                                    // The chart view gets style and bar manager but no sync
                                    // manager.
                                    newView.VisualStyle = VisualStyle;
                                    newView.BarManager = BarManager;

                                    ((UIPanel)e.Panel).InnerContainer.Controls.Add(newView);
                                    newView.Dock = DockStyle.Fill;

                                    e.Panel.ImageKey = ChartPanelTag;
                                    e.Panel.Text = newView.Title;
                                    e.Panel.Tag = ChartPanelTag;
                                    e.Panel.ResumeLayout();

                                    metricName = ChartPanelTag;

                                    newView.TitleChanged += UIControl_TitleChanged;
                                }
                                break;
                            case NewSessionViewDialog.ViewType.Grid:
                                {
                                    //we need to (re)create this as in a grid view
                                    UIMetricsGridView newView = new UIMetricsGridView();

                                    newView.SyncViewManager = m_SyncViewManager;
                                    newView.VisualStyle = VisualStyle;
                                    newView.BarManager = BarManager;

                                    ((UIPanel)e.Panel).InnerContainer.Controls.Add(newView);
                                    newView.Dock = DockStyle.Fill;

                                    e.Panel.ImageKey = GridPanelTag;
                                    e.Panel.Text = newView.Title;
                                    e.Panel.Tag = GridPanelTag;
                                    e.Panel.ResumeLayout();

                                    metricName = GridPanelTag;

                                    newView.TitleChanged += UIControl_TitleChanged;
                                }
                                break;
                            case NewSessionViewDialog.ViewType.AddIn:
                                {
                                    // Wraps the ISessionView created by the extension. Its session
                                    // comes from the add-in manager rather than from m_Session.
                                    AddInSessionView newView = new AddInSessionView(sessionView);
                                    ((UIPanel)e.Panel).InnerContainer.Controls.Add(newView);
                                    newView.Dock = DockStyle.Fill;

                                    //A session needs to be set on every instance provided so they get communication back of what session we're displaying and so they know to start doing work somewhere (or not).
                                    newView.Session = m_SessionAddInManager.Session;

                                    // The extension's icon is scaled to the image list size; when
                                    // scaling yields null, the tab falls back to the grid image.
                                    Image icon = FormTools.ScaleIcon(sessionView.Icon, smallIconImages.ImageSize);
                                    if (icon == null)
                                    {
                                        e.Panel.ImageKey = GridPanelTag;
                                    }
                                    else
                                    {
                                        e.Panel.Image = icon;
                                    }

                                    e.Panel.Text = newView.Title;
                                    // Add-in tabs carry the grid tag, so they pair with the
                                    // Metrics navigation panel and are removed and disposed on
                                    // close like other grid tabs.
                                    e.Panel.Tag = GridPanelTag;
                                    e.Panel.ResumeLayout();

                                    // Add-in usage is recorded under the extension's name, so
                                    // different add-ins are counted apart.
                                    metricName = viewExtension.Name; //we name this one by the extension name

                                    newView.TitleChanged += UIControl_TitleChanged;
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        //the metric stuff all happens in all branches.

                        //now create a new blank panel and put it back in the group as the last thing
                        UIPanel newPanel = new UIPanel();
                        // The replacement New View tab gets the reserved Name and icon key but no
                        // Tag.
                        newPanel.Name = NewSessionViewPanel;
                        newPanel.ImageKey = NewSessionViewPanel;
                        newPanel.Text = "New View";

                        ((UIPanel)e.Panel).InnerContainer.Controls.Remove(blankSessionViewPanel);
                        newPanel.InnerContainer.Controls.Add(blankSessionViewPanel);

                        // Appended to the group the converted tab belongs to, so New View stays
                        // the last tab.
                        parentGroup.Panels.Add(newPanel);
                        parentGroup.DockPanel();
                    }
                    else
                    {
                        // Cancelling returns before the metric bookkeeping, so the time keeps
                        // counting toward the tab that was shown before New View.
                        return; //bail
                    }
                }
            }
            else //some other panel was selected
            {
                //we need to know the metric name.
                metricName = (string)e.Panel.Tag;
            }

            //If we did anything that changed the order of our panels, we need to re-order them
            //We always put the new panel that allows for adding views last.
            if (orderChanged)
            {
                UIPanelBase newPanel = mainPanelManager.FindPanel(NewSessionViewPanel);
                if (newPanel != null)
                {
                    //in its parent group is its new order
                    newPanel.ParentGroup.Panels.SetPanelIndex(newPanel, newPanel.ParentGroup.Panels.Count - 1);
                }
            }

            //select the panel in the navigation pane, if it isn't already selected:
            if (e.Panel.Tag != null && (e.Panel.Tag.ToString() == GraphPanelTag || e.Panel.Tag.ToString() == GridPanelTag || e.Panel.Tag.ToString() == ChartPanelTag))
            {
                // Graph, grid and chart tabs, including add-in tabs tagged grid, pair with the
                // Metrics navigation panel; every other tab pairs with the log-message filters.
                navigationPanelGroup.SelectedPanel = metricsPanel;
            }
            else
            {
                navigationPanelGroup.SelectedPanel = logMessageNavigationPanelGroup;
            }

            //Set the visible state of each panel appropriately
            foreach (UIPanel panel in contentPanelGroup.Panels)
            {
                // Only log and metrics grid views are told whether they are showing: true for the
                // control in the selected tab, false elsewhere. Index 0 holds a converted tab's
                // view because the blank panel was removed after the view was added, and a New
                // View tab holds only the blank panel.
                Control control = panel.InnerContainer.Controls[0]; //always the zero panel by convention
                if (control is UILogMessages)
                {
                    ((UILogMessages)control).ViewVisible = ReferenceEquals(panel, e.Panel);
                }
                else if (control is UIMetricsGridView)
                {
                    ((UIMetricsGridView)control).ViewVisible = ReferenceEquals(panel, e.Panel);
                }
            }

            //We can record that the user changed the view back when we switch panels.
            if (string.IsNullOrEmpty(m_PanelMetricName) == false)
            {
                // Ticks are 100-nanosecond units, so the time on the previous tab is now minus its
                // entry ticks. For example, a difference of 300,000,000 ticks is 30 seconds,
                // recorded under the previous tab's name.
                long traceTicks = DateTimeOffset.Now.Ticks;
                TimeSpan duration = new TimeSpan(traceTicks - m_PanelEntryTicks);
                UsageMetrics.RecordSessionContentViewUsageMetric(duration, m_PanelMetricName);
            }

            // The newly selected tab is timed from here on.
            m_PanelMetricName = metricName;
            m_PanelEntryTicks = DateTimeOffset.Now.Ticks;
        }

        /// <summary>
        /// Finds the content tab whose control tree contains the sender and copies the sender's
        /// Title onto that tab's caption. Only graph, metric grid, metrics grid and chart views are
        /// matched; a title change from any other control type leaves the caption as it is.
        /// </summary>
        private void UIControl_TitleChanged(object sender, EventArgs e)
        {
            //We use these events to update the panel title of the panel that owns this control
            UserControl control = (UserControl)sender;
            UIPanelBase panel = null;
            foreach (UIPanelBase item in contentPanelGroup.Panels)
            {
                if (item.Contains(control))
                {
                    panel = item;
                    break;
                }
            }

            if (panel == null)
                return; //couldn't find it

            UIMetricsGraphView metricsView;
            UIMetricGrid metricGrid;
            UIMetricsGridView metricsGridView;
            UIMetricsChartView chartView;

            if ((metricsView = (sender as UIMetricsGraphView)) != null)
            {
                panel.Text = metricsView.Title;
            }
            else if ((metricGrid = (sender as UIMetricGrid)) != null)
            {
                panel.Text = metricGrid.Title;
            }
            else if ((metricsGridView = (sender as UIMetricsGridView)) != null)
            {
                panel.Text = metricsGridView.Title;
            }
            else if ((chartView = (sender as UIMetricsChartView)) != null)
            {
                panel.Text = chartView.Title;
            }
        }

        /// <summary>
        /// Runs when a panel's closed state changes. A tab tagged graph, grid or chart, which
        /// includes add-in tabs, is removed from the content group and disposed, so it cannot be
        /// reopened. Built-in tabs have no close button, and their tags do not match.
        /// </summary>
        private void mainPanelManager_PanelClosedChanged(object sender, PanelActionEventArgs e)
        {
            object context = e.Panel.Tag;
            if (context != null && (context.ToString() == GraphPanelTag || context.ToString() == GridPanelTag || context.ToString() == ChartPanelTag))
            {
                //it's one of our custom panels that the user just closed so remove and dispose it
                contentPanelGroup.Panels.Remove(e.Panel);
                e.Panel.Dispose();
            }
        }

        /// <summary>
        /// Forwards a metric double-clicked in the metrics tree to the view in the selected content
        /// tab, chosen by that tab's Tag. At most one target is found, because the tag branches
        /// exclude each other and each search stops at its first match. With Session Details, Log
        /// Messages or New View selected, no target exists and the double-click is ignored.
        /// </summary>
        private void metricsView_MetricDoubleClick(object sender, MetricsTreeClickEventArgs e)
        {

            UIPanel activePanel = (UIPanel)contentPanelGroup.SelectedPanel;

            //we need to forward this to the UIMetricsGraph if it's the active panel.
            UIMetricsGraphView graphMetricView = null;
            UIMetricGrid metricGrid = null;
            UIMetricsGridView gridMetricView = null;
            UIMetricsChartView chartMetricView = null;
            if (activePanel != null)
            {
                object context = activePanel.Tag;
                if (context != null && context.ToString() == GraphPanelTag)
                {
                    //we just add to the other control that's in the panel!
                    foreach (Control control in activePanel.InnerContainer.Controls)
                    {
                        graphMetricView = control as UIMetricsGraphView;
                        if (graphMetricView != null)
                            break;
                    }
                }
                else if (context != null && context.ToString() == GridPanelTag)
                {
                    //we just add to the other control that's in the panel!
                    foreach (Control control in activePanel.InnerContainer.Controls)
                    {
                        // A grid tab may hold a single metric grid or a metrics grid view;
                        // whichever comes first in the inner container receives the metric.
                        if ((metricGrid = control as UIMetricGrid) != null)
                            break;

                        if ((gridMetricView = control as UIMetricsGridView) != null)
                            break;
                    }
                }
                else if (context != null && context.ToString() == ChartPanelTag)
                {
                    //we just add to the other control that's in the panel!
                    foreach (Control control in activePanel.InnerContainer.Controls)
                    {
                        chartMetricView = control as UIMetricsChartView;
                        if (chartMetricView != null)
                            break;
                    }
                }
            }

            if (graphMetricView != null)
            {
                graphMetricView.AddMetric(e.Metric);
            }

            if (metricGrid != null)
            {
                metricGrid.AddMetric(e.Metric);
            }

            if (gridMetricView != null)
            {
                gridMetricView.AddMetric(e.Metric);
            }

            if (chartMetricView != null)
            {
                // Charts take only event metrics, wrapped in a one-element array; any other metric
                // kind is dropped.
                EventMetric item = e.Metric as EventMetric;

                if (item != null)
                {
                    chartMetricView.AddMetric(new[] { item });
                }
            }
        }

        /// <summary>
        /// Both the blank panel and its label are wired here, so a click anywhere on the
        /// placeholder selects New View. The tab is found by its reserved Name, which only the
        /// current New View tab carries.
        /// </summary>
        private void NewSessionPanel_MouseClick(object sender, MouseEventArgs e)
        {
            //select the new panel (this way if it was selected and we select it, nothing happens)
            UIPanel newPanel = null;
            foreach (UIPanel panel in contentPanelGroup.Panels)
            {
                if (panel.Name == NewSessionViewPanel)
                {
                    newPanel = panel;
                    break;
                }
            }

            if (newPanel != null)
            {
                contentPanelGroup.SelectPanel(newPanel, true);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the panel manager, image list and tooltip generator created with it
            // in InitializeComponent; child controls are disposed by the base class.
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISession));
            mainPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(components);
            smallIconImages = new System.Windows.Forms.ImageList(components);
            navigationPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
            logMessageNavigationPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
            categoriesPanel = new Janus.Windows.UI.Dock.UIPanel();
            categoriesPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            classesPanel = new Janus.Windows.UI.Dock.UIPanel();
            classesPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            metricsPanel = new Janus.Windows.UI.Dock.UIPanel();
            metricsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            metricsView = new UIMetricsSelectionView();
            viewPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
            viewPanel = new Janus.Windows.UI.Dock.UIPanel();
            viewPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            savedSessionViews = new UISessionViewSavedViews();
            contentPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
            sessionDetailsPanel = new Janus.Windows.UI.Dock.UIPanel();
            sessionDetailsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            sessionDetails = new UISessionDetails();
            messagesPanel = new Janus.Windows.UI.Dock.UIPanel();
            gridPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            logMessages = new UILogMessages();
            newSessionViewPanel = new Janus.Windows.UI.Dock.UIPanel();
            newSessionViewPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            blankSessionViewPanel = new System.Windows.Forms.Panel();
            lblNewSessionView = new System.Windows.Forms.Label();
            toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(components);
            garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(mainPanelManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(navigationPanelGroup)).BeginInit();
            navigationPanelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(logMessageNavigationPanelGroup)).BeginInit();
            logMessageNavigationPanelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(categoriesPanel)).BeginInit();
            categoriesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(classesPanel)).BeginInit();
            classesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(metricsPanel)).BeginInit();
            metricsPanel.SuspendLayout();
            metricsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(viewPanelGroup)).BeginInit();
            viewPanelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(viewPanel)).BeginInit();
            viewPanel.SuspendLayout();
            viewPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(contentPanelGroup)).BeginInit();
            contentPanelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(sessionDetailsPanel)).BeginInit();
            sessionDetailsPanel.SuspendLayout();
            sessionDetailsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(messagesPanel)).BeginInit();
            messagesPanel.SuspendLayout();
            gridPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(newSessionViewPanel)).BeginInit();
            newSessionViewPanel.SuspendLayout();
            newSessionViewPanelContainer.SuspendLayout();
            blankSessionViewPanel.SuspendLayout();
            SuspendLayout();
            // 
            // mainPanelManager
            // 
            mainPanelManager.AllowPanelDrag = false;
            mainPanelManager.AllowPanelDrop = false;
            mainPanelManager.ContainerControl = this;
            mainPanelManager.DefaultPanelSettings.ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.Never;
            mainPanelManager.DefaultPanelSettings.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            mainPanelManager.ImageList = smallIconImages;
            mainPanelManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            mainPanelManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Windows7;
            mainPanelManager.PanelClosedChanged += new Janus.Windows.UI.Dock.PanelActionEventHandler(mainPanelManager_PanelClosedChanged);
            navigationPanelGroup.Id = new System.Guid("4e53dcfc-8922-4e17-9942-f4f3b950c0b6");
            navigationPanelGroup.StaticGroup = true;
            logMessageNavigationPanelGroup.Id = new System.Guid("ae3af561-3088-4b23-a9fa-2f98f30aa973");
            logMessageNavigationPanelGroup.StaticGroup = true;
            categoriesPanel.Id = new System.Guid("003de692-4fa7-4e3c-bcbe-87743858925e");
            logMessageNavigationPanelGroup.Panels.Add(categoriesPanel);
            classesPanel.Id = new System.Guid("8d3b04a7-b6d7-4233-bad0-cce88bf8a6f9");
            logMessageNavigationPanelGroup.Panels.Add(classesPanel);
            navigationPanelGroup.Panels.Add(logMessageNavigationPanelGroup);
            metricsPanel.Id = new System.Guid("978f65ea-6ecd-4fb3-9821-69aa6fe3586b");
            navigationPanelGroup.Panels.Add(metricsPanel);
            mainPanelManager.Panels.Add(navigationPanelGroup);
            viewPanelGroup.Id = new System.Guid("6e017368-2977-4375-a981-c5c343e81fae");
            viewPanelGroup.StaticGroup = true;
            viewPanel.Id = new System.Guid("20e4ae97-ab0c-492c-8a12-5d5100ad2311");
            viewPanelGroup.Panels.Add(viewPanel);
            mainPanelManager.Panels.Add(viewPanelGroup);
            contentPanelGroup.Id = new System.Guid("b2b73a2c-0c19-4e51-83d9-29c862a1e3e2");
            sessionDetailsPanel.Id = new System.Guid("2d4af6d4-a921-4ce9-9640-c4cfd232e338");
            contentPanelGroup.Panels.Add(sessionDetailsPanel);
            messagesPanel.Id = new System.Guid("c6d3c6ec-aa6d-4941-9d4c-40d8daa28791");
            contentPanelGroup.Panels.Add(messagesPanel);
            newSessionViewPanel.Id = new System.Guid("fd9ff81c-df7e-4a38-8233-41dbd9fc54a2");
            contentPanelGroup.Panels.Add(newSessionViewPanel);
            mainPanelManager.Panels.Add(contentPanelGroup);
            // 
            // Design Time Panel Info:
            // 
            mainPanelManager.BeginPanelInfo();
            mainPanelManager.AddDockPanelInfo(new System.Guid("4e53dcfc-8922-4e17-9942-f4f3b950c0b6"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Left, true, new System.Drawing.Size(200, 560), true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("ae3af561-3088-4b23-a9fa-2f98f30aa973"), new System.Guid("4e53dcfc-8922-4e17-9942-f4f3b950c0b6"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, true, -1, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("003de692-4fa7-4e3c-bcbe-87743858925e"), new System.Guid("ae3af561-3088-4b23-a9fa-2f98f30aa973"), 268, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("8d3b04a7-b6d7-4233-bad0-cce88bf8a6f9"), new System.Guid("ae3af561-3088-4b23-a9fa-2f98f30aa973"), 267, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("978f65ea-6ecd-4fb3-9821-69aa6fe3586b"), new System.Guid("4e53dcfc-8922-4e17-9942-f4f3b950c0b6"), -1, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("b2b73a2c-0c19-4e51-83d9-29c862a1e3e2"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Fill, false, new System.Drawing.Size(683, 560), true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("2d4af6d4-a921-4ce9-9640-c4cfd232e338"), new System.Guid("b2b73a2c-0c19-4e51-83d9-29c862a1e3e2"), -1, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("c6d3c6ec-aa6d-4941-9d4c-40d8daa28791"), new System.Guid("b2b73a2c-0c19-4e51-83d9-29c862a1e3e2"), -1, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("fd9ff81c-df7e-4a38-8233-41dbd9fc54a2"), new System.Guid("b2b73a2c-0c19-4e51-83d9-29c862a1e3e2"), -1, true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("6e017368-2977-4375-a981-c5c343e81fae"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, Janus.Windows.UI.Dock.PanelDockStyle.Right, true, new System.Drawing.Size(200, 560), true);
            mainPanelManager.AddDockPanelInfo(new System.Guid("20e4ae97-ab0c-492c-8a12-5d5100ad2311"), new System.Guid("6e017368-2977-4375-a981-c5c343e81fae"), -1, true);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("b9b19458-d138-40c6-940a-efe9845d4a85"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("65c949e2-5fa5-4e22-9626-416ea6a18d0d"), new System.Drawing.Point(448, 606), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("c6d3c6ec-aa6d-4941-9d4c-40d8daa28791"), new System.Drawing.Point(524, 415), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("82a4ec8d-7d3a-4ce1-81c5-ff331b48b4be"), new System.Drawing.Point(543, 415), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("f9e16f1d-dae1-4a41-8fde-62350158e8ea"), new System.Drawing.Point(883, 381), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("978f65ea-6ecd-4fb3-9821-69aa6fe3586b"), new System.Drawing.Point(853, 670), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("6ec801fd-3619-4f43-87c2-e21f383f46db"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("bc549caf-a235-4c5e-8b29-13133b59f742"), new System.Drawing.Point(494, 393), new System.Drawing.Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("2d4af6d4-a921-4ce9-9640-c4cfd232e338"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("4e53dcfc-8922-4e17-9942-f4f3b950c0b6"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("003de692-4fa7-4e3c-bcbe-87743858925e"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("8d3b04a7-b6d7-4233-bad0-cce88bf8a6f9"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("ae3af561-3088-4b23-a9fa-2f98f30aa973"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("5f002d54-9b94-465c-9520-c9ebe208668a"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("fd9ff81c-df7e-4a38-8233-41dbd9fc54a2"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("6e017368-2977-4375-a981-c5c343e81fae"), Janus.Windows.UI.Dock.PanelGroupStyle.Tab, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new System.Guid("20e4ae97-ab0c-492c-8a12-5d5100ad2311"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            mainPanelManager.EndPanelInfo();
            // 
            // smallIconImages
            // 
            smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            smallIconImages.Images.SetKeyName(0, "graph");
            smallIconImages.Images.SetKeyName(1, "grid");
            smallIconImages.Images.SetKeyName(2, "chart");
            smallIconImages.Images.SetKeyName(3, "addin");
            smallIconImages.Images.SetKeyName(4, "session");
            smallIconImages.Images.SetKeyName(5, "log");
            smallIconImages.Images.SetKeyName(6, "metric");
            smallIconImages.Images.SetKeyName(7, "newSessionViewPanel");
            // 
            // navigationPanelGroup
            // 
            navigationPanelGroup.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            navigationPanelGroup.Location = new System.Drawing.Point(3, 3);
            navigationPanelGroup.Name = "navigationPanelGroup";
            navigationPanelGroup.SelectedPanel = metricsPanel;
            navigationPanelGroup.Size = new System.Drawing.Size(200, 560);
            navigationPanelGroup.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Bottom;
            navigationPanelGroup.TabIndex = 4;
            navigationPanelGroup.Text = "Navigation";
            navigationPanelGroup.SelectedPanelChanged += new Janus.Windows.UI.Dock.PanelActionEventHandler(navigationPanelGroup_SelectedPanelChanged);
            // 
            // logMessageNavigationPanelGroup
            // 
            logMessageNavigationPanelGroup.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            logMessageNavigationPanelGroup.Location = new System.Drawing.Point(0, 21);
            logMessageNavigationPanelGroup.Name = "logMessageNavigationPanelGroup";
            logMessageNavigationPanelGroup.Size = new System.Drawing.Size(196, 539);
            logMessageNavigationPanelGroup.TabIndex = 4;
            logMessageNavigationPanelGroup.Text = "Log Messages";
            // 
            // categoriesPanel
            // 
            categoriesPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            categoriesPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            categoriesPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            categoriesPanel.InnerContainer = categoriesPanelContainer;
            categoriesPanel.Location = new System.Drawing.Point(0, 0);
            categoriesPanel.Name = "categoriesPanel";
            categoriesPanel.Size = new System.Drawing.Size(196, 268);
            categoriesPanel.TabIndex = 4;
            categoriesPanel.Text = "Categories";
            // 
            // categoriesPanelContainer
            // 
            categoriesPanelContainer.Location = new System.Drawing.Point(1, 1);
            categoriesPanelContainer.Name = "categoriesPanelContainer";
            categoriesPanelContainer.Size = new System.Drawing.Size(194, 266);
            categoriesPanelContainer.TabIndex = 0;
            // 
            // classesPanel
            // 
            classesPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            classesPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            classesPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            classesPanel.InnerContainer = classesPanelContainer;
            classesPanel.Location = new System.Drawing.Point(0, 272);
            classesPanel.Name = "classesPanel";
            classesPanel.Size = new System.Drawing.Size(196, 267);
            classesPanel.TabIndex = 4;
            classesPanel.Text = "Classes";
            // 
            // classesPanelContainer
            // 
            classesPanelContainer.Location = new System.Drawing.Point(1, 1);
            classesPanelContainer.Name = "classesPanelContainer";
            classesPanelContainer.Size = new System.Drawing.Size(194, 265);
            classesPanelContainer.TabIndex = 0;
            // 
            // metricsPanel
            // 
            metricsPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            metricsPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            metricsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            metricsPanel.FloatingLocation = new System.Drawing.Point(853, 670);
            metricsPanel.ImageKey = "metric";
            metricsPanel.InnerContainer = metricsPanelContainer;
            metricsPanel.Location = new System.Drawing.Point(0, 21);
            metricsPanel.Name = "metricsPanel";
            metricsPanel.Size = new System.Drawing.Size(196, 539);
            metricsPanel.TabIndex = 4;
            metricsPanel.Text = "Metrics";
            // 
            // metricsPanelContainer
            // 
            metricsPanelContainer.Controls.Add(metricsView);
            metricsPanelContainer.Location = new System.Drawing.Point(1, 1);
            metricsPanelContainer.Name = "metricsPanelContainer";
            metricsPanelContainer.Size = new System.Drawing.Size(194, 537);
            metricsPanelContainer.TabIndex = 0;
            // 
            // metricsView
            // 
            metricsView.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            metricsView.Appearance.Options.UseFont = true;
            metricsView.Dock = System.Windows.Forms.DockStyle.Fill;
            metricsView.Location = new System.Drawing.Point(0, 0);
            metricsView.Name = "metricsView";
            metricsView.Session = null;
            metricsView.Size = new System.Drawing.Size(194, 537);
            metricsView.TabIndex = 0;
            metricsView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            metricsView.MetricDoubleClick += new System.EventHandler<MetricsTreeClickEventArgs>(metricsView_MetricDoubleClick);
            // 
            // viewPanelGroup
            // 
            viewPanelGroup.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            viewPanelGroup.Closed = true;
            viewPanelGroup.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            viewPanelGroup.Location = new System.Drawing.Point(686, 3);
            viewPanelGroup.Name = "viewPanelGroup";
            viewPanelGroup.SelectedPanel = viewPanel;
            viewPanelGroup.Size = new System.Drawing.Size(200, 560);
            viewPanelGroup.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Bottom;
            viewPanelGroup.TabIndex = 4;
            viewPanelGroup.Text = "Views";
            // 
            // viewPanel
            // 
            viewPanel.BackColor = System.Drawing.Color.White;
            viewPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            viewPanel.InnerContainer = viewPanelContainer;
            viewPanel.Location = new System.Drawing.Point(4, 0);
            viewPanel.Name = "viewPanel";
            viewPanel.Size = new System.Drawing.Size(196, 560);
            viewPanel.TabIndex = 4;
            viewPanel.Text = "Views";
            // 
            // viewPanelContainer
            // 
            viewPanelContainer.Controls.Add(savedSessionViews);
            viewPanelContainer.Location = new System.Drawing.Point(0, 0);
            viewPanelContainer.Name = "viewPanelContainer";
            viewPanelContainer.Size = new System.Drawing.Size(196, 560);
            viewPanelContainer.TabIndex = 0;
            // 
            // savedSessionViews
            // 
            savedSessionViews.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            savedSessionViews.Appearance.Options.UseFont = true;
            savedSessionViews.Dock = System.Windows.Forms.DockStyle.Fill;
            savedSessionViews.Location = new System.Drawing.Point(0, 0);
            savedSessionViews.Name = "savedSessionViews";
            savedSessionViews.Size = new System.Drawing.Size(196, 560);
            savedSessionViews.TabIndex = 0;
            // 
            // contentPanelGroup
            // 
            contentPanelGroup.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.True;
            contentPanelGroup.FloatingLocation = new System.Drawing.Point(459, 422);
            contentPanelGroup.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            contentPanelGroup.Location = new System.Drawing.Point(203, 3);
            contentPanelGroup.Name = "contentPanelGroup";
            contentPanelGroup.SelectedPanel = messagesPanel;
            contentPanelGroup.Size = new System.Drawing.Size(683, 560);
            contentPanelGroup.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Bottom;
            contentPanelGroup.TabIndex = 6;
            contentPanelGroup.SelectedPanelChanged += new Janus.Windows.UI.Dock.PanelActionEventHandler(contentPanelGroup_SelectedPanelChanged);
            // 
            // sessionDetailsPanel
            // 
            sessionDetailsPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            sessionDetailsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            sessionDetailsPanel.ImageKey = "session";
            sessionDetailsPanel.InnerContainer = sessionDetailsPanelContainer;
            sessionDetailsPanel.Location = new System.Drawing.Point(0, 21);
            sessionDetailsPanel.Name = "sessionDetailsPanel";
            sessionDetailsPanel.Size = new System.Drawing.Size(683, 539);
            sessionDetailsPanel.TabIndex = 4;
            sessionDetailsPanel.Text = "Session Details";
            // 
            // sessionDetailsPanelContainer
            // 
            sessionDetailsPanelContainer.Controls.Add(sessionDetails);
            sessionDetailsPanelContainer.Location = new System.Drawing.Point(1, 1);
            sessionDetailsPanelContainer.Name = "sessionDetailsPanelContainer";
            sessionDetailsPanelContainer.Size = new System.Drawing.Size(681, 537);
            sessionDetailsPanelContainer.TabIndex = 0;
            // 
            // sessionDetails
            // 
            sessionDetails.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            sessionDetails.Appearance.Options.UseFont = true;
            sessionDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            sessionDetails.Location = new System.Drawing.Point(0, 0);
            sessionDetails.MinimumSize = new System.Drawing.Size(601, 388);
            sessionDetails.Name = "sessionDetails";
            sessionDetails.Session = null;
            sessionDetails.Size = new System.Drawing.Size(681, 537);
            sessionDetails.TabIndex = 0;
            // 
            // messagesPanel
            // 
            messagesPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            messagesPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            messagesPanel.FloatingLocation = new System.Drawing.Point(524, 415);
            messagesPanel.ImageKey = "log";
            messagesPanel.InnerContainer = gridPanelContainer;
            messagesPanel.Location = new System.Drawing.Point(0, 21);
            messagesPanel.Name = "messagesPanel";
            messagesPanel.Size = new System.Drawing.Size(683, 539);
            messagesPanel.TabIndex = 4;
            messagesPanel.Text = "Log Messages";
            // 
            // gridPanelContainer
            // 
            gridPanelContainer.Controls.Add(logMessages);
            gridPanelContainer.Location = new System.Drawing.Point(1, 1);
            gridPanelContainer.Name = "gridPanelContainer";
            gridPanelContainer.Size = new System.Drawing.Size(681, 537);
            gridPanelContainer.TabIndex = 0;
            // 
            // logMessages
            // 
            logMessages.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            logMessages.Appearance.Options.UseFont = true;
            logMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            logMessages.Location = new System.Drawing.Point(0, 0);
            logMessages.Name = "logMessages";
            logMessages.ShowDetails = false;
            logMessages.ShowFilterEditor = false;
            logMessages.ShowGroupByBox = false;
            logMessages.ShowMetricsSummary = false;
            logMessages.Size = new System.Drawing.Size(681, 537);
            logMessages.TabIndex = 0;
            logMessages.TitleChanged += new System.EventHandler(logMessages_TitleChanged);
            // 
            // newSessionViewPanel
            // 
            newSessionViewPanel.ImageKey = "newSessionViewPanel";
            newSessionViewPanel.InnerContainer = newSessionViewPanelContainer;
            newSessionViewPanel.Location = new System.Drawing.Point(0, 21);
            newSessionViewPanel.Name = "newSessionViewPanel";
            newSessionViewPanel.Size = new System.Drawing.Size(683, 539);
            newSessionViewPanel.TabIndex = 4;
            newSessionViewPanel.Tag = "newSessionViewPanel";
            newSessionViewPanel.Text = "New View";
            // 
            // newSessionViewPanelContainer
            // 
            newSessionViewPanelContainer.Controls.Add(blankSessionViewPanel);
            newSessionViewPanelContainer.Location = new System.Drawing.Point(1, 23);
            newSessionViewPanelContainer.Name = "newSessionViewPanelContainer";
            newSessionViewPanelContainer.Size = new System.Drawing.Size(681, 515);
            newSessionViewPanelContainer.TabIndex = 0;
            // 
            // blankSessionViewPanel
            // 
            blankSessionViewPanel.BackColor = System.Drawing.Color.White;
            blankSessionViewPanel.Controls.Add(lblNewSessionView);
            blankSessionViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            blankSessionViewPanel.Location = new System.Drawing.Point(0, 0);
            blankSessionViewPanel.Name = "blankSessionViewPanel";
            blankSessionViewPanel.Size = new System.Drawing.Size(681, 515);
            blankSessionViewPanel.TabIndex = 0;
            blankSessionViewPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(NewSessionPanel_MouseClick);
            // 
            // lblNewSessionView
            // 
            lblNewSessionView.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblNewSessionView.AutoSize = true;
            lblNewSessionView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic);
            lblNewSessionView.Location = new System.Drawing.Point(199, 247);
            lblNewSessionView.Name = "lblNewSessionView";
            lblNewSessionView.Size = new System.Drawing.Size(247, 20);
            lblNewSessionView.TabIndex = 0;
            lblNewSessionView.Text = "Click to create a new session view";
            lblNewSessionView.MouseClick += new System.Windows.Forms.MouseEventHandler(NewSessionPanel_MouseClick);
            // 
            // toolTipGenerator
            // 
            toolTipGenerator.AutoPopDelay = 2000;
            toolTipGenerator.ImageList = null;
            toolTipGenerator.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
            // 
            // garvatecHelpProvider
            // 
            garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UISession
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(contentPanelGroup);
            Controls.Add(viewPanelGroup);
            Controls.Add(navigationPanelGroup);
            Name = "UISession";
            Size = new System.Drawing.Size(889, 566);
            ((System.ComponentModel.ISupportInitialize)(mainPanelManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(navigationPanelGroup)).EndInit();
            navigationPanelGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(logMessageNavigationPanelGroup)).EndInit();
            logMessageNavigationPanelGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(categoriesPanel)).EndInit();
            categoriesPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(classesPanel)).EndInit();
            classesPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(metricsPanel)).EndInit();
            metricsPanel.ResumeLayout(false);
            metricsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(viewPanelGroup)).EndInit();
            viewPanelGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(viewPanel)).EndInit();
            viewPanel.ResumeLayout(false);
            viewPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(contentPanelGroup)).EndInit();
            contentPanelGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(sessionDetailsPanel)).EndInit();
            sessionDetailsPanel.ResumeLayout(false);
            sessionDetailsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(messagesPanel)).EndInit();
            messagesPanel.ResumeLayout(false);
            gridPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(newSessionViewPanel)).EndInit();
            newSessionViewPanel.ResumeLayout(false);
            newSessionViewPanelContainer.ResumeLayout(false);
            blankSessionViewPanel.ResumeLayout(false);
            blankSessionViewPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
