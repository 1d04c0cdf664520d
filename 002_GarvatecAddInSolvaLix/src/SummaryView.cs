using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Solvalix.Gemini.Commons.Dto;
using Janus.Windows.GridEX;
using SortOrder = Janus.Windows.GridEX.SortOrder;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Displays summary information about sessions
    /// </summary>
    public class SummaryView : XtraUserControl, ISessionSummaryView
    {
        private const string DefaultTitle = "Gemini Issues with Sessions";
        private const string EmptyGridSearchingText = "Searching for Issues...";
        private const string EmptyGridNoIssuesText = @"";
        private const string EmptyGridNotAvailableText = "Server not available";

        private IRepositoryAddInContext m_Context;
        private AddInController m_Controller;

        private ISessionSummaryCollection m_SessionSummaries;
        private Dictionary<Guid, ISessionSummary> m_SessionIds;
        private List<ISessionSummary> m_SelectedItems;
        private string m_Title;
        private string m_SelectedItemsLabel;
        private readonly object m_Lock = new object();

        private bool m_Initialized;
        private IssueList m_IssueList;
        private List<IssueController> m_FilteredIssueList;
        private volatile int m_CurrentIssueId;
        private IList<Guid> m_IssueSessionIds;
        private IssueDto m_CurrentIssue;
        private IssueListView m_CurrentView;
        private bool m_ShowAvailableSessionsOnly = true;
        private volatile bool m_SearchFailed;

        private IContainer components;
        private UIGridEX issueListGridView;
        private HelpProvider garvatecHelpProvider;

        /// <summary>
        /// Creates a new unitialized instance of SummaryView
        /// </summary>
        public SummaryView()
        {
            InitializeComponent();

            issueListGridView.SetOption(UIGridEXCommand.UseAlternatingBackColor, false);
            issueListGridView.SetOption(UIGridEXCommand.UseContextMenu, false);

            // Groups by display name, so equal names fall into one group, but sorts by the numeric
            // value so the order follows rank rather than the alphabet.
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Priority)].GroupComparer = new NameValueComparer(false);
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Priority)].SortComparer = new NameValueComparer(true);
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Severity)].GroupComparer = new NameValueComparer(false);
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Severity)].SortComparer = new NameValueComparer(true);
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Status)].GroupComparer = new NameValueComparer(false);
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Status)].SortComparer = new NameValueComparer(true);

            //make sure that all the controls are drawn using the right Font for this machine
            FormTools.ApplyOSFont(this);

            m_Title = DefaultTitle;
        }

        #region ISessionSummaryView Members

        /// <summary>
        /// Raised whenever the title of this view changes
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// Raised whenever the selection of summaries within the view changes
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised whenever the user performs the actions intended to select a new view
        /// </summary>
        public event EventHandler SelectView;

        /// <summary>
        /// Raised when the issue displayed in this view changes
        /// </summary>
        public event EventHandler CurrentIssueChanged;

        /// <summary>
        /// Identifies the title that should be displayed for this view
        /// </summary>
        [Browsable(false)]
        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// The control of context menu styles which should be used to drive all context menus on this control
        /// </summary>
        public DevExpress.XtraBars.BarManager BarManager
        {
            get { return issueListGridView.BarManager; }
            set { issueListGridView.BarManager = value; }
        }

        /// <summary>
        /// The icon to use to represent this view
        /// </summary>
        [Browsable(false)]
        public Icon Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Initializes the view with the information necessary to display it
        /// </summary>
        /// <param name="context">The context object provided by the add-in support</param>
        public void Initialize(IRepositoryAddInContext context)
        {
            // This layout is narrow, so it keeps only the ID, Title, Status and LastUpdated
            // columns. Status and LastUpdated can still be hidden on each refresh.
            HideColumn(IssueListColumn.AssignedTo);
            HideColumn(IssueListColumn.Component);
            HideColumn(IssueListColumn.DueDate);
            HideColumn(IssueListColumn.ErrorCount);
            HideColumn(IssueListColumn.Priority);
            HideColumn(IssueListColumn.Project);
            HideColumn(IssueListColumn.Severity);
            HideColumn(IssueListColumn.SessionCount);
            HideColumn(IssueListColumn.TopVersion);
            HideColumn(IssueListColumn.HaveLocalSessions);

            m_Context = context;
            m_Controller = (AddInController)context.Controller;
            m_Initialized = true;

            // Sets the label and an empty selection before the first data arrives.
            SetDisplayIssue(null);

            // Binds the still-empty list and shows the searching text while the first search runs.
            ThreadSafeDisplayIssueList();

            PerformSearch();

            issueListGridView.ColumnAutoResizeMinWidth = 500;

            // Subscribed last, so a change raised during initialization does not start a second
            // search. The handler is removed in Dispose.
            m_Controller.IssueListChanged += Controller_IssueListChanged;
        }

        /// <summary>
        /// Initializes the view for use in the RepositoryView screen of the AddIn
        /// </summary>
        public void InitializeForRepositoryView(IRepositoryAddInContext context)
        {
            HideColumn(IssueListColumn.HaveLocalSessions);

            m_Context = context;
            m_Controller = (AddInController)context.Controller;
            m_Initialized = true;

            SetDisplayIssue(null);

            ThreadSafeDisplayIssueList();

            PerformSearch();

            m_Controller.IssueListChanged += Controller_IssueListChanged;

            issueListGridView.ColumnAutoResizeMinWidth = 1200;

            //and also add the additional views
            InitializeViews();
        }

        /// <summary>
        /// Invoked after changing the application configuration to allow the add-in to refresh its display and settings as necessary
        /// </summary>
        public void ConfigurationChanged()
        {
            PerformSearch();
        }

        /// <summary>
        /// Invoked when the view becomes active, and ready for real-time updates
        /// </summary>
        public void ActivateView()
        {
            //nothing to do at this time.
        }

        /// <summary>
        /// Invoked when the view is no longer active
        /// </summary>
        public void DeactivateView()
        {
            //nothing to do at this time.
        }

        /// <summary>
        /// Identifies the session database that is the current source of information and toggles interactivity based on whether this is the live session.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public ISessionSummaryCollection SessionSummaries
        {
            get { return m_SessionSummaries; }
            set
            {
                SetDisplaySummaries(value);
            }
        }

        /// <summary>
        /// Identifies the currently selected sessions
        /// </summary>
        [Browsable(false)]
        public IList<ISessionSummary> SelectedItems
        {
            get { return m_SelectedItems; }
        }

        /// <summary>
        /// A user friendly label for the currently selected set of sessions.
        /// </summary>
        [Browsable(false)]
        public string SelectedItemsLabel
        {
            get { return m_SelectedItemsLabel; }
        }

        /// <summary>
        /// Shows the specified column, if it exists
        /// </summary>
        public void ShowColumn(IssueListColumn column)
        {
            issueListGridView.RootTable.Columns[GetColumnName(column)].Visible = true;
        }

        /// <summary>
        /// Hides the specified column, if it exists
        /// </summary>
        public void HideColumn(IssueListColumn column)
        {
            issueListGridView.RootTable.Columns[GetColumnName(column)].Visible = false;
        }

        /// <summary>
        /// The current issue that is being viewed in the active Repository View page.
        /// </summary>
        /// <remarks>The information about this issue is the latest available but is not guaranteed to be complete because some data may be set asynchronously</remarks>
        [Browsable(false)]
        public IssueDto CurrentIssue
        {
            get { return m_CurrentIssue; }
        }

        /// <summary>
        /// The ID (in the Gemini client project database) of the issue currently being displayed.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(false)]
        public int CurrentIssueId
        {
            get { return m_CurrentIssueId; }
            set { SetCurrentIssue(value); }
        }

        /// <summary>
        /// The view that was last selected in this view.
        /// </summary>
        [DefaultValue(IssueListView.None)]
        public IssueListView View
        {
            get
            {
                return m_CurrentView;
            }
            set
            {
                SetDisplayView(value);
            }
        }

        /// <summary>
        /// Indicates whether or not the list should be restricted to sessions that are available on this machine
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAvailableSessionsOnly
        {
            get { return m_ShowAvailableSessionsOnly; }
            set
            {
                // Does not filter again by itself. The new value applies from the next search.
                m_ShowAvailableSessionsOnly = value;
            }
        }

        #endregion

        /// <summary>
        /// Called whenever the current issue changes in the display.
        /// </summary>
        protected virtual void OnCurrentIssueChanged()
        {
            EventHandler localEvent = CurrentIssueChanged;
            if (localEvent != null)
                localEvent(this, new EventArgs());
        }

        /// <summary>
        /// Called whenever the selected sessions change.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            EventHandler localEvent = SelectionChanged;
            if (localEvent != null)
                localEvent(this, new EventArgs());
        }

        /// <summary>
        /// Called whenever the user performs the actions intended to select this view.
        /// </summary>
        protected virtual void OnSelectView()
        {
            EventHandler localEvent = SelectView;
            if (localEvent != null)
                localEvent(this, new EventArgs());
        }

        private void ReleaseManagedResources()
        {
            if (m_Controller != null)
                m_Controller.IssueListChanged -= Controller_IssueListChanged;
        }

        /// <summary>
        /// Also add all the additional views we support
        /// </summary>
        private void InitializeViews()
        {
            UIGridEXView newView;

            newView = new UIGridEXView(IssueListView.ByProject.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.Project), SortOrder.Ascending));
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.Priority), SortOrder.Descending));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);

            newView = new UIGridEXView(IssueListView.BySeverity.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.Severity), SortOrder.Descending));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);

            newView = new UIGridEXView(IssueListView.ByPriority.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.Priority), SortOrder.Descending));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);

            newView = new UIGridEXView(IssueListView.ByAssignedTo.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.AssignedTo), SortOrder.Descending));
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.LastUpdated), SortOrder.Descending, GroupInterval.DateWeekly));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);

            newView = new UIGridEXView(IssueListView.ByUpdateDate.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.LastUpdated), SortOrder.Descending, GroupInterval.DateWeekly));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);

            newView = new UIGridEXView(IssueListView.ByDueDate.ToString());
            newView.Group.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.DueDate), SortOrder.Descending, GroupInterval.DateWeekly));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.Priority), SortOrder.Descending));
            newView.Sort.Add(new UIGridEXViewGroup(GetColumnName(IssueListColumn.IssueId), SortOrder.Descending));
            issueListGridView.Views.Add(newView.Name, newView);
        }

        /// <summary>
        /// Converts a value in the <see cref="IssueListColumn"/> enum to the corresponding column name in code
        /// </summary>
        private static string GetColumnName(IssueListColumn column)
        {
            switch (column)
            {
                case IssueListColumn.AssignedTo:
                case IssueListColumn.Component:
                case IssueListColumn.Project:
                case IssueListColumn.LastUpdated:
                case IssueListColumn.Priority:
                case IssueListColumn.Severity:
                case IssueListColumn.Status:
                case IssueListColumn.DueDate:
                case IssueListColumn.IssueId:
                case IssueListColumn.Title:
                case IssueListColumn.TopVersion:
                case IssueListColumn.SessionCount:
                case IssueListColumn.ErrorCount:
                case IssueListColumn.HaveLocalSessions:
                    return column.ToString();

                default:
                    throw new ArgumentOutOfRangeException("column");
            }
        }

        /// <summary>
        /// Runs on the UI thread only, because it drives the grid directly.
        /// </summary>
        private void SetCurrentIssue(int issueId)
        {
            // Zero means no issue, so nothing is searched for. The grid Find moves the current row
            // to the first row whose IssueId equals the value.
            if (issueId == 0)
                return; //nothing we can do for this

            issueListGridView.Find(
                issueListGridView.RootTable.Columns[IssueListColumn.IssueId.ToString()],
                Janus.Windows.GridEX.ConditionOperator.Equal,
                issueId, 0, 0);
        }

        /// <summary>
        /// The text shown when the grid has no rows.
        /// </summary>
        private void SetGridEmptyText(string label)
        {
            issueListGridView.BuiltInTexts[GridEXBuiltInText.NoDataText] = label;
        }

        /// <summary>
        /// Performs a background search for issues and filters them based on the currently selected sessions
        /// </summary>
        private void PerformSearch()
        {
            // Calls made before Initialize would find no controller or context to search with.
            if (!m_Initialized) //can't settle down until we're initialized
                return;

            UseWaitCursor = true;
            SetGridEmptyText(EmptyGridSearchingText);

            // The search runs off the UI thread. Its result comes back through
            // ThreadSafeDisplayIssueList.
            ThreadPool.QueueUserWorkItem(AsyncPerformSearch);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Any shared state it touches goes through m_Lock or
        /// volatile fields.
        /// </summary>
        private void AsyncPerformSearch(object state)
        {
            try
            {
                // Read outside the lock because fetching the list may be slow. Only the assignment
                // and the filtering are done under the lock.
                IssueList newIssues = m_Controller.IssueList;

                lock (m_Lock)
                {
                    m_IssueList = newIssues;
                    CalculateSessionIssues();
                }

                // Volatile, so the UI thread reads the latest outcome when it chooses the
                // empty-grid text.
                m_SearchFailed = false;
                ThreadSafeDisplayIssueList();
            }
            catch (System.Exception ex)
            {
                // Any failure is logged and shown as "Server not available" rather than escaping
                // the thread pool, where an unhandled exception would end the process.
                m_Context.Log.Warning(ex, "AddIn.SolvaLix", "Unable to complete background search due to exception", ex.Message, null);
                m_SearchFailed = true;
                // The display is refreshed even after a failure so the wait cursor and the
                // searching text are cleared.
                try
                {
                    ThreadSafeDisplayIssueList();
                }
                catch
                {
                    //ignore trouble updating the display after we're unhappy
                }
            }
        }

        /// <summary>
        /// Must be called within a lock. Iterates the issue list and identifies issues relevant to the current set of sessions.
        /// </summary>
        private void CalculateSessionIssues()
        {
            // The lock is re-entrant, so taking it here again is harmless when AsyncPerformSearch
            // already holds it. Every read and write of the filtered list and the session
            // dictionary goes through this same lock.
            lock (m_Lock)
            {
                //first build the list of ALL issues with sessions, as we always need to know that count, even if we filter to only local issues.
                m_FilteredIssueList = new List<IssueController>();
                if (m_IssueList != null && m_IssueList.Issues != null)
                {
                    //go through the Issue List and find only IssueControllers with relevant sessions
                    foreach (IssueController controller in m_IssueList.Issues)
                    {
                        // Set only by the branch that adds every issue. Once it is set, a later
                        // local session still marks HaveLocalSessions but does not add the issue a
                        // second time.
                        bool included = false;

                        //inspect each session
                        foreach (Guid sessionId in controller.GetSessionIds())
                        {
                            //issue has a session we can see locally
                            if ((m_SessionIds != null) && m_SessionIds.ContainsKey(sessionId))
                            {
                                // The flag is only ever set to true here and never cleared, so an
                                // issue keeps it after its sessions stop being local.
                                controller.HaveLocalSessions = true;
                                if (!included)
                                    m_FilteredIssueList.Add(controller);
                                break; //no sense looking at more sessions
                            }

                            //otherwise, see if we want to include issues
                            if ((m_ShowAvailableSessionsOnly == false) && !included)
                            {
                                m_FilteredIssueList.Add(controller);
                                included = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the list of sessions to filter issues by and redoes the filter.
        /// Automatically starts a background search.
        /// </summary>
        private void SetDisplaySummaries(ISessionSummaryCollection summaries)
        {
            lock (m_Lock)
            {
                m_SessionSummaries = summaries;

                //build our session ID dictionary
                m_SessionIds = new Dictionary<Guid, ISessionSummary>();
                if (m_SessionSummaries != null)
                {
                    foreach (ISessionSummary summary in m_SessionSummaries)
                    {
                        // Add throws on a duplicate Id, so the summary collection must not hold
                        // two summaries with the same session id.
                        m_SessionIds.Add(summary.Id, summary);
                    }
                }
            }

            //do a new search - this will check to see whether there are associated issues.
            PerformSearch();
        }

        /// <summary>
        /// Opens the selected Issue in a web browser.
        /// </summary>
        /// <param name="selectedIssue"></param>
        private void OpenIssue(IssueController selectedIssue)
        {
            //figure out what issue was selected
            if (selectedIssue == null)
                return;

            // An Id of zero means the issue has no identity in the tracker, so the site is opened
            // without a specific issue.
            if (selectedIssue.Issue.Id != 0) //if it has a valid ID... Use web service
                m_Controller.WebSiteOpenIssue(selectedIssue.Issue.Id, selectedIssue.Issue.ProjectCode, selectedIssue.Issue.Entity.ProjectId); //open it
            else //no issue ID
                m_Controller.WebSiteOpen(null); //Use web site
        }

        /// <summary>
        /// Refreshes the entire display from the current data in a fashion that's safe to invoke at any time from any thread.
        /// </summary>
        private void ThreadSafeDisplayIssueList()
        {
            // The worker thread can finish after the control is closed. Touching a disposed
            // control would throw.
            if (Disposing || IsDisposed)
                return;

            if (InvokeRequired)
            {
                MethodInvoker localMethod = ThreadSafeDisplayIssueList;
                // Invoke blocks the worker thread until the refresh finishes, so two searches
                // cannot paint their results in the opposite order.
                Invoke(localMethod); //not BeginInvoke, as that could result in out of order display refreshes
                return;
            }

            //show and hide particular columns, we do this here instead of in initialization so that we
            //don't force a re-display of the whole grid twice on add-in start.
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.Status)].Visible = (m_Controller.UserConfiguration.IssueStatusFilter == IssueStatus.All);
            // LastUpdated is shown only when the control is wider than 500 pixels. The check runs
            // on each refresh, not on resize.
            issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.LastUpdated)].Visible = (Width > 500);

            GridEXColumn assignedToColumn = issueListGridView.RootTable.Columns[GetColumnName(IssueListColumn.AssignedTo)];
            assignedToColumn.HasValueList = true;
            assignedToColumn.ValueList.PopulateValueList(m_Controller.GeminiConfigCache.Users.Values, "UserID", "FullName");

            //SetDataBinding is the fastest way to update the displayed cases
            List<IssueController> boundIssueList = null;
            lock (m_Lock)
            {
                if (m_FilteredIssueList != null)
                    boundIssueList = new List<IssueController>(m_FilteredIssueList);
            }
            issueListGridView.SetDataBinding(boundIssueList, String.Empty);

            //then adjust the size of the columns to the size of the content
            ((System.Windows.Forms.Control)issueListGridView).BindingContext = new BindingContext();
            foreach (GridEXColumn column in issueListGridView.RootTable.Columns)
            {
                if (column.Visible)
                    column.AutoSize();
            }

            // Called directly because binding new data does not raise Resize. The ID and Title
            // widths are recomputed for the new rows.
            caseListGridView_Resize(issueListGridView, new EventArgs());

            if (m_SearchFailed)
                SetGridEmptyText(EmptyGridNotAvailableText);
            else
                SetGridEmptyText(EmptyGridNoIssuesText);

            UpdateSelectedSessions();

            // Clears the wait cursor that PerformSearch set, on both the success path and the
            // failure path.
            UseWaitCursor = false;
        }

        /// <summary>
        /// Identifies the issue to treat as the current issue.
        /// </summary>
        private void SetDisplayIssue(IssueController selectedIssue)
        {
            lock (m_Lock)
            {
                m_CurrentIssueId = (selectedIssue == null ? 0 : selectedIssue.Issue.Id);
                m_CurrentIssue = (selectedIssue == null ? null : selectedIssue.Issue);

                // Zero or negative means no issue is chosen, and the label falls back to the
                // controller's filter caption.
                if (m_CurrentIssueId <= 0)
                {
                    m_SelectedItemsLabel = "Sessions for " + m_Controller.FilterCaption;
                }
                else
                {
                    m_SelectedItemsLabel = String.Format("Sessions associated with issue {0}", m_CurrentIssueId);
                }

                m_IssueSessionIds = (selectedIssue == null ? null : selectedIssue.GetSessionIds());
            }

            // Called after the lock is released so that SelectionChanged handlers do not run while
            // the lock is held.
            UpdateSelectedSessions();

            //notify that we changed our issue, regardless of whether it changed relative to the repository view
            OnCurrentIssueChanged();
        }

        /// <summary>
        /// Iterates the known sessions and the known issues to figure out what sessions to present as "selected".
        /// </summary>
        private void UpdateSelectedSessions()
        {
            List<ISessionSummary> newSelection;

            lock (m_Lock)
            {
                newSelection = new List<ISessionSummary>();
                // A null or empty id list always gives an empty selection, never a null one.
                if ((m_SessionSummaries != null) && (m_IssueSessionIds != null) && (m_IssueSessionIds.Count > 0))
                {
                    //enumerate summaries so the resulting list respects the sorting in the collection
                    foreach (ISessionSummary summary in m_SessionSummaries)
                    {
                        if (m_IssueSessionIds.Contains(summary.Id))
                            newSelection.Add(summary);
                    }
                }

                m_SelectedItems = newSelection;
            }

            OnSelectionChanged();
        }
        /// <summary>
        /// Selects the specified view
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplayView(IssueListView value)
        {
            m_CurrentView = value;

            if (issueListGridView.Views.Count > 0)
            {
                string displayViewName;
                switch (value)
                {
                    case IssueListView.None:
                        // A null name goes back to the grid's default layout.
                        displayViewName = null;
                        break;

                    case IssueListView.ByProject:
                    case IssueListView.BySeverity:
                    case IssueListView.ByPriority:
                    case IssueListView.ByAssignedTo:
                    case IssueListView.ByUpdateDate:
                    case IssueListView.ByDueDate:
                        displayViewName = value.ToString();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("value");
                }

                issueListGridView.SetView(displayViewName);

                // Keeps the selected row in sight after regrouping, or else scrolls to the first
                // row.
                if ((issueListGridView.CurrentRow != null) && (issueListGridView.CurrentRow.Selected))
                {
                    issueListGridView.EnsureVisible();
                }
                else
                {
                    if (issueListGridView.RowCount > 0)
                        issueListGridView.EnsureVisible(0);
                }
            }
        }

        private void Controller_IssueListChanged(object sender, EventArgs e)
        {
            //kick off a new background search
            PerformSearch();
        }

        private void GeminiSummaryView_Enter(object sender, EventArgs e)
        {
            OnSelectView();
        }

        private void caseListGridView_SelectionChanged(object sender, EventArgs e)
        {
            IssueController selectedIssue = null;

            //find the selected issue
            if (issueListGridView.SelectedItems.Count > 0)
            {
                foreach (GridEXSelectedItem selectedItem in issueListGridView.SelectedItems)
                {
                    if (selectedItem.RowType == RowType.Record)
                    {
                        selectedIssue = (IssueController)(selectedItem.GetRow().DataRow);
                        break;
                    }
                }
            }

            // The lock is re-entrant, so SetDisplayIssue taking it again does not deadlock.
            lock (m_Lock)
            {
                SetDisplayIssue(selectedIssue); // may also be null
            }
        }

        private void caseListGridView_LinkClicked(object sender, ColumnActionEventArgs e)
        {
            if (e.Column.Key == "IssueId")
            {
                // GetRow with no arguments returns the current row, which is the row whose link
                // was clicked.
                IssueController selectedIssue = (IssueController)issueListGridView.GetRow().DataRow;

                OpenIssue(selectedIssue);
            }
        }

        private void caseListGridView_Resize(object sender, EventArgs e)
        {
            if (issueListGridView.RowCount > 0)
            {
                GridEXColumn idColumn = issueListGridView.RootTable.Columns[IssueListColumn.IssueId.ToString()];
                GridEXColumn titleColumn = issueListGridView.RootTable.Columns[IssueListColumn.Title.ToString()];

                //fixed width for ID
                idColumn.Width = TextRenderer.MeasureText("MMMMMM", issueListGridView.Font).Width; //adjust to current font

                //auto width for case
                titleColumn.AutoSize();
                // The title is clamped so it does not run past the grid. For example, with a grid
                // 400 wide and an ID column 60 wide, the title becomes 370.
                if (titleColumn.Width > issueListGridView.Width)
                {
                    titleColumn.Width = issueListGridView.Width - (idColumn.Width / 2); //don't need the full ID size for this
                }
            }
        }

        private void issueListGridView_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                GridEXCell dueDateCell = e.Row.Cells[GetColumnName(IssueListColumn.DueDate)];
                DateTime? dueDate = (DateTime?)dueDateCell.Value;
                // The default DateTime value stands for "no due date", so it is shown as blank
                // instead of as year one.
                if ((dueDate == null) || (dueDate.Value == new DateTime()))
                {
                    dueDateCell.Text = null;
                }

                //update the priority, severity and status
                IssueDto currentIssue = ((IssueController)e.Row.DataRow).Issue;

                e.Row.Cells[GetColumnName(IssueListColumn.Priority)].Text = currentIssue.Priority;
                e.Row.Cells[GetColumnName(IssueListColumn.Severity)].Text = currentIssue.Severity;
                e.Row.Cells[GetColumnName(IssueListColumn.Status)].Text = currentIssue.Status;
                return;
            }
            else if (e.Row.RowType == RowType.GroupHeader)
            {
                //if it's a group of priorities or severities, adjust the label to be our text
                string columnKey = e.Row.Group.Column.Key;
                if (columnKey.Equals(GetColumnName(IssueListColumn.Priority)) || columnKey.Equals(GetColumnName(IssueListColumn.Severity)) || columnKey.Equals(GetColumnName(IssueListColumn.Status)))
                {
                    GridEXRow[] childRows = e.Row.GetChildRecords();

                    if ((childRows != null) && (childRows.Length > 0))
                    {
                        // All rows in a group share the grouped value, so the first child's text
                        // is used as the caption.
                        IssueDto issue = ((IssueController)(childRows[0].DataRow)).Issue;

                        string title = e.Row.GroupCaption;
                        if (columnKey.Equals(GetColumnName(IssueListColumn.Priority)))
                        {
                            title = issue.Priority;
                        }
                        else if (columnKey.Equals(GetColumnName(IssueListColumn.Severity)))
                        {
                            title = issue.Severity;
                            foreach (GridEXRow childRow in childRows)
                            {
                                IssueDto childRowIssue = ((IssueController)(childRow.DataRow)).Issue;
                                if (childRowIssue.Severity != title)
                                {
                                    Debugger.Break();
                                }
                            }
                        }
                        else if (columnKey.Equals(GetColumnName(IssueListColumn.Status)))
                        {
                            title = issue.Status;
                        }

                        // For example, a group of 1234 rows reads "High (1,234 cases)".
                        e.Row.GroupCaption = String.Format("{0} ({1:N0} cases)", title, childRows.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes first so the controller holds no reference to this disposed view.
                ReleaseManagedResources();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout issueListGridView_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryView));
            this.issueListGridView = new Garvatec.Windows.UI.UIGridEX();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.issueListGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // issueListGridView
            // 
            this.issueListGridView.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.issueListGridView.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.issueListGridView.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.issueListGridView.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            issueListGridView_DesignTimeLayout.LayoutString = resources.GetString("issueListGridView_DesignTimeLayout.LayoutString");
            this.issueListGridView.DesignTimeLayout = issueListGridView_DesignTimeLayout;
            this.issueListGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.issueListGridView.EmptyGridInfoAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.issueListGridView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.issueListGridView.GridLines = Janus.Windows.GridEX.GridLines.None;
            this.issueListGridView.GroupByBoxVisible = false;
            this.issueListGridView.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
            this.issueListGridView.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.issueListGridView.Location = new System.Drawing.Point(0, 0);
            this.issueListGridView.Name = "issueListGridView";
            this.issueListGridView.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Silver;
            this.issueListGridView.Size = new System.Drawing.Size(320, 172);
            this.issueListGridView.TabIndex = 27;
            this.issueListGridView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.issueListGridView.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.issueListGridView_FormattingRow);
            this.issueListGridView.SelectionChanged += new System.EventHandler(this.caseListGridView_SelectionChanged);
            this.issueListGridView.LinkClicked += new Janus.Windows.GridEX.ColumnActionEventHandler(this.caseListGridView_LinkClicked);
            this.issueListGridView.Resize += new System.EventHandler(this.caseListGridView_Resize);
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // SummaryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.issueListGridView);
            this.garvatecHelpProvider.SetHelpKeyword(this, "ThirdParty_Gemini_GettingStarted.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(300, 76);
            this.Name = "SummaryView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(320, 174);
            this.Enter += new System.EventHandler(this.GeminiSummaryView_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.issueListGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region IComparer for disamiguating name/value pairs

        /// <summary>
        /// Groups on Name when built with false and sorts on Value when built with true. Nulls sort
        /// before any value. Cast values must be NameValuePair of int, or the cast throws.
        /// </summary>
        private class NameValueComparer : IComparer
        {
            private bool m_UseValue;

            /// <summary>
            /// Creates a new NameValueComparer with the specified comparison logic
            /// </summary>
            public NameValueComparer(bool compareValues)
            {
                m_UseValue = compareValues;
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                if ((Object.ReferenceEquals(x, null)) && (Object.ReferenceEquals(y, null)))
                    return 0;

                if (Object.ReferenceEquals(x, null))
                    return -1;

                if (Object.ReferenceEquals(y, null))
                    return 1;

                NameValuePair<int> left = (NameValuePair<int>)x;
                NameValuePair<int> right = (NameValuePair<int>)y;

                if (m_UseValue)
                    return left.Value.CompareTo(right.Value);

                return left.Name.CompareTo(right.Name);
            }

            #endregion
        }

        #endregion

    }
}
