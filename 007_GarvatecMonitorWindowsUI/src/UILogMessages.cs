/*
 * Shows the log messages of one session in a grid, with a resource graph above it, a filter
 * editor, class and category trees at the side and a detail pane below. Callers construct it, call
 * Initialize with the repository and add-in manager, wire the two tree panels, then assign
 * Session. Assigning Session binds the grid, splitting large sessions into overlapping pages.
 * SetMandatoryFilter folds the severity, comment, marker, thread and tree conditions into one grid
 * mandatory filter, while the filter editor drives the separate user filter. Selection changes
 * feed the detail pane, the duration text and the shared sync manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.GridEX;
using Janus.Windows.FilterEditor;
using Janus.Windows.EditControls;

using InheritableBoolean = Janus.Windows.UI.InheritableBoolean;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A control for displaying log messages from a Garvatec Repository
    /// </summary>
    public class UILogMessages : DevExpress.XtraEditors.XtraUserControl, ISyncView, IUIContainer, ISynchronizeInvoke
    {
        /// <summary>
        /// Keys of the four status bar panels built in InitializeComponent; DisplayMessageCount,
        /// DisplaySelectedTimespan and CalculatePages look panels up by these strings, so they must
        /// match the panels' Key values.
        /// </summary>
        private const string StatusBarPanelPageLabel = "pageLabel";
        private const string StatusBarPanelPages = "pageList";
        private const string StatusBarPanelMessageCount = "messages";
        private const string StatusBarPanelSelectedTimespan = "selectedTimespan";

        /// <summary>
        /// The grid format style name whose back colours SetHighlightCondition copies, and the key
        /// under which the resulting tree-selection highlight condition is stored so it can later
        /// be found and removed.
        /// </summary>
        private const string HighlightFormatStyle = "HighlightFormatStyle";
        private const string HighlightFormatCondition = "Highlight";

        /// <summary>
        /// Key of the "Open Message..." entry added to the grid context menu in
        /// messagesGrid_ContextMenuCreate.
        /// </summary>
        private const string MenuKeyOpenMessage = "fnOpenMessage";

        /// <summary>
        /// Style name and condition key for the caption-search highlight; Find looks up the old
        /// condition by this key before adding a new one, so only one search highlight exists at a
        /// time.
        /// </summary>
        private const string SearchFormatStyle = "SearchFormatStyle";
        private const string SearchFormatCondition = "SearchFormatCondition";

        /// <summary>
        /// Placeholder text shown in italics in both find text boxes while no search is active;
        /// SetSearchTextBoxFormat writes it and clears it again.
        /// </summary>
        private const string SearchTextCaption = "Search Messages";
        /// <summary>
        /// A run of wide characters measured once in Initialize to give the Caption column a fixed
        /// reference width, so column sizing does not depend on the captions of the first session
        /// shown.
        /// </summary>
        private const string ReferenceMessageText =
            "NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN";
        /// <summary>
        /// Sessions with at least twice this many messages are split into pages of this size. Each
        /// page also carries this many extra trailing messages from the next page, so rows at a
        /// page boundary appear on both sides.
        /// </summary>
        private const int LogMessagePageSize = 250000;
        private const int LogMessagePageOverlap = 200;

        /// <summary>
        /// Pixel width of ReferenceMessageText in the OS font. It is static, so it is measured by
        /// the first instance to run Initialize and reused by every later instance; zero means not
        /// yet measured.
        /// </summary>
        private static int MessageColumnReferenceWidth;

        /// <summary>
        /// Open single-message windows keyed by the message Id as a string, compared
        /// case-insensitively. Entries are added in ActionOpenLogMessage and removed in
        /// viewForm_Closed, so a message opened twice reactivates its existing window.
        /// </summary>
        private readonly Dictionary<string, IUIView> m_ChildViews = new Dictionary<string, IUIView>(StringComparer.OrdinalIgnoreCase);
        private readonly UILogMessageTreeView m_ClassesTreeView;
        private readonly UILogMessageTreeView m_CategoriesTreeView;
        /// <summary>
        /// Every view form currently shown through IUIContainer.DisplayView; used to reactivate
        /// rather than reopen a form, and pruned in CloseView and viewForm_Closed.
        /// </summary>
        private readonly List<IUIView> m_OpenViews = new List<IUIView>();
        /// <summary>
        /// Pages built by CalculatePages for the current session; empty when the session is small
        /// enough to bind in one piece, which PageList_SelectedValueChanged checks before doing
        /// anything.
        /// </summary>
        private readonly List<LogMessagePage> m_LogMessagePages = new List<LogMessagePage>();
        /// <summary>
        /// Filter values feeding SetMandatoryFilter. Null thread or marker filters mean no
        /// restriction, as do LogMessageSeverity.Any and OptionalFilter.Any.
        /// </summary>
        private Dictionary<int, ThreadInfo> m_ThreadFilter;
        private List<Marker> m_MarkerFilter;
        private LogMessageSeverity m_SeverityFilter;
        private OptionalFilter m_CommentFilter;
        private Session m_Session;
        private BarItem m_OpenSessionCommand;

        /// <summary>
        /// The caption search from the last successful Find; null means no active search, which
        /// disables Find Next and Find Previous and lets the find box show its placeholder again.
        /// </summary>
        private GridEXFilterCondition m_CurrentSearchCondition;
        /// <summary>
        /// The last record row of the current multi-row selection, as set by
        /// ActionSelectionChanged; reused when comments change so that row can be formatted again.
        /// </summary>
        private GridEXRow m_SelectedRow;
        /// <summary>
        /// True only while the filter editor is pushing its condition into the grid, so
        /// messagesGrid_UserFilterChanged does not push the same condition back into the editor.
        /// </summary>
        private bool m_InEditFilterChange;
        private SyncViewManager m_SyncViewManager;
        /// <summary>
        /// The tree whose selection drives row highlighting; it is the classes tree after
        /// InitializeClassesFilter and switches to whichever tree last gained focus.
        /// </summary>
        private UILogMessageTreeView m_CurrentLogMessageTree;
        private bool m_ShowDetails;
        private bool m_ShowFilterEditor;
        private bool m_ShowGroupByBox;
        private bool m_ShowMetricsSummary;
        /// <summary>
        /// Starts true, so time syncs are applied immediately until a host hides the view.
        /// </summary>
        private bool m_ViewVisible = true;
        /// <summary>
        /// A single time sync received while hidden, replayed by the ViewVisible setter when the
        /// view becomes visible again.
        /// </summary>
        private DateTimeOffset? m_SyncSelectedTime;
        private DateTimeOffset? m_SyncSelectedStartTime;
        private DateTimeOffset? m_SyncSelectedEndTime;
        private LogMessageView m_View;
        private string m_ExportFileNamePath;
        /// <summary>
        /// Difference between the earliest and latest timestamps of the selected messages, zero
        /// when nothing usable is selected.
        /// </summary>
        private TimeSpan m_SelectionTimespan;
        /// <summary>
        /// Composite format built in Initialize from the culture's time separator, with
        /// placeholders for hours, minutes, seconds and milliseconds.
        /// </summary>
        private string m_TimeSpanFormat;
        private Analyst.AddIn.IRepository m_Repository;
        private SessionAddInManager m_SessionAddInManager;

        private ContextMenuLogMessageCommandManager m_ContextMenuCommandManager;
        private DevExpress.XtraBars.BarManager m_BarManager;

        /// <summary>
        /// Creates a new log messages control
        /// </summary>
        public UILogMessages()
        {
            // Designer setup must run first: every line below touches controls it creates.
            InitializeComponent();

            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;
            // This runs before the two trees exist, which is why the VisualStyle setter checks
            // them for null; the trees then receive the style explicitly right after creation.
            this.VisualStyle = VisualStyle.Office2007;

            m_ClassesTreeView = new UILogMessageTreeView(this);
            m_ClassesTreeView.VisualStyle = this.VisualStyle;
            m_CategoriesTreeView = new UILogMessageTreeView(this);
            m_CategoriesTreeView.VisualStyle = this.VisualStyle;

            // Fonts and the help file path are applied after all child controls exist so the trees
            // are included.
            this.ApplyOSFont();
            FormTools.FixHelpProviderPath(garvatecHelpProvider);
        }

        #region Events

        /// <summary>
        /// Raised when someone double-clicks a row in the messages grid
        /// </summary>
        public event RowActionEventHandler RowDoubleClick;

        /// <summary>
        /// Raised when the user changes the selected message or messages
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the time span of the selected messages changes
        /// </summary>
        public event EventHandler SelectionTimespanChanged;

        /// <summary>
        /// Raised when the title of this view should change because the contents of the view are changing.
        /// </summary>
        public event EventHandler TitleChanged;

        #endregion

        #region Public Members

        /// <summary>
        /// Export the messages using the file type specified
        /// </summary>
        /// <returns>Indicator as to whether the export produced a file we should open.</returns>
        public DialogResult Export(out string destinationFileNamePath)
        {
            // Public entry to the same export used by the toolbar button; the returned result
            // tells the caller whether a file was written that could be opened.
            return ActionExport(out destinationFileNamePath);
        }

        /// <summary>
        /// Called after LayoutStart is called and once layout is complete after the session data is set.
        /// This can be used to coordinate final control layout after a Begin/EndUpdate or after suspending layout.
        /// </summary>
        public void LayoutComplete()
        {
            // Delegates to AutoSizeColumns, which only has an effect the first time, before the
            // grid has a baseline layout.
            AutoSizeColumns();
        }

        /// <summary>
        /// The bar manager to use for context menus in the tree view 
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Description("The bar manager to use for context menus in the tree view")]
        public DevExpress.XtraBars.BarManager BarManager
        {
            get { return m_BarManager; }
            set
            {
                // The same bar manager is handed to the grid and the graph so both build their
                // context menus through it.
                m_BarManager = value;
                messagesGrid.BarManager = value;
                sessionSummaryGraph.BarManager = value;
            }
        }        

        /// <summary>
        /// Indicates if the Details panel should be displayed.
        /// </summary>
        [Category("Presentation")]
        [DefaultValue(true)]
        [Description("Indicates if the Details panel should be displayed.")]
        public bool ShowDetails
        {
            get { return m_ShowDetails; }
            // Setters route through the SetDisplay methods so the panel state and the matching
            // toolbar toggle stay in step.
            set { SetDisplayShowDetails(value); }
        }

        /// <summary>
        /// Indicates if the Filter Editor should be displayed.
        /// </summary>
        [Category("Presentation")]
        [DefaultValue(true)]
        [Description("Indicates if the Filter Editor should be displayed.")]
        public bool ShowFilterEditor
        {
            get { return m_ShowFilterEditor; }
            set { SetDisplayShowFilterEditor(value); }
        }

        /// <summary>
        /// Indicates if the Group By Box should be displayed.
        /// </summary>
        [Category("Presentation")]
        [DefaultValue(true)]
        [Description("Indicates if the Group By Box should be displayed.")]
        public bool ShowGroupByBox
        {
            get { return m_ShowGroupByBox; }
            set { SetDisplayShowGroupByBox(value); }
        }

        /// <summary>
        /// Indicates if the metrics summary should be displayed.
        /// </summary>
        [Category("Presentation")]
        [DefaultValue(true)]
        [Description("Indicates if the metrics summary should be displayed.")]
        public bool ShowMetricsSummary
        {
            get { return m_ShowMetricsSummary; }
            set { SetDisplayShowMetricsSummary(value); }
        }

        /// <summary>
        /// The title that should be shown for this view - just the title, not the menu context that preceeds
        /// the title (view name etc...)
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title { get; private set; }

        /// <summary>
        /// Reports the timespan of the selected messages.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan SelectionTimespan { get { return m_SelectionTimespan; } }

        /// <summary>
        /// Gets or sets whether the containing view is visible or not.  If the view is not visible then
        /// attempts to sync to a re-sync absolute time will be cached until the view is made visible.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool ViewVisible
        {
            get
            {
                // Read by TimeSelected and TimeRangeSelected to decide whether to act now or store
                // the requested time.
                return m_ViewVisible;
            }
            set
            {
                // Only a real change does anything, so setting true while already visible never
                // replays a stale time.
                if(m_ViewVisible != value)
                {
                    m_ViewVisible = value;

                    // Becoming visible with a stored time replays it through TimeSelected, which
                    // now runs because m_ViewVisible is already true; becoming hidden discards any
                    // stored time.
                    if(m_ViewVisible && m_SyncSelectedTime.HasValue)
                    {
                        //yes, we cached a sync time while we were hidden.  Dig it out so we can use it since we
                        // are now visible again.
                        TimeSelected(m_SyncSelectedTime.Value);
                        m_SyncSelectedTime = null; //and clear it since we're now done caching it
                    }
                    else
                        m_SyncSelectedTime = null; //make sure we never accidentally hang on to it
                }
            }
        }

        /// <summary>
        /// Points the view at a certain time and causes the rows near that time to be selected if possible.
        /// </summary>
        public void TimeSelected(DateTimeOffset selectedTime)
        {
            // While hidden, only the latest request is kept; each call overwrites the previous
            // one.
            if(m_ViewVisible == false)
            {
                //save it in case we become visible later
                m_SyncSelectedTime = selectedTime;
                return;
            }

            using (new WaitCursorManager(this))
            {
                using (new CommandMetric("Find", "Selecting timestamp '{0}' within grid", "Completed selecting timestamp '{0}' within grid.", selectedTime))
                {
                    // Only the DateTime part of the offset is compared against the grid's
                    // TimeStamp column, so the offset itself does not take part in the search.
                    DateTime searchTime = selectedTime.DateTime;

                    //We search first for any record that starts exactly with the desired timestamp (with a little
                    //rounding) or with the one immediately following it.
                    GridEXFilterCondition searchCondition;
                    // First a forward search from before the first row for the first message at or
                    // after the time; for example with rows at 10:00, 10:05 and 10:10, asking for
                    // 10:03 lands on 10:05.
                    searchCondition = new GridEXFilterCondition(messagesGrid.RootTable.Columns["TimeStamp"], ConditionOperator.GreaterThanOrEqualTo, searchTime);
                    if(messagesGrid.Find(searchCondition, -1, 1) == false)
                    {
                        //Can't find one that matches time or is after time, so search backwards instead to find one that is before the desired time.
                        searchCondition = new GridEXFilterCondition(messagesGrid.RootTable.Columns["TimeStamp"], ConditionOperator.LessThanOrEqualTo, searchTime);
                        // Nothing at or after the time, so search backward for the latest message
                        // at or before it; asking for 10:20 in the same rows lands on 10:10.
                        messagesGrid.Find(searchCondition, -1, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Points the view at a range of time and causes the rows within that range to be selected if possible.
        /// </summary>
        public void TimeRangeSelected(DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime)
        {
            // While hidden, start and end are stored in their own fields, separate from the single
            // time replayed by ViewVisible.
            if (m_ViewVisible == false)
            {
                //save it in case we become visible later
                m_SyncSelectedStartTime = selectedStartTime;
                m_SyncSelectedEndTime = selectedEndTime;
                return;
            }

            using (new CommandMetric("Find", "Selecting timestamp '{0}' within grid", "Completed selecting time range '{0}' to '{1}' within grid.", selectedStartTime, selectedEndTime))
            {
                DateTime startTime = selectedStartTime.DateTime;
                DateTime endTime = selectedEndTime.DateTime;

                GridEXFilterCondition searchCondition;
                // The condition is start ≤ TimeStamp AND TimeStamp ≤ end, both ends inclusive,
                // searched forward from before the first row.
                searchCondition = new GridEXFilterCondition(messagesGrid.RootTable.Columns["TimeStamp"], ConditionOperator.GreaterThanOrEqualTo, startTime);
                searchCondition.AddCondition(LogicalOperator.And, new GridEXFilterCondition(messagesGrid.RootTable.Columns["TimeStamp"], ConditionOperator.LessThanOrEqualTo, endTime));

                messagesGrid.Find(searchCondition, -1, 1);
            }
        }

        /// <summary>
        /// Highlight messages that contain searchText as a substring and move to the first matching message.
        /// </summary>
        /// <param name="value">The value to search for.</param>
        /// <returns>True if a matching message is found.</returns>
        public bool Find(string value)
        {
            GridEXFilterCondition searchCondition;
            GridEXFormatConditionCollection formatConditions;
            GridEXFormatCondition metricFormatCondition;
            bool success;

            using (new WaitCursorManager(this))
            {
                using (new CommandMetric("Find", "Searching for '{0}' within grid", "Completed searching for '{0}' within grid.", value))
                {
                    success = false;
                    // Existing format conditions are scanned for the one keyed as the search
                    // highlight so the previous search stops colouring rows.
                    formatConditions = messagesGrid.RootTable.FormatConditions;
                    metricFormatCondition = null;

                    //retrieve existing SearchTag and remove if exists
                    foreach (GridEXFormatCondition formatCondition in formatConditions)
                    {
                        if (formatCondition.Key == SearchFormatCondition)
                        {
                            metricFormatCondition = formatCondition;
                            break;
                        }
                    }

                    if (metricFormatCondition != null)
                    {
                        formatConditions.Remove(metricFormatCondition);
                        metricFormatCondition = null;
                    }

                    // Search state is reset before the new search, so an empty value or a search
                    // with no match leaves Find Next and Find Previous disabled.
                    m_CurrentSearchCondition = null;
                    cmdNavFindNext.Enabled = InheritableBoolean.False;
                    cmdNavFindPrev.Enabled = InheritableBoolean.False;

                    if (string.IsNullOrEmpty(value) == false)
                    {
                        //create new SearchTag
                        searchCondition = new GridEXFilterCondition(messagesGrid.RootTable.Columns["Caption"], ConditionOperator.Contains, value);
                        metricFormatCondition = new GridEXFormatCondition(messagesGrid.RootTable.Columns["Caption"], ConditionOperator.Contains, value);
                        metricFormatCondition.Key = SearchFormatCondition;
                        formatConditions.Add(metricFormatCondition);
                        metricFormatCondition.FormatStyle = messagesGrid.FormatStyles[SearchFormatStyle];

                        // Searches forward from before the first row for a caption containing the
                        // value.
                        success = messagesGrid.Find(searchCondition, -1, 1);

                        if (success)
                        {
                            // Only a successful search is remembered; on a miss the highlight is
                            // still added but there is nothing to step through.
                            m_CurrentSearchCondition = searchCondition;
                            cmdNavFindNext.Enabled = InheritableBoolean.True;
                            cmdNavFindPrev.Enabled = InheritableBoolean.True;
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Selects the next matching message.
        /// </summary>
        public bool FindNext()
        {
            using (new CommandMetric("FindNext"))
            {
                // Without a remembered search or with an empty grid there is nothing to step to
                // and false is returned.
                if (m_CurrentSearchCondition == null)
                    return false;

                if (messagesGrid.RowCount == 0)
                    return false;

                // The start row is clamped to the last row index, so a current row past the end
                // still gives the grid a valid starting point, and the search moves forward from
                // there.
                return messagesGrid.Find(m_CurrentSearchCondition, Math.Min(messagesGrid.Row, messagesGrid.RowCount - 1), 1);
            }
        }

        /// <summary>
        /// Selects the previous matching message.
        /// </summary>
        public bool FindPrevious()
        {
            using (new CommandMetric("FindPrevious"))
            {
                if (m_CurrentSearchCondition == null)
                    return false;

                if (messagesGrid.RowCount == 0)
                    return false;

                // Same clamped start as FindNext, searching backward instead.
                return messagesGrid.Find(m_CurrentSearchCondition, Math.Min(messagesGrid.Row, messagesGrid.RowCount - 1), -1);
            }
        }


        /// <summary>
        /// The threads we want to show log messages for in the data view or null to show all
        /// threads.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<int, ThreadInfo> ThreadFilter
        {
            get { return m_ThreadFilter; }
            set { SetDisplayThreadFilter(value); }
        }

        /// <summary>
        /// The highest severity of messages to show in the data view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LogMessageSeverity SeverityFilter
        {
            get { return m_SeverityFilter; }
            set { SetDisplaySeverityFilter(value); }
        }

        /// <summary>
        /// The markers we want to show log messages for in the data view or null to show all
        /// log messages.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Marker> MarkerFilter
        {
            get { return m_MarkerFilter; }
            set { SetDisplayMarkerFilter(value); }
        }

        /// <summary>
        /// The condition for narrowing what messages should be displayed based on whether or not they have comments.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OptionalFilter CommentFilter
        {
            get { return m_CommentFilter; }
            set { SetDisplayCommentFilter(value); }
        }

        /// <summary>
        /// The session we should currently be showing log messages for.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Session Session
        {
            get { return m_Session; }
            set { SetDisplaySession(value); }
        }

        /// <summary>
        /// Retrieves the currently selected log messages, if any
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<LogMessage> SelectedLogMessages
        {
            get
            {
                // Builds a new list on every read, so callers can change it without affecting the
                // grid.
                List<LogMessage> logMessages = new List<LogMessage>();
                LogMessage logMessage;

                foreach (GridEXSelectedItem item in messagesGrid.SelectedItems)
                {
                    //if this isn't a log message row then we can't display it
                    if(item.RowType != RowType.Record)
                        continue;

                    GridEXRow row = item.GetRow();

                    logMessage = messagesGrid.ObjectFromRow<LogMessage>(row);

                    logMessages.Add(logMessage);
                }

                return logMessages;
            }
        }

        /// <summary>
        /// Specifies the visual style to use for the grid
        /// </summary>
        [Category("General")]
        [Description("Specifies the visual style to use for the grid")]
        [DefaultValue(Janus.Windows.GridEX.VisualStyle.Office2007)]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get { return messagesGrid.VisualStyle; }
            set
            {
                // The command and panel managers take their own style enums, so the grid style is
                // converted for them.
                mainCommandManager.VisualStyle = value.ToUI();
                mainPanelManager.VisualStyle = (PanelVisualStyle)value;
                messagesFilter.VisualStyle = value.ToCommon();

                messagesGrid.VisualStyle = value;
                sessionSummaryGraph.VisualStyle = value;
                logMessageDetails.VisualStyle = value;

                //the message trees within the left side may not have been created yet
                if(m_ClassesTreeView != null)
                    m_ClassesTreeView.VisualStyle = value;

                if(m_CategoriesTreeView != null)
                    m_CategoriesTreeView.VisualStyle = value;

                //Janus controls can have a visual style set independently
                cboPageSelect.VisualStyle = mainCommandManager.VisualStyle;
                messagesStatusBar.VisualStyle = mainCommandManager.VisualStyle;
            }
        }

        /// <summary>
        /// Sets the SyncView to be shared by multiple ISyncView objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyncViewManager SyncViewManager
        {
            get { return m_SyncViewManager; }
            set
            {
                // Only the first non-null assignment is accepted; later values, and null, are
                // ignored, so the view is attached to one sync manager for its lifetime.
                if (m_SyncViewManager == null && value != null)
                {
                    //no re-assigning once set
                    m_SyncViewManager = value;
                    m_SyncViewManager.AttachView(this);

                    //we have some sub controls that also need to be associated with our sync manager
                    sessionSummaryGraph.SyncViewManager = m_SyncViewManager;
                }
            }
        }

        /// <summary>
        /// Merges command manager of the session view with command manager of the log messages view allowing
        /// displaying the controls of both views in the same command bars.
        /// </summary>
        public void MergeCommands(Janus.Windows.UI.CommandBars.UICommandManager viewManager)
        {
            // The host's command manager takes in this control's commands so both views' commands
            // can appear on the same bars.
            viewManager.MergeCommandManager(mainCommandManager);
        }

        /// <summary>
        /// Unmerges command manager of the session data view from command manager of the log messages view.
        /// </summary>
        public void UnmergeCommands(Janus.Windows.UI.CommandBars.UICommandManager viewManager)
        {
            viewManager.UnmergeCommandManager();
        }

        /// <summary>
        /// Target method for explicit initialization of the class filter panel.
        /// </summary>
        /// <param name="classesFilterPanel"></param>
        public void InitializeClassesFilter(Janus.Windows.UI.Dock.UIPanelInnerContainer classesFilterPanel)
        {
            // The tree is placed in the supplied panel and bound to the ClassName column so its
            // conditions filter and highlight on class names.
            classesFilterPanel.Controls.Add(m_ClassesTreeView);
            m_ClassesTreeView.Dock = DockStyle.Fill;
            m_ClassesTreeView.LeafNodeImageKey = "class";
            m_ClassesTreeView.NodeImageKey = "namespace";
            m_ClassesTreeView.GridColumn = messagesGrid.RootTable.Columns["ClassName"];
            // Filter changes rebuild the mandatory filter; selection changes drive row
            // highlighting; Enter makes this tree the current one.
            m_ClassesTreeView.FilterConditionChanged += LogMessageTreeView_FilterConditionChanged;
            m_ClassesTreeView.SelectionConditionChanged += LogMessageTreeView_SelectionConditionChanged;
            m_ClassesTreeView.Enter += LogMessageTreeView_Enter;

            // The classes tree becomes the initial current tree, so its selection drives
            // highlighting until the categories tree gains focus.
            m_CurrentLogMessageTree = m_ClassesTreeView;
        }

        /// <summary>
        /// Target method for explicit initialization of the category filter panel.
        /// </summary>
        /// <param name="categoryFilterPanel"></param>
        public void InitializeCategoryFilter(Janus.Windows.UI.Dock.UIPanelInnerContainer categoryFilterPanel)
        {
            categoryFilterPanel.Controls.Add(m_CategoriesTreeView);
            m_CategoriesTreeView.Dock = DockStyle.Fill;
            // Bound to the CategoryName column; unlike the classes tree it gets no node image keys
            // and does not become the current tree here.
            m_CategoriesTreeView.GridColumn = messagesGrid.RootTable.Columns["CategoryName"];
            m_CategoriesTreeView.FilterConditionChanged += LogMessageTreeView_FilterConditionChanged;
            m_CategoriesTreeView.SelectionConditionChanged += LogMessageTreeView_SelectionConditionChanged;
            m_CategoriesTreeView.Enter += LogMessageTreeView_Enter;
        }

        #endregion

        #region IUIContainer implementation (simplified to fit usage in log messages view where this control can never be a parent window)

        void IUIContainer.ActivateView(IUIView view)
        {
            // Child views must be forms here; any other view type throws.
            Form viewForm = view as Form;
            if (viewForm == null)
                throw new ArgumentException("Only forms are supported as views for the log messages control", "view");

            viewForm.Activate();
        }

        void IUIContainer.CloseView(IUIView view)
        {
            Form viewForm = view as Form;
            if (viewForm == null)
                throw new ArgumentException("Only forms are supported as views for the log messages control", "view");

            // Removed from the open list before closing, so viewForm_Closed finds nothing more to
            // remove from it.
            m_OpenViews.Remove(view);
            viewForm.Close();
            // The form is disposed explicitly unless Close has already disposed it.
            if (viewForm.IsDisposed == false)
                viewForm.Dispose();
        }

        void IUIContainer.DisplayView(IUIView view)
        {
            Form viewForm = view as Form;
            if (viewForm == null)
                throw new ArgumentException("Only forms are supported as views for the log messages control", "view");

            // A view already on show is brought forward instead of being shown a second time.
            if (m_OpenViews.Contains(view))
            {
                ((IUIContainer)this).ActivateView(view);
                return;
            }

            m_OpenViews.Add(view);
            // The Closed handler keeps m_OpenViews and m_ChildViews current when the user closes
            // the form directly.
            viewForm.Closed += viewForm_Closed;
            // Shown as an owned window of this control, so it stays with its owner.
            viewForm.Show(this);
        }

        void IUIContainer.DisplayStatus(TraceEventType severity, string message, bool useProgress, int progressValue, int progressMaxValue)
        {
            //We use a different status mechanism, so this is a no-op and the method is here to support the interface
        }

        void IUIContainer.QueueFinalization()
        {
            //We don't need to manage background threads as closely as the full UI does
            //since this window isn't closing or being unloaded independent of the parent process.
        }

        /// <summary>
        /// Returns the current user preferences manager (so that selected preferences can persist between views).
        /// </summary>
        object IUIContainer.UserPreferenceManager
        {
            // No preference manager exists here; views must accept null.
            get { return null; }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Retrieves the command manager that provides control for all log message commands
        /// that should be available in the log message route context menu.
        /// </summary>
        protected ContextMenuLogMessageCommandManager ContextMenuCommandManager
        {
            get
            {
                // Created on first use from the add-in manager's log message commands, so
                // Initialize must have supplied that manager before any context menu uses this.
                if(m_ContextMenuCommandManager == null)
                {
                    m_ContextMenuCommandManager = new ContextMenuLogMessageCommandManager(m_SessionAddInManager.LogMessageCommands);
                }

                return m_ContextMenuCommandManager;
            }
        }

        /// <summary>
        /// Called when a row double-click event occurs on the grid.
        /// </summary>
        /// <param name="e">The event arguments including the row that was double-clicked.</param>
        protected virtual void OnRowDoubleClick(RowActionEventArgs e)
        {
            // The delegate is copied first so a handler removed on another thread between the
            // check and the call cannot cause a null call; the same pattern is used by the other
            // raisers below.
            RowActionEventHandler handler = RowDoubleClick;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Called when the selection for this view has changed
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when the selection timespan has changed.
        /// </summary>
        protected virtual void OnSelectionTimespanChanged()
        {
            EventHandler handler = SelectionTimespanChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when the title for this view has changed and should be updated everywhere the title is displayed.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            EventHandler handler = TitleChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        #endregion

        #region Private Methods

        private DialogResult ActionExport(out string destinationFileNamePath)
        {
            // The title doubles as the export dialog's title and as the fallback starting path
            // when nothing has been exported yet.
            string title = "Log Messages";
            string initialDirectory = m_ExportFileNamePath;

            if(string.IsNullOrEmpty(initialDirectory))
                initialDirectory = title;

            DialogResult result = messagesGrid.Export(title, initialDirectory, true, out destinationFileNamePath);

            // Only a completed export updates the remembered path, so a cancelled dialog keeps the
            // previous location for next time.
            if(result == DialogResult.OK)
                m_ExportFileNamePath = destinationFileNamePath;

            return result;
        }

        private void SetCurrentLogMessageTree(UILogMessageTreeView newTreeView)
        {
            // Re-entering the current tree would only rebuild the same highlight, so it returns
            // early.
            if (ReferenceEquals(m_CurrentLogMessageTree, newTreeView))
                return;

            m_CurrentLogMessageTree = newTreeView;

            // The highlight is rebuilt from the newly current tree's selection, replacing the
            // highlight from the other tree.
            SetHighlightCondition(m_CurrentLogMessageTree.SelectionCondition);
        }

        private void SetDisplayView(LogMessageView view)
        {
            // Selecting the same view again does nothing.
            if (m_View == view)
                return;

            using (new CommandMetric("SetDisplayView"))
            {
                m_View = view;

                // Grid views were registered in InitializeViews under the enum names, so the
                // enum's text selects the matching grouping.
                messagesGrid.SetView(m_View.ToString());

                //If the filterable sub items like the highlight item changed then we need to refilter to populate those changes
                SetMandatoryFilter();
            }
        }

        private void SetDisplaySeverityFilter(LogMessageSeverity newSeverityFilter)
        {
            // Setting the same severity does not rebuild the filter.
            if (m_SeverityFilter == newSeverityFilter)
                return;

            using (new CommandMetric("SetDisplaySeverityFilter"))
            {
                m_SeverityFilter = newSeverityFilter;

                SetMandatoryFilter();
            }
        }

        /// <summary>
        /// Sets the condition used to select rows to be highlighted
        /// </summary>
        private void SetHighlightCondition(GridEXFilterCondition condition)
        {
            GridEXFormatConditionCollection folderFormatConditionCollection;
            GridEXFormatStyle metricFormatStyle;
            GridEXFormatCondition metricFormatCondition;

            //remove the existing highlight format condition
            folderFormatConditionCollection = messagesGrid.RootTable.FormatConditions;

            // An empty collection cannot hold the highlight, so the removal is skipped.
            if (folderFormatConditionCollection.Count > 0)
            {
                try
                {
                    //remove requires the key to be on the GridEXFormatCondition
                    folderFormatConditionCollection.Remove(folderFormatConditionCollection[HighlightFormatCondition]);
                }
                catch
                {
                    //there may be no highlight condition to remove
                }
            }

            //if there is no condition, just exit after removing the old one
            if (condition == null)
                return;

            //setup new format condition
            metricFormatCondition = new GridEXFormatCondition();
            // Only the back colour, gradient and gradient mode are copied from the named style, so
            // other style settings on it do not reach the highlight.
            metricFormatStyle = messagesGrid.FormatStyles[HighlightFormatStyle];
            metricFormatCondition.FormatStyle.BackColor = metricFormatStyle.BackColor;
            metricFormatCondition.FormatStyle.BackColorGradient = metricFormatStyle.BackColorGradient;
            metricFormatCondition.FormatStyle.BackgroundGradientMode = metricFormatStyle.BackgroundGradientMode;
            metricFormatCondition.Key = HighlightFormatCondition;
            // A clone is stored so later changes the tree makes to its own condition do not alter
            // the highlight already applied.
            metricFormatCondition.FilterCondition = condition.Clone();

            folderFormatConditionCollection.Add(metricFormatCondition);
        }

        private void SetSearchTextBoxFormat(bool activeFormat)
        {
            // True prepares the boxes for typing (empty, normal font and colour); false shows the
            // italic placeholder caption. Both the command's box and the toolbar instance's box
            // are updated so they look the same.
            if(activeFormat == true)
            {
                TextBox textBox = (TextBox)cmdNavFindText.Control;
                textBox.Text = string.Empty;
                // Setting Font to null lets the box inherit its parent's font again, undoing the
                // italic placeholder font.
                textBox.Font = null;
                textBox.ForeColor = SystemColors.ControlText;


                textBox = (TextBox)cmdNavFindText1.Control;
                textBox.Text = string.Empty;
                textBox.Font = null;
                textBox.ForeColor = SystemColors.ControlText;
            }
            else
            {
                TextBox textBox = (TextBox)cmdNavFindText.Control;
                textBox.Text = SearchTextCaption;
                textBox.Font = new System.Drawing.Font(textBox.Font, System.Drawing.FontStyle.Italic);
                textBox.ForeColor = SystemColors.InactiveCaptionText;

                textBox = (TextBox)cmdNavFindText1.Control;
                textBox.Text = SearchTextCaption;
                textBox.Font = new System.Drawing.Font(textBox.Font, System.Drawing.FontStyle.Italic);
                textBox.ForeColor = SystemColors.InactiveCaptionText;
            }
        }

        private void ActionMoveFirst()
        {
            using (new CommandMetric("ActionMoveFirst"))
            {
                messagesGrid.MoveFirst();
            }
        }

        private void ActionMoveLast()
        {
            using (new CommandMetric("ActionMoveLast"))
            {
                messagesGrid.MoveLast();
            }
        }

        private void ActionMoveNext()
        {
            using (new CommandMetric("ActionMoveNext"))
            {
                messagesGrid.MoveNext();
            }
        }

        private void ActionMovePrevious()
        {
            using (new CommandMetric("ActionMovePrevious"))
            {
                messagesGrid.MovePrevious();
            }
        }

        private void ActionOpenLogMessage(LogMessage message)
        {
            using (new CommandMetric("ActionOpenLogMessage"))
            {
                IUIContainer uiContainer = this;

                //see if we've already opened this message and if so just activate that one again
                IUIView child;
                // The dictionary is keyed by the Id text, so opening a message already on show
                // only activates its window.
                if (m_ChildViews.TryGetValue(message.Id.ToString(), out child))
                {
                    uiContainer.ActivateView(child);
                    return;
                }

                //no existing view found, create a new one
                child = new UILogMessageView(m_Session, message, VisualStyle);
                m_ChildViews.Add(message.Id.ToString(), child);
                uiContainer.DisplayView(child);
            }
        }

        /// <summary>
        /// Walks the current selection once to find its earliest and latest timestamps, shows the
        /// last record row in the detail pane, then raises SelectionChanged and
        /// SelectionTimespanChanged.
        /// </summary>
        private void ActionSelectionChanged()
        {
            m_SelectedRow = null;
            // The bounds start inverted so the first message sets both; if no message is found the
            // start is still MaxValue, which is tested below.
            DateTimeOffset selectionStart = DateTimeOffset.MaxValue;
            DateTimeOffset selectionEnd = DateTimeOffset.MinValue;

            foreach (GridEXSelectedItem item in messagesGrid.SelectedItems)
            {
                //if this isn't a record row we can't display it
                if(item.RowType != RowType.Record)
                    continue;

                GridEXRow row = item.GetRow();

                LogMessage selectedLogMessage = row.DataRow as LogMessage;
                if(selectedLogMessage != null)
                {
                    //update the timespan
                    if(selectionStart > selectedLogMessage.Timestamp)
                        selectionStart = selectedLogMessage.Timestamp;

                    if(selectionEnd < selectedLogMessage.Timestamp)
                        selectionEnd = selectedLogMessage.Timestamp;
                }

                //update the selected row
                if(m_SelectedRow == null)
                    m_SelectedRow = row;

                // Each record row replaces the previous one, so after the loop this is the last
                // record row in selection order.
                m_SelectedRow = item.GetRow();
            }

            DisplaySelectedRow(m_SelectedRow);
            OnSelectionChanged();

            //update the timespan based on the range we determined above
            if(selectionStart == DateTimeOffset.MaxValue)
                m_SelectionTimespan = new TimeSpan();
            else
                m_SelectionTimespan = selectionEnd - selectionStart;

            DisplaySelectedTimespan(m_SelectionTimespan);
            OnSelectionTimespanChanged();
        }

        private void InitializeViews()
        {
            UIGridEXView view;

            // Each view is registered under the text of its enum value, which SetDisplayView later
            // passes to SetView.
            view = new UIGridEXView(LogMessageView.Default.ToString(), messagesGrid.RootTable);
            messagesGrid.Views.Add(view.Name, view);

            view = new UIGridEXView(LogMessageView.BySeverityCaption.ToString(), messagesGrid.RootTable);
            // Grouped views start with their groups collapsed, grouping first by Severity and then
            // by Caption here.
            view.Group.Add(new UIGridEXViewGroup("Severity", Janus.Windows.GridEX.SortOrder.Ascending));
            view.Group.Add(new UIGridEXViewGroup("Caption", Janus.Windows.GridEX.SortOrder.Ascending));
            view.CollapseGroups = true;
            messagesGrid.Views.Add(view.Name, view);

            view = new UIGridEXView(LogMessageView.BySeverityClass.ToString(), messagesGrid.RootTable);
            view.Group.Add(new UIGridEXViewGroup("Severity", Janus.Windows.GridEX.SortOrder.Ascending));
            view.Group.Add(new UIGridEXViewGroup("ClassName", Janus.Windows.GridEX.SortOrder.Ascending));
            view.Group.Add(new UIGridEXViewGroup("Caption", Janus.Windows.GridEX.SortOrder.Ascending));
            view.CollapseGroups = true;
            messagesGrid.Views.Add(view.Name, view);

            view = new UIGridEXView(LogMessageView.ByClassMethod.ToString(), messagesGrid.RootTable);
            view.Group.Add(new UIGridEXViewGroup("ClassName", Janus.Windows.GridEX.SortOrder.Ascending));
            view.Group.Add(new UIGridEXViewGroup("MethodName", Janus.Windows.GridEX.SortOrder.Ascending));
            view.CollapseGroups = true;
            messagesGrid.Views.Add(view.Name, view);
        }

        private void InitializeViewCombo()
        {
            UIComboBox combo;

            //yes, that's right; the control is the combo.
            combo = (UIComboBox)cmdViewSelect.Control;
            combo.ComboStyle = ComboStyle.DropDownList;
            combo.SelectedItem = combo.Items.Add("Default", LogMessageView.Default);
            combo.Items.Add("By Severity and Caption", LogMessageView.BySeverityCaption);
            combo.Items.Add("By Severity and Class", LogMessageView.BySeverityClass);
            combo.Items.Add("By Class and Method", LogMessageView.ByClassMethod);

            combo.VisualStyle = mainCommandManager.VisualStyle;
            combo.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;

            // The toolbar instance of the same command only gets its style and border here, with
            // no items added.
            combo = (UIComboBox)cmdViewSelect1.Control;
            combo.ComboStyle = ComboStyle.DropDownList;
            combo.BorderStyle= Janus.Windows.UI.BorderStyle.None;
            combo.VisualStyle = mainCommandManager.VisualStyle;
            combo.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;
        }

        private void InitializeSeverityFilter()
        {
            UIComboBox combo;

            //yes, that's right; the control is the combo.
            combo = (UIComboBox)cmdViewSeverityFilter.Control;
            combo.ComboStyle = ComboStyle.DropDownList;
            // Each label is paired with the severity value passed to SetDisplaySeverityFilter;
            // choosing Error is described as Critical and Error messages, and SetMandatoryFilter
            // keeps severities less than or equal to the chosen one.
            combo.Items.Add("Critical messages only", LogMessageSeverity.Critical);
            combo.Items.Add("Critical and Error messages", LogMessageSeverity.Error);
            combo.Items.Add("Critical, Error, and Warning messages", LogMessageSeverity.Warning);
            combo.Items.Add("All except Verbose messages", LogMessageSeverity.Information);
            // The combo starts on Any, matching a severity filter that removes nothing.
            combo.SelectedItem = combo.Items.Add("Messages with any severity", LogMessageSeverity.Any);

            combo.VisualStyle = mainCommandManager.VisualStyle;
            combo.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;
            
            combo = (UIComboBox)cmdViewSeverityFilter1.Control;
            combo.ComboStyle = ComboStyle.DropDownList;
            combo.BorderStyle= Janus.Windows.UI.BorderStyle.None;
            combo.VisualStyle = mainCommandManager.VisualStyle;
            combo.Office2007ColorScheme = mainCommandManager.Office2007ColorScheme;
        }

        /// <summary>
        /// Default counts as checked; any value outside the three named ones throws.
        /// </summary>
        private static bool ConvertInheritableBoolean(InheritableBoolean value)
        {
            switch (value)
            {
                case InheritableBoolean.True:
                    return true;
                case InheritableBoolean.Default:
                    return true;
                case InheritableBoolean.False:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        private void SetDisplayShowFilterEditor(bool show)
        {
            InheritableBoolean checkedState;

            using (new CommandMetric("SetDisplayShowFilterEditor"))
            {
                m_ShowFilterEditor = show;
                // The filter editor sits in the first panel of its split container, so hiding it
                // collapses that panel.
                messagesGridSplitContainer.Panel1Collapsed = !show;

                checkedState = show ? InheritableBoolean.True : InheritableBoolean.False;
                // The toggle is only written when it differs, so a click that already changed it
                // is not written back to the same value.
                if (cmdViewFilterEditor.Checked != checkedState)
                    cmdViewFilterEditor.Checked = checkedState;
            }
        }

        private void SetDisplayShowMetricsSummary(bool show)
        {
            InheritableBoolean checkedState;

            using (new CommandMetric("SetDisplayShowMetricSummary"))
            {
                m_ShowMetricsSummary = show;
                // The summary graph sits in the first panel of the outer split container.
                messagesGraphGridSplitContainer.Panel1Collapsed = !show;

                checkedState = show ? InheritableBoolean.True : InheritableBoolean.False;
                if (cmdViewResourceGraph.Checked != checkedState)
                    cmdViewResourceGraph.Checked = checkedState;
            }
        }

        private void SetDisplayShowGroupByBox(bool show)
        {
            InheritableBoolean checkedState;

            using (new CommandMetric("SetDisplayShowGroupByBox"))
            {
                m_ShowGroupByBox = show;
                messagesGrid.GroupByBoxVisible = show;

                checkedState = show ? InheritableBoolean.True : InheritableBoolean.False;
                if (cmdViewGroupBy.Checked != checkedState)
                    cmdViewGroupBy.Checked = checkedState;
            }
        }

        private void SetDisplayShowDetails(bool show)
        {
            InheritableBoolean checkedState;

            using (new CommandMetric("SetDisplayShowDetails"))
            {
                m_ShowDetails = show;
                // The detail pane is a docked panel, so it is closed rather than collapsed.
                contentDetailPanel.Closed = !show;

                checkedState = show ? InheritableBoolean.True : InheritableBoolean.False;
                if (cmdViewDetails.Checked != checkedState)
                    cmdViewDetails.Checked = checkedState;
            }
        }

        private void DisplaySelectedRow(GridEXRow row)
        {
            using (CommandMetric debugCommand = new CommandMetric("DisplaySelectedRow", "Displaying a new GridEX Row."))
            {
                // ObjectFromRow turns the grid row into the bound message, and the detail pane
                // shows it.
                LogMessage message = messagesGrid.ObjectFromRow<LogMessage>(row);

                logMessageDetails.LogMessage = message;

                //notify the sync manager we their time was selected
                if ((m_SyncViewManager != null) && (message != null))
                    m_SyncViewManager.TimeSelected(this, message.Timestamp);
            }
        }

        private void DisplaySelectedTimespan(TimeSpan timeSpan)
        {
            // A zero span clears the text instead of showing an all-zero duration.
            if(timeSpan.TotalMilliseconds == 0)
                messagesStatusBar.Panels[StatusBarPanelSelectedTimespan].Text = string.Empty;
            else
                messagesStatusBar.Panels[StatusBarPanelSelectedTimespan].Text = "Duration: " + string.Format(m_TimeSpanFormat, timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"), timeSpan.Milliseconds.ToString("000"));
        }

        private void DisplayMessageCount()
        {
            string statusText = null;
            string statusTip = null;
            int messageCount;

            // With no session both texts stay null, which blanks the panel and its tip.
            if (m_Session != null)
            {
                //check the total number available and the number that are showing in the filter.
                messageCount = m_Session.Messages.Count;

                if (messagesGrid.IsFiltered)
                {
                    if (messageCount < m_Session.MessageCount)
                    {
                        // Example: 1,000 recorded, 900 loaded, 120 rows passing the filter gives
                        // "Filtered: 120 of 900 available messages showing".
                        statusText = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Filtered: {0:N0} of {1:N0} available messages showing", messagesGrid.RecordCount, messageCount);
                        statusTip = "The session data available does not include all messages that were recorded for this session, typically because of data pruning during collection";
                    }
                    else
                        statusText = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Filtered: {0:N0} of {1:N0} messages showing", messagesGrid.RecordCount, m_Session.MessageCount);
                }
                else
                {
                    if (messageCount < m_Session.MessageCount)
                    {
                        // Example: 1,000 recorded and 900 loaded, unfiltered, gives "900 messages
                        // available of 1,000".
                        statusText = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N0} messages available of {1:N0}", messageCount, m_Session.MessageCount);
                        statusTip = "The session data available does not include all messages that were recorded for this session, typically because of data pruning during collection";
                    }
                    else
                        statusText = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:N0} messages", m_Session.MessageCount);
                }

            }

            Janus.Windows.UI.StatusBar.UIStatusBarPanel messagesPanel = messagesStatusBar.Panels[StatusBarPanelMessageCount];
            messagesPanel.Text = statusText;
            messagesPanel.ToolTipText = statusTip;
        }

        private static void FormatHeader(GridEXRow row)
        {
            // Only group headers on the Severity column get an icon; headers for other columns are
            // left as they are.
            if (row.Group.Column.Key == "Severity")
            {
                string severityImageKey;
                // The group value is cast to the severity enum; any other severity, including
                // Verbose, gets an empty image key.
                switch ((LogMessageSeverity)row.GroupValue)
                {
                    case LogMessageSeverity.Critical:
                        severityImageKey = "critical";
                        break;

                    case LogMessageSeverity.Error:
                        severityImageKey = "error";
                        break;

                    case LogMessageSeverity.Warning:
                        severityImageKey = "warning";
                        break;

                    case LogMessageSeverity.Information:
                        severityImageKey = "information";
                        break;
                    
                    default:
                        severityImageKey = string.Empty;
                        break;
                }

                row.GroupImageKey = severityImageKey;
            }
        }

        /// <summary>
        /// Runs for every record row as it is formatted: sets severity, marker and comment icons
        /// and shortens long captions for display only.
        /// </summary>
        private static void FormatRow(GridEXRow row)
        {
            LogMessage message = (LogMessage)row.DataRow;

            string imageKey;
            switch (message.Severity)
            {
                case LogMessageSeverity.Critical:
                    imageKey = "critical";
                    break;

                case LogMessageSeverity.Error:
                    imageKey = "error";
                    break;

                case LogMessageSeverity.Warning:
                    imageKey = "warning";
                    break;

                case LogMessageSeverity.Information:
                    imageKey = "information";
                    break;
                    
                default:
                    imageKey = string.Empty;
                    break;
            }

            // The Icon cell shows the severity; imageKey is then reused for the Markers cell.
            row.Cells["Icon"].ImageKey = imageKey;
            if(message.Extension.Markers.Count == 0)
                imageKey = string.Empty;
            else if(message.Extension.Markers.Count  > 1)
                imageKey = "flag_black";
            else
            {
                // The loop runs once because exactly one marker is present.
                foreach(DataMarker marker in message.Extension.Markers.Values)
                {
                    imageKey = "flag_" + marker.Marker.Color;
                }
            }
            row.Cells["Markers"].ImageKey = imageKey;

            imageKey = message.Extension.Comments.Count == 0 ? string.Empty : "comment";
            row.Cells["Comments"].ImageKey = imageKey;

            //if the message is very long, shorten it to avoid memory issues.
            if (string.IsNullOrEmpty(message.Caption) == false && message.Caption.Length > 1024)
            {
                row.Cells["Caption"].Text = StringReference.GetReference(message.Caption.Substring(0, 1024) + "...");
            }
        }

        private void SetDisplayTitle()
        {
            // The title is fixed, so TitleChanged is raised only the first time it is set.
            string title = "Log Messages";

            if (title != Title)
            {
                Title = title;
                OnTitleChanged();
            }
        }

        private void SetDisplaySession(Session newSession)
        {
            using (CommandMetric debugCommand = new CommandMetric("SetDisplaySession", "Displaying a new session."))
            {
                // Assigning the same session again refreshes what is already bound instead of
                // rebinding; two nulls return at once.
                if (m_Session == newSession)
                {
                    if (m_Session == null)
                    {
                        Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Session Viewer", "No new session to display", "New session is null, just like the old.");
                        return;
                    }

                    //same session, but somehow we're being refreshed so we better refresh our display to match
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Refreshing existing display", "New messages session same as the old, refreshing existing display.");
                    // Refetch reloads the bound rows, then the title, count, graph and trees are
                    // pushed again from the same session.
                    messagesGrid.Refetch();
                    SetDisplayTitle();
                    DisplayMessageCount();
                    sessionSummaryGraph.Session = m_Session;
                    m_CategoriesTreeView.MessageTree = m_Session.Messages.CategoryTree;
                    m_ClassesTreeView.MessageTree = m_Session.Messages.ClassTree;
                    return;
                }

                if (m_Session != null)
                {
                    // The handler is removed from the old session so its later change events no
                    // longer reach this control.
                    m_Session.PropertyChanged -= m_Session_PropertyChanged;
                    m_Session = null;
                }

                m_Session = newSession;

                if (m_Session != null)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Session object is really different, displaying log messages", "Session is not null");

                    GridEXColumnCollection columns = messagesGrid.RootTable.Columns;
                    LogMessageCollection sourceMessages = m_Session.Messages;

                    // Columns that would show one value for every message (single user, single log
                    // system, one thread) are hidden. Nothing here makes them visible again for a
                    // later session.
                    if (sourceMessages.HasMultipleUsers == false)
                        columns["User"].Visible = false;

                    if (sourceMessages.HasMultipleLogSystems == false)
                        columns["LogSystem"].Visible = false;

                    if (m_Session.Threads.Count <= 1)
                    {
                        columns["ThreadId"].Visible = false;
                        columns["ThreadName"].Visible = false;
                        columns["ThreadInfo.Description"].Visible = false;
                    }

                    // Without source locations, the source panel and Source column are hidden; the
                    // detail and exception panels follow the same rule for their data.
                    if (sourceMessages.HasSourceLocation == false)
                    {
                        sourceCodePanel.Closed = true;
                        columns["Source"].Visible = false;
                    }

                    if (sourceMessages.HasDetail == false)
                    {
                        detailXmlPanel.Closed = true;
                    }

                    if (sourceMessages.HasExceptionInfo == false)
                    {
                        exceptionPanel.Closed = true;
                    }

                    // Large sessions bind only their first page; smaller ones bind the whole
                    // collection.
                    IList<LogMessage> pageMessages = CalculatePages(sourceMessages);

                    messagesGrid.SetDataBinding(pageMessages, string.Empty);

                    //this prevents the grid from automatically associating itself with the member dataset
                    messagesGrid.BindingContext = new BindingContext();

                    sessionSummaryGraph.Session = m_Session;
                    m_CategoriesTreeView.MessageTree = m_Session.Messages.CategoryTree;
                    m_ClassesTreeView.MessageTree = m_Session.Messages.ClassTree;

                    //since we have a session we wish to know when it updates
                    m_Session.PropertyChanged += m_Session_PropertyChanged;
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Session object is really different, displaying null log messages collection", "Session is null so we're going to clear");
                    // With no session the grid, graph and trees are cleared.
                    messagesGrid.SetDataBinding(null, null);
                    sessionSummaryGraph.Session = null;
                    m_CategoriesTreeView.MessageTree = null;
                    m_ClassesTreeView.MessageTree = null;
                }

                logMessageDetails.Session = m_Session;

                //no matter what happened in the above, we need to update things that depend on the session
                SetMandatoryFilter();
                SetDisplayTitle();
                DisplayMessageCount();
            }
        }

        private IList<LogMessage> CalculatePages(LogMessageCollection messages)
        {
            // Fewer than 500,000 messages (twice the page size) means no paging: pages are
            // cleared, the page combo is emptied with its handler removed first, and the page
            // panels hidden.
            if (messages.Count < LogMessagePageSize * 2)
            {
                m_LogMessagePages.Clear();

                cboPageSelect.SelectedValueChanged -= PageList_SelectedValueChanged;
                cboPageSelect.DataSource = null;

                messagesStatusBar.Panels[StatusBarPanelPages].Visible = false;
                messagesStatusBar.Panels[StatusBarPanelPageLabel].Visible = false;
            }
            else
            {
                m_LogMessagePages.Clear();

                // Each page ends at start + page size or the last index, and the next starts just
                // after it. For 600,000 messages: page 1 is 0–250,000, page 2 is 250,001–500,001,
                // page 3 is 500,002–599,999.
                int pageNumber = 1;
                for (int startOffset = 0; startOffset < messages.Count; )
                {
                    LogMessagePage page = new LogMessagePage(messages, pageNumber++, startOffset, Math.Min(startOffset + LogMessagePageSize, messages.Count - 1));
                    m_LogMessagePages.Add(page);

                    startOffset = page.EndOffset + 1;
                }

                cboPageSelect.DataSource = m_LogMessagePages;
                // The handler is removed before being added back, so repeated calls leave exactly
                // one subscription.
                cboPageSelect.SelectedValue = m_LogMessagePages[0];
                cboPageSelect.SelectedValueChanged -= PageList_SelectedValueChanged;
                cboPageSelect.SelectedValueChanged += PageList_SelectedValueChanged;

                messagesStatusBar.Panels[StatusBarPanelPages].Visible = true;
                messagesStatusBar.Panels[StatusBarPanelPageLabel].Visible = true;
            }

            // Paged sessions bind the first page's messages, including its overlap; otherwise the
            // full collection is returned and bound directly.
            if (m_LogMessagePages.Count != 0)
            {
                var pageMessages = m_LogMessagePages[0].GetMessages();
                return pageMessages;
            }

            return messages;
        }

        private void PageList_SelectedValueChanged(object sender, EventArgs e)
        {
            using (new WaitCursorManager(this))
            {
                // Does nothing when paging is off, even if the combo fires.
                if (m_LogMessagePages.Count > 0)
                {
                    UIComboBox control = (UIComboBox) sender;
                    LogMessagePage selectedValue = (LogMessagePage)control.SelectedValue;
                    var pageMessages = selectedValue.GetMessages();

                    // get the currently selected record so we can set it back as the selected record
                    // after the new data source has been bound. 
                    LogMessage selectedMessage = null;
                    // The current record is saved before rebinding because SetDataBinding replaces
                    // all rows.
                    GridEXRow selectedRow = messagesGrid.GetRow();
                    if (selectedRow != null && selectedRow.RowType == RowType.Record)
                    {
                        selectedMessage = selectedRow.DataRow as LogMessage;
                    }

                    messagesGrid.SetDataBinding(pageMessages, string.Empty);

                    DisplayMessageCount();


                    // reselect the record
                    if (selectedMessage != null 
                        && selectedMessage.Sequence > pageMessages[0].Sequence 
                        && selectedMessage.Sequence < pageMessages[pageMessages.Count - 1].Sequence)
                    {
                        GridEXRow desiredRow = messagesGrid.GetRow(selectedMessage);

                        if (desiredRow != null)
                        {
                            messagesGrid.Row = desiredRow.RowIndex;
                        }
                    }
                }
            }
        }

        private void AutoSizeColumns()
        {
            // Runs only while the grid has no baseline layout; once SetBaselineLayout is called
            // here, later calls do nothing.
            if (messagesGrid.IsBaselineSet == false)
            {
                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "Setting a display baseline for the grid", "We've never displayed a set of messages before so we're going to autosize and then set our baseline to reset back to");
                GridEXColumn c;

                c = messagesGrid.RootTable.Columns["Caption"];

                // After every column is auto-sized, the Caption column is reset to the reference
                // width so long captions do not set its width.
                messagesGrid.AutoSizeColumns();
                c.Width = MessageColumnReferenceWidth;

                //limit to 80% of client area
                int maximumWidth = (int)(messagesGrid.Width * 0.8);
                if (c.Width > maximumWidth)
                    c.Width = maximumWidth;

                messagesGrid.SetBaselineLayout();
            }
        }

        private void SetDisplayCommentFilter(OptionalFilter newCommentFilter)
        {
            using (new CommandMetric("SetDisplayCommentFilter"))
            {
                // The comparison runs inside the metric scope, so even an unchanged value is
                // timed.
                if (newCommentFilter == m_CommentFilter)
                    return;

                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "New comment filter set", null);
                m_CommentFilter = newCommentFilter;
                SetMandatoryFilter();
            }
        }

        private void SetDisplayMarkerFilter(List<Marker> newMarkerFilter)
        {
            using (new CommandMetric("SetDisplayMarkerFilter"))
            {
                //If both were null we have no change - nothing to do
                if (newMarkerFilter == null && m_MarkerFilter == null)
                    return;

                //if they are both the same object reference then they're the same thing, no changes
                if ((m_MarkerFilter != null && newMarkerFilter != null) && ReferenceEquals(m_MarkerFilter, newMarkerFilter))
                    return;

                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "New session marker filter set", null);
                m_MarkerFilter = newMarkerFilter;
                SetMandatoryFilter();
            }
        }

        private void SetDisplayThreadFilter(Dictionary<int, ThreadInfo> newThreadFilter)
        {
            using (new CommandMetric("SetDisplayThreadFilter"))
            {
                //If both were null we have no change - nothing to do
                if (newThreadFilter == null && m_ThreadFilter == null)
                    return;

                //if they are both the same object reference then they're the same thing, no changes
                if ((m_ThreadFilter != null && newThreadFilter != null) && ReferenceEquals(m_ThreadFilter, newThreadFilter))
                    return;

                Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "New session thread filter set", null);
                m_ThreadFilter = newThreadFilter;
                SetMandatoryFilter();
            }
        }

        /// <summary>
        /// Builds each active restriction, then ANDs them into one mandatory filter on the grid.
        /// Values of Any and null lists add nothing, and with no restriction at all the mandatory
        /// filter is cleared.
        /// </summary>
        private void SetMandatoryFilter()
        {
            GridEXFilterCondition mandatoryFilter;
            GridEXFilterCondition treeCondition = null; //combination of the SeverityTreeView/MarkerTreeView tree condition
            GridEXFilterCondition severityCondition = null;
            GridEXFilterCondition markerCondition = null;
            GridEXFilterCondition commentCondition = null;

            if(m_CommentFilter != OptionalFilter.Any)
            {
                GridEXColumn column = messagesGrid.RootTable.Columns["Comments"];

                // True keeps rows whose Comments value is above zero; False keeps rows where it
                // equals zero.
                if(m_CommentFilter == OptionalFilter.True)
                    commentCondition = new GridEXFilterCondition(column, ConditionOperator.GreaterThan, 0);
                else
                    commentCondition = new GridEXFilterCondition(column, ConditionOperator.Equal, 0);
            }

            if (m_MarkerFilter != null)
            {
                GridEXColumn column = messagesGrid.RootTable.Columns["Markers"];

                // An empty marker list adds no condition, so it behaves like null.
                if (m_MarkerFilter.Count > 0)
                {
                    if (m_MarkerFilter.Count == 1)
                    {
                        markerCondition = new GridEXFilterCondition();
                        markerCondition.Column = column;
                        markerCondition.ConditionOperator = ConditionOperator.Contains;
                        markerCondition.Value1 = m_MarkerFilter[0].Id;
                    }
                    else
                    {
                        // With several markers each Contains test is joined with And, so a row
                        // must carry every chosen marker.
                        markerCondition = new GridEXFilterCondition();

                        foreach (Marker marker in m_MarkerFilter)
                        {
                            GridEXFilterCondition actualCondition = new GridEXFilterCondition(column, ConditionOperator.Contains, marker.Id);
                            markerCondition.AddCondition(LogicalOperator.And, actualCondition);
                        }
                    }
                }
            }

            if (m_ThreadFilter != null)
            {
                GridEXColumn column = messagesGrid.RootTable.Columns["ThreadId"];

                //bind to all sessions in the selection map. 
                if (m_ThreadFilter.Count > 0)
                {
                    // For one thread only Column and Value1 are set, and the loop reads the
                    // dictionary's single value without indexing by key.
                    if (m_ThreadFilter.Count == 1)
                    {
                        // for performance reasons, only set the column and the value - and since we're setting it just once we get the only element value without an iterator
                        treeCondition = new GridEXFilterCondition();
                        treeCondition.Column = column;

                        foreach (ThreadInfo threadInfo in m_ThreadFilter.Values)
                        {
                            treeCondition.Value1 = threadInfo.ThreadId;
                        }
                    }
                    else
                    {
                        // Several threads are joined with Or, so a row from any chosen thread
                        // passes, unlike the marker rule.
                        treeCondition = new GridEXFilterCondition();

                        foreach (ThreadInfo threadInfo in m_ThreadFilter.Values)
                        {
                            GridEXFilterCondition actualCondition = new GridEXFilterCondition(column, ConditionOperator.Equal, threadInfo.ThreadId);
                            treeCondition.AddCondition(LogicalOperator.Or, actualCondition);
                        }
                    }
                }
            }

            if (m_SeverityFilter != LogMessageSeverity.Any)
            {
                GridEXColumn column = messagesGrid.RootTable.Columns["Severity"];

                //bind to all severities lower than or equal to this one for maximal filtering
                severityCondition = new GridEXFilterCondition();
                severityCondition.Column = column;
                severityCondition.ConditionOperator = ConditionOperator.LessThanOrEqualTo;
                severityCondition.Value1 = m_SeverityFilter;
            }

            //compile all conditions into a list so we can aggregate, but make sure we have enough space for all of them
            List<GridEXFilterCondition> conditionList = new List<GridEXFilterCondition>(6);
            if (commentCondition != null)
                conditionList.Add(commentCondition);
            if(markerCondition != null)
                conditionList.Add(markerCondition);
            if (treeCondition != null)
                conditionList.Add(treeCondition);
            if (severityCondition != null)
                conditionList.Add(severityCondition);
            if (m_ClassesTreeView.FilterCondition != null)
                conditionList.Add(m_ClassesTreeView.FilterCondition);
            if (m_CategoriesTreeView.FilterCondition != null)
                conditionList.Add(m_CategoriesTreeView.FilterCondition);

            //aggregate the set of filters based on how many we have to aggregate
            if (conditionList.Count == 0)
                mandatoryFilter = null;
            else if (conditionList.Count == 1)
                mandatoryFilter = conditionList[0].Clone();
            else
            {
                mandatoryFilter = new GridEXFilterCondition();

                //aggregate in the severity condition for all the rows
                foreach (GridEXFilterCondition condition in conditionList)
                {
                    mandatoryFilter.AddCondition(LogicalOperator.And, condition.Clone());
                }
            }

            // The mandatory filter is kept apart from the user filter that the filter editor
            // controls.
            messagesGrid.MandatoryFilter = mandatoryFilter;
        }

        private ILogMessage[] GetSelectedILogMessages()
        {
            List<ILogMessage> logMessages = new List<ILogMessage>();

            List<LogMessage> matchingMessages = SelectedLogMessages;

            if ((matchingMessages != null) && (matchingMessages.Count > 0))
            {
                // Each selected message is looked up by Id in the add-in manager's session, so
                // add-ins receive that session's message objects instead of the grid's.
                ISession currentSession = m_SessionAddInManager.Session;

                foreach (LogMessage matchedMessage in matchingMessages)
                {
                    logMessages.Add(currentSession.Messages[matchedMessage.Id]);
                }
            }

            // Always returns an array, empty when nothing is selected.
            return logMessages.ToArray();
        }

        #endregion

        #region Private Events

        private void LogMessageTreeView_Enter(object sender, EventArgs e)
        {
            // Focusing a tree makes it the highlight source, which rebuilds the highlight from
            // that tree's selection.
            SetCurrentLogMessageTree((UILogMessageTreeView)sender);
        }

        private void LogMessageTreeView_FilterConditionChanged(object sender, EventArgs e)
        {
            // Any tree filter change rebuilds the whole mandatory filter, since the trees'
            // conditions are read back in SetMandatoryFilter.
            SetMandatoryFilter();
        }

        /// <summary>
        /// Called when either of the two trees change their selection condition
        /// </summary>
        private void LogMessageTreeView_SelectionConditionChanged(object sender, EventArgs e)
        {
            using (new WaitCursorManager(this))
            {
                // Selection changes from the tree that is not current are ignored.
                if (ReferenceEquals(sender, m_CurrentLogMessageTree) == false)
                    return; //not the current tree, no change interests us.

                //restricted to the local version of the filter (not the combined one)
                GridEXFilterCondition condition = m_CurrentLogMessageTree.SelectionCondition;

                SetHighlightCondition(condition);

                // After highlighting, the view scrolls to the nearest matching row, but only when
                // there is a condition and rows to search.
                if (condition != null && messagesGrid.RowCount > 0)
                {
                    //restrict the selection to only what is currently visible in the grid

                    LogMessageGroup group = m_CurrentLogMessageTree.SelectedGroup;
                    // With no selected group the severity is Any and no severity restriction is
                    // added.
                    LogMessageSeverity severity = group == null ? LogMessageSeverity.Any : group.MaxSeverity;

                    if (severity < LogMessageSeverity.Any)
                    {
                        //restrict to only rows at the matching severity or worse
                        condition = condition.Clone();
                        condition.AddCondition(LogicalOperator.And, new GridEXFilterCondition(messagesGrid.RootTable.Columns["Severity"], ConditionOperator.LessThanOrEqualTo, severity));
                    }

                    //now find the first matching row
                    int startRow = Math.Max(messagesGrid.Row, 0);
                    int matchedRow = Math.Max(messagesGrid.Row, 0);
                    bool foundMatch = false;
                    for (int index = startRow; index < messagesGrid.RowCount; index++)
                    {
                        // Only check rows which are records
                        GridEXRow row = messagesGrid.GetRow(index);
                        if (row.RowType == RowType.Record && condition.EvaluateRow(row))
                        {
                            matchedRow = index;
                            foundMatch = true;
                            break;
                        }
                    }

                    if (foundMatch == false)
                    {
                        //if no matches were found going from the current row down, try going up instead.
                        for (int index = startRow; index >= 0; index--)
                        {
                            // Only check rows which are records
                            GridEXRow row = messagesGrid.GetRow(index);
                            if (row.RowType == RowType.Record && condition.EvaluateRow(row))
                            {
                                matchedRow = index;
                                foundMatch = true;
                                break;
                            }
                        }
                    }

                    if (foundMatch)
                    {
                        // Only scrolls the match into view; the selection is not moved.
                        messagesGrid.EnsureVisible(matchedRow);
                    }
                }
            }
        }

        private void messagesGrid_FilterChanged(object sender, EventArgs e)
        {
            // Any filter change, mandatory or user, updates the "Filtered: x of y" text.
            DisplayMessageCount();
        }

        private void messagesGrid_UserFilterChanged(object sender, EventArgs e)
        {
            //if we're changing the filter manually, don't update the filter from itself.
            if (m_InEditFilterChange == false)
                messagesFilter.FilterCondition = (Janus.Data.IJanusCondition)messagesGrid.UserFilter;
        }

        private void messagesGrid_SelectionChanged(object sender, EventArgs e)
        {
            ActionSelectionChanged();
        }

        private void messagesGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // Only record rows open a message window; failures are logged and swallowed so the
            // event below is still raised.
            if (e.Row.RowType == RowType.Record)
            {
                //we've double-clicked on a log message
                try
                {
                    using (new WaitCursorManager(this))
                    {
                        LogMessage logMessage = messagesGrid.ObjectFromRow<LogMessage>(e.Row);

                        ActionOpenLogMessage(logMessage);
                    }
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Garvatec.User Interface.Session Viewer", true);
                }
            }

            // Raised for every double-click, including on group headers, after any window has
            // opened.
            OnRowDoubleClick(e);
        }

        private void messagesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            // Only record rows and group headers get formatting; other row types are left alone.
            switch (e.Row.RowType)
            {
                case RowType.Record:
                    FormatRow(e.Row);
                    break;
                case RowType.GroupHeader:
                    FormatHeader(e.Row);
                    break;
            }
        }

        private void messagesGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            // The Open Message item is created once per menu and kept so
            // messagesGrid_ContextMenuDisplay can show or enable it each time.
            m_OpenSessionCommand = e.ContextMenu.AddCommand("Open Message...", MenuKeyOpenMessage, true, null).Item;
            m_OpenSessionCommand.ItemClick += uicOpenMessage_Click;

            // Add-in commands are added only when the add-in manager reports some exist.
            if(m_SessionAddInManager.HaveLogMessageCommands)
                this.ContextMenuCommandManager.ContextMenuConfigure(e, ContextMenu_CommandClick);
        }

        private void messagesGrid_ContextMenuDisplay(object sender, UIGridEXContextMenuEventArgs e)
        {
            // With no row under the pointer the Open item is hidden; over a non-record row it is
            // shown but disabled.
            if (e.Row == null)
            {
                m_OpenSessionCommand.Visibility = BarItemVisibility.Never;
            }
            else
            {
                if(e.Row.RowType == RowType.Record)
                    m_OpenSessionCommand.Enabled = true;
                else
                {
                    m_OpenSessionCommand.Enabled = false;
                }

                m_OpenSessionCommand.Visibility = BarItemVisibility.Always;
            }

            if (m_SessionAddInManager.HaveLogMessageCommands)
            {
                // With nothing selected the add-in commands are suppressed; otherwise the manager
                // prepares them for the selected messages.
                ILogMessage[] messages = GetSelectedILogMessages();

                if ((messages != null) && (messages.Length > 0))
                {
                    try
                    {
                        this.ContextMenuCommandManager.ContextMenuDisplay(messages, e);
                    }
                    catch (Exception ex)
                    {
                        // Add-in failures are reported but not thrown out of the menu display.
                        Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
                    }
                }
                else
                    this.ContextMenuCommandManager.ContextMenuSuppress(e);
            }
        }

        private void uicOpenMessage_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs itemClickEventArgs)
        {
            GridEXRow row = messagesGrid.GetRow();

            //make sure the current row is a log message
            if (row.RowType == RowType.Record)
            {
                try
                {
                    using (new WaitCursorManager(this))
                    {
                        LogMessage logMessage = messagesGrid.ObjectFromRow<LogMessage>(row);

                        ActionOpenLogMessage(logMessage);
                    }
                }
                catch (Exception ex)
                {
                    Log.RecordException(0, ex, null, "Garvatec.User Interface.Session Viewer", true);
                }
            }
        }

        private void commentsList_CollectionChanged(object sender, CollectionChangedEventArgs<CommentCollection, Comment> e)
        {
            // A change to comments reformats the remembered selected row so its comment icon
            // appears or disappears.
            FormatRow(m_SelectedRow);
        }

        private void ContextMenu_CommandClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Add-in commands carry their command object in the item's Tag; items without one do
            // nothing.
            LogMessageCommand command = e.Item.Tag as LogMessageCommand;

            if (command != null)
            {
                using (new WaitCursorManager(this))
                {
                    ILogMessage[] logMessages = GetSelectedILogMessages();

                    if ((logMessages != null) && (logMessages.Length > 0))
                    {
                        try
                        {
                            this.ContextMenuCommandManager.ContextMenuProcess(logMessages, command);
                        }
                        catch (Exception ex)
                        {
                            Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
                        }
                    }
                }
            }
        }

        private void cmdNavMoveFirst_Click(object sender, CommandEventArgs e)
        {
            ActionMoveFirst();
        }

        private void cmdNavMoveLast_Click(object sender, CommandEventArgs e)
        {
            ActionMoveLast();
        }

        private void cmdNavMoveNext_Click(object sender, CommandEventArgs e)
        {
            ActionMoveNext();
        }

        private void cmdNavMovePrevious_Click(object sender, CommandEventArgs e)
        {
            ActionMovePrevious();
        }

        private void messagesFilter_FilterConditionChanged(object sender, EventArgs e)
        {
            // The guard is set before assigning the user filter and cleared in finally, so an
            // exception cannot leave echo suppression switched on.
            m_InEditFilterChange = true;
            try
            {
                using (new WaitCursorManager(this))
                {
                    messagesGrid.UserFilter = (GridEXFilterCondition)((FilterEditor)sender).FilterCondition;
                }
            }
            finally
            {
                m_InEditFilterChange = false;
            }
        }

        private void messagesFilter_ClientSizeChanged(object sender, EventArgs e)
        {
            //figure out the mandatory minimum size
            int minimum = messagesGridSplitContainer.Size.Height / 2; //50% of height
            int filterMinimumHeight = messagesFilter.MinSize.Height;

            if (filterMinimumHeight <= minimum)
            {
                messagesGridSplitContainer.SplitterDistance = filterMinimumHeight;
            }
            else
            {
                // When the filter's minimum exceeds half the height, the splitter moves only if
                // that minimum is below the current top panel height, which can only shrink that
                // panel.
                if (filterMinimumHeight < messagesGridSplitContainer.Panel1.Height)
                    messagesGridSplitContainer.SplitterDistance = filterMinimumHeight;
            }
        }

        private void cmdViewHistogram_Click(object sender, CommandEventArgs e)
        {
            // The toggle has already flipped, so its new checked state is converted and applied.
            SetDisplayShowMetricsSummary(ConvertInheritableBoolean(e.Command.Checked));
        }

        private void cmdViewFilterEditor_Click(object sender, CommandEventArgs e)
        {
            SetDisplayShowFilterEditor(ConvertInheritableBoolean(e.Command.Checked));
        }

        private void cmdViewGroupBy_Click(object sender, CommandEventArgs e)
        {
            SetDisplayShowGroupByBox(ConvertInheritableBoolean(e.Command.Checked));
        }

        private void cmdViewDetails_Click(object sender, CommandEventArgs e)
        {
            SetDisplayShowDetails(ConvertInheritableBoolean(e.Command.Checked));
        }

        private void cmdNavFindNext_Click(object sender, CommandEventArgs e)
        {
            FindNext();
        }

        private void cmdNavFindPrev_Click(object sender, CommandEventArgs e)
        {
            FindPrevious();
        }

        private void cmdNavFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                //suppress the event - we don't want the user's return to cause a new log message entry!
                e.Handled = true;
                e.SuppressKeyPress = true;

                //and perform the action.
                bool found = Find((string)cmdNavFindText.ControlValue);

                if (found)
                {
                    //have to move focus to the grid or logically it will try to find the next string next.
                    messagesGrid.Focus();
                }
            }
        }

        private void m_Session_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change event with no property name refreshes the view; events naming a single
            // property are ignored.
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                //if we aren't on the thread we should be...
                if (InvokeRequired)
                {
                    //invoke to our UI thread before processing
                    SetDisplaySessionDelegate callback = SetDisplaySession;
                    // Events from other threads are posted to the UI thread with the current
                    // session, which SetDisplaySession treats as a refresh.
                    BeginInvoke(callback, m_Session);
                    return;
                }

                //no property specified indicates everything has changed, pull all our info fresh.
                SetDisplaySession(m_Session);
            }
        }

        private void cmdViewSeverity_ControlValueChanged(object sender, CommandEventArgs e)
        {
            // The combo's value is the view enum stored with each item in InitializeViewCombo.
            SetDisplayView((LogMessageView)e.Command.ControlValue);
        }

        private void cmdViewSeverityFilter_ControlValueChanged(object sender, CommandEventArgs e)
        {
            SetDisplaySeverityFilter((LogMessageSeverity)e.Command.ControlValue);
        }

        private void cmdNavFindText_Leave(object sender, EventArgs e)
        {
            // Leaving the box with no active search brings the placeholder back.
            if (m_CurrentSearchCondition == null)
                SetSearchTextBoxFormat(false);
        }

        private void cmdNavFindText_Click(object sender, EventArgs e)
        {
            // With an active search a click selects the existing text for replacement; otherwise
            // the placeholder is cleared so the user can type.
            if (m_CurrentSearchCondition != null)
            {
                TextBox textBox = (TextBox)sender;
                textBox.SelectAll();
            }
            else
                SetSearchTextBoxFormat(true);
        }

        private void cmdViewExportExcel_Click(object sender, CommandEventArgs e)
        {
            string destinationFileNamePath;
            // The toolbar export ignores the written file name.
            this.ActionExport(out destinationFileNamePath);
        }

        private void viewForm_Closed(object sender, EventArgs e)
        {
            // Both collections are pruned; exceptions are swallowed so a close event can never
            // fail the UI.
            try
            {
                IUIView form = sender as IUIView;

                if (form != null)
                {
                    m_OpenViews.Remove(form);

                    UILogMessageView logMessageView = form as UILogMessageView;

                    if ((logMessageView != null) && (logMessageView.LogMessage != null))
                        m_ChildViews.Remove(logMessageView.LogMessage.Id.ToString());
                }
            }
            catch
            {
                //just in case there's some sort of race conditions or something
            }
        }

        #endregion

        #region Private Delegates

        /// <summary>
        /// Matches SetDisplaySession so the session change handler can marshal it with BeginInvoke.
        /// </summary>
        private delegate void SetDisplaySessionDelegate(Session newSession);

        #endregion

        #region Initialization
        
        /// <summary>
        /// Initializes the log messages control with the repository data.
        /// </summary>
        public void Initialize(Analyst.AddIn.IRepository repository, SessionAddInManager sessionAddInManager)
        {
            // The add-in manager stored here is used later by the context menu handlers and
            // GetSelectedILogMessages, so this must run before the grid's context menu is used.
            m_Repository = repository;
            m_SessionAddInManager = sessionAddInManager;

            //start from the default grid layout
            messagesGrid.Layouts["Default"].IsCurrentLayout = true;

            //create the basic view of log messages
            InitializeViews();

            //initialize our view selection combobox
            InitializeViewCombo();
            InitializeSeverityFilter();

            //implement our display settings
            SetDisplayShowFilterEditor(m_ShowFilterEditor);
            SetDisplayShowMetricsSummary(m_ShowMetricsSummary);
            SetDisplayShowGroupByBox(m_ShowGroupByBox);
            SetDisplayShowDetails(m_ShowDetails);

            // disable dangerous actions by default
            messagesGrid.SetOption(UIGridEXCommand.AllowFilterDelete, false);
            messagesGrid.SetOption(UIGridEXCommand.AllowGroupDelete, false);
            messagesGrid.SetOption(UIGridEXCommand.AllowRecordDelete, false);
            messagesGrid.SetOption(UIGridEXCommand.AllowRecordEdit, false);
            messagesGrid.SetOption(UIGridEXCommand.AllowColumnMove, false);

            //make sure display of group counts is enabled
            messagesGrid.DisplayGroupCount = true;

            //start off hiding the severity and thread columns
            messagesGrid.RootTable.Columns["Severity"].Visible = false;
            messagesGrid.RootTable.Columns["ThreadId"].Visible = false;

            //apply conditional formatting
            messagesGrid.FormattingRow += messagesGrid_FormattingRow;


            //have to capture the select to update the selection
            messagesGrid.SelectionChanged += messagesGrid_SelectionChanged;

            //capture double-clicks
            messagesGrid.RowDoubleClick += messagesGrid_RowDoubleClick;

            ((TextBox)cmdNavFindText.Control).KeyDown += cmdNavFindText_KeyDown;
            ((TextBox)cmdNavFindText.Control).Click += cmdNavFindText_Click;
            ((TextBox)cmdNavFindText.Control).Leave += cmdNavFindText_Leave;

            ((TextBox)cmdNavFindText1.Control).KeyDown += cmdNavFindText_KeyDown;
            ((TextBox)cmdNavFindText1.Control).Click += cmdNavFindText_Click;
            ((TextBox)cmdNavFindText1.Control).Leave += cmdNavFindText_Leave;

            // Search starts inactive with Next and Previous disabled and the placeholder shown.
            m_CurrentSearchCondition = null;
            cmdNavFindNext.Enabled = InheritableBoolean.False;
            cmdNavFindPrev.Enabled = InheritableBoolean.False;
            SetSearchTextBoxFormat(false);

            if (MessageColumnReferenceWidth == 0)
            {
                // Measured only while the static width is zero, so the first instance's result is
                // shared by all later ones.
                MessageColumnReferenceWidth = (int)(CreateGraphics().MeasureString(ReferenceMessageText, FormTools.OSFont)).Width;
            }

            // set the time span format to match the current culture so the timespan display properly separates the hours, minutes, seconds.
            System.Globalization.DateTimeFormatInfo formatInfo;
            // If reading the current culture's date format throws, an invariant format object is
            // used instead.
            try
            {
                formatInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            }
            // Handle error in Windows DateTime Setting (DateSeparator = ":")
            catch
            {
                formatInfo = new System.Globalization.DateTimeFormatInfo();
            }
            // Doubled braces survive as placeholders: with a ":" separator this gives
            // "{0}:{1}:{2}.{3}".
            m_TimeSpanFormat = String.Format(@"{{0}}{0}{{1}}{0}{{2}}.{{3}}", formatInfo.TimeSeparator);

            //force start with an empty selection timspan
            m_SelectionTimespan = new TimeSpan();
            DisplaySelectedTimespan(m_SelectionTimespan);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer-owned components are disposed here; the base control disposes child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated setup of panels, split containers, grid layouts, status panels,
        /// commands and image lists. Several handlers, such as the page combo's and the filter
        /// editor's, are wired here, and image key names set here are the ones FormatRow and
        /// FormatHeader use.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UILogMessages));
            GridEXLayout messagesGridLayout = new GridEXLayout();
            GridEXLayout defaultViewLayout = new GridEXLayout();
            GridEXLayout bySeverityCaptionLayout = new GridEXLayout();
            GridEXLayout bySeverityClassLayout = new GridEXLayout();
            GridEXLayout byClassMethodLayout = new GridEXLayout();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel selectedTimespanPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel messageCountPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel pageLabelPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel pageListPanel = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            UICommandCategory viewCategory = new UICommandCategory();
            UICommandCategory navigationCategory = new UICommandCategory();
            cboPageSelect = new UIComboBox();
            mainPanelManager = new UIPanelManager(components);
            smallIconImages = new ImageList(components);
            messageTreePanelGroup = new UIPanelGroup();
            classMessageTreePanel = new UIPanel();
            classMessageTreePanelContainer = new UIPanelInnerContainer();
            categoryMessageTreePanel = new UIPanel();
            categoryMessageTreePanelContainer = new UIPanelInnerContainer();
            contentDetailPanel = new UIPanel();
            contentDetailPanelContainer = new UIPanelInnerContainer();
            logMessageDetails = new UILogMessageDetailView();
            contentPanel = new UIPanel();
            uiPanel0Container = new UIPanelInnerContainer();
            messagesGraphGridSplitContainer = new SplitContainer();
            sessionSummaryGraph = new UISessionSummaryGraph();
            messagesGridSplitContainer = new SplitContainer();
            messagesFilter = new FilterEditor();
            messagesGrid = new UIGridEX();
            messagesStatusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
            detailPanel = new UIPanel();
            detailPanelContainer = new UIPanelInnerContainer();
            exceptionPanel = new UIPanel();
            exceptionPanelContainer = new UIPanelInnerContainer();
            commentPanel = new UIPanel();
            commentPanelContainer = new UIPanelInnerContainer();
            detailXmlPanel = new UIPanel();
            detailXmlPanelContainer = new UIPanelInnerContainer();
            sourceCodePanel = new UIPanel();
            sourceCodePanelContainer = new UIPanelInnerContainer();
            messagesPanel = new UIPanel();
            gridPanelContainer = new UIPanelInnerContainer();
            toolTipGenerator = new Janus.Windows.Common.JanusSuperTip(components);
            mainCommandManager = new UICommandManager(components);
            BottomRebar1 = new UIRebar();
            mainToolBar = new UICommandBar();
            cmdViewResourceGraph1 = new UICommand("cmdViewResourceGraph");
            cmdViewFilterEditor1 = new UICommand("cmdViewFilterEditor");
            cmdViewGroupBy1 = new UICommand("cmdViewGroupBy");
            cmdViewDetails1 = new UICommand("cmdViewDetails");
            Separator4 = new UICommand("Separator");
            cmdViewExportExcel1 = new UICommand("cmdViewExportExcel");
            Separator1 = new UICommand("Separator");
            cmdViewSelectLabel1 = new UICommand("cmdViewSelectLabel");
            cmdViewSelect1 = new UICommand("cmdViewSelect");
            cmdViewSeverityFilterLabel1 = new UICommand("cmdViewSeverityFilterLabel");
            cmdViewSeverityFilter1 = new UICommand("cmdViewSeverityFilter");
            Separator2 = new UICommand("Separator");
            cmdNavFindText1 = new UICommand("cmdNavFindText");
            cmdNavFindPrev1 = new UICommand("cmdNavFindPrev");
            cmdNavFindNext1 = new UICommand("cmdNavFindNext");
            Separator3 = new UICommand("Separator");
            cmdNavMoveFirst1 = new UICommand("cmdNavMoveFirst");
            cmdNavMovePrevious1 = new UICommand("cmdNavMovePrevious");
            cmdNavMoveNext1 = new UICommand("cmdNavMoveNext");
            cmdNavMoveLast1 = new UICommand("cmdNavMoveLast");
            cmdViewResourceGraph = new UICommand("cmdViewResourceGraph");
            cmdViewFilterEditor = new UICommand("cmdViewFilterEditor");
            cmdViewGroupBy = new UICommand("cmdViewGroupBy");
            cmdViewDetails = new UICommand("cmdViewDetails");
            cmdViewSelectLabel = new UICommand("cmdViewSelectLabel");
            cmdViewSelect = new UICommand("cmdViewSelect");
            cmdViewSeverityFilterLabel = new UICommand("cmdViewSeverityFilterLabel");
            cmdViewSeverityFilter = new UICommand("cmdViewSeverityFilter");
            cmdNavMoveFirst = new UICommand("cmdNavMoveFirst");
            cmdNavMovePrevious = new UICommand("cmdNavMovePrevious");
            cmdNavMoveNext = new UICommand("cmdNavMoveNext");
            cmdNavMoveLast = new UICommand("cmdNavMoveLast");
            cmdNavFindText = new UICommand("cmdNavFindText");
            cmdNavFindNext = new UICommand("cmdNavFindNext");
            cmdNavFindPrev = new UICommand("cmdNavFindPrev");
            cmdViewExportExcel = new UICommand("cmdViewExportExcel");
            imagesCommandManager = new ImageList(components);
            LeftRebar1 = new UIRebar();
            RightRebar1 = new UIRebar();
            TopRebar1 = new UIRebar();
            garvatecHelpProvider = new HelpProvider();
            ((ISupportInitialize)mainPanelManager).BeginInit();
            ((ISupportInitialize)messageTreePanelGroup).BeginInit();
            messageTreePanelGroup.SuspendLayout();
            ((ISupportInitialize)classMessageTreePanel).BeginInit();
            classMessageTreePanel.SuspendLayout();
            ((ISupportInitialize)categoryMessageTreePanel).BeginInit();
            categoryMessageTreePanel.SuspendLayout();
            ((ISupportInitialize)contentDetailPanel).BeginInit();
            contentDetailPanel.SuspendLayout();
            contentDetailPanelContainer.SuspendLayout();
            ((ISupportInitialize)contentPanel).BeginInit();
            contentPanel.SuspendLayout();
            uiPanel0Container.SuspendLayout();
            ((ISupportInitialize)messagesGraphGridSplitContainer).BeginInit();
            messagesGraphGridSplitContainer.Panel1.SuspendLayout();
            messagesGraphGridSplitContainer.Panel2.SuspendLayout();
            messagesGraphGridSplitContainer.SuspendLayout();
            ((ISupportInitialize)messagesGridSplitContainer).BeginInit();
            messagesGridSplitContainer.Panel1.SuspendLayout();
            messagesGridSplitContainer.Panel2.SuspendLayout();
            messagesGridSplitContainer.SuspendLayout();
            ((ISupportInitialize)messagesGrid).BeginInit();
            messagesStatusBar.SuspendLayout();
            ((ISupportInitialize)detailPanel).BeginInit();
            detailPanel.SuspendLayout();
            ((ISupportInitialize)exceptionPanel).BeginInit();
            exceptionPanel.SuspendLayout();
            ((ISupportInitialize)commentPanel).BeginInit();
            commentPanel.SuspendLayout();
            ((ISupportInitialize)detailXmlPanel).BeginInit();
            detailXmlPanel.SuspendLayout();
            ((ISupportInitialize)sourceCodePanel).BeginInit();
            sourceCodePanel.SuspendLayout();
            ((ISupportInitialize)messagesPanel).BeginInit();
            messagesPanel.SuspendLayout();
            ((ISupportInitialize)mainCommandManager).BeginInit();
            ((ISupportInitialize)BottomRebar1).BeginInit();
            ((ISupportInitialize)mainToolBar).BeginInit();
            ((ISupportInitialize)LeftRebar1).BeginInit();
            ((ISupportInitialize)RightRebar1).BeginInit();
            ((ISupportInitialize)TopRebar1).BeginInit();
            TopRebar1.SuspendLayout();
            SuspendLayout();
            // 
            // cboPageSelect
            // 
            cboPageSelect.ComboStyle = ComboStyle.DropDownList;
            cboPageSelect.Location = new Point(570, 2);
            cboPageSelect.Name = "cboPageSelect";
            cboPageSelect.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            cboPageSelect.Size = new Size(150, 21);
            cboPageSelect.TabIndex = 1;
            cboPageSelect.Text = "<Page Select>";
            cboPageSelect.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            cboPageSelect.SelectedValueChanged += PageList_SelectedValueChanged;
            // 
            // mainPanelManager
            // 
            mainPanelManager.AllowPanelDrag = false;
            mainPanelManager.AllowPanelDrop = false;
            mainPanelManager.ContainerControl = this;
            mainPanelManager.DefaultPanelSettings.CaptionDoubleClickAction = CaptionDoubleClickAction.None;
            mainPanelManager.ImageList = smallIconImages;
            mainPanelManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            mainPanelManager.PanelPadding.Bottom = 0;
            mainPanelManager.PanelPadding.Left = 0;
            mainPanelManager.PanelPadding.Right = 0;
            mainPanelManager.PanelPadding.Top = 0;
            mainPanelManager.VisualStyle = PanelVisualStyle.Office2010;
            messageTreePanelGroup.Id = new Guid("47f55db2-a1c8-45f6-8a4e-85076774270d");
            messageTreePanelGroup.StaticGroup = true;
            classMessageTreePanel.Id = new Guid("2ebe59f6-afc9-44dd-a8b0-9214b358b8b5");
            messageTreePanelGroup.Panels.Add(classMessageTreePanel);
            categoryMessageTreePanel.Id = new Guid("d5caa2f0-835f-4012-bbc9-42eb1192de9f");
            messageTreePanelGroup.Panels.Add(categoryMessageTreePanel);
            mainPanelManager.Panels.Add(messageTreePanelGroup);
            contentDetailPanel.Id = new Guid("c81fb371-10aa-4312-9309-a2b8cd916731");
            mainPanelManager.Panels.Add(contentDetailPanel);
            contentPanel.Id = new Guid("679383e2-c080-42a5-9b79-9e0a144a6eed");
            mainPanelManager.Panels.Add(contentPanel);
            // 
            // Design Time Panel Info
            // 
            mainPanelManager.BeginPanelInfo();
            mainPanelManager.AddDockPanelInfo(new Guid("47f55db2-a1c8-45f6-8a4e-85076774270d"), PanelGroupStyle.Tab, PanelDockStyle.Left, true, new Size(200, 538), true);
            mainPanelManager.AddDockPanelInfo(new Guid("2ebe59f6-afc9-44dd-a8b0-9214b358b8b5"), new Guid("47f55db2-a1c8-45f6-8a4e-85076774270d"), -1, true);
            mainPanelManager.AddDockPanelInfo(new Guid("d5caa2f0-835f-4012-bbc9-42eb1192de9f"), new Guid("47f55db2-a1c8-45f6-8a4e-85076774270d"), -1, true);
            mainPanelManager.AddDockPanelInfo(new Guid("679383e2-c080-42a5-9b79-9e0a144a6eed"), PanelDockStyle.Fill, new Size(725, 366), true);
            mainPanelManager.AddDockPanelInfo(new Guid("c81fb371-10aa-4312-9309-a2b8cd916731"), PanelDockStyle.Bottom, new Size(725, 172), true);
            mainPanelManager.AddFloatingPanelInfo(new Guid("b9b19458-d138-40c6-940a-efe9845d4a85"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("c6d3c6ec-aa6d-4941-9d4c-40d8daa28791"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("f9e16f1d-dae1-4a41-8fde-62350158e8ea"), new Point(868, 408), new Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("65c949e2-5fa5-4e22-9626-416ea6a18d0d"), new Point(448, 606), new Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("978f65ea-6ecd-4fb3-9821-69aa6fe3586b"), new Point(885, 413), new Size(200, 200), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("82a4ec8d-7d3a-4ce1-81c5-ff331b48b4be"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("679383e2-c080-42a5-9b79-9e0a144a6eed"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("ac20fd6e-8a97-4a83-a6ac-3d9596514d4f"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("e14ea102-f7d5-4dcd-892b-18b74e1eb15e"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("47f55db2-a1c8-45f6-8a4e-85076774270d"), PanelGroupStyle.Tab, true, new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("d5caa2f0-835f-4012-bbc9-42eb1192de9f"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("2ebe59f6-afc9-44dd-a8b0-9214b358b8b5"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("78632d6f-b706-4668-8bc4-72fbf3c26e45"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.AddFloatingPanelInfo(new Guid("c81fb371-10aa-4312-9309-a2b8cd916731"), new Point(-1, -1), new Size(-1, -1), false);
            mainPanelManager.EndPanelInfo();
            // 
            // smallIconImages
            // 
            smallIconImages.ImageStream = (ImageListStreamer)resources.GetObject("smallIconImages.ImageStream");
            smallIconImages.TransparentColor = Color.Magenta;
            smallIconImages.Images.SetKeyName(0, "critical");
            smallIconImages.Images.SetKeyName(1, "error");
            smallIconImages.Images.SetKeyName(2, "warning");
            smallIconImages.Images.SetKeyName(3, "information");
            smallIconImages.Images.SetKeyName(4, "flag_blue");
            smallIconImages.Images.SetKeyName(5, "flag_green");
            smallIconImages.Images.SetKeyName(6, "flag_red");
            smallIconImages.Images.SetKeyName(7, "comment");
            smallIconImages.Images.SetKeyName(8, "details");
            smallIconImages.Images.SetKeyName(9, "source");
            // 
            // messageTreePanelGroup
            // 
            messageTreePanelGroup.AllowPanelDrag = InheritableBoolean.False;
            messageTreePanelGroup.AllowPanelDrop = InheritableBoolean.False;
            messageTreePanelGroup.CaptionDoubleClickAction = CaptionDoubleClickAction.None;
            messageTreePanelGroup.Closed = true;
            messageTreePanelGroup.GroupStyle = PanelGroupStyle.Tab;
            messageTreePanelGroup.Location = new Point(0, 28);
            messageTreePanelGroup.Name = "messageTreePanelGroup";
            messageTreePanelGroup.SelectedPanel = categoryMessageTreePanel;
            messageTreePanelGroup.Size = new Size(200, 538);
            messageTreePanelGroup.TabAlignment = Janus.Windows.UI.Dock.TabAlignment.Bottom;
            messageTreePanelGroup.TabIndex = 4;
            messageTreePanelGroup.Text = "Message Trees";
            // 
            // classMessageTreePanel
            // 
            classMessageTreePanel.CaptionVisible = InheritableBoolean.False;
            classMessageTreePanel.Closed = true;
            classMessageTreePanel.ImageKey = "source";
            classMessageTreePanel.InnerContainer = classMessageTreePanelContainer;
            classMessageTreePanel.Location = new Point(0, 21);
            classMessageTreePanel.Name = "classMessageTreePanel";
            classMessageTreePanel.Size = new Size(196, 517);
            classMessageTreePanel.TabIndex = 4;
            classMessageTreePanel.Text = "Classes";
            // 
            // classMessageTreePanelContainer
            // 
            classMessageTreePanelContainer.Location = new Point(0, 0);
            classMessageTreePanelContainer.Name = "classMessageTreePanelContainer";
            classMessageTreePanelContainer.Size = new Size(196, 517);
            classMessageTreePanelContainer.TabIndex = 0;
            // 
            // categoryMessageTreePanel
            // 
            categoryMessageTreePanel.CaptionVisible = InheritableBoolean.False;
            categoryMessageTreePanel.Closed = true;
            categoryMessageTreePanel.InnerContainer = categoryMessageTreePanelContainer;
            categoryMessageTreePanel.Location = new Point(0, 0);
            categoryMessageTreePanel.Name = "categoryMessageTreePanel";
            categoryMessageTreePanel.Size = new Size(196, 538);
            categoryMessageTreePanel.TabIndex = 4;
            categoryMessageTreePanel.Text = "Categories";
            // 
            // categoryMessageTreePanelContainer
            // 
            categoryMessageTreePanelContainer.Location = new Point(0, 0);
            categoryMessageTreePanelContainer.Name = "categoryMessageTreePanelContainer";
            categoryMessageTreePanelContainer.Size = new Size(196, 538);
            categoryMessageTreePanelContainer.TabIndex = 0;
            // 
            // contentDetailPanel
            // 
            contentDetailPanel.CaptionVisible = InheritableBoolean.False;
            contentDetailPanel.InnerContainer = contentDetailPanelContainer;
            contentDetailPanel.Location = new Point(0, 394);
            contentDetailPanel.Name = "contentDetailPanel";
            contentDetailPanel.Size = new Size(725, 172);
            contentDetailPanel.TabIndex = 4;
            contentDetailPanel.Text = "Log Message Details";
            // 
            // contentDetailPanelContainer
            // 
            contentDetailPanelContainer.Controls.Add(logMessageDetails);
            contentDetailPanelContainer.Location = new Point(1, 5);
            contentDetailPanelContainer.Name = "contentDetailPanelContainer";
            contentDetailPanelContainer.Size = new Size(723, 166);
            contentDetailPanelContainer.TabIndex = 0;
            // 
            // logMessageDetails
            // 
            logMessageDetails.Appearance.Font = new Font("Segoe UI", 8.25F);
            logMessageDetails.Appearance.Options.UseFont = true;
            logMessageDetails.Dock = DockStyle.Fill;
            logMessageDetails.Location = new Point(0, 0);
            logMessageDetails.Margin = new Padding(0);
            logMessageDetails.Name = "logMessageDetails";
            logMessageDetails.ShowDescriptionPreformatted = false;
            logMessageDetails.Size = new Size(723, 166);
            logMessageDetails.TabIndex = 0;
            logMessageDetails.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            // 
            // contentPanel
            // 
            contentPanel.AllowPanelDrag = InheritableBoolean.False;
            contentPanel.AllowPanelDrop = InheritableBoolean.False;
            contentPanel.CaptionDoubleClickAction = CaptionDoubleClickAction.None;
            contentPanel.CaptionVisible = InheritableBoolean.False;
            contentPanel.InnerContainer = uiPanel0Container;
            contentPanel.Location = new Point(0, 28);
            contentPanel.Name = "contentPanel";
            contentPanel.Size = new Size(725, 366);
            contentPanel.TabIndex = 4;
            contentPanel.Text = "Log Messages";
            // 
            // uiPanel0Container
            // 
            uiPanel0Container.Controls.Add(messagesGraphGridSplitContainer);
            uiPanel0Container.Location = new Point(1, 1);
            uiPanel0Container.Name = "uiPanel0Container";
            uiPanel0Container.Size = new Size(723, 364);
            uiPanel0Container.TabIndex = 0;
            // 
            // messagesGraphGridSplitContainer
            // 
            messagesGraphGridSplitContainer.Dock = DockStyle.Fill;
            messagesGraphGridSplitContainer.FixedPanel = FixedPanel.Panel1;
            messagesGraphGridSplitContainer.Location = new Point(0, 0);
            messagesGraphGridSplitContainer.Name = "messagesGraphGridSplitContainer";
            messagesGraphGridSplitContainer.Orientation = Orientation.Horizontal;
            messagesGraphGridSplitContainer.Panel1.Controls.Add(sessionSummaryGraph);
            messagesGraphGridSplitContainer.Panel2.Controls.Add(messagesGridSplitContainer);
            messagesGraphGridSplitContainer.Size = new Size(723, 364);
            messagesGraphGridSplitContainer.SplitterDistance = 102;
            messagesGraphGridSplitContainer.TabIndex = 0;
            // 
            // sessionSummaryGraph
            // 
            sessionSummaryGraph.Appearance.Font = new Font("Segoe UI", 8.25F);
            sessionSummaryGraph.Appearance.Options.UseFont = true;
            sessionSummaryGraph.Dock = DockStyle.Fill;
            sessionSummaryGraph.Location = new Point(0, 0);
            sessionSummaryGraph.Name = "sessionSummaryGraph";
            sessionSummaryGraph.Size = new Size(723, 102);
            sessionSummaryGraph.TabIndex = 0;
            sessionSummaryGraph.VisualStyle = Janus.Windows.GridEX.VisualStyle.Standard;
            // 
            // messagesGridSplitContainer
            // 
            messagesGridSplitContainer.Dock = DockStyle.Fill;
            messagesGridSplitContainer.FixedPanel = FixedPanel.Panel1;
            messagesGridSplitContainer.Location = new Point(0, 0);
            messagesGridSplitContainer.Margin = new Padding(0);
            messagesGridSplitContainer.Name = "messagesGridSplitContainer";
            messagesGridSplitContainer.Orientation = Orientation.Horizontal;
            messagesGridSplitContainer.Panel1.Controls.Add(messagesFilter);
            messagesGridSplitContainer.Panel2.Controls.Add(messagesGrid);
            messagesGridSplitContainer.Panel2.Controls.Add(messagesStatusBar);
            messagesGridSplitContainer.Size = new Size(723, 258);
            messagesGridSplitContainer.SplitterDistance = 51;
            messagesGridSplitContainer.SplitterWidth = 1;
            messagesGridSplitContainer.TabIndex = 0;
            // 
            // messagesFilter
            // 
            messagesFilter.AllowFilterByFieldValue = true;
            messagesFilter.AutomaticHeightResize = true;
            messagesFilter.Dock = DockStyle.Fill;
            garvatecHelpProvider.SetHelpKeyword(messagesFilter, "Viewer_Session_LogMessages_Grid.html");
            garvatecHelpProvider.SetHelpNavigator(messagesFilter, HelpNavigator.Topic);
            messagesFilter.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.UseFormatStyle;
            messagesFilter.Location = new Point(0, 0);
            messagesFilter.MinSize = new Size(16, 44);
            messagesFilter.Name = "messagesFilter";
            messagesFilter.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Default;
            messagesFilter.ScrollMode = Janus.Windows.UI.Dock.ScrollMode.Vertical;
            messagesFilter.ScrollStep = 15;
            garvatecHelpProvider.SetShowHelp(messagesFilter, true);
            messagesFilter.Size = new Size(723, 51);
            messagesFilter.SourceControl = messagesGrid;
            messagesFilter.VisualStyle = Janus.Windows.Common.VisualStyle.Office2010;
            messagesFilter.FilterConditionChanged += messagesFilter_FilterConditionChanged;
            messagesFilter.ClientSizeChanged += messagesFilter_ClientSizeChanged;
            // 
            // messagesGrid
            // 
            messagesGrid.BackgroundColorFiltered = Color.Cornsilk;
            messagesGrid.BackgroundColorUnfiltered = SystemColors.Window;
            messagesGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            messagesGrid.CellToolTip = CellToolTip.TruncatedText;
            messagesGrid.ColumnAutoSizeMode = ColumnAutoSizeMode.AllCellsAndHeader;
            messagesGrid.Dock = DockStyle.Fill;
            messagesGrid.FocusCellFormatStyle.BackColor = Color.Gold;
            messagesGrid.Font = new Font("Microsoft Sans Serif", 8.25F);
            messagesGrid.GridLines = GridLines.Horizontal;
            messagesGrid.GroupByBoxVisible = false;
            garvatecHelpProvider.SetHelpKeyword(messagesGrid, "Viewer_Session_LogMessages_Grid.html");
            garvatecHelpProvider.SetHelpNavigator(messagesGrid, HelpNavigator.Topic);
            messagesGrid.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
            messagesGrid.HideSelection = HideSelection.HighlightInactive;
            messagesGrid.Hierarchical = true;
            messagesGrid.ImageList = smallIconImages;
            defaultViewLayout.Description = "Initial State";
            defaultViewLayout.Key = "Default";
            defaultViewLayout.LayoutString = "<GridEXLayoutData Incremental=\"true\" IncrementalHandlerVersion=\"2.0\"></GridEXLayoutData>";
            bySeverityCaptionLayout.Key = "BySeverityCaption";
            bySeverityCaptionLayout.LayoutString = resources.GetString("messagesGrid_Layout_0_1.LayoutString");
            bySeverityClassLayout.Key = "BySeverityClass";
            bySeverityClassLayout.LayoutString = resources.GetString("messagesGrid_Layout_0_2.LayoutString");
            byClassMethodLayout.Key = "ByClassMethod";
            byClassMethodLayout.LayoutString = resources.GetString("messagesGrid_Layout_0_3.LayoutString");
            messagesGridLayout.ChildLayouts.AddRange(new GridEXLayout[] { defaultViewLayout, bySeverityCaptionLayout, bySeverityClassLayout, byClassMethodLayout });
            messagesGridLayout.IsCurrentLayout = true;
            messagesGridLayout.Key = "Default";
            messagesGridLayout.LayoutString = resources.GetString("messagesGrid_Layout_0.LayoutString");
            messagesGrid.Layouts.AddRange(new GridEXLayout[] { messagesGridLayout });
            messagesGrid.Location = new Point(0, 0);
            messagesGrid.Margin = new Padding(0);
            messagesGrid.Name = "messagesGrid";
            messagesGrid.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
            messagesGrid.RowFormatStyle.Appearance = Janus.Windows.GridEX.Appearance.Flat;
            messagesGrid.RowFormatStyle.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            messagesGrid.RowFormatStyle.LineAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            messagesGrid.SelectedFormatStyle.BackColor = Color.Gold;
            messagesGrid.SelectedFormatStyle.BackColorGradient = Color.Orange;
            messagesGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            messagesGrid.SelectedInactiveFormatStyle.BackColor = Color.Gold;
            messagesGrid.SelectedInactiveFormatStyle.BackColorGradient = Color.Orange;
            messagesGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            messagesGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            garvatecHelpProvider.SetShowHelp(messagesGrid, true);
            messagesGrid.Size = new Size(723, 183);
            messagesGrid.TabIndex = 12;
            messagesGrid.UserFilterChanged += messagesGrid_UserFilterChanged;
            messagesGrid.FilterChanged += messagesGrid_FilterChanged;
            messagesGrid.ContextMenuDisplay += messagesGrid_ContextMenuDisplay;
            messagesGrid.ContextMenuCreate += messagesGrid_ContextMenuCreate;
            // 
            // messagesStatusBar
            // 
            messagesStatusBar.Controls.Add(cboPageSelect);
            messagesStatusBar.Location = new Point(0, 183);
            messagesStatusBar.Name = "messagesStatusBar";
            messagesStatusBar.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            selectedTimespanPanel.BorderColor = Color.Empty;
            selectedTimespanPanel.DrawBorder = false;
            selectedTimespanPanel.Key = StatusBarPanelSelectedTimespan;
            selectedTimespanPanel.ProgressBarValue = 0;
            selectedTimespanPanel.Text = "Duration: 00:00:00:00";
            selectedTimespanPanel.Width = 135;
            messageCountPanel.Alignment = HorizontalAlignment.Right;
            messageCountPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            messageCountPanel.BorderColor = Color.Empty;
            messageCountPanel.DrawBorder = false;
            messageCountPanel.Key = StatusBarPanelMessageCount;
            messageCountPanel.ProgressBarValue = 0;
            messageCountPanel.Text = "1,000,000 messages";
            messageCountPanel.Width = 383;
            pageLabelPanel.Alignment = HorizontalAlignment.Right;
            pageLabelPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            pageLabelPanel.BorderColor = Color.Empty;
            pageLabelPanel.DrawBorder = false;
            pageLabelPanel.Key = StatusBarPanelPageLabel;
            pageLabelPanel.ProgressBarValue = 0;
            pageLabelPanel.Text = "Page:";
            pageLabelPanel.Width = 43;
            pageListPanel.AutoSize = StatusBarPanelAutoSize.Contents;
            pageListPanel.BorderColor = Color.Empty;
            pageListPanel.Control = cboPageSelect;
            pageListPanel.DrawBorder = false;
            pageListPanel.Key = StatusBarPanelPages;
            pageListPanel.MinWidth = 150;
            pageListPanel.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ControlContainer;
            pageListPanel.ProgressBarValue = 0;
            pageListPanel.Text = "Page 1 of 3";
            pageListPanel.Width = 150;
            messagesStatusBar.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] { selectedTimespanPanel, messageCountPanel, pageLabelPanel, pageListPanel });
            messagesStatusBar.Size = new Size(723, 23);
            messagesStatusBar.TabIndex = 6;
            messagesStatusBar.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // detailPanel
            // 
            detailPanel.AllowPanelDrag = InheritableBoolean.False;
            detailPanel.AllowPanelDrop = InheritableBoolean.False;
            detailPanel.CaptionVisible = InheritableBoolean.False;
            detailPanel.ImageKey = "details";
            detailPanel.InnerContainer = detailPanelContainer;
            detailPanel.Location = new Point(0, 25);
            detailPanel.Name = "detailPanel";
            detailPanel.Size = new Size(725, 175);
            detailPanel.TabIndex = 4;
            detailPanel.Text = "Log Message";
            // 
            // detailPanelContainer
            // 
            detailPanelContainer.BackColor = SystemColors.Window;
            detailPanelContainer.Location = new Point(0, 0);
            detailPanelContainer.Name = "detailPanelContainer";
            detailPanelContainer.Size = new Size(725, 175);
            detailPanelContainer.TabIndex = 0;
            // 
            // exceptionPanel
            // 
            exceptionPanel.AllowPanelDrag = InheritableBoolean.False;
            exceptionPanel.AllowPanelDrop = InheritableBoolean.False;
            exceptionPanel.CaptionVisible = InheritableBoolean.False;
            exceptionPanel.ImageKey = "flag_blue";
            exceptionPanel.InnerContainer = exceptionPanelContainer;
            exceptionPanel.Location = new Point(0, 25);
            exceptionPanel.Name = "exceptionPanel";
            exceptionPanel.Size = new Size(725, 175);
            exceptionPanel.TabIndex = 4;
            exceptionPanel.Text = "Exception";
            // 
            // exceptionPanelContainer
            // 
            exceptionPanelContainer.Location = new Point(0, 0);
            exceptionPanelContainer.Name = "exceptionPanelContainer";
            exceptionPanelContainer.Size = new Size(725, 175);
            exceptionPanelContainer.TabIndex = 0;
            // 
            // commentPanel
            // 
            commentPanel.AllowPanelDrag = InheritableBoolean.False;
            commentPanel.AllowPanelDrop = InheritableBoolean.False;
            commentPanel.CaptionVisible = InheritableBoolean.False;
            commentPanel.FloatingLocation = new Point(448, 606);
            commentPanel.ImageKey = "comment";
            commentPanel.InnerContainer = commentPanelContainer;
            commentPanel.Location = new Point(0, 25);
            commentPanel.Name = "commentPanel";
            commentPanel.Size = new Size(725, 175);
            commentPanel.TabIndex = 4;
            commentPanel.Text = "Comments";
            // 
            // commentPanelContainer
            // 
            commentPanelContainer.Location = new Point(0, 0);
            commentPanelContainer.Name = "commentPanelContainer";
            commentPanelContainer.Size = new Size(725, 175);
            commentPanelContainer.TabIndex = 0;
            // 
            // detailXmlPanel
            // 
            detailXmlPanel.AllowPanelDrag = InheritableBoolean.False;
            detailXmlPanel.AllowPanelDrop = InheritableBoolean.False;
            detailXmlPanel.CaptionVisible = InheritableBoolean.False;
            detailXmlPanel.InnerContainer = detailXmlPanelContainer;
            detailXmlPanel.Location = new Point(0, 25);
            detailXmlPanel.Name = "detailXmlPanel";
            detailXmlPanel.Size = new Size(725, 175);
            detailXmlPanel.TabIndex = 4;
            detailXmlPanel.Text = "Details";
            // 
            // detailXmlPanelContainer
            // 
            detailXmlPanelContainer.Location = new Point(0, 0);
            detailXmlPanelContainer.Name = "detailXmlPanelContainer";
            detailXmlPanelContainer.Size = new Size(725, 175);
            detailXmlPanelContainer.TabIndex = 0;
            // 
            // sourceCodePanel
            // 
            sourceCodePanel.AllowPanelDrag = InheritableBoolean.False;
            sourceCodePanel.AllowPanelDrop = InheritableBoolean.False;
            sourceCodePanel.CaptionVisible = InheritableBoolean.False;
            sourceCodePanel.ImageKey = "source";
            sourceCodePanel.InnerContainer = sourceCodePanelContainer;
            sourceCodePanel.Location = new Point(0, 25);
            sourceCodePanel.Name = "sourceCodePanel";
            sourceCodePanel.Size = new Size(725, 175);
            sourceCodePanel.TabIndex = 4;
            sourceCodePanel.Text = "Source Code";
            // 
            // sourceCodePanelContainer
            // 
            sourceCodePanelContainer.Location = new Point(0, 0);
            sourceCodePanelContainer.Name = "sourceCodePanelContainer";
            sourceCodePanelContainer.Size = new Size(725, 175);
            sourceCodePanelContainer.TabIndex = 0;
            // 
            // messagesPanel
            // 
            messagesPanel.CaptionVisible = InheritableBoolean.True;
            messagesPanel.InnerContainer = gridPanelContainer;
            messagesPanel.Location = new Point(0, 0);
            messagesPanel.Name = "messagesPanel";
            messagesPanel.Size = new Size(519, 360);
            messagesPanel.TabIndex = 4;
            messagesPanel.Text = "Log Messages";
            // 
            // gridPanelContainer
            // 
            gridPanelContainer.Location = new Point(0, 0);
            gridPanelContainer.Name = "gridPanelContainer";
            gridPanelContainer.Size = new Size(519, 360);
            gridPanelContainer.TabIndex = 0;
            // 
            // toolTipGenerator
            // 
            toolTipGenerator.AutoPopDelay = 2000;
            toolTipGenerator.ImageList = null;
            toolTipGenerator.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Default;
            // 
            // mainCommandManager
            // 
            mainCommandManager.BottomRebar = BottomRebar1;
            viewCategory.CategoryName = "View";
            navigationCategory.CategoryName = "Navigation";
            mainCommandManager.Categories.AddRange(new UICommandCategory[] { viewCategory, navigationCategory });
            mainCommandManager.CommandBars.AddRange(new UICommandBar[] { mainToolBar });
            mainCommandManager.Commands.AddRange(new UICommand[] {
                cmdViewResourceGraph,
                cmdViewFilterEditor,
                cmdViewGroupBy,
                cmdViewDetails,
                cmdViewSelectLabel,
                cmdViewSelect,
                cmdViewSeverityFilterLabel,
                cmdViewSeverityFilter,
                cmdNavMoveFirst,
                cmdNavMovePrevious,
                cmdNavMoveNext,
                cmdNavMoveLast,
                cmdNavFindText,
                cmdNavFindNext,
                cmdNavFindPrev,
                cmdViewExportExcel});
            mainCommandManager.ContainerControl = this;
            mainCommandManager.Id = new Guid("61d1d15d-d035-4226-9653-655eac1d341d");
            mainCommandManager.ImageList = imagesCommandManager;
            mainCommandManager.LeftRebar = LeftRebar1;
            mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            mainCommandManager.RightRebar = RightRebar1;
            mainCommandManager.TopRebar = TopRebar1;
            mainCommandManager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // BottomRebar1
            // 
            BottomRebar1.CommandManager = mainCommandManager;
            BottomRebar1.Dock = DockStyle.Bottom;
            BottomRebar1.Location = new Point(0, 0);
            BottomRebar1.Name = "BottomRebar1";
            BottomRebar1.Size = new Size(0, 0);
            // 
            // mainToolBar
            // 
            mainToolBar.AllowClose = InheritableBoolean.False;
            mainToolBar.AllowCustomize = InheritableBoolean.False;
            mainToolBar.CommandManager = mainCommandManager;
            mainToolBar.Commands.AddRange(new UICommand[] {
                cmdViewResourceGraph1,
                cmdViewFilterEditor1,
                cmdViewGroupBy1,
                cmdViewDetails1,
                Separator4,
                cmdViewExportExcel1,
                Separator1,
                cmdViewSelectLabel1,
                cmdViewSelect1,
                cmdViewSeverityFilterLabel1,
                cmdViewSeverityFilter1,
                Separator2,
                cmdNavFindText1,
                cmdNavFindPrev1,
                cmdNavFindNext1,
                Separator3,
                cmdNavMoveFirst1,
                cmdNavMovePrevious1,
                cmdNavMoveNext1,
                cmdNavMoveLast1});
            mainToolBar.CommandsStyle = CommandStyle.Image;
            mainToolBar.FullRow = true;
            mainToolBar.Key = "mainToolBar";
            mainToolBar.Location = new Point(0, 0);
            mainToolBar.LockCommandBar = InheritableBoolean.True;
            mainToolBar.Name = "mainToolBar";
            mainToolBar.RowIndex = 0;
            mainToolBar.ShowAddRemoveButton = InheritableBoolean.False;
            mainToolBar.ShowCustomizeButton = InheritableBoolean.False;
            mainToolBar.Size = new Size(725, 28);
            mainToolBar.Text = "Log Message View Tools";
            // 
            // toolbar command instances
            // 
            cmdViewResourceGraph1.Key = "cmdViewResourceGraph";
            cmdViewResourceGraph1.Name = "cmdViewResourceGraph1";
            cmdViewFilterEditor1.Key = "cmdViewFilterEditor";
            cmdViewFilterEditor1.Name = "cmdViewFilterEditor1";
            cmdViewGroupBy1.Key = "cmdViewGroupBy";
            cmdViewGroupBy1.Name = "cmdViewGroupBy1";
            cmdViewDetails1.Key = "cmdViewDetails";
            cmdViewDetails1.Name = "cmdViewDetails1";
            Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            Separator4.Key = "Separator";
            Separator4.Name = "Separator4";
            cmdViewExportExcel1.Key = "cmdViewExportExcel";
            cmdViewExportExcel1.Name = "cmdViewExportExcel1";
            Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            Separator1.Key = "Separator";
            Separator1.Name = "Separator1";
            cmdViewSelectLabel1.Key = "cmdViewSelectLabel";
            cmdViewSelectLabel1.Name = "cmdViewSelectLabel1";
            cmdViewSelect1.ControlWidth = 150;
            cmdViewSelect1.Key = "cmdViewSelect";
            cmdViewSelect1.Name = "cmdViewSelect1";
            cmdViewSeverityFilterLabel1.Key = "cmdViewSeverityFilterLabel";
            cmdViewSeverityFilterLabel1.Name = "cmdViewSeverityFilterLabel1";
            cmdViewSeverityFilter1.ControlWidth = 180;
            cmdViewSeverityFilter1.Key = "cmdViewSeverityFilter";
            cmdViewSeverityFilter1.Name = "cmdViewSeverityFilter1";
            cmdViewSeverityFilter1.ShowTextInContainers = InheritableBoolean.True;
            cmdViewSeverityFilter1.ToolTipText = "Filter the log messages based on their severity";
            Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            Separator2.Key = "Separator";
            Separator2.Name = "Separator2";
            cmdNavFindText1.ControlValue = "";
            cmdNavFindText1.Key = "cmdNavFindText";
            cmdNavFindText1.Name = "cmdNavFindText1";
            cmdNavFindPrev1.Key = "cmdNavFindPrev";
            cmdNavFindPrev1.Name = "cmdNavFindPrev1";
            cmdNavFindNext1.Key = "cmdNavFindNext";
            cmdNavFindNext1.Name = "cmdNavFindNext1";
            Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            Separator3.Key = "Separator";
            Separator3.Name = "Separator3";
            cmdNavMoveFirst1.Key = "cmdNavMoveFirst";
            cmdNavMoveFirst1.Name = "cmdNavMoveFirst1";
            cmdNavMovePrevious1.Key = "cmdNavMovePrevious";
            cmdNavMovePrevious1.Name = "cmdNavMovePrevious1";
            cmdNavMoveNext1.Key = "cmdNavMoveNext";
            cmdNavMoveNext1.Name = "cmdNavMoveNext1";
            cmdNavMoveLast1.Key = "cmdNavMoveLast";
            cmdNavMoveLast1.Name = "cmdNavMoveLast1";
            // 
            // cmdViewResourceGraph
            // 
            cmdViewResourceGraph.CategoryName = "View";
            cmdViewResourceGraph.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            cmdViewResourceGraph.ImageKey = "showhistogram";
            cmdViewResourceGraph.Key = "cmdViewResourceGraph";
            cmdViewResourceGraph.Name = "cmdViewResourceGraph";
            cmdViewResourceGraph.Text = "Show Resource Graph";
            cmdViewResourceGraph.ToolTipText = "Show / hide the resource graph";
            cmdViewResourceGraph.Click += cmdViewHistogram_Click;
            // 
            // cmdViewFilterEditor
            // 
            cmdViewFilterEditor.CategoryName = "View";
            cmdViewFilterEditor.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            cmdViewFilterEditor.ImageKey = "showfilter";
            cmdViewFilterEditor.Key = "cmdViewFilterEditor";
            cmdViewFilterEditor.Name = "cmdViewFilterEditor";
            cmdViewFilterEditor.Text = "Show Filter Editor";
            cmdViewFilterEditor.ToolTipText = "Show / hide the dynamic message filter editor";
            cmdViewFilterEditor.Click += cmdViewFilterEditor_Click;
            // 
            // cmdViewGroupBy
            // 
            cmdViewGroupBy.CategoryName = "View";
            cmdViewGroupBy.Checked = InheritableBoolean.False;
            cmdViewGroupBy.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            cmdViewGroupBy.ImageKey = "showgroupbybox";
            cmdViewGroupBy.Key = "cmdViewGroupBy";
            cmdViewGroupBy.Name = "cmdViewGroupBy";
            cmdViewGroupBy.Text = "Show Group-By Box";
            cmdViewGroupBy.ToolTipText = "Show / hide the messages group-by box";
            cmdViewGroupBy.Click += cmdViewGroupBy_Click;
            // 
            // cmdViewDetails
            // 
            cmdViewDetails.CategoryName = "View";
            cmdViewDetails.Checked = InheritableBoolean.False;
            cmdViewDetails.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            cmdViewDetails.ImageKey = "showdetails";
            cmdViewDetails.Key = "cmdViewDetails";
            cmdViewDetails.Name = "cmdViewDetails";
            cmdViewDetails.Text = "Show Details and Comments";
            cmdViewDetails.ToolTipText = "Show / hide the log messages details pane";
            cmdViewDetails.Click += cmdViewDetails_Click;
            // 
            // cmdViewSelectLabel
            // 
            cmdViewSelectLabel.CategoryName = "View";
            cmdViewSelectLabel.CommandStyle = CommandStyle.TextImage;
            cmdViewSelectLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Command;
            cmdViewSelectLabel.Key = "cmdViewSelectLabel";
            cmdViewSelectLabel.Name = "cmdViewSelectLabel";
            cmdViewSelectLabel.Text = "View:";
            // 
            // cmdViewSelect
            // 
            cmdViewSelect.CategoryName = "View";
            cmdViewSelect.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            cmdViewSelect.ControlWidth = 150;
            cmdViewSelect.IsEditableControl = InheritableBoolean.True;
            cmdViewSelect.Key = "cmdViewSelect";
            cmdViewSelect.Name = "cmdViewSelect";
            cmdViewSelect.Text = "View:";
            cmdViewSelect.ToolTipText = "Select the log message grouping and sorting view";
            cmdViewSelect.ControlValueChanged += cmdViewSeverity_ControlValueChanged;
            // 
            // cmdViewSeverityFilterLabel
            // 
            cmdViewSeverityFilterLabel.CategoryName = "View";
            cmdViewSeverityFilterLabel.CommandStyle = CommandStyle.TextImage;
            cmdViewSeverityFilterLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Command;
            cmdViewSeverityFilterLabel.Key = "cmdViewSeverityFilterLabel";
            cmdViewSeverityFilterLabel.Name = "cmdViewSeverityFilterLabel";
            cmdViewSeverityFilterLabel.Text = "Show:";
            // 
            // cmdViewSeverityFilter
            // 
            cmdViewSeverityFilter.CategoryName = "View";
            cmdViewSeverityFilter.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            cmdViewSeverityFilter.ControlWidth = 180;
            cmdViewSeverityFilter.IsEditableControl = InheritableBoolean.True;
            cmdViewSeverityFilter.Key = "cmdViewSeverityFilter";
            cmdViewSeverityFilter.Name = "cmdViewSeverityFilter";
            cmdViewSeverityFilter.Text = "Show";
            cmdViewSeverityFilter.ToolTipText = "Filter the log messages by their severity";
            cmdViewSeverityFilter.ControlValueChanged += cmdViewSeverityFilter_ControlValueChanged;
            // 
            // cmdNavMoveFirst
            // 
            cmdNavMoveFirst.CategoryName = "Navigation";
            cmdNavMoveFirst.ImageKey = "movefirst";
            cmdNavMoveFirst.Key = "cmdNavMoveFirst";
            cmdNavMoveFirst.Name = "cmdNavMoveFirst";
            cmdNavMoveFirst.Text = "Move First";
            cmdNavMoveFirst.ToolTipText = "Move to the first message at the top of the messages grid";
            cmdNavMoveFirst.Click += cmdNavMoveFirst_Click;
            // 
            // cmdNavMovePrevious
            // 
            cmdNavMovePrevious.CategoryName = "Navigation";
            cmdNavMovePrevious.ImageKey = "moveprevious";
            cmdNavMovePrevious.Key = "cmdNavMovePrevious";
            cmdNavMovePrevious.Name = "cmdNavMovePrevious";
            cmdNavMovePrevious.Text = "Move Previous";
            cmdNavMovePrevious.ToolTipText = "Move up to the previous message";
            cmdNavMovePrevious.Click += cmdNavMovePrevious_Click;
            // 
            // cmdNavMoveNext
            // 
            cmdNavMoveNext.CategoryName = "Navigation";
            cmdNavMoveNext.ImageKey = "movenext";
            cmdNavMoveNext.Key = "cmdNavMoveNext";
            cmdNavMoveNext.Name = "cmdNavMoveNext";
            cmdNavMoveNext.Text = "Move Next";
            cmdNavMoveNext.ToolTipText = "Move down to the next message";
            cmdNavMoveNext.Click += cmdNavMoveNext_Click;
            // 
            // cmdNavMoveLast
            // 
            cmdNavMoveLast.CategoryName = "Navigation";
            cmdNavMoveLast.ImageKey = "movelast";
            cmdNavMoveLast.Key = "cmdNavMoveLast";
            cmdNavMoveLast.Name = "cmdNavMoveLast";
            cmdNavMoveLast.Text = "Move Last";
            cmdNavMoveLast.ToolTipText = "Move to the last message at the bottom of the messages grid";
            cmdNavMoveLast.Click += cmdNavMoveLast_Click;
            // 
            // cmdNavFindText
            // 
            cmdNavFindText.CategoryName = "Navigation";
            cmdNavFindText.CommandType = Janus.Windows.UI.CommandBars.CommandType.TextBoxCommand;
            cmdNavFindText.ControlValue = "";
            cmdNavFindText.ControlWidth = 200;
            cmdNavFindText.ImageKey = "find";
            cmdNavFindText.IsEditableControl = InheritableBoolean.True;
            cmdNavFindText.Key = "cmdNavFindText";
            cmdNavFindText.Name = "cmdNavFindText";
            cmdNavFindText.Shortcut = Shortcut.CtrlF;
            cmdNavFindText.Text = "Find";
            cmdNavFindText.ToolTipText = "Find text in message caption and move to the first matching record.";
            // 
            // cmdNavFindNext
            // 
            cmdNavFindNext.CategoryName = "Navigation";
            cmdNavFindNext.ImageKey = "findnext";
            cmdNavFindNext.Key = "cmdNavFindNext";
            cmdNavFindNext.Name = "cmdNavFindNext";
            cmdNavFindNext.Text = "Find Next";
            cmdNavFindNext.ToolTipText = "Move to the next matching message";
            cmdNavFindNext.Click += cmdNavFindNext_Click;
            // 
            // cmdNavFindPrev
            // 
            cmdNavFindPrev.CategoryName = "Navigation";
            cmdNavFindPrev.ImageKey = "findprev";
            cmdNavFindPrev.Key = "cmdNavFindPrev";
            cmdNavFindPrev.Name = "cmdNavFindPrev";
            cmdNavFindPrev.Text = "Find Previous";
            cmdNavFindPrev.ToolTipText = "Move to the previous matching record";
            cmdNavFindPrev.Click += cmdNavFindPrev_Click;
            // 
            // cmdViewExportExcel
            // 
            cmdViewExportExcel.CategoryName = "View";
            cmdViewExportExcel.ImageKey = "exportexcel";
            cmdViewExportExcel.Key = "cmdViewExportExcel";
            cmdViewExportExcel.Name = "cmdViewExportExcel";
            cmdViewExportExcel.Text = "Export to Excel";
            cmdViewExportExcel.ToolTipText = "Export Log Messages to an Excel File";
            cmdViewExportExcel.Click += cmdViewExportExcel_Click;
            // 
            // imagesCommandManager
            // 
            imagesCommandManager.ImageStream = (ImageListStreamer)resources.GetObject("imagesCommandManager.ImageStream");
            imagesCommandManager.TransparentColor = Color.Magenta;
            imagesCommandManager.Images.SetKeyName(0, "folder_closed");
            imagesCommandManager.Images.SetKeyName(1, "folder_open");
            imagesCommandManager.Images.SetKeyName(2, "showhistogram");
            imagesCommandManager.Images.SetKeyName(3, "showfilter");
            imagesCommandManager.Images.SetKeyName(4, "showgroupbybox");
            imagesCommandManager.Images.SetKeyName(5, "showdetails");
            imagesCommandManager.Images.SetKeyName(6, "showcomments");
            imagesCommandManager.Images.SetKeyName(7, "eventmetric");
            imagesCommandManager.Images.SetKeyName(8, "metricdefinition");
            imagesCommandManager.Images.SetKeyName(9, "expandall");
            imagesCommandManager.Images.SetKeyName(10, "movefirst");
            imagesCommandManager.Images.SetKeyName(11, "moveprevious");
            imagesCommandManager.Images.SetKeyName(12, "movenext");
            imagesCommandManager.Images.SetKeyName(13, "movelast");
            imagesCommandManager.Images.SetKeyName(14, "reset");
            imagesCommandManager.Images.SetKeyName(15, "find");
            imagesCommandManager.Images.SetKeyName(16, "findnext");
            imagesCommandManager.Images.SetKeyName(17, "findprev");
            imagesCommandManager.Images.SetKeyName(18, "exportexcel");
            // 
            // LeftRebar1
            // 
            LeftRebar1.CommandManager = mainCommandManager;
            LeftRebar1.Dock = DockStyle.Left;
            LeftRebar1.Location = new Point(0, 0);
            LeftRebar1.Name = "LeftRebar1";
            LeftRebar1.Size = new Size(0, 0);
            // 
            // RightRebar1
            // 
            RightRebar1.CommandManager = mainCommandManager;
            RightRebar1.Dock = DockStyle.Right;
            RightRebar1.Location = new Point(0, 0);
            RightRebar1.Name = "RightRebar1";
            RightRebar1.Size = new Size(0, 0);
            // 
            // TopRebar1
            // 
            TopRebar1.CommandBars.AddRange(new UICommandBar[] { mainToolBar });
            TopRebar1.CommandManager = mainCommandManager;
            TopRebar1.Controls.Add(mainToolBar);
            TopRebar1.Dock = DockStyle.Top;
            TopRebar1.Location = new Point(0, 0);
            TopRebar1.Name = "TopRebar1";
            TopRebar1.Size = new Size(725, 28);
            // 
            // garvatecHelpProvider
            // 
            garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UILogMessages
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(contentPanel);
            Controls.Add(contentDetailPanel);
            Controls.Add(messageTreePanelGroup);
            Controls.Add(TopRebar1);
            garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_LogMessages_Introduction.html");
            garvatecHelpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            Name = "UILogMessages";
            garvatecHelpProvider.SetShowHelp(this, true);
            Size = new Size(725, 566);
            ((ISupportInitialize)mainPanelManager).EndInit();
            ((ISupportInitialize)messageTreePanelGroup).EndInit();
            messageTreePanelGroup.ResumeLayout(false);
            ((ISupportInitialize)classMessageTreePanel).EndInit();
            classMessageTreePanel.ResumeLayout(false);
            ((ISupportInitialize)categoryMessageTreePanel).EndInit();
            categoryMessageTreePanel.ResumeLayout(false);
            ((ISupportInitialize)contentDetailPanel).EndInit();
            contentDetailPanel.ResumeLayout(false);
            contentDetailPanelContainer.ResumeLayout(false);
            ((ISupportInitialize)contentPanel).EndInit();
            contentPanel.ResumeLayout(false);
            uiPanel0Container.ResumeLayout(false);
            messagesGraphGridSplitContainer.Panel1.ResumeLayout(false);
            messagesGraphGridSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)messagesGraphGridSplitContainer).EndInit();
            messagesGraphGridSplitContainer.ResumeLayout(false);
            messagesGridSplitContainer.Panel1.ResumeLayout(false);
            messagesGridSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)messagesGridSplitContainer).EndInit();
            messagesGridSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)messagesGrid).EndInit();
            messagesStatusBar.ResumeLayout(false);
            ((ISupportInitialize)detailPanel).EndInit();
            detailPanel.ResumeLayout(false);
            ((ISupportInitialize)exceptionPanel).EndInit();
            exceptionPanel.ResumeLayout(false);
            ((ISupportInitialize)commentPanel).EndInit();
            commentPanel.ResumeLayout(false);
            ((ISupportInitialize)detailXmlPanel).EndInit();
            detailXmlPanel.ResumeLayout(false);
            ((ISupportInitialize)sourceCodePanel).EndInit();
            sourceCodePanel.ResumeLayout(false);
            ((ISupportInitialize)messagesPanel).EndInit();
            messagesPanel.ResumeLayout(false);
            ((ISupportInitialize)mainCommandManager).EndInit();
            ((ISupportInitialize)BottomRebar1).EndInit();
            ((ISupportInitialize)mainToolBar).EndInit();
            ((ISupportInitialize)LeftRebar1).EndInit();
            ((ISupportInitialize)RightRebar1).EndInit();
            ((ISupportInitialize)TopRebar1).EndInit();
            TopRebar1.ResumeLayout(false);
            ResumeLayout(false);
        }
        
        /// <summary>
        /// Designer-created controls; the panels, split containers and commands here are the ones
        /// the SetDisplay methods show, hide and sync.
        /// </summary>
        private UIPanelManager mainPanelManager;
        private UIPanel messagesPanel;
        private UIPanelInnerContainer gridPanelContainer;
        private UIPanel detailPanel;
        private UIPanelInnerContainer detailPanelContainer;
        private Janus.Windows.Common.JanusSuperTip toolTipGenerator;
        private ImageList smallIconImages;

        private UIPanel commentPanel;
        private UIPanelInnerContainer commentPanelContainer;
        private UIPanel contentPanel;
        private UIPanelInnerContainer uiPanel0Container;
        private UIRebar TopRebar1;
        private UICommandBar mainToolBar;
        private UICommandManager mainCommandManager;
        private UIRebar BottomRebar1;
        private ImageList imagesCommandManager;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private SplitContainer messagesGraphGridSplitContainer;
        private SplitContainer messagesGridSplitContainer;
        private FilterEditor messagesFilter;
        /// <summary>
        /// The grid holding the bound messages; it also stores the mandatory and user filters and
        /// the highlight format conditions.
        /// </summary>
        private UIGridEX messagesGrid;
        /// <summary>
        /// Page picker hosted in the status bar, bound to m_LogMessagePages when paging is active.
        /// </summary>
        private UIComboBox cboPageSelect;
        private UICommand cmdViewResourceGraph;
        private UICommand cmdViewFilterEditor;
        private UICommand cmdViewFilterEditor1;
        private UICommand Separator1;
        private UICommand cmdNavMoveFirst;
        private UICommand cmdNavMovePrevious;
        private UICommand cmdNavMoveNext;
        private UICommand cmdNavMoveLast;
        private UICommand cmdNavMoveFirst1;
        private UICommand cmdNavMovePrevious1;
        private UICommand cmdNavMoveNext1;
        private UICommand cmdNavMoveLast1;
        private UICommand cmdViewGroupBy;
        private UICommand cmdViewGroupBy1;
        private UICommand cmdViewDetails;
        private UICommand cmdViewDetails1;
        private UICommand cmdNavFindText;
        private UICommand cmdNavFindNext;
        private UICommand cmdNavFindPrev;
        private UICommand Separator2;
        private UICommand cmdNavFindText1;
        private UICommand cmdNavFindPrev1;
        private UICommand cmdNavFindNext1;
        private UICommand cmdViewSeverityFilter;
        private UICommand cmdViewSeverityFilter1;
        private UICommand Separator3;
        private UICommand cmdViewSeverityFilterLabel;
        private UICommand cmdViewSeverityFilterLabel1;
        private UISessionSummaryGraph sessionSummaryGraph;
        private UICommand cmdViewResourceGraph1;
        private UIPanel exceptionPanel;
        private UIPanelInnerContainer exceptionPanelContainer;
        private UIPanel sourceCodePanel;
        private UIPanelInnerContainer sourceCodePanelContainer;
        private UIPanelGroup messageTreePanelGroup;
        private UIPanel categoryMessageTreePanel;
        private UIPanelInnerContainer categoryMessageTreePanelContainer;
        private UIPanel classMessageTreePanel;
        private UIPanelInnerContainer classMessageTreePanelContainer;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private UICommand cmdViewSelectLabel;
        private UICommand cmdViewSelect;
        private UICommand cmdViewSelectLabel1;
        private UICommand cmdViewSelect1;
        private UICommand cmdViewExportExcel;
        private UICommand cmdViewExportExcel1;
        private UICommand Separator4;
        private UIPanel detailXmlPanel;
        private UIPanelInnerContainer detailXmlPanelContainer;
        private UIPanel contentDetailPanel;
        private UIPanelInnerContainer contentDetailPanelContainer;
        private UILogMessageDetailView logMessageDetails;
        private Janus.Windows.UI.StatusBar.UIStatusBar messagesStatusBar;

        #endregion

        #region ISyncView implementation (simplified to fit usage of ISyncView in log messages view where it isn't attached to a repository)

        string ISyncView.Name
        {
            // Reports the control's Name to the sync view interface.
            get { return this.Name; }
        }

        #endregion

        #region LogMessagePage

        /// <summary>
        /// Represents a page of log messages from the grid.
        /// </summary>
        /// <remarks>
        /// Serves two roles - so we can bind to the datasource of the dropdown page 
        /// list, and so we can define indeces for items in the collection.
        /// </remarks>
        private class LogMessagePage
        {
            /// <summary>
            /// The page keeps the whole collection and copies its own range out on demand.
            /// </summary>
            private readonly LogMessageCollection m_Messages;
            private readonly int m_PageNumber;
            private readonly int m_StartOffset;
            private readonly int m_EndOffset;

            /// <summary>
            /// Offsets are inclusive indexes into the collection, with end at most Count − 1.
            /// </summary>
            public LogMessagePage(LogMessageCollection messages, int pageNumber, int startOffset, int endOffset)
            {
                m_Messages = messages;
                m_PageNumber = pageNumber;
                m_StartOffset = startOffset;
                m_EndOffset = endOffset;
            }

            public int PageNumber
            {
                get { return m_PageNumber; }
            }

            public int StartOffset
            {
                get { return m_StartOffset; }
            }

            public int EndOffset
            {
                get { return m_EndOffset; }
            }

            public List<LogMessage> GetMessages()
            {
                // The page is read past its end by the overlap, but never beyond the last message.
                // For page 1 of 600,000 messages (0–250,000) this returns 0–250,200, or 250,201
                // messages.
                int endOffset = Math.Min(m_EndOffset + LogMessagePageOverlap, m_Messages.Count - 1);
                // Capacity is the page size plus overlap, so a full page is filled without the
                // list resizing.
                List<LogMessage> messages = new List<LogMessage>(LogMessagePageSize + LogMessagePageOverlap);

                for (int i = m_StartOffset; i <= endOffset; i++)
                {
                    messages.Add(m_Messages[i]);
                }

                return messages;
            }

            public override string ToString()
            {
                // page number: date/time == "1: 3/13/2012 18:34:45
                return String.Format("{0}: {1:g}", PageNumber, m_Messages[StartOffset].Timestamp);
            }
        }

        #endregion
    }
}
