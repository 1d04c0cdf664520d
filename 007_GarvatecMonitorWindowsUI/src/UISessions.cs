using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Janus.Data;
using Janus.Windows.FilterEditor;
using Janus.Windows.GridEX;
using Garvatec.Windows.UI;
using System.Linq;
using System.Text;
using SortOrder = Janus.Windows.GridEX.SortOrder;
using BorderStyle = Janus.Windows.GridEX.BorderStyle;
using ScrollBars = Janus.Windows.GridEX.ScrollBars;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A control that allows the display of Sessions (of any kind)
    /// </summary>
    public class UISessions : XtraUserControl
    {
        private const string LogCategory = "Garvatec.User Interface.Repository Viewer";

        #region Primitive Commands
        // These are simple commands handled directly by the RepositoryViewer that can be enabled/disabled or set to a specific condition where null indicates the user's personalization should be used

        /// <summary>
        /// Format Conditions that can be referred to when changing grid behavior
        /// </summary>
        protected const string FormatConditionBoldNewRows = "FormatNewRowsBold";
        #endregion

        #region Elementary Context Menu Commands

        protected const string MenuKeyOpenSession = "ftnOpenSession";
        protected const string MenuKeyOpenSessionFullScreen = "ftnOpenSessionFullScreen";
        protected const string MenuKeyRemoveSession = "ftnRemoveSession";
        protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";
        protected const string MenuKeyMarkSessionUnread = "ftnMarkSessionUnread";

        #endregion

        private IList<ISessionSummary> m_Sessions;
        private IPersistentRepository m_Repository;

        private ContextMenuSessionCommandManager m_ContextMenuCommandManager;
        private bool m_BoldNewSessions;
        private bool m_HideScrollBars;
        private bool m_HideGridLines;
        private bool m_SuppressSelectionChanged;
        private bool m_ShowFilterEditor;
        private bool m_InEditFilterChange;
        private bool m_Paused;

        /// <summary>
        /// The current grid view that is applied, if one is applied.
        /// </summary>
        private SessionsGridView m_CurrentView;

        private IContainer components;
        private UIGridEX sessionsGrid;
        private ImageList smallIconImages;
        private SplitContainer gridSplitContainer;
        private Janus.Windows.FilterEditor.FilterEditor sessionsFilter;

        #region Public Properties

        /// <summary>
        /// If set to zero, autoresize is disabled, otherwise this indicates the minimum control width before a column will be allowed to resize to fill the grid width.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Browsable(true)]
        [Category("General")]
        [Description("Specifies the minimum control width for columns to autosize to fill the width.  Use 0 to disable autosizing.")]
        public int ColumnAutoResizeMinWidth
        {
            get { return sessionsGrid.ColumnAutoResizeMinWidth; }
            set { sessionsGrid.ColumnAutoResizeMinWidth = value; }
        }

        /// <summary>
        /// Indicates if sessions can be dragged from this grid to other areas (such as a TreeView)
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Browsable(true)]
        [Description("When true sessions can be dragged from the grid into other areas, such as tree views that support RepositoryCopyLink as a data object.")]
        [Category("General")]
        public bool AllowDrag { get; set; }

        /// <summary>
        /// Indicates whether the user should have the option to remove a session
        /// </summary>
        [Browsable(true)]
        [Category("General")]
        [Description("Indicates if the user should be presented with the option to remove sessions.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowRemove { get; set; }

        /// <summary>
        /// Indicates if the grid is currently paused (doesn't accept session updates).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Paused
        {
            get
            {
                return m_Paused;
            }
            set
            {
                SetDisplayPaused(value);
            }
        }

        /// <summary>
        /// Indicates whether the specified Grid.Column is currently visible
        /// </summary>
        /// <param name="column">the column to check</param>
        public bool IsColumnVisible(SessionColumn column)
        {
            return (GetColumn(column).Visible);
        }

        /// <summary>
        /// Sets whether the specified Grid.Column is visible
        /// </summary>
        /// <param name="column">the column impacted</param>
        /// <param name="visible">whether the column should be visible</param>
        public void SetColumnVisible(SessionColumn column, bool visible)
        {
            GetColumn(column).Visible = visible;
        }

        /// <summary>
        /// Gets whether the current UI allows/supports the specified command
        /// </summary>
        /// <param name="option">the option to set</param>
        /// <returns>if that command is currently enabled for users</returns>
        public bool GetOption(UIGridEXCommand option)
        {
            return sessionsGrid.GetOption(option);
        }

        /// <summary>
        /// Sets whether or not the UI allows/supports the specified command to limit its availability to the user of The UI
        /// </summary>
        /// <param name="option">The feature to enable or disable</param>
        /// <param name="enabled">Whether or not that feature should be enabled</param>
        public void SetOption(UIGridEXCommand option, bool enabled)
        {
            sessionsGrid.SetOption(option, enabled);
        }

        /// <summary>
        /// Updates the grid to remove all current sort columns and apply the specified columns and sort order
        /// </summary>
        public void SetSortColumns(SessionColumn[] sortColumns, SortOrder[] sortOrders)
        {
            // Each entry of sortColumns is paired with the entry at the same index of sortOrders,
            // so sortOrders must be at least as long. The existing keys are cleared first, so an
            // empty pair of arrays removes all sorting.
            if ((sortColumns == null) || (sortOrders == null))
            {
                throw new ArgumentNullException();
            }

            GridEXSortKeyCollection sortKeys = sessionsGrid.RootTable.SortKeys;
            GridEXColumnCollection columns = sessionsGrid.RootTable.Columns;
            sortKeys.Clear();

            for (int i = 0; i < sortColumns.Length; i++)
            {
                SessionColumn columnEnum = sortColumns[i];
                SortOrder order = sortOrders[i];

                // SessionColumn values are used as column indexes, so the enum's order must match
                // the column order in the design-time layout.
                GridEXColumn column = columns[(int)columnEnum];
                sortKeys.Add(column, order);
            }
        }

        /// <summary>
        /// Indicates if new sessions should be shown in bold (set to false of using the default New Sessions highlighting option)
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [Description("Indicates if the grid should show new sessions in bold.")]
        [Browsable(true)]
        [Category("Appearance")]
        public bool BoldNewSessions
        {
            get { return m_BoldNewSessions; }
            set
            {
                SetDisplayBoldNewSessions(value);
            }
        }

        /// <summary>
        /// Indicates if the grid should use automatic scroll bars or disable them
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates if the horizontal and vertical scroll bars should be disabled.")]
        [System.ComponentModel.DefaultValue(false)]
        [Browsable(true)]
        public bool HideScrollBars
        {
            get { return m_HideScrollBars; }
            set
            {
                SetDisplayHideScrollBars(value);
            }
        }

        /// <summary>
        /// Indicates if the grid shoud show gridlines or if they should be disabled
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Description("Indicates if the grid lines should be disabled.")]
        [Browsable(true)]
        [Category("Appearance")]
        public bool HideGridlines
        {
            get { return m_HideGridLines; }
            set
            {
                SetDisplayHideGridLines(value);
            }
        }

        /// <summary>
        /// Change border styling
        /// </summary>
        [System.ComponentModel.DefaultValue(BorderStyle.Recessed)]
        [Description("Configures the grid border.")]
        [Category("Appearance")]
        [Browsable(true)]
        public BorderStyle BorderStyle
        {
            get
            {
                return sessionsGrid.BorderStyle;
            }
            set
            {
                sessionsGrid.BorderStyle = value;
            }
        }

        /// <summary>
        /// Indicates whether the Selected Rows background is visible when the grid does not have the focus
        /// </summary>
        [Description("Controls whether the grid will highlight the selection even when the control is inactive.")]
        [Browsable(true)]
        [DefaultValue(HideSelection.Highlight)]
        [Category("General")]
        public HideSelection HideSelection
        {
            get { return sessionsGrid.HideSelection; }
            set { sessionsGrid.HideSelection = value; }
        }

        /// <summary>
        /// Indicates whether the record navigator is shown at the bottom of the grid
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Category("General")]
        [Description("Controls whether the grid will show the record navigator at the bottom.")]
        [Browsable(true)]
        public bool ShowRecordNavigator
        {
            get { return sessionsGrid.RecordNavigator; }
            set { sessionsGrid.RecordNavigator = value; }
        }

        /// <summary>
        /// Indicates whether the filter editor is visible
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Category("General")]
        [Description("Controls whether the grid will show the record navigator at the bottom.")]
        [Browsable(true)]
        public bool ShowFilterEditor
        {
            get { return m_ShowFilterEditor; }
            set
            {
                SetDisplayShowFilterEditor(value);
            }
        }

        /// <summary>
        /// A Collection of the currently selected items on the grid
        /// </summary>
        [Browsable(false)]
        public GridEXSelectedItemCollection SelectedItems
        {
            get { return sessionsGrid.SelectedItems; }
        }

        /// <summary>
        /// The SessionIDs of the sessions currently selected
        /// </summary>
        [Browsable(false)]
        public IList<Guid> SelectedSessions
        {
            get
            {
                return GetSelectedSessions().GetSessionIds();
            }
        }

        /// <summary>
        /// Raised when the row is double-clicked or ENTER is pressed
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<GridEXRow>> RowDoubleClick;

        /// <summary>
        /// Raised when the selection changes
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the user requests to open the selected sessions
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;

        /// <summary>
        /// Raised when the user requests to open the selected sessions full screen
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;

        /// <summary>
        /// Raised when the user requests to remove the selected sessions
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;

        /// <summary>
        /// Raised when the user requests to mark the selected sessions as read
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;

        /// <summary>
        /// Raised when the user requests to mark the selected sessions as unread
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

        /// <summary>
        /// The default list of sessions currently being shown in the grid.  Rebinds the grid when set.
        /// </summary>
        [Browsable(false)]
        public IList<ISessionSummary> Sessions
        {
            get { return m_Sessions; }
            set
            {
                SetDisplaySessions(value);
            }
        }

        /// <summary>
        /// The visual style GUI element that the control is using.
        /// </summary>
        [Category("General")]
        [System.ComponentModel.DefaultValue(Janus.Windows.GridEX.VisualStyle.Default)]
        [Description("Specifies the visual style to use for the grid")]
        [Browsable(true)]
        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get { return sessionsGrid.VisualStyle; }
            set 
            { 
                sessionsGrid.VisualStyle = value;
                sessionsFilter.VisualStyle = VisualStyleConverter.ToCommon(value);
            }
        }

        /// <summary>
        /// The current grid view that is applied, if one is applied.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(SessionsGridView.None)]
        [Category("General")]
        [Description("Specifies a set of column grouping & sorting")]
        public SessionsGridView View
        {
            get { return m_CurrentView; }
            set
            {
                SetView(value);
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The grid being displayed by this group box for direct access if necessary by subclasses
        /// </summary>
        protected UIGridEX Grid
        {
            get { return sessionsGrid; }
        }

        #endregion

        public UISessions()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);

            //save options must be disabled because this grid view has custom views that it needs
            sessionsGrid.SetOption(UIGridEXCommand.AllowSaveLayout, false);

            sessionsGrid.SetOption(UIGridEXCommand.AllowFilterEditor, false);

            // The field already starts out false, but this call also collapses the filter panel,
            // which the designer leaves expanded.
            SetDisplayShowFilterEditor(false);

            BoldNewSessions = true;
        }

        public void Initialize(IPersistentRepository repository, ContextMenuSessionCommandManager commandManager)
        {
            m_Repository = repository;
            m_ContextMenuCommandManager = commandManager;
        }

        protected GridEXColumn GetColumn(SessionColumn column)
        {
            return sessionsGrid.RootTable.Columns[(int)column];
        }

        #region Event Overrides

        /// <summary>
        /// Allow code to modify the context menu before it is shown
        /// </summary>
        protected virtual void OnContextMenuCreate(ContextMenuEventArgs e)
        {
            //Note: we don't save off these buttons because we always have to check their state anyway, so don't gain anything from saving it.
            //      That means we don't need to use any AddCommand() overloads for setting the visible state or item name because we always set that when the menu is displayed
            //            *** RepositoryViewer specific Commands

            //Open Session(s)
            e.ContextMenu.AddCommand("Open Session...", MenuKeyOpenSession, true, null).Item.ItemClick += uicOpenSession_Click;
            //Open Session(s) Full Screen
            e.ContextMenu.AddCommand("Open Session Full Screen...", MenuKeyOpenSessionFullScreen, false, null).Item.ItemClick += uicOpenSessionFullScreen_Click;
            //Remove Session(s)
            e.ContextMenu.AddCommand("Open Remove...", MenuKeyRemoveSession, true, null).Item.ItemClick += uicRemoveSession_Click;
            //Mark Session(s) Read
            e.ContextMenu.AddCommand("Mark as Read", MenuKeyMarkSessionRead, true, null).Item.ItemClick += uicMarkSessionRead_Click;
            //Mark Session(s) Unread
            e.ContextMenu.AddCommand("Mark as Unread", MenuKeyMarkSessionUnread, true, null).Item.ItemClick += uicMarkSessionUnread_Click;

            // Extra commands from the command manager are added only after Initialize has supplied
            // a repository. Without one, only the built-in commands above appear.
            if (m_Repository != null)
            {
                // m_ContextMenuCommandManager is used whenever a repository is set, so Initialize
                // must be given both a repository and a manager together.
                if (m_ContextMenuCommandManager.HaveCommands)
                {
                    m_ContextMenuCommandManager.ContextMenuConfigure(e, ContextMenu_CommandClick);
                }
            }
        }

        /// <summary>
        /// Adjust the context menu before it's shown to reflect the target selection
        /// </summary>
        protected virtual void OnContextMenuDisplay(UIGridEXContextMenuEventArgs e)
        {
            //set the command visibility based on the current state of things, whether a row is selected and if that selected row is a grid row vs. group record
            if ((e.Row != null) &&
                (e.Row.RowType == RowType.Record))
            {
                //Open Session
                e.ContextMenu.FindCommandByName(MenuKeyOpenSession).Visibility = BarItemVisibility.Always;

                //Open Session Full Screen
                e.ContextMenu.FindCommandByName(MenuKeyOpenSessionFullScreen).Visibility = BarItemVisibility.Always;

                //Remove Session
                e.ContextMenu.FindCommandByName(MenuKeyRemoveSession).Visibility = (AllowRemove ? BarItemVisibility.Always : BarItemVisibility.Never);

                bool markRead = false;
                bool markUnread = false;

                //Mark Session Read/Unread
                IList<ISessionSummary> sessions = GetSelectedSessions();
                // With several sessions selected, both Mark Read and Mark Unread are shown, since
                // the selection may mix states. With one, only the option that changes its state
                // is shown. With none, such as an unselected Active current row, both are hidden.
                if (sessions.Count > 1)
                {
                    //show all the options
                    markRead = true;
                    markUnread = true;
                }
                else if (sessions.Count == 1)
                {
                    //show the option appropriate for the session
                    markRead = sessions[0].IsNew;
                    markUnread = !markRead;
                }

                e.ContextMenu.FindCommandByName(MenuKeyMarkSessionRead).Visibility = (markRead ? BarItemVisibility.Always : BarItemVisibility.Never);
                e.ContextMenu.FindCommandByName(MenuKeyMarkSessionUnread).Visibility = (markUnread ? BarItemVisibility.Always : BarItemVisibility.Never);

                if (m_Repository != null)
                {
                    if (m_ContextMenuCommandManager.HaveCommands)
                    {
                        using (new WaitCursorManager(this))
                        {
                            m_ContextMenuCommandManager.ContextMenuDisplay(sessions, e);
                        }
                    }
                }
            }
            else
            {
                //we didn't select a valid record... so make all menu items invisible except those applicable to all menus (as defined by being manually added above)
                e.ContextMenu.FindCommandByName(MenuKeyOpenSession).Visibility = BarItemVisibility.Never;
                e.ContextMenu.FindCommandByName(MenuKeyOpenSessionFullScreen).Visibility = BarItemVisibility.Never;
                e.ContextMenu.FindCommandByName(MenuKeyRemoveSession).Visibility = BarItemVisibility.Never;
                e.ContextMenu.FindCommandByName(MenuKeyMarkSessionRead).Visibility = BarItemVisibility.Never;
                e.ContextMenu.FindCommandByName(MenuKeyMarkSessionUnread).Visibility = BarItemVisibility.Never;

                if (m_Repository != null)
                {
                    if (m_ContextMenuCommandManager.HaveCommands)
                    {
                        m_ContextMenuCommandManager.ContextMenuSuppress(e);
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Views are added only once, even if OnLoad runs again, such as when the control is
            // given a new parent. Adding the same view names a second time would collide in the
            // Views collection.
            if (!m_OnLoadProcessed)
            {
                // The flag is set before the views are built. If building them throws, a later
                // load does not try again and add views twice.
                m_OnLoadProcessed = true;    //set this now so we won't mess even if we get an exception below...

                //Create views
                UIGridEXView view = new UIGridEXView(SessionsGridView.ByApplication.ToString());
                // Grouping and sort keys are given as data field names, which must match the
                // fields bound from the session list.
                view.Group.Add(new UIGridEXViewGroup("Product_Name", SortOrder.Ascending));
                view.Group.Add(new UIGridEXViewGroup("Application_Name", SortOrder.Ascending));
                view.Sort.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByEnvironment.ToString());
                view.Group.Add(new UIGridEXViewGroup("Environment_Name", SortOrder.Ascending));
                view.Sort.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByPromotionLevel.ToString());
                view.Group.Add(new UIGridEXViewGroup("Promotion_Level_Name", SortOrder.Ascending));
                view.Sort.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByComputer.ToString());
                view.Group.Add(new UIGridEXViewGroup("Host_Name", SortOrder.Ascending));
                view.Sort.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByUser.ToString());
                view.Group.Add(new UIGridEXViewGroup("User_Name", SortOrder.Ascending));
                view.Sort.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByAddedDate.ToString());
                // The date views group by calendar day, newest day first, with no further sort
                // key, so rows within a day keep the grid's own order.
                view.Group.Add(new UIGridEXViewGroup("Added_Dt", SortOrder.Descending, GroupInterval.Day));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByEndDate.ToString());
                view.Group.Add(new UIGridEXViewGroup("End_Dt", SortOrder.Descending, GroupInterval.Day));
                sessionsGrid.Views.Add(view.Name, view);

                view = new UIGridEXView(SessionsGridView.ByStartDate.ToString());
                view.Group.Add(new UIGridEXViewGroup("Start_Dt", SortOrder.Descending, GroupInterval.Day));
                sessionsGrid.Views.Add(view.Name, view);
            }
        }

        /// <summary>
        /// Event generators for internal events that result in future event for external consumption
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e); //pass on the event
            }
        }

        /// <summary>
        /// Event generators for internal events that result in future event for external consumption
        /// </summary>
        protected virtual void OnRowDoubleClick(GridEXRow row)
        {
            if (RowDoubleClick != null)
            {
                using (new WaitCursorManager(this))
                {
                    RowDoubleClick(this, new SelectedItemsEventArgs<GridEXRow>(new List<GridEXRow>(){row}));
                }
            }
        }

        protected virtual void OnRowDrag(RowDragEventArgs e)
        {
            //don't do anything if we can't support this
            if ((!AllowDrag) ||
                (m_Repository == null))
            {
                return;
            }

            // Drag needs AllowDrag and a repository, and there must be at least one session in
            // GetSelectedSessions. The copy link carries only session ids and passes an empty
            // first array.
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count <= 0)
            {
                return;
            }

            RepositoryCopyLink copyLink = m_Repository.CreateCopyLink(new Guid[0], sessions.GetSessionIds().ToArray());

            sessionsGrid.DoDragDrop(new DataObject(copyLink), DragDropEffects.Copy | DragDropEffects.Move);
        }

        protected virtual void OnOpenSession(IList<Guid> sessionIds, bool fullScreen)
        {
            // The full-screen flag chooses which event is raised. If nothing is subscribed to that
            // event, the request does nothing.
            EventHandler<SelectedItemsEventArgs<Guid>> openDelegate = fullScreen ? SessionsOpenFullScreen : SessionsOpen;
            if (openDelegate != null)
            {
                using (new WaitCursorManager(this))
                {
                    openDelegate.Invoke(this, new SelectedItemsEventArgs<Guid>(sessionIds));
                }
            }
        }

        protected virtual void OnRemoveSession(IList<Guid> sessionIds)
        {
            if (SessionsRemove != null)
            {
                using (new WaitCursorManager(this))
                {
                    SessionsRemove(this, new SelectedItemsEventArgs<Guid>(sessionIds));
                }
            }
        }

        protected virtual void OnMarkSessionRead(IList<Guid> sessionIds)
        {
            if (SessionsMarkRead != null)
            {
                using (new WaitCursorManager(this))
                {
                    SessionsMarkRead(this, new SelectedItemsEventArgs<Guid>(sessionIds));
                }
            }
        }

        protected virtual void OnMarkSessionUnread(IList<Guid> sessionIds)
        {
            if (SessionsMarkUnread != null)
            {
                using (new WaitCursorManager(this))
                {
                    SessionsMarkUnread(this, new SelectedItemsEventArgs<Guid>(sessionIds));
                }
            }
        }

        #endregion

        #region Worker Methods

        /// <summary>
        /// Applies the necessary display changes for the BoldNewSessions property.
        /// </summary>
        private void SetDisplayBoldNewSessions(bool value)
        {
            // This returns early only when the value does not change. The constructor sets
            // BoldNewSessions to true while the field starts out false, so the format condition is
            // always set once at construction.
            if (m_BoldNewSessions == value)
            {
                return; //not a change, don't bother re-applying.
            }

            // The FormatNewRowsBold condition must exist in the grid's design-time layout. The
            // indexer is given that name, and a missing entry would fail here.
            sessionsGrid.RootTable.FormatConditions[FormatConditionBoldNewRows].Enabled = value;

            m_BoldNewSessions = value;
        }

        /// <summary>
        /// Applies the necessary display changes for the HideScrollBars property.
        /// </summary>
        private void SetDisplayHideScrollBars(bool value)
        {
            if (m_HideScrollBars == value)
            {
                return; //not a change, don't bother re-applying.
            }

            m_HideScrollBars = value;

            sessionsGrid.ScrollBars = m_HideScrollBars ? ScrollBars.None : ScrollBars.Automatic;
        }

        /// <summary>
        /// Applies the necessary display changes for the HideGridLines property
        /// </summary>
        private void SetDisplayHideGridLines(bool value)
        {
            if (m_HideGridLines == value)
            {
                return; //not a change, don't bother re-applying.
            }

            m_HideGridLines = value;
            sessionsGrid.GridLines = m_HideGridLines ? GridLines.None : GridLines.Both;
        }

        /// <summary>
        /// Applies the necessary display changes for the Paused property.
        /// </summary>
        private void SetDisplayPaused(bool value)
        {
            if (m_Paused == value)
            {
                return; //not a change, don't bother re-applying.
            }

            m_Paused = value;

            // While paused, the data source is set to null as well as suspending binding, so
            // changes to m_Sessions cannot reach the grid. m_Sessions keeps the latest list, and
            // it is bound again on resume.
            if (m_Paused) //we suspend binding by removing the data source.
            {
                sessionsGrid.SuspendBinding();
                sessionsGrid.DataSource = null; //we suspend refresh from the current data source, set it to NULL
            }
            else //we need to resume reacting to data source changes
            {
                // Unpausing binds whatever m_Sessions holds now, including a list assigned through
                // Sessions while paused.
                sessionsGrid.DataSource = m_Sessions; //refresh with the current data source
                sessionsGrid.ResumeBinding();
            }
        }

        /// <summary>
        /// Applies the necessary display changes for the Sessions property.
        /// </summary>
        private void SetDisplaySessions(IList<ISessionSummary> sessions)
        {
            // Assigning the same list again does not rebind it. An IBindingList pushes its own
            // changes to the grid, so only a plain list needs Refetch to show edits made to it in
            // place.
            if (ReferenceEquals(sessions, m_Sessions))
            {
                if (sessions == null)
                {
                    //both old and new are null, ignore.
                    return;
                }

                //exact same list, not a change but we need to make sure it's data binding setup and the grid is showing the latest data.
                if (!(sessions is IBindingList))
                {
                    sessionsGrid.Refetch(); //rebind.
                }
            }
            else
            {
                //different list.
                BindingListEx<ISessionSummary> oldBindingList = m_Sessions as BindingListEx<ISessionSummary>;

                // Handlers are removed from the old list before it is dropped. Otherwise its
                // update events would keep suspending and resuming this grid after another list is
                // bound.
                if (oldBindingList != null)
                {
                    //clean up old subscriptions
                    oldBindingList.BeginUpdate -= BindingList_BeginUpdate;
                    oldBindingList.EndUpdate -= BindingList_EndUpdate;
                }

                if (m_Paused)
                {
                    //keep the new list for when the grid resumes, without rebinding now.
                    m_Sessions = sessions;
                    BindingListEx<ISessionSummary> pausedBindingList = m_Sessions as BindingListEx<ISessionSummary>;
                    if (pausedBindingList != null)
                    {
                        pausedBindingList.BeginUpdate += BindingList_BeginUpdate;
                        pausedBindingList.EndUpdate += BindingList_EndUpdate;
                    }
                    return;
                }

                // The session id of the current record is read before rebinding, because
                // SetDataBinding replaces the rows and the old GridEXRow no longer points into the
                // new data.
                GridEXRow currentRow = sessionsGrid.CurrentRow;
                GridEXColumn sessionIdColumn = GetColumn(SessionColumn.SessionId);
                Guid? currentSessionId = null;

                if (currentRow != null)
                {
                    if (currentRow.RowType == RowType.Record)
                    {
                        // Only record rows have a session id cell; group and footer rows leave
                        // currentSessionId null, so the grid moves to the first row instead.
                        currentSessionId = (Guid)currentRow.Cells[sessionIdColumn].Value;
                    }
                }

                m_Sessions = sessions;
                // Selection events are held back while the grid rebinds and moves its position.
                // One SelectionChanged is raised at the end, so subscribers see the change once
                // and not for each intermediate row.
                m_SuppressSelectionChanged = true;

                // Passing a null list here unbinds the grid. With no current id to find, MoveFirst
                // then runs on an empty grid.
                sessionsGrid.SetDataBinding(sessions, string.Empty);
                {
                    //need to break the relationship with the context in order to avoid Janus spewing odd error messages.
                    sessionsGrid.BindingContext = new BindingContext();
                }

                //reset the current record intelligently if it exists in the new list.
                bool currentFound = false;
                if (currentSessionId != null)
                {
                    // Searches for the previous session id in the new list. A match makes it the
                    // selected row, and that selection is read back just below.
                    currentFound = sessionsGrid.Find(new GridEXFilterCondition(sessionIdColumn, ConditionOperator.Equal, currentSessionId), -1, 1);
                }

                if (currentFound)
                {
                    currentRow = sessionsGrid.SelectedItems[0].GetRow();
                    // Scrolling to row 0 first and then to the found position makes the found row
                    // current, as the note on the next line says.
                    sessionsGrid.EnsureVisible(0);
                    sessionsGrid.EnsureVisible(currentRow.Position); //this makes the position we found item at current.
                }
                else
                {
                    sessionsGrid.MoveFirst();
                }

                //attach to our records so we can see when the table isn't currently synchronized by it's parent.
                BindingListEx<ISessionSummary> newBindingList = m_Sessions as BindingListEx<ISessionSummary>;

                // Only a BindingListEx raises BeginUpdate and EndUpdate. A plain list gets no
                // batching, and the grid reacts to each change it is told about.
                if (newBindingList != null)
                {
                    //subscribe to the new list
                    newBindingList.BeginUpdate += BindingList_BeginUpdate;
                    newBindingList.EndUpdate += BindingList_EndUpdate;
                }

                m_SuppressSelectionChanged = false;

                OnSelectionChanged(this,new EventArgs()); //raise our selection changed event
            }

            // Visible columns are resized on every assignment, including when the same list is
            // assigned again, so widths follow the data now shown.
            foreach(GridEXColumn column in sessionsGrid.RootTable.Columns)
            {
                if (column.Visible)
                {
                    column.AutoSize();
                }
            }
        }

        /// <summary>
        /// Handle an event that the underlying data source is suppressing raising events
        /// </summary>
        private void BindingList_BeginUpdate(object sender, EventArgs e)
        {
            // If the list starts a batch update while the grid is paused, binding is already
            // suspended, so nothing is done here. This keeps SuspendBinding and ResumeBinding
            // calls from coming out unbalanced across a pause.
            if (!m_Paused)
            {
                sessionsGrid.SuspendBinding();  //pause grid updating, there are too many events to bother.
            }
        }

        /// <summary>
        /// Handle an event that the underlying data source is resuming raising events
        /// </summary>
        private void BindingList_EndUpdate(object sender, EventArgs e)
        {
            // This matches the check in BindingList_BeginUpdate. A batch that ends while paused
            // must not resume binding, because resuming is left to unpausing.
            if (!m_Paused)
            {
                sessionsGrid.ResumeBinding(); //resume reacting to changes.
            }
        }


        /// <summary>
        /// Applies the necessary display changes for the ShowFilterEditor property.
        /// </summary>
        /// <param name="show"></param>
        private void SetDisplayShowFilterEditor(bool show)
        {
            using (new CommandMetric("SetDisplayShowFilterEditor"))
            {
                m_ShowFilterEditor = show;

                //Toggle show by collapsing/uncollapsing the area on top
                gridSplitContainer.Panel1Collapsed = !show;
            }
        }

        /// <summary>
        /// The chosen view is stored even when no views exist yet, because views are only added in
        /// OnLoad. If View is set before the control loads, the grid is not changed, and the view
        /// is not applied later by the code in this file.
        /// </summary>
        private void SetView(SessionsGridView value)
        {
            m_CurrentView = value;

            //only show a view if one is available to show.
            if (sessionsGrid.Views.Count > 0)
            {
                string viewName;
                // Each case must match the name given to a view in OnLoad, which is the enum
                // member's ToString. None passes null, which clears any grouping and sorting from
                // a view. An enum value with no case throws.
                switch (value)
                {
                    case SessionsGridView.None:
                        viewName = null;
                        break;
                    case SessionsGridView.ByApplication:
                        viewName = SessionsGridView.ByApplication.ToString();
                        break;
                    case SessionsGridView.ByComputer:
                        viewName = SessionsGridView.ByComputer.ToString();
                        break;
                    case SessionsGridView.ByUser:
                        viewName = SessionsGridView.ByUser.ToString();
                        break;
                    case SessionsGridView.ByAddedDate:
                        viewName = SessionsGridView.ByAddedDate.ToString();
                        break;
                    case SessionsGridView.ByEndDate:
                        viewName = SessionsGridView.ByEndDate.ToString();
                        break;
                    case SessionsGridView.ByStartDate:
                        viewName = SessionsGridView.ByStartDate.ToString();
                        break;
                    case SessionsGridView.ByEnvironment:
                        viewName = SessionsGridView.ByEnvironment.ToString();
                        break;
                     case SessionsGridView.ByPromotionLevel:
                        viewName = SessionsGridView.ByPromotionLevel.ToString();
                        break;
                   default:
                        throw new ArgumentOutOfRangeException("value");
                }

                sessionsGrid.SetView(viewName);

                //scroll current record back into view since we've created a whole new datasource.
                if ((sessionsGrid.CurrentRow != null) &&
                    (sessionsGrid.CurrentRow.Selected))
                {
                    sessionsGrid.EnsureVisible(); //we don't have to do anything fancy to scroll back to it because the selection change has already set us to an invalid position
                    //it just gets lost in the reshuffling.
                }
                else
                {
                    //ensure that the scroll position is reset at the bottom.
                    if (sessionsGrid.RowCount > 0)
                    {
                        sessionsGrid.EnsureVisible(0);
                    }
                }
            }
        }

        /// <summary>
        /// Formats a span as hh:mm:ss, or dd:hh:mm:ss once it reaches a full day. For example, 1
        /// day 2 h 3 min 4 s gives "01:02:03:04", and 45 min 7 s gives "00:45:07". Fractions of a
        /// second are dropped, and the "00" format widens to more digits when Days goes past 99.
        /// </summary>
        private static String FormatDuration(TimeSpan duration)
        {
            String text;

            if (duration.Days > 0)
            {
                text = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}:{3:00}", duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
            }
            else
            {
                text = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);
            }

            return text;
        }

        private void ContextMenu_CommandClick(object sender, ItemClickEventArgs e)
        {
            SessionCommand command = e.Item.Tag as SessionCommand;
            if (command != null)
            {
                using (new WaitCursorManager(this))
                {
                    IList<ISessionSummary> selection = GetSelectedSessions();
                    // A failure in an add-in command is reported and not rethrown, so one faulty
                    // command does not bring down the grid's event handler.
                    if ((selection != null) &&
                        (selection.Count > 0))
                    {
                        try
                        {
                            m_ContextMenuCommandManager.ContextMenuProcess(selection, command);
                        }
                        catch (System.Exception ex)
                        {
                            Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
                        }
                    }
                }
            }
        }

        #endregion

        #region Grid Event Handlers

        private bool m_OnLoadProcessed;
        private void sessionsGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!m_SuppressSelectionChanged)
            {
                OnSelectionChanged(sender, e);
            }
        }

        private void sessionsGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            OnRowDoubleClick(e.Row);
        }

        //Formatting cells to do things like color code errors/crashes or indicate alerts
        private void sessionsGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                //count the number of messages sent by severity, do a little treatment of the icon 
                String iconKey = String.Empty;

                //
                //Icons for messages
                //
                
                bool hasCritical = false;
                GridEXCell statCell;
                statCell = e.Row.Cells["Critical_Message_Count"];
                // The count cells are cast straight to int, so the bound counts must be ints and
                // never null. A zero count blanks the text, so only sessions with messages of that
                // severity show a number and an icon.
                if ((int)(statCell.Value) > 0)
                {
                    hasCritical = true;
                    statCell.ImageKey = "critical";
                }
                else
                {
                    statCell.Text = String.Empty;
                }

                bool hasError = false;
                statCell = e.Row.Cells["Error_Message_Count"];
                if ((int)(statCell.Value) > 0)
                {
                    hasError = true;
                    statCell.ImageKey = "error";
                }
                else
                {
                    statCell.Text = String.Empty;
                }

                bool hasWarning = false;
                statCell = e.Row.Cells["Warning_Message_Count"];
                if ((int)(statCell.Value) > 0)
                {
                    hasWarning = true;
                    statCell.ImageKey = "warning";
                }
                else
                {
                    statCell.Text = String.Empty;
                }

                // The row icon shows one state in order of precedence: a crash comes before
                // critical, then error, then warning. When none apply, the empty key shows no
                // image.
                if ((SessionStatus)e.Row.Cells["Status_Name"].Value == SessionStatus.Crashed)
                {
                    iconKey = "crash";
                }
                else if (hasCritical)
                {
                    iconKey = "critical";
                }
                else if (hasError)
                {
                    iconKey = "error";
                }
                else if (hasWarning)
                {
                    iconKey = "warning";
                }

                e.Row.Cells["Icon"].ImageKey = iconKey;

                // Formatting duration
                GridEXCell durationCell = e.Row.Cells["Duration_Sec"];
                // The Duration_Sec cell holds a TimeSpan, despite its name, and the cast depends
                // on that.
                durationCell.Text = FormatDuration((TimeSpan)durationCell.Value);

            }
            else if (e.Row.RowType == RowType.GroupFooter)
            {
                // A group footer sums its child records. Each count is the number of sessions with
                // at least one message of that severity, not the total number of messages.
                GridEXRow[] childRows = e.Row.GetChildRecords();

                int CriticalSessions = 0, ErrorSessions = 0, WarningSessions = 0, SessionCount = 0;

                bool hasCritical = false;
                bool hasError = false;
                bool hasWarning = false;

                foreach (GridEXRow childRow in childRows )
                {
                    GridEXCell statCell;
                    statCell = childRow.Cells["Critical_Message_Count"];
                    if ((int)(statCell.Value) > 0)
                    {
                        hasCritical = true;
                        CriticalSessions = CriticalSessions + 1;
                    }
                    statCell = childRow.Cells["Error_Message_Count"];
                    if ((int)(statCell.Value) > 0)
                    {
                        hasError = true;
                        ErrorSessions = ErrorSessions + 1;
                    }
                    statCell = childRow.Cells["Warning_Message_Count"];
                    if ((int)(statCell.Value) > 0)
                    {
                        hasWarning = true;
                        WarningSessions = WarningSessions + 1;
                    }

                    SessionCount = SessionCount + 1;
                }

                //change the text to reflect the number of sessions
                String newCaption = e.Row.GroupCaption + String.Format(" ({0} Sessions)", SessionCount);

                // The caption lists severities down to the lowest one present, so a group that has
                // only warnings still shows Critical and Error counts of 0 before them.
                if (hasWarning)
                {
                    newCaption = String.Format("{0}    Critical Sessions: {1:N0}    Error Sessions: {2:N0}    Warning Sessions: {3:N0}", newCaption, CriticalSessions, ErrorSessions, WarningSessions);
                }
                else if (hasError)
                {
                    newCaption = String.Format("{0}    Critical Sessions: {1:N0}    Error Sessions: {2:N0}", newCaption, CriticalSessions, ErrorSessions);
                }
                else if (hasCritical)
                {
                    newCaption = String.Format("{0}    Critical Sessions: {1:N0}", newCaption, CriticalSessions);
                }

                e.Row.GroupCaption = newCaption;
            }
        }


        private void sessionsGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter with no modifiers, on a record row, raises the same RowDoubleClick event as a
            // mouse double-click. The grid's own EnterKeyBehavior is set to None in
            // InitializeComponent.
            if (e.KeyCode == Keys.Return && e.Modifiers == Keys.None)
            {
                if ((sessionsGrid.CurrentRow != null) &&
                    (sessionsGrid.CurrentRow.RowType == RowType.Record))
                {
                    OnRowDoubleClick(sessionsGrid.CurrentRow);
                }
            }
            else if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None && AllowRemove)
            {
                IList<ISessionSummary> sessions = GetSelectedSessions();
                if (sessions.Count > 0)
                {
                    OnRemoveSession(sessions.GetSessionIds());
                }
            }
        }

        

        #endregion

        private void sessionsGrid_RowDrag(object sender, RowDragEventArgs e)
        {
            OnRowDrag(e);
        }

        private void sessionsGrid_ContextMenuCreate(object sender, ContextMenuEventArgs e)
        {
            OnContextMenuCreate(e);
        }

        private void uicOpenSession_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count > 0)
            {
                OnOpenSession(sessions.GetSessionIds(), false);

            }
        }

        /// <summary>
        /// Builds the list the context commands act on. When the current row is part of the
        /// selection (or there is no current row), every selected record row is returned and group
        /// rows are skipped. When the current row is not selected, as after right-clicking an
        /// unselected row, only that row is used. Never returns null; an empty list means there is
        /// nothing to act on.
        /// </summary>
        private IList<ISessionSummary> GetSelectedSessions()
        {
            List<ISessionSummary> sessions = new List<ISessionSummary>();

            //we operate on the rows in this case because the selection set can be cleared while there is still a current row that didn't get selected
            //this rule will be true anytime the user right click on a row that isn't currently selected - a normal and allowed thing to do
            if ((this.sessionsGrid.CurrentRow == null) || (this.sessionsGrid.CurrentRow.Selected))
            {
                //current row wasn't explicitly selected, but the selection isn't empty so operate on the selected rows only

                foreach (GridEXSelectedItem item in this.sessionsGrid.SelectedItems)
                {
                    if (item.RowType == RowType.Record)
                    {
                        // Record rows are bound to ISessionSummary items, so DataRow is cast
                        // directly; a list of any other item type would throw here.
                        ISessionSummary session = (ISessionSummary)item.GetRow().DataRow;
                        sessions.Add(session);
                    }
                }
            }
            else
            {
                //if the current row wasn't selected then we operate only on the current row
                
                //we require all the commands to also be available for the current row if it wasn't selected, 
                //otherwise we can't count on the user's intent in the selection by just operating on the selection
                GridEXRow row = this.sessionsGrid.CurrentRow;
                // In the unselected current row case, a session whose status is Active is left
                // out, so the list comes back empty and every caller that checks Count does
                // nothing.
                if (row.RowType == RowType.Record)
                {
                    ISessionSummary session = (ISessionSummary)row.DataRow; //we only "operate" on one at a time, so we'll change the list to only the one row.
                    if (session.Status != SessionStatus.Active)
                    {
                        sessions.Add(session);
                    }
                }
            }

            return sessions;
        }

        private void uicOpenSessionFullScreen_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count > 0)
            {
                OnOpenSession(sessions.GetSessionIds(), true);

            }
        }

        private void uicRemoveSession_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count > 0)
            {
                OnRemoveSession(sessions.GetSessionIds());
            }
        }

        private void uicMarkSessionUnread_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count > 0)
            {
                OnMarkSessionUnread(sessions.GetSessionIds());
            }
        }

        private void uicMarkSessionRead_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            IList<ISessionSummary> sessions = GetSelectedSessions();
            if (sessions.Count > 0)
            {
                OnMarkSessionRead(sessions.GetSessionIds());
            }
        }

        private void sessionsGrid_ContextMenuDisplay(object sender, UIGridEXContextMenuEventArgs e)
        {
            OnContextMenuDisplay(e);
        }

        private void sessionsGrid_Error(object sender, Janus.Windows.GridEX.ErrorEventArgs e)
        {
            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, e.Exception, LogCategory, "Problem while attempting to display sessions", "Event error message: {0}", e.ErrorMessage);
        }

        /// <summary>
        /// Event that notifies the control of changes to Janus Filter created programmatically. 
        /// When changing it programmaticaly, the filterEditor must be updated as well
        /// (The opposite direction doesn't require any code since Janus never updates the source of the filter)
        /// </summary>
        private void sessionsGrid_UserFilterChanged(object sender, EventArgs e)
        {
            // m_InEditFilterChange is set while a change from the editor is being pushed into the
            // grid. The grid's change event is then ignored, so the editor is not written back
            // with the filter it just produced.
            if (!m_InEditFilterChange)
            {
                //Change filterEditor's filter to show same as grid's - otherwise we see "out of sync" display
                sessionsFilter.FilterCondition = (IJanusCondition)sessionsGrid.UserFilter;
            }
        }


        /// <summary>
        /// Event that resize splitter size whenever the move the filter editor size. 
        /// </summary>
        private void sessionsFilter_ClientSizeChanged(object sender, EventArgs e)
        {
            //Calculate an value that is the max that should be allocated to the filterEditor
            int maxFilterEditorPanelAllocation = gridSplitContainer.Size.Height / 2;

            //Resize is the smaller of the allocation of the filterEditor (or half the grid size)
            int minFilterControlHeight = sessionsFilter.MinSize.Height;

            if (minFilterControlHeight <= maxFilterEditorPanelAllocation)
            {
                gridSplitContainer.SplitterDistance = minFilterControlHeight;
            }
            else
            {
                if (minFilterControlHeight < gridSplitContainer.Panel1.Height)
                {
                    gridSplitContainer.SplitterDistance = minFilterControlHeight;
                }
            }
        }

        /// <summary>
        /// Event that notifies us that filter editor has been changed and it also tells us if there is any syntax errors
        /// </summary>
        private void sessionsFilter_FilterConditionChanged(object sender, EventArgs e)
        {
            // The flag is cleared in finally, so an exception while applying the filter cannot
            // leave grid-to-editor syncing switched off.
            m_InEditFilterChange = true;

            try
            {
                using (new WaitCursorManager(this))
                {
                    sessionsGrid.UserFilter = (GridEXFilterCondition)((Janus.Windows.FilterEditor.FilterEditor)sender).FilterCondition;
                }
            }
            finally
            {
                // allow filter editor changed to be enabled again.
                m_InEditFilterChange = false;
            }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UISessions));
            Janus.Windows.GridEX.GridEXLayout sessionsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.sessionsGrid = new UIGridEX();
            this.gridSplitContainer = new System.Windows.Forms.SplitContainer();
            this.sessionsFilter = new Janus.Windows.FilterEditor.FilterEditor();
            ((System.ComponentModel.ISupportInitialize)(this.sessionsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSplitContainer)).BeginInit();
            this.gridSplitContainer.Panel1.SuspendLayout();
            this.gridSplitContainer.Panel2.SuspendLayout();
            this.gridSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "crash");
            this.smallIconImages.Images.SetKeyName(1, "dead");
            this.smallIconImages.Images.SetKeyName(2, "critical");
            this.smallIconImages.Images.SetKeyName(3, "error");
            this.smallIconImages.Images.SetKeyName(4, "warning");
            this.smallIconImages.Images.SetKeyName(5, "information");
            this.smallIconImages.Images.SetKeyName(6, "service");
            this.smallIconImages.Images.SetKeyName(7, "aspnet");
            this.smallIconImages.Images.SetKeyName(8, "console");
            this.smallIconImages.Images.SetKeyName(9, "windows");
            // 
            // sessionsGrid
            // 
            this.sessionsGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.sessionsGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.sessionsGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.sessionsGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            this.sessionsGrid.ColumnAutoSizeMode = Janus.Windows.GridEX.ColumnAutoSizeMode.DisplayedCellsAndHeader;
            sessionsGrid_DesignTimeLayout.LayoutString = resources.GetString("sessionsGrid_DesignTimeLayout.LayoutString");
            this.sessionsGrid.DesignTimeLayout = sessionsGrid_DesignTimeLayout;
            this.sessionsGrid.DisplayGroupCount = false;
            this.sessionsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsGrid.EnterKeyBehavior = Janus.Windows.GridEX.EnterKeyBehavior.None;
            this.sessionsGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.sessionsGrid.GridLines = Janus.Windows.GridEX.GridLines.None;
            this.sessionsGrid.GroupByBoxVisible = false;
            this.sessionsGrid.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.sessionsGrid.ImageList = this.smallIconImages;
            this.sessionsGrid.Location = new System.Drawing.Point(0, 0);
            this.sessionsGrid.Name = "sessionsGrid";
            this.sessionsGrid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.sessionsGrid.Size = new System.Drawing.Size(548, 220);
            this.sessionsGrid.TabIndex = 1;
            this.sessionsGrid.UserFilterChanged += new System.EventHandler(this.sessionsGrid_UserFilterChanged);
            this.sessionsGrid.ContextMenuDisplay += new System.EventHandler<UIGridEXContextMenuEventArgs>(this.sessionsGrid_ContextMenuDisplay);
            this.sessionsGrid.ContextMenuCreate += new System.EventHandler<ContextMenuEventArgs>(this.sessionsGrid_ContextMenuCreate);
            this.sessionsGrid.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.sessionsGrid_RowDoubleClick);
            this.sessionsGrid.RowDrag += new Janus.Windows.GridEX.RowDragEventHandler(this.sessionsGrid_RowDrag);
            this.sessionsGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.sessionsGrid_FormattingRow);
            this.sessionsGrid.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.sessionsGrid_Error);
            this.sessionsGrid.SelectionChanged += new System.EventHandler(this.sessionsGrid_SelectionChanged);
            this.sessionsGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sessionsGrid_KeyUp);
            // 
            // gridSplitContainer
            // 
            this.gridSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.gridSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.gridSplitContainer.Name = "gridSplitContainer";
            this.gridSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // gridSplitContainer.Panel1
            // 
            this.gridSplitContainer.Panel1.Controls.Add(this.sessionsFilter);
            // 
            // gridSplitContainer.Panel2
            // 
            this.gridSplitContainer.Panel2.Controls.Add(this.sessionsGrid);
            this.gridSplitContainer.Size = new System.Drawing.Size(548, 268);
            this.gridSplitContainer.SplitterDistance = 47;
            this.gridSplitContainer.SplitterWidth = 1;
            this.gridSplitContainer.TabIndex = 2;
            // 
            // sessionsFilter
            // 
            this.sessionsFilter.AllowFilterByFieldValue = true;
            this.sessionsFilter.AutoApply = true;
            this.sessionsFilter.AutomaticHeightResize = true;
            this.sessionsFilter.BackColor = System.Drawing.SystemColors.ControlDark;
            this.sessionsFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsFilter.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.Window;
            this.sessionsFilter.Location = new System.Drawing.Point(0, 0);
            this.sessionsFilter.MinSize = new System.Drawing.Size(16, 45);
            this.sessionsFilter.Name = "sessionsFilter";
            this.sessionsFilter.ScrollMode = Janus.Windows.UI.Dock.ScrollMode.Vertical;
            this.sessionsFilter.ScrollStep = 15;
            this.sessionsFilter.Size = new System.Drawing.Size(548, 47);
            this.sessionsFilter.SourceControl = this.sessionsGrid;
            this.sessionsFilter.FilterConditionChanged += new System.EventHandler(this.sessionsFilter_FilterConditionChanged);
            this.sessionsFilter.ClientSizeChanged += new System.EventHandler(this.sessionsFilter_ClientSizeChanged);
            // 
            // UISessions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridSplitContainer);
            this.Name = "UISessions";
            this.Size = new System.Drawing.Size(548, 268);
            ((System.ComponentModel.ISupportInitialize)(this.sessionsGrid)).EndInit();
            this.gridSplitContainer.Panel1.ResumeLayout(false);
            this.gridSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSplitContainer)).EndInit();
            this.gridSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
