/*
 * Shows a sessions grid above a detail pane for one session, in a two-row table layout, and turns
 * user actions into events that carry lists of session Guids for the host to handle. The grid's
 * selection decides which session the detail pane shows. Commands from the grid, the Remove button
 * and the detail pane are raised again as this control's own events. The assigned session
 * collection is handed to the grid, and its ListChanged event keeps the heading label current.
 * Initialize must run after construction: it passes the repository to both child controls, resets
 * the grid's default view, subscribes to the grid's events and applies the starting list and
 * detail views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Linq;
using DevExpress.Data;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Holds no session logic of its own. It routes state between the grid (sessionsList), the
    /// detail pane (sessionDetails), the label and the view buttons.
    /// </summary>
    public class UISessionsMasterDetail : DevExpress.XtraEditors.XtraUserControl
    {
        private const int SessionsListRowIndex = 0;
        /// <summary>
        /// Index into mainTableLayoutPanel.RowStyles of the detail row, the absolute 250-pixel row.
        /// ActionDetailShowHide collapses this row by setting its height to zero.
        /// </summary>
        private const int SessionDetailsRowIndex = 1;

        /// <summary>The log category to use when writing messages about this control</summary>
        internal const string LogCategory = "Loupe.User Interface.Repository View";

        /// <summary>
        /// Holds the detail row height captured when the row is hidden, so showing it again
        /// restores that height. It is written only in the hide branch of ActionDetailShowHide.
        /// From the designer layout the first toggle stores 250.
        /// </summary>
        private float m_SessionDetailsExpandedRowHeight;
        private IAnalystRepository m_Repository;
        /// <summary>
        /// The collection currently shown. The same reference is given to the grid, and this
        /// control subscribes to its ListChanged while it holds it.
        /// </summary>
        private SessionSummaryCollection m_SessionsList;
        private string m_SessionsListLabel;
        private string m_EmptySessionsListLabel;
        private UserPreferencesManager m_UserPreferencesManager;
        /// <summary>
        /// The view menu item that a click on the body of btnSelectView replays. It starts as the
        /// Default item and is replaced by each call to ActionSessionsGridSetView.
        /// </summary>
        private BarButtonItem m_DefaultAction;
        private BarManager m_BarManager;

        /// <summary>An event that is called when the user wants to download the files associated with a session.</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsDownload;

        /// <summary>An event that is called when the user has requested an export of session or sessions</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsExport;

        /// <summary>An event that is called when the user has requested to open a session</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;

        /// <summary>An event that is called when the user has requested to open a session full screen</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;

        /// <summary>An event that is called when the user has requested a session be removed</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;

        /// <summary>An event that is called when the user has requested a session be marked read</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;

        /// <summary>An event that is called when the user has requested a session be marked unread</summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

        /// <summary>
        /// Event that is raised when the list view changes.
        /// </summary>
        public event EventHandler ListViewChanged;

        /// <summary>
        /// Event that is raised when the details view changes.
        /// </summary>
        public event EventHandler DetailsViewChanged;

        #region Constructor

        /// <summary>
        /// Constructs a master detail view
        /// </summary>
        public UISessionsMasterDetail()
        {
            //initialize the form
            InitializeComponent();

            // Sessions is still null here, so DisplaySessionsListLabel takes its empty branch,
            // which also disables the Remove button until sessions arrive.
            m_DefaultAction = barButtonSessionsViewDefault;
            sessionDetails.View = SessionDetailsView.Details;
            DisplaySessionsListLabel();

            // The Remove button's visibility mirrors the grid's AllowRemove flag. The AllowRemove
            // setter below keeps the two in step after construction.
            btnSessionsRemove.Visible = sessionsList.AllowRemove;

            //we need to tweak some global settings for this form
            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(this.garvatecHelpProvider);
        }
        #endregion Constructor
        
        #region BarManager

        /// <summary>
        /// Gets or sets the <see cref="BarManager"/>.
        /// </summary>
        [Description("The bar manager to use for context menus in the tree view"), DefaultValue(null), Browsable(true)]
        public BarManager BarManager
        {
            // Returns the cached field rather than reading the value back from the grid.
            get { return m_BarManager; }
            set
            {
                m_BarManager = value;
                // Forwarded so the grid builds its context menus on the same bar manager.
                sessionsList.BarManager = value;
            }
        }

        #endregion

        #region Session Lists and Fields

        /// <summary>
        /// Gets or sets the label to use when there are sessions.
        /// </summary>
        [Description("The label to use for the list of sessions"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string SessionListLabel
        {
            get { return m_SessionsListLabel; }
            set
            {
                // Refreshing at once lets the change show whether or not the list is currently
                // empty.
                m_SessionsListLabel = value;
                DisplaySessionsListLabel();
            }
        }

        /// <summary>
        /// Gets or sets the label to use when there are no sessions.
        /// </summary>
        [Description("The label to use for the list of sessions when there are no sessions"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string EmptySessionListLabel
        {
            get { return m_EmptySessionsListLabel; }
            set
            {
                // Null is allowed. DisplaySessionsListLabel then falls back to SessionListLabel
                // for the empty case.
                m_EmptySessionsListLabel = value;
                DisplaySessionsListLabel();
            }
        }


        /// <summary>Gets or sets the list of sessions to display in this control.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public SessionSummaryCollection Sessions
        {
            get { return m_SessionsList; }
            set
            {
                // SetDisplaySessions does the event re-subscription and the label refresh, so the
                // getter and setter are not symmetric field accessors.
                SetDisplaySessions(value);
            }
        }
        #endregion Session Lists

        #region Event Handlers

        private void btnSessionsRemove_Click(object sender, EventArgs e)
        {
            // Reads the grid's live selection. An empty selection raises no event.
            IList<Guid> sessionIds = sessionsList.SelectedSessions;
            if(sessionIds.Count > 0)
                OnSessionsRemove(sessionIds);
        }

        private void sessionsList_RowDoubleClick(object sender, SelectedItemsEventArgs<ISessionSummary> e)
        {
            // Projects the clicked summaries to their Ids so the Open event carries Guids like
            // every other command event.
            List<Guid> sessionIds = e.SelectedItems.Select(selectedItem => selectedItem.Id).ToList();
            if (sessionIds.Count > 0)
                OnSessionsOpen(sessionIds);
        }

        private void sessionsList_SelectionChanged(object sender, EventArgs e)
        {
            // The detail pane is updated first, then Remove is enabled only while at least one
            // session is selected.
            DisplaySession();

            //see if we should enable or disable the remove button
            btnSessionsRemove.Enabled = (sessionsList.SelectedSessions.Count > 0);
        }

        /// <summary>
        /// Grid command events are raised again unchanged, with this control as sender. Export,
        /// Open, OpenFullScreen, Remove, MarkRead and MarkUnread below follow the same pattern.
        /// </summary>
        private void sessionsList_SessionsDownload(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsDownload(e.SelectedItems);
        }

        private void sessionsList_SessionsExport(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsExport(e.SelectedItems);
        }

        private void sessionsList_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpen(e.SelectedItems);
        }

        private void sessionsList_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpenFullScreen(e.SelectedItems);
        }

        private void sessionsList_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsRemove(e.SelectedItems);
        }

        private void sessionsList_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkUnread(e.SelectedItems);
        }

        private void sessionsList_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkRead(e.SelectedItems);
        }

        /// <summary>
        /// Fires on any add, remove or reset in the shown collection, so the heading switches
        /// between the empty and normal label as the count crosses zero.
        /// </summary>
        private void SummarySessions_ListChanged(object sender, ListChangedEventArgs e)
        {
            DisplaySessionsListLabel();
        }

        /// <summary>
        /// The detail pane's own Open request carries no ids, so the shown session's Id is wrapped
        /// in a one-element array. Nothing is raised when the pane has no session.
        /// </summary>
        private void sessionDetail_SessionOpen(object sender, EventArgs e)
        {
            ISessionSummary selectedSession = sessionDetails.Session;
            if (selectedSession != null)
                OnSessionsOpen(new Guid[] { selectedSession.Id });
        }

        /// <summary>
        /// Same wrapping as Open, for a remove request from the detail pane.
        /// </summary>
        private void sessionDetail_SessionRemove(object sender, EventArgs e)
        {
            ISessionSummary selectedSession = sessionDetails.Session;
            if (selectedSession != null)
                OnSessionsRemove(new Guid[] { selectedSession.Id });
        }

        private void btnDetailShowHide_Click(object sender, EventArgs e)
        {
            ActionDetailShowHide();
        }

        /// <summary>
        /// Each view menu item maps to one SessionsGridView value. The Default item further down
        /// maps to SessionsGridView.None.
        /// </summary>
        private void barButtonSessionsViewByApplication_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByApplication);
        }

        private void barButtonSessionsViewByComputer_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByComputer);
        }

        private void barButtonSessionsViewByAddedDate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByAddedDate);
        }

        private void barButtonSessionsViewByEndDate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByEndDate);
        }

        private void barButtonSessionsViewByStartDate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByStartDate);
        }

        private void barButtonSessionsViewByUser_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByUser);
        }

        private void barButtonSessionsViewDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.None);
        }

        private void barButtonSessionsViewByEnvironment_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByEnvironment);
        }

        private void barButtonSessionsViewByPromotionLevel_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSessionsGridSetView(SessionsGridView.ByPromotionLevel);
        }

        private void sessionSummary_ViewChanged(object sender, EventArgs e)
        {
            ActionDetailsSetView(sessionDetails.View);
        }

        /// <summary>
        /// PerformClick raises the stored item's ItemClick, which routes back through its handler.
        /// For example, after choosing By User, clicking the button body calls
        /// ActionSessionsGridSetView(ByUser) again.
        /// </summary>
        private void btnSelectView_Click(object sender, EventArgs e)
        {
            //perform the click, it MIGHT be null
            if (m_DefaultAction != null)
                m_DefaultAction.PerformClick();
        }

        private void btnShowHideFilterEditor_Click(object sender, EventArgs e)
        {
            // Each click flips the grid's filter editor between shown and hidden.
            ActionSessionsFilterEdiorShowHide();
        }

        private void btnColumnChooser_Click(object sender, EventArgs e)
        {
            ActionSessionsColumnSelectorShow();
        }

        #endregion Event Handlers

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="SessionsGridView"/> to use for session list.
        /// </summary>
        [Description("The list view used to group and sort the list of sessions"), DefaultValue(SessionsGridView.None), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SessionsGridView ListView
        {
            // Reads the view from the grid rather than from a field, so it reflects whatever the
            // grid currently holds.
            get { return sessionsList.View; }
            // Going through ActionSessionsGridSetView also updates the button caption and the
            // replayed menu item, and raises ListViewChanged. A value outside the handled cases
            // throws ArgumentOutOfRangeException.
            set { ActionSessionsGridSetView(value); }
        }


        /// <summary>
        /// Gets or sets the <see cref="SessionDetailsView"/> to use for session details.
        /// </summary>
        [Description("The list view used to group and sort the list of sessions"), DefaultValue(SessionDetailsView.Details), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SessionDetailsView DetailsView
        {
            get { return sessionDetails.View; }
            // Writes straight to the pane, so unlike ActionDetailsSetView this does not raise
            // DetailsViewChanged.
            set { sessionDetails.View = value; }
        }

        /// <summary>
        /// Indicates whether or not to allow download sessions.
        /// </summary>
        public bool AllowDownload
        {
            get { return sessionsList.AllowDownload; }
            set { sessionsList.AllowDownload = value; }
        }

        /// <summary>
        /// Determines whether the user is allowed to mark sessions as read or unread.
        /// </summary>
        [Browsable(true), DefaultValue(true), Category("General"),
        Description("Indicates if the user should be presented with the option to mark sessions read or unread.")]
        public bool AllowMarkRead
        {
            get { return sessionsList.AllowMarkRead; }
            set { sessionsList.AllowMarkRead = value; }
        }

        /// <summary>
        /// Determines whether the user is allowed to remove sessions.
        /// </summary>
        [Description("Indicates if the user should be presented with the option to remove sessions."), DefaultValue(true)]
        [Browsable(true), Category("General")]
        public bool AllowRemove
        {
            get { return sessionsList.AllowRemove; }
            set
            {
                // Both the grid flag and the button visibility are set, so the toolbar button and
                // the grid's own remove option agree.
                sessionsList.AllowRemove = value;
                btnSessionsRemove.Visible = sessionsList.AllowRemove;
            }
        }
        #endregion Properties



        #region Grid Layouts

        /// <summary>
        /// These three layout methods pass straight through to the grid, and callers may use them
        /// before or after Initialize.
        /// </summary>
        public bool IsColumnVisible(SessionColumn column)
        {
            return this.sessionsList.IsColumnVisible(column);
        }

        public void SetSortColumns(SessionColumn[] sortColumns, ColumnSortOrder[] columnSortOrders)
        {
            this.sessionsList.SetSortColumns(sortColumns, columnSortOrders);
        }

        public void SetColumnVisible(SessionColumn column, bool visible)
        {
            this.sessionsList.SetColumnVisible(column, visible);
        }

        #endregion Grid Layouts

        #region Public Methods

        /// <summary>
        /// Initializes the control. The repository, columns, and other properties should be set before this call.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="contextMenuCommandManager"></param>
        /// <param name="userPreferencesManager"></param>
        /// <param name="gridView"></param>
        /// <param name="detailsView"></param>
        public void Initialize(IAnalystRepository repository = null, ContextMenuSessionCommandManager contextMenuCommandManager = null, UserPreferencesManager userPreferencesManager = null, SessionsGridView gridView = SessionsGridView.None, SessionDetailsView detailsView = SessionDetailsView.Details)
        {
            m_Repository = repository;
            m_UserPreferencesManager = userPreferencesManager;

            // The detail pane receives the repository before the grid does. Null is accepted
            // because every parameter is optional.
            sessionDetails.Initialize(m_Repository);

            // The grid gets the context menu manager and preferences. This control keeps only the
            // preferences manager and repository.
            sessionsList.Initialize(m_Repository, contextMenuCommandManager, userPreferencesManager);

            //set repository-specific columns
            CollectionRepository collectionRepository = m_Repository as CollectionRepository;
            // When the repository is a CollectionRepository, the added date, DNS domain and host
            // name columns are hidden. Any other repository type keeps the current column
            // visibility.
            if (collectionRepository != null)
            {
                sessionsList.SetColumnVisible(SessionColumn.AddedDt, false);
                sessionsList.SetColumnVisible(SessionColumn.DnsDomainName, false);
                sessionsList.SetColumnVisible(SessionColumn.HostName, false);
            }

            // Resets the grid's default view: grouping and columns are cleared, and an end-date
            // descending entry is added to its sort before the None view is selected.
            UIDXGridView view = sessionsList.DefaultView;

            //update our configured grid view
            view.Group.Clear();
            view.Columns.Clear();
            view.Sort.Add(new UIDXGridViewGroup(sessionsList.GetColumnName(SessionColumn.EndDt), ColumnSortOrder.Descending));
            sessionsList.View = SessionsGridView.None;


            //and wire up events
            sessionsList.RowDoubleClick += sessionsList_RowDoubleClick;
            sessionsList.SelectionChanged += sessionsList_SelectionChanged;
            sessionsList.SessionsDownload += sessionsList_SessionsDownload;
            sessionsList.SessionsExport += sessionsList_SessionsExport;
            sessionsList.SessionsOpen += sessionsList_SessionsOpen;
            sessionsList.SessionsOpenFullScreen += sessionsList_SessionsOpenFullScreen;
            sessionsList.SessionsRemove += sessionsList_SessionsRemove;
            sessionsList.SessionsMarkRead += sessionsList_SessionsMarkRead;
            sessionsList.SessionsMarkUnread += sessionsList_SessionsMarkUnread;

            // Exceptions from applying the views are logged and not rethrown. If the grid view
            // throws, the detail view is not applied.
            try
            {
                //now set the views before we display the control
                ActionSessionsGridSetView(gridView);
                ActionDetailsSetView(detailsView);
            }
            catch (Exception ex)
            {
                Garvatec.Monitor.Log.RecordException(0, ex, null, UISessionsMasterDetail.LogCategory, true);
            }
        }
        #endregion Public Methods

        #region Protected Event Dispatchers

        /// <summary>
        /// Raises the event only when it has subscribers.
        /// </summary>
        protected void OnDetailsViewChanged(EventArgs e)
        {
            if (DetailsViewChanged != null)
                DetailsViewChanged(this, e);
        }

        protected void OnListViewChanged(EventArgs e)
        {
            if (ListViewChanged != null)
                ListViewChanged(this, e);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        private void ReleaseManagedResources()
        {
            // Unhooking removes the collection's delegate reference to this control. Clearing the
            // field then makes a later SetDisplaySessions skip the unsubscribe.
            if (m_SessionsList != null)
            {
                m_SessionsList.ListChanged -= SummarySessions_ListChanged;
                m_SessionsList = null;
            }
        }

        private void SetDisplaySessions(SessionSummaryCollection sessions)
        {
            // Reassigning the same instance is a no-op, which prevents a second ListChanged
            // subscription to the same collection.
            if (ReferenceEquals(sessions, m_SessionsList))
                return; //nothing to do

            // The old collection is unhooked before the swap, so its later changes no longer
            // refresh this control's label.
            if (m_SessionsList != null)
                m_SessionsList.ListChanged -= SummarySessions_ListChanged;

            m_SessionsList = sessions;
            // The grid receives the same reference that this control listens to.
            sessionsList.Sessions = m_SessionsList;

            if (m_SessionsList != null)
                m_SessionsList.ListChanged += SummarySessions_ListChanged;

            // Runs for null as well, which selects the empty label and disables Remove.
            DisplaySessionsListLabel();
        }
        #endregion Protected Methods


        #region Private Methods
        private void ActionSessionsColumnSelectorShow()
        {
            sessionsList.ShowColumnSelector();
        }

        private void ActionSessionsFilterEdiorShowHide()
        {
            sessionsList.ShowFilterEditor = !sessionsList.ShowFilterEditor;
        }

        /// <summary>
        /// The grid view is set before the caption is chosen, so the grid has already changed when
        /// an unhandled value throws below. For example, ByComputer sets the caption to "By
        /// Computer" and the replayed item to barButtonSessionsViewByComputer. None keeps the
        /// caption "Change View" and the Default item.
        /// </summary>
        private void ActionSessionsGridSetView(SessionsGridView newView)
        {
            sessionsList.View = newView;

            //and change the text
            string viewName = "Change View";
            BarButtonItem newDefault = null;
            switch (newView)
            {
                case SessionsGridView.ByApplication:
                    viewName = "By Application";
                    newDefault = barButtonSessionsViewByApplication;
                    break;
                case SessionsGridView.ByComputer:
                    viewName = "By Computer";
                    newDefault = barButtonSessionsViewByComputer;
                    break;
                case SessionsGridView.ByEnvironment:
                    viewName = "By Environment";
                    newDefault = barButtonSessionsViewByEnvironment;
                    break;
                case SessionsGridView.ByPromotionLevel:
                    viewName = "By Promotion Level";
                    newDefault = barButtonSessionsViewByPromotionLevel;
                    break;
                case SessionsGridView.ByAddedDate:
                    viewName = "By Added Date";
                    newDefault = barButtonSessionsViewByAddedDate;
                    break;
                case SessionsGridView.ByEndDate:
                    viewName = "By End Date";
                    newDefault = barButtonSessionsViewByEndDate;
                    break;
                case SessionsGridView.ByStartDate:
                    viewName = "By Start Date";
                    newDefault = barButtonSessionsViewByStartDate;
                    break;
                case SessionsGridView.ByUser:
                    viewName = "By User";
                    newDefault = barButtonSessionsViewByUser;
                    break;
                case SessionsGridView.None:
                    newDefault = barButtonSessionsViewDefault;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("newView");
            }

            //and change the button text
            if (btnSelectView.Text != viewName)
                btnSelectView.Text = viewName;

            m_DefaultAction = newDefault;

            // Raised on every call, even when the view is unchanged.
            OnListViewChanged(new EventArgs());
        }

        /// <summary>
        /// Used by Initialize and the pane's view change, and it raises DetailsViewChanged after
        /// the pane is updated.
        /// </summary>
        private void ActionDetailsSetView(SessionDetailsView newView)
        {
            sessionDetails.View = newView;

            OnDetailsViewChanged(new EventArgs());
        }

        private void ActionDetailShowHide()
        {
            // Works on the RowStyle object held by the panel, so changing its Height resizes the
            // row directly.
            RowStyle styleToAdjust = mainTableLayoutPanel.RowStyles[SessionDetailsRowIndex];
            // Any height under 5 counts as hidden. For example, with a 250-pixel row the first
            // click stores 250, sets 0, shows the "up" image and the "Show Session Detail" tip.
            // The next click sees 0 < 5 and restores 250.
            bool currentlyHidden = (styleToAdjust.Height < 5);
            if (currentlyHidden)
            {
                btnDetailShowHide.ImageKey = "down";
                this.localToolTipController.SetToolTip(this.btnDetailShowHide, "Hide Session Detail");
                styleToAdjust.Height = m_SessionDetailsExpandedRowHeight;
            }
            else
            {
                btnDetailShowHide.ImageKey = "up";
                this.localToolTipController.SetToolTip(this.btnDetailShowHide, "Show Session Detail");
                m_SessionDetailsExpandedRowHeight = styleToAdjust.Height;
                styleToAdjust.Height = 0;
            }
        }
        #endregion Private Methods

        #region Private Utility Methods

        private void DisplaySessionsListLabel()
        {
            // Null and empty are handled alike. The empty label falls back to the normal label
            // when no empty label is set, and Remove is disabled because there is nothing to
            // remove.
            if ((m_SessionsList == null) || (m_SessionsList.Count == 0))
            {
                //no sessions, display the empty sessions label
                this.lblCurrentSessionsLabel.Text = (m_EmptySessionsListLabel ?? m_SessionsListLabel);
                this.btnSessionsRemove.Enabled = false;
            }
            else
            {
                //display normal
                this.lblCurrentSessionsLabel.Text = m_SessionsListLabel;
            }
        }

        /// <summary>
        /// Shows only the first selected session. For example, with three rows selected, the pane
        /// shows the first id in the grid's selection list.
        /// </summary>
        private void DisplaySession()
        {
            IList<Guid> selectedSessionIds = sessionsList.SelectedSessions;
            // An empty selection gives Guid.Empty, which skips the lookup and clears the pane to
            // null.
            Guid selectedSessionId = selectedSessionIds.FirstOrDefault();
            ISessionSummary selectedSession = null;
            
            if(selectedSessionId != Guid.Empty)
                m_SessionsList.TryGetValue(selectedSessionId, out selectedSession);

            sessionDetails.Session = selectedSession;
        }

        /// <summary>
        /// Each OnSessions* dispatcher raises its event only when it has subscribers and wraps the
        /// id list in a new SelectedItemsEventArgs.
        /// </summary>
        private void OnSessionsDownload(IList<Guid> sessionIds)
        {
            if (SessionsDownload != null)
                SessionsDownload(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsExport(IList<Guid> sessionIds)
        {
            if (SessionsExport != null)
                SessionsExport(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsOpen(IList<Guid> sessionIds)
        {
            if (SessionsOpen != null)
                SessionsOpen(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsOpenFullScreen(IList<Guid> sessionIds)
        {
            if (SessionsOpenFullScreen != null)
                SessionsOpenFullScreen(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsRemove(IList<Guid> sessionIds)
        {
            if (SessionsRemove != null)
                SessionsRemove(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsMarkRead(IList<Guid> sessionIds)
        {
            if (SessionsMarkRead != null)
                SessionsMarkRead(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        private void OnSessionsMarkUnread(IList<Guid> sessionIds)
        {
            if (SessionsMarkUnread != null)
                SessionsMarkUnread(this, new SelectedItemsEventArgs<Guid>(sessionIds));
        }

        #endregion Private Utility Methods

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel sessionDetailPanel;
        private UIDBSessionDetails sessionDetails;
        private System.Windows.Forms.ImageList smallButtonImageList;
        private System.Windows.Forms.ImageList buttonImageList;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.Panel sessionsListPanel;
        private UIDXSessions sessionsList;
        private DevExpress.XtraEditors.DropDownButton btnSelectView;
        private System.Windows.Forms.Button btnDetailShowHide;
        private System.Windows.Forms.Label lblCurrentSessionsLabel;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private DevExpress.XtraBars.PopupMenu sessionsViewPopupMenu;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewDefault;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByEnvironment;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByPromotionLevel;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByApplication;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByComputer;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByUser;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByAddedDate;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByStartDate;
        private DevExpress.XtraBars.BarButtonItem barButtonSessionsViewByEndDate;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.Utils.ToolTipController localToolTipController;
        private DevExpress.XtraEditors.SimpleButton btnSessionsRemove;
        private DevExpress.XtraEditors.SimpleButton btnColumnChooser;
        private System.Windows.Forms.FlowLayoutPanel gridCommandFlowPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components, then unhooks ListChanged from the
            // shown collection before the base class disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
                ReleaseManagedResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. The small image list supplies the "up" and "down" keys used
        /// by the show/hide toggle. The table has a 100 percent list row and a 250-pixel detail
        /// row. The hidden ribbon control hosts the bar items and the view popup menu that
        /// btnSelectView drops down.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessionsMasterDetail));
            this.sessionDetailPanel = new System.Windows.Forms.Panel();
            this.sessionDetails = new UIDBSessionDetails();
            this.smallButtonImageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnDetailShowHide = new System.Windows.Forms.Button();
            this.sessionsList = new UIDXSessions();
            this.btnSelectView = new DevExpress.XtraEditors.DropDownButton();
            this.sessionsViewPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonSessionsViewDefault = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByEnvironment = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByPromotionLevel = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByApplication = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByComputer = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByUser = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByAddedDate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByStartDate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSessionsViewByEndDate = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.sessionsListPanel = new System.Windows.Forms.Panel();
            this.gridCommandFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSessionsRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnColumnChooser = new DevExpress.XtraEditors.SimpleButton();
            this.lblCurrentSessionsLabel = new System.Windows.Forms.Label();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.localToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.sessionDetailPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsViewPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.sessionsListPanel.SuspendLayout();
            this.gridCommandFlowPanel.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // sessionDetailPanel
            // 
            this.sessionDetailPanel.Controls.Add(this.sessionDetails);
            this.sessionDetailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionDetailPanel.Location = new System.Drawing.Point(0, 157);
            this.sessionDetailPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionDetailPanel.Name = "sessionDetailPanel";
            this.sessionDetailPanel.Size = new System.Drawing.Size(958, 250);
            this.sessionDetailPanel.TabIndex = 0;
            // 
            // sessionDetails
            // 
            this.sessionDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionDetails.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sessionDetails.Appearance.Options.UseFont = true;
            this.sessionDetails.Location = new System.Drawing.Point(21, 0);
            this.sessionDetails.Margin = new System.Windows.Forms.Padding(21, 0, 0, 3);
            this.sessionDetails.MinimumSize = new System.Drawing.Size(0, 212);
            this.sessionDetails.Name = "sessionDetails";
            this.sessionDetails.ReadOnly = false;
            this.sessionDetails.Size = new System.Drawing.Size(937, 247);
            this.sessionDetails.TabIndex = 14;
            this.sessionDetails.SessionOpen += new System.EventHandler(this.sessionDetail_SessionOpen);
            this.sessionDetails.SessionRemove += new System.EventHandler(this.sessionDetail_SessionRemove);
            // 
            // smallButtonImageList
            // 
            this.smallButtonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallButtonImageList.ImageStream")));
            this.smallButtonImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.smallButtonImageList.Images.SetKeyName(0, "up");
            this.smallButtonImageList.Images.SetKeyName(1, "down");
            this.smallButtonImageList.Images.SetKeyName(2, "calendar");
            this.smallButtonImageList.Images.SetKeyName(3, "grid");
            // 
            // buttonImageList
            // 
            this.buttonImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImageList.ImageStream")));
            this.buttonImageList.TransparentColor = System.Drawing.Color.Black;
            this.buttonImageList.Images.SetKeyName(0, "calendar");
            this.buttonImageList.Images.SetKeyName(1, "table");
            this.buttonImageList.Images.SetKeyName(2, "delete");
            this.buttonImageList.Images.SetKeyName(3, "filter");
            this.buttonImageList.Images.SetKeyName(4, "pause");
            // 
            // btnDetailShowHide
            // 
            this.btnDetailShowHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDetailShowHide.BackColor = System.Drawing.Color.Transparent;
            this.btnDetailShowHide.FlatAppearance.BorderSize = 0;
            this.btnDetailShowHide.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDetailShowHide.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDetailShowHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDetailShowHide.ImageKey = "down";
            this.btnDetailShowHide.ImageList = this.smallButtonImageList;
            this.btnDetailShowHide.Location = new System.Drawing.Point(2, 134);
            this.btnDetailShowHide.Margin = new System.Windows.Forms.Padding(0);
            this.btnDetailShowHide.Name = "btnDetailShowHide";
            this.btnDetailShowHide.Size = new System.Drawing.Size(21, 19);
            this.btnDetailShowHide.TabIndex = 22;
            this.localToolTipController.SetToolTip(this.btnDetailShowHide, "Hide Session Detail");
            this.btnDetailShowHide.UseVisualStyleBackColor = false;
            this.btnDetailShowHide.Click += new System.EventHandler(this.btnDetailShowHide_Click);
            // 
            // sessionsList
            // 
            this.sessionsList.AllowDownload = true;
            this.sessionsList.AllowDrag = true;
            this.sessionsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionsList.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sessionsList.Appearance.Options.UseFont = true;
            this.sessionsList.Location = new System.Drawing.Point(21, 26);
            this.sessionsList.Name = "sessionsList";
            this.sessionsList.Size = new System.Drawing.Size(937, 128);
            this.sessionsList.TabIndex = 27;
            this.sessionsList.UserPreferencesManager = null;
            // 
            // btnSelectView
            // 
            this.btnSelectView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectView.DropDownControl = this.sessionsViewPopupMenu;
            this.btnSelectView.Location = new System.Drawing.Point(59, 0);
            this.btnSelectView.Margin = new System.Windows.Forms.Padding(24, 0, 0, 0);
            this.btnSelectView.Name = "btnSelectView";
            this.ribbonControl.SetPopupContextMenu(this.btnSelectView, this.sessionsViewPopupMenu);
            this.btnSelectView.Size = new System.Drawing.Size(138, 23);
            this.btnSelectView.TabIndex = 24;
            this.btnSelectView.Text = "Change View";
            this.btnSelectView.ToolTip = "Group and sort sessions based on a preconfigured view";
            this.btnSelectView.Click += new System.EventHandler(this.btnSelectView_Click);
            // 
            // sessionsViewPopupMenu
            // 
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewDefault);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByEnvironment, true);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByPromotionLevel);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByApplication, true);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByComputer);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByUser);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByAddedDate, true);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByStartDate);
            this.sessionsViewPopupMenu.ItemLinks.Add(this.barButtonSessionsViewByEndDate);
            this.sessionsViewPopupMenu.Name = "sessionsViewPopupMenu";
            this.sessionsViewPopupMenu.Ribbon = this.ribbonControl;
            // 
            // barButtonSessionsViewDefault
            // 
            this.barButtonSessionsViewDefault.Caption = "Default";
            this.barButtonSessionsViewDefault.Id = 7;
            this.barButtonSessionsViewDefault.Name = "barButtonSessionsViewDefault";
            this.barButtonSessionsViewDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewDefault_ItemClick);
            // 
            // barButtonSessionsViewByEnvironment
            // 
            this.barButtonSessionsViewByEnvironment.Caption = "By Environment";
            this.barButtonSessionsViewByEnvironment.Id = 8;
            this.barButtonSessionsViewByEnvironment.Name = "barButtonSessionsViewByEnvironment";
            this.barButtonSessionsViewByEnvironment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByEnvironment_ItemClick);
            // 
            // barButtonSessionsViewByPromotionLevel
            // 
            this.barButtonSessionsViewByPromotionLevel.Caption = "By Promotion Level";
            this.barButtonSessionsViewByPromotionLevel.Id = 9;
            this.barButtonSessionsViewByPromotionLevel.Name = "barButtonSessionsViewByPromotionLevel";
            this.barButtonSessionsViewByPromotionLevel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByPromotionLevel_ItemClick);
            // 
            // barButtonSessionsViewByApplication
            // 
            this.barButtonSessionsViewByApplication.Caption = "By Application";
            this.barButtonSessionsViewByApplication.Id = 1;
            this.barButtonSessionsViewByApplication.Name = "barButtonSessionsViewByApplication";
            this.barButtonSessionsViewByApplication.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByApplication_ItemClick);
            // 
            // barButtonSessionsViewByComputer
            // 
            this.barButtonSessionsViewByComputer.Caption = "By Computer";
            this.barButtonSessionsViewByComputer.Id = 2;
            this.barButtonSessionsViewByComputer.Name = "barButtonSessionsViewByComputer";
            this.barButtonSessionsViewByComputer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByComputer_ItemClick);
            // 
            // barButtonSessionsViewByUser
            // 
            this.barButtonSessionsViewByUser.Caption = "By User";
            this.barButtonSessionsViewByUser.Id = 3;
            this.barButtonSessionsViewByUser.Name = "barButtonSessionsViewByUser";
            this.barButtonSessionsViewByUser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByUser_ItemClick);
            // 
            // barButtonSessionsViewByAddedDate
            // 
            this.barButtonSessionsViewByAddedDate.Caption = "By Added Date";
            this.barButtonSessionsViewByAddedDate.Id = 4;
            this.barButtonSessionsViewByAddedDate.Name = "barButtonSessionsViewByAddedDate";
            this.barButtonSessionsViewByAddedDate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByAddedDate_ItemClick);
            // 
            // barButtonSessionsViewByStartDate
            // 
            this.barButtonSessionsViewByStartDate.Caption = "By Start Date";
            this.barButtonSessionsViewByStartDate.Id = 5;
            this.barButtonSessionsViewByStartDate.Name = "barButtonSessionsViewByStartDate";
            this.barButtonSessionsViewByStartDate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByStartDate_ItemClick);
            // 
            // barButtonSessionsViewByEndDate
            // 
            this.barButtonSessionsViewByEndDate.Caption = "By End Date";
            this.barButtonSessionsViewByEndDate.Id = 6;
            this.barButtonSessionsViewByEndDate.Name = "barButtonSessionsViewByEndDate";
            this.barButtonSessionsViewByEndDate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSessionsViewByEndDate_ItemClick);
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.barButtonSessionsViewByApplication,
            this.barButtonSessionsViewByComputer,
            this.barButtonSessionsViewByUser,
            this.barButtonSessionsViewByAddedDate,
            this.barButtonSessionsViewByStartDate,
            this.barButtonSessionsViewByEndDate,
            this.barButtonSessionsViewDefault,
            this.barButtonSessionsViewByEnvironment,
            this.barButtonSessionsViewByPromotionLevel});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 10;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Size = new System.Drawing.Size(958, 47);
            this.ribbonControl.Visible = false;
            // 
            // sessionsListPanel
            // 
            this.sessionsListPanel.Controls.Add(this.gridCommandFlowPanel);
            this.sessionsListPanel.Controls.Add(this.sessionsList);
            this.sessionsListPanel.Controls.Add(this.btnDetailShowHide);
            this.sessionsListPanel.Controls.Add(this.lblCurrentSessionsLabel);
            this.sessionsListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsListPanel.Location = new System.Drawing.Point(0, 0);
            this.sessionsListPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionsListPanel.Name = "sessionsListPanel";
            this.sessionsListPanel.Size = new System.Drawing.Size(958, 157);
            this.sessionsListPanel.TabIndex = 1;
            // 
            // gridCommandFlowPanel
            // 
            this.gridCommandFlowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCommandFlowPanel.Controls.Add(this.btnSessionsRemove);
            this.gridCommandFlowPanel.Controls.Add(this.btnSelectView);
            this.gridCommandFlowPanel.Controls.Add(this.btnColumnChooser);
            this.gridCommandFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.gridCommandFlowPanel.Location = new System.Drawing.Point(662, 0);
            this.gridCommandFlowPanel.Margin = new System.Windows.Forms.Padding(0);
            this.gridCommandFlowPanel.Name = "gridCommandFlowPanel";
            this.gridCommandFlowPanel.Size = new System.Drawing.Size(296, 26);
            this.gridCommandFlowPanel.TabIndex = 30;
            // 
            // btnSessionsRemove
            // 
            this.btnSessionsRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSessionsRemove.ImageIndex = 2;
            this.btnSessionsRemove.ImageList = this.buttonImageList;
            this.btnSessionsRemove.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btnSessionsRemove.Location = new System.Drawing.Point(221, 0);
            this.btnSessionsRemove.Margin = new System.Windows.Forms.Padding(24, 0, 0, 0);
            this.btnSessionsRemove.Name = "btnSessionsRemove";
            this.btnSessionsRemove.Size = new System.Drawing.Size(75, 23);
            this.btnSessionsRemove.TabIndex = 28;
            this.btnSessionsRemove.Text = "Remove";
            this.btnSessionsRemove.Click += new System.EventHandler(this.btnSessionsRemove_Click);
            // 
            // btnColumnChooser
            // 
            this.btnColumnChooser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColumnChooser.Location = new System.Drawing.Point(1, 0);
            this.btnColumnChooser.Margin = new System.Windows.Forms.Padding(0);
            this.btnColumnChooser.Name = "btnColumnChooser";
            this.btnColumnChooser.Size = new System.Drawing.Size(34, 23);
            this.btnColumnChooser.TabIndex = 29;
            this.btnColumnChooser.Text = "...";
            this.btnColumnChooser.ToolTip = "Select columns to display";
            this.btnColumnChooser.Click += new System.EventHandler(this.btnColumnChooser_Click);
            // 
            // lblCurrentSessionsLabel
            // 
            this.lblCurrentSessionsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCurrentSessionsLabel.AutoEllipsis = true;
            this.lblCurrentSessionsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentSessionsLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblCurrentSessionsLabel.Location = new System.Drawing.Point(0, 0);
            this.lblCurrentSessionsLabel.Margin = new System.Windows.Forms.Padding(0);
            this.lblCurrentSessionsLabel.Name = "lblCurrentSessionsLabel";
            this.lblCurrentSessionsLabel.Size = new System.Drawing.Size(662, 20);
            this.lblCurrentSessionsLabel.TabIndex = 13;
            this.lblCurrentSessionsLabel.Text = "<Dynamic Sessions Label>";
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.AutoScroll = true;
            this.mainTableLayoutPanel.AutoScrollMinSize = new System.Drawing.Size(0, 400);
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this.sessionsListPanel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.sessionDetailPanel, 0, 1);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 47);
            this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 2;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(958, 407);
            this.mainTableLayoutPanel.TabIndex = 28;
            // 
            // UISessionsMasterDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Controls.Add(this.ribbonControl);
            this.Name = "UISessionsMasterDetail";
            this.Size = new System.Drawing.Size(958, 454);
            this.sessionDetailPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sessionsViewPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.sessionsListPanel.ResumeLayout(false);
            this.gridCommandFlowPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
