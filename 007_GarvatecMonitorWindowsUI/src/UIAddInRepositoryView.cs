/*
 * Hosts an add-in's repository summary view above a sessions master/detail list, and narrows that
 * list to whatever the add-in has selected. On first load it reads the saved grid and details
 * modes and creates the add-in view from the tree node's extension. It then clones the
 * repository's session collection and wires a filter so that the add-in's selection decides which
 * sessions the list shows. Session actions from the master/detail control are re-raised as this
 * control's own events. Staleness is tracked by a last-refresh timestamp and an invalid flag, and
 * is checked when the control becomes visible, when the parent form is activated, and when the
 * auto-refresh settings change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Garvatec;
using Garvatec.Analyst;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Implements IUIView. Close never vetoes closing, and CommandManager supplies no command
    /// manager.
    /// </summary>
    public class UIAddInRepositoryView : XtraUserControl, IUIView
    {
        /// <summary>
        /// Category used for every log write from this view.
        /// </summary>
        internal const string LogCategory = "Loupe.Add Ins.Repository View";

        private readonly UIRepositoryAddInNode m_TreeNode;
        /// <summary>
        /// Stays null in the designer, so OnLoad checks for null before reading preferences.
        /// </summary>
        private readonly Internal.RepositoryViewPreferences m_UserPreferences;

        private const string EmptySessionListLabel = "Select an Item Above to View Sessions";

        /// <summary>
        /// Starts at the design-time value; ScaleControl replaces it with a scaled copy each time
        /// the height is scaled.
        /// </summary>
        private int m_HeightTransitionPoint = BaseHeightTransitionPoint;
        private const int BaseHeightTransitionPoint = 720;

        /// <summary>
        /// Scaled in the same way as m_HeightTransitionPoint.
        /// </summary>
        private int m_SummaryViewHeightLarge = BaseSummaryViewHeightLarge;
        private const int BaseSummaryViewHeightLarge = 271;

        /// <summary>
        /// Scaled in the same way; for example, a height factor of 1.25 turns 174 into 217, because
        /// the cast truncates 217.5.
        /// </summary>
        private int m_SummaryViewHeightSmall = BaseSummaryViewHeightSmall;
        private const int BaseSummaryViewHeightSmall = 174;

        /// <summary>
        /// A clone of the repository's session collection that this control owns and disposes in
        /// ReleaseManagedResources. The add-in view gets the repository's original collection
        /// instead.
        /// </summary>
        private SessionSummaryCollection m_Sessions;
        /// <summary>
        /// Restricts m_Sessions to the items the add-in view currently reports as selected; it is
        /// rebuilt from DisplaySessionsSummarySessions.
        /// </summary>
        private ItemListFilter<ISessionSummary> m_SelectedItemsFilter;

        private IRepositorySummaryView m_AddInView;

        /// <summary>
        /// DateTime.MinValue is the sentinel for "never refreshed", which RefreshData and
        /// CheckRefreshData both test.
        /// </summary>
        private DateTime m_LastDataRefresh = DateTime.MinValue;
        private bool m_AutoRefresh;
        /// <summary>
        /// Set by InvalidateData and cleared only by OnRefreshData; while set, the next
        /// CheckRefreshData on a visible view refreshes.
        /// </summary>
        private bool m_DataInvalid;
        private TimeSpan m_AutoRefreshInterval = new TimeSpan(0, 1, 0); //one minute
        /// <summary>
        /// Relayed unchanged from sessionsMasterDetailView, with this control as the sender.
        /// </summary>
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpen;
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsOpenFullScreen;
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsRemove;
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkRead;
        public event EventHandler<SelectedItemsEventArgs<Guid>> SessionsMarkUnread;

        public event EventHandler ViewClosed;
        public event FormClosingEventHandler ViewClosing;

        #region  Constructors

        /// <summary>
        /// Takes its Text from the tree node and creates the preferences object only outside the
        /// designer.
        /// </summary>
        public UIAddInRepositoryView(UIRepositoryAddInNode treeNode)
        {
            m_TreeNode = treeNode;
            Text = m_TreeNode.Text;

            //very important - NEVER use the LicenseUsageMode.Current property unless you want the designer to die...
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                m_UserPreferences = new Internal.RepositoryViewPreferences(PathType.Repository.ToString());
            }

            // Must run before the next line, because sessionsMasterDetailView is created inside
            // InitializeComponent.
            InitializeComponent();

            sessionsMasterDetailView.EmptySessionListLabel = EmptySessionListLabel;

            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);
        }

        #endregion

        #region  Public Properties

        /// <summary>
        /// when true the view automatically refreshes its data when the user selects the view, if enough time has
        /// elapsed since we last refreshed the data
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        public bool AutoRefresh
        {
            get
            {
                return m_AutoRefresh;
            }
            set
            {
                // Switching this on can refresh at once; see SetAutoRefresh.
                SetAutoRefresh(value);
            }
        }

        /// <summary>
        /// the autrefresh interval attempts to balance data-being-stale, which probably shouldn't happen at all for user comfort,
        /// against database load.  In practice you could set this to something smaller (i.e. more fresh data) for an 
        /// individual repository, but we don't have UI for confiugring that.  You could also programmatically tweak 
        /// these to better meet your needs.
        /// </summary>
        [Browsable(false)]                                         //not displayed in the UI
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan AutoRefreshInterval
        {
            get
            {
                return m_AutoRefreshInterval;
            }
            set
            {
                // A new interval can refresh at once if auto-refresh is on and the data is already
                // older than the interval.
                SetAutoRefreshInterval(value);
            }
        }

        /// <summary>
        /// returns the last timespan at which data was refreshed - set to DateTime.MinValue if there has been no
        /// data refreshed yet
        /// </summary>
        [Browsable(false)]                                         //not displayed in the UI
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime LastDataRefresh
        {
            get
            {
                return m_LastDataRefresh;
            }
        }

        #endregion

        #region  Public Methods

        /// <summary>
        /// Directs the view to refresh its data from the database.  Will always be executed in the context
        /// of the UI thread
        /// </summary>
        public void RefreshData()
        {
            //if we are not on the UI thread then we need to execute this on that thread to ensure
            //that the refresh happens in UI context...
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has re-entered this method, so callers on
                // other threads return only after it has finished.
                MethodInvoker refreshData = RefreshData;
                Invoke(refreshData);
            }
            else
            {
                // The first refresh always happens. After that the view refreshes directly only
                // when it is visible and is not its container's active control; otherwise it is
                // just marked invalid and the refresh button appears.
                if (LastDataRefresh == DateTime.MinValue)
                {
                    OnRefreshData();
                }
                else
                {
                    // Parent must be a ContainerControl at this point, or the cast throws.
                    if (Visible && (((ContainerControl)Parent).ActiveControl != this))
                    {
                        OnRefreshData();
                    }
                    else
                    {
                        InvalidateData();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the Activated subscription made in OnLoad, so a closed view no longer reacts to
        /// activation of its form.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            //unplug the handler on our form activate - the FindForm() method will work even though we
            //aren't actually added as children of that control - the designer hides that information from us.
            Form parentForm = FindForm();
            if (parentForm != null)
            {
                parentForm.Activated -= Form_Activated;
            }

            return true;
        }

        /// <summary>
        /// No command manager is exposed by this view.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommandManager CommandManager
        {
            get { return null; }
        }

        #endregion

        #region UIAddInRepositoryView Users Content (Controls and their code)

        /// <summary>
        /// A hidden view never refreshes here. Example: with AutoRefresh on, a one-minute interval
        /// and a last refresh 90 seconds ago, the third condition holds and data is refreshed; with
        /// AutoRefresh off, only a view that has never been refreshed, or one marked invalid,
        /// refreshes.
        /// </summary>
        private void CheckRefreshData()
        {
            if (!Visible)
                return;

            //if we have never refreshed the data OR we are stale then refresh it
            if ((LastDataRefresh == DateTime.MinValue) ||
                 m_DataInvalid ||
                 (m_AutoRefresh && ((DateTime.Now - LastDataRefresh) > m_AutoRefreshInterval)))
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Refreshing stale or invalid repository data", "Automatically refreshing data for node {0}.", this.m_TreeNode.FullPath);

                OnRefreshData();
            }
        }

        /// <summary>
        /// Invalidates any data previously refreshed in the view so that the next time a function attempts to interact with the 
        /// data it will be automatically refreshed.  This can be called from whatver user interface thread was responsible
        /// for creating this view - no thread marshalling is performed here.
        /// </summary>
        public void InvalidateData()
        {
            Log.Write(LogMessageSeverity.Verbose, LogCategory, "Invalidating View", "Invalidating data on repository view of node {0}", m_TreeNode.FullPath);
            m_DataInvalid = true;
            // A hidden view still keeps the invalid flag, so it refreshes through CheckRefreshData
            // once it becomes visible, even though the button was not shown.
            if (Visible)
            {
                this.btnRefresh.Enabled = true;
                this.btnRefresh.Visible = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The flag makes the setup below run only once, even if OnLoad is raised again;
            // base.OnLoad still runs every time.
            if (!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;

                // These None values are used when no preferences exist or when reading them
                // throws.
                var gridView = SessionsGridView.None;
                var detailsView = SessionDetailsView.None;
                if (m_UserPreferences != null)
                {
                    try
                    {
                        gridView = m_UserPreferences.SessionsGridView;
                        detailsView = m_UserPreferences.SessionDetailsMode;
                    }
                    catch (Exception ex)
                    {
                        Log.RecordException(0, ex, null, LogCategory, true);
                    }
                }
                
                // The master/detail control is initialized before the add-in view is created, so
                // it is ready whether or not the add-in loads.
                sessionsMasterDetailView.Initialize(m_TreeNode.Repository, m_TreeNode.RepositoryNode.ContextMenuCommandManager, null, gridView, detailsView);

                //now create the actual view(s) from this add-in (the UI side).
                try
                {
                    // The add-in view must also be a UserControl. If creation or the cast fails,
                    // the exception is logged and m_AddInView stays null, which DisplayAddInTitle
                    // and DisplaySessionsSummarySessions check for.
                    IRepositorySummaryView ctl = m_TreeNode.Extension.CreateView();
                    UserControl userControl = (UserControl)ctl;
                    Controls.Add(userControl);
                    // Setting Parent moves the control out of this view's Controls and into the
                    // summary panel, where it fills the panel.
                    userControl.Parent = addInRepositorySummaryPanel;
                    userControl.Dock = DockStyle.Fill;
                    // Assigned only after the control is placed, so a failure before this point
                    // leaves m_AddInView null.
                    m_AddInView = ctl;
                    m_AddInView.SelectionChanged += AddInView_SelectionChanged;
                    m_AddInView.TitleChanged += AddInView_TitleChanged;
                    m_AddInView.ActivateView();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to create Repository Summary View for add in",
                        "While loading the view an exception was thrown, preventing us from using the view.\r\nAdd In: {0}\r\nExtension: {1}\r\nException: {2}",
                        m_TreeNode.Extension.Registration.GlobalAddIn.Name, m_TreeNode.Extension.Name, ex.Message);
                }

                // Safe to call even when the add-in failed, because it does nothing without an
                // add-in view.
                DisplayAddInTitle();

                //Window is loaded, create our sessions from the repository
                if (m_AddInView != null)
                {
                    SessionSummaryCollection sessions = m_TreeNode.Repository.Sessions;
                    // The list gets a private clone, while the add-in below is handed the
                    // repository's own collection.
                    m_Sessions = sessions.Clone();

                    //create our filter
                    m_SelectedItemsFilter = new ItemListFilter<ISessionSummary>(m_Sessions, SessionSummaryCollection.Contains);

                    //now provide that collection to our add in data view for the user for it to populate.
                    m_AddInView.SessionSummaries = sessions;
                    // The filter was built over the same clone, so changing the filter's Items
                    // changes what this list shows.
                    sessionsMasterDetailView.Sessions = m_Sessions;

                    //get the sessions selected, which is what we'll have to display.
                    DisplaySessionsSummarySessions();
                }

                // These relays are hooked even when the add-in view failed to load.
                sessionsMasterDetailView.SessionsMarkRead += sessionsMasterDetailView_SessionsMarkRead;
                sessionsMasterDetailView.SessionsMarkUnread += sessionsMasterDetailView_SessionsMarkUnread;
                sessionsMasterDetailView.SessionsOpen += sessionsMasterDetailView_SessionsOpen;
                sessionsMasterDetailView.SessionsOpenFullScreen += sessionsMasterDetailView_SessionsOpenFullScreen;
                sessionsMasterDetailView.SessionsRemove += sessionsMasterDetailView_SessionsRemove;

                //hook the parent form's activation so returning to it re-checks the data.
                Form parentForm = FindForm();
                if (parentForm != null)
                {
                    // Paired with the unsubscribe in Close.
                    parentForm.Activated += Form_Activated;
                }

                // On the first load, LastDataRefresh is still MinValue, so a visible view
                // refreshes here.
                CheckRefreshData();
            }
            
            base.OnLoad(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Runs before base raises VisibleChanged; when the view has just been hidden,
            // CheckRefreshData returns without refreshing.
            CheckRefreshData();
            base.OnVisibleChanged(e);
        }

        private void sessionsMasterDetailView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpen(e.SelectedItems);
        }

        private void sessionsMasterDetailView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsOpenFullScreen(e.SelectedItems);
        }

        private void sessionsMasterDetailView_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsRemove(e.SelectedItems);
        }

        private void sessionsMasterDetailView_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkUnread(e.SelectedItems);
        }

        private void sessionsMasterDetailView_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
        {
            OnSessionsMarkRead(e.SelectedItems);
        }

        private void AddInView_SelectionChanged(object sender, EventArgs e)
        {
            // Each selection change in the add-in view re-applies the filter and updates the
            // session list label.
            DisplaySessionsSummarySessions();
        }

        private void AddInView_TitleChanged(object sender, EventArgs e1)
        {
            DisplayAddInTitle();
        }

        #endregion //UIAddInRepositoryView Users Content (Controls and their code)

        #region  UIAddInRepositoryView Users Code

        /// <summary>
        /// Event is fired when the Parent Form is "Activated"
        /// </summary>
        private void Form_Activated(object sender, EventArgs e1)
        {
            // Exceptions are logged rather than thrown out of the form's Activated event.
            try
            {
                //Refresh the data on the parent form if it's required.
                CheckRefreshData();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, LogCategory, true);
            }
        }

        #endregion

        #region  Events Subscribed (by Event name)

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so a second click cannot start another refresh; OnRefreshData
                // hides the button, and InvalidateData enables it again.
                btnRefresh.Enabled = false;
                OnRefreshData();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, LogCategory, true);
            }
        }

        #endregion //Events Subscribed

        #region  Events Raised

        private void OnRefreshData()
        {
            // The bookkeeping runs inside a CommandMetric scope that is disposed when the block
            // exits.
            using (new CommandMetric("OnRefreshData", "Refreshing data from database for repository view", "Finished loading and displaying data on the repository view"))
            {
                // Local time, matching the DateTime.Now comparisons in CheckRefreshData and the
                // setters.
                m_LastDataRefresh = DateTime.Now;
                m_DataInvalid = false;
                this.btnRefresh.Visible = false;
            }
        }

        private void DisplayAddInTitle()
        {
            if (m_AddInView != null) //can happen if our addin didn't load for some reason
            {
                // Falls back to the extension's Label when the add-in's Title is null or empty.
                lblSessionsFilter.Text = String.IsNullOrEmpty(m_AddInView.Title) ? m_TreeNode.Extension.Label : m_AddInView.Title;
            }
        }

        private void DisplaySessionsSummarySessions()
        {
            if (m_AddInView != null) //can happen if our addin didn't load for some reason
            {
                // Example: if the add-in selects items A and B, only sessions in m_Sessions that
                // the filter's Contains test matches against A or B remain in the list.
                m_SelectedItemsFilter.Items = m_AddInView.SelectedItems;
                this.sessionsMasterDetailView.SessionListLabel = m_AddInView.SelectedItemsLabel;
            }
        }

        private void OnSessionsOpen(IList<Guid> sessionIds)
        {
            // Raised only when there is at least one subscriber.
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
            {
                SessionsMarkUnread(this, new SelectedItemsEventArgs<Guid>(sessionIds));

                // The refresh check follows only when a subscriber handled the mark-unread; with
                // no subscribers nothing happens at all.
                CheckRefreshData();
            }
        }

        #endregion //Events Raised

        #region  UIAddInRepositoryView Users Subroutines

        /// <summary>
        /// Because m_LastDataRefresh starts at MinValue, any ordinary interval counts as stale
        /// before the first refresh, so turning auto-refresh on early refreshes at once.
        /// </summary>
        private void SetAutoRefreshInterval(TimeSpan autoRefreshInterval)
        {
            m_AutoRefreshInterval = autoRefreshInterval;

            //take care of a refresh immediately if we are set up to auto-refresh and the data is stale
            if (m_AutoRefresh)
            {
                if (((DateTime.Now - m_LastDataRefresh) > m_AutoRefreshInterval))
                {
                    OnRefreshData();
                }
            }
        }

        /// <summary>
        /// Shares its stale test with SetAutoRefreshInterval; switching auto-refresh off never
        /// triggers a refresh.
        /// </summary>
        private void SetAutoRefresh(bool autoRefresh)
        {
            m_AutoRefresh = autoRefresh;

            //take care of a refresh immediately if we are set up to auto-refresh and the data is stale
            if (m_AutoRefresh)
            {
                if (((DateTime.Now - m_LastDataRefresh) > m_AutoRefreshInterval))
                {
                    OnRefreshData();
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the add-in before disposing it, so the add-in view cannot call back
        /// into this control during or after its disposal. The add-in view must implement
        /// IDisposable; any error from its Dispose is swallowed.
        /// </summary>
        private void ReleaseManagedResources()
        {
            if (m_AddInView != null)
            {
                m_AddInView.SelectionChanged -= AddInView_SelectionChanged;
                m_AddInView.TitleChanged -= AddInView_TitleChanged;

                try
                {
                    ((IDisposable)m_AddInView).Dispose();
                }
                catch
                {
                    //ignore errors. During dispose there's not a lot we can do.
                }
            }

            if (m_Sessions != null)
            {
                // Disposes only the clone, not the repository's own collection that the add-in
                // view received.
                m_Sessions.Dispose();
                m_Sessions = null;
            }

        }

        /// <summary>
        /// Managed resources are released only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UIAddInRepositoryView));
            this.lblSessionsFilter = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.sessionsFilterFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ToolTipGenerator = new System.Windows.Forms.ToolTip(this.components);
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.headingPanel = new System.Windows.Forms.Panel();
            this.addInRepositorySummaryPanel = new System.Windows.Forms.Panel();
            this.sessionsMasterDetailView = new Garvatec.Monitor.Windows.UI.UISessionsMasterDetail();
            this.sessionsFilterFlowPanel.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.headingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSessionsFilter
            // 
            this.lblSessionsFilter.AutoSize = true;
            this.lblSessionsFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSessionsFilter.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblSessionsFilter.Location = new System.Drawing.Point(0, 0);
            this.lblSessionsFilter.Margin = new System.Windows.Forms.Padding(0);
            this.lblSessionsFilter.Name = "lblSessionsFilter";
            this.lblSessionsFilter.Size = new System.Drawing.Size(244, 20);
            this.lblSessionsFilter.TabIndex = 18;
            this.lblSessionsFilter.Text = "Find Sessions Within <Node>";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.Location = new System.Drawing.Point(875, 2);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(84, 23);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.ToolTipGenerator.SetToolTip(this.btnRefresh, "Refresh this view with new data that has arrived");
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // sessionsFilterFlowPanel
            // 
            this.sessionsFilterFlowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sessionsFilterFlowPanel.Controls.Add(this.lblSessionsFilter);
            this.sessionsFilterFlowPanel.Location = new System.Drawing.Point(0, 0);
            this.sessionsFilterFlowPanel.Margin = new System.Windows.Forms.Padding(0);
            this.sessionsFilterFlowPanel.Name = "sessionsFilterFlowPanel";
            this.sessionsFilterFlowPanel.Size = new System.Drawing.Size(869, 24);
            this.sessionsFilterFlowPanel.TabIndex = 23;
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.AutoScroll = true;
            this.mainTableLayoutPanel.AutoScrollMinSize = new System.Drawing.Size(0, 700);
            this.mainTableLayoutPanel.ColumnCount = 1;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.Controls.Add(this.headingPanel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.addInRepositorySummaryPanel, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.sessionsMasterDetailView, 0, 2);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.RowCount = 3;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 271F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(962, 813);
            this.mainTableLayoutPanel.TabIndex = 24;
            // 
            // headingPanel
            // 
            this.headingPanel.Controls.Add(this.btnRefresh);
            this.headingPanel.Controls.Add(this.sessionsFilterFlowPanel);
            this.headingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headingPanel.Location = new System.Drawing.Point(0, 0);
            this.headingPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headingPanel.Name = "headingPanel";
            this.headingPanel.Size = new System.Drawing.Size(962, 26);
            this.headingPanel.TabIndex = 26;
            // 
            // addInRepositorySummaryPanel
            // 
            this.addInRepositorySummaryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addInRepositorySummaryPanel.Location = new System.Drawing.Point(23, 29);
            this.addInRepositorySummaryPanel.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this.addInRepositorySummaryPanel.Name = "addInRepositorySummaryPanel";
            this.addInRepositorySummaryPanel.Size = new System.Drawing.Size(936, 265);
            this.addInRepositorySummaryPanel.TabIndex = 27;
            // 
            // sessionsMasterDetailView
            // 
            this.sessionsMasterDetailView.AllowDownload = true;
            this.sessionsMasterDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sessionsMasterDetailView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sessionsMasterDetailView.Location = new System.Drawing.Point(3, 300);
            this.sessionsMasterDetailView.Name = "sessionsMasterDetailView";
            this.sessionsMasterDetailView.Size = new System.Drawing.Size(956, 510);
            this.sessionsMasterDetailView.TabIndex = 28;
            // 
            // UIAddInRepositoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.garvatecHelpProvider.SetHelpKeyword(this, "Viewer_RepositoryView.html");
            this.garvatecHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.garvatecHelpProvider.SetHelpString(this, "");
            this.Name = "UIAddInRepositoryView";
            this.garvatecHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(962, 813);
            this.sessionsFilterFlowPanel.ResumeLayout(false);
            this.sessionsFilterFlowPanel.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.headingPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // The values are scaled only when height is among the specified bounds; a width-only
            // scale leaves them unchanged.
            if ((specified & BoundsSpecified.Height) == BoundsSpecified.Height)
            {
                // Example: a height factor of 1.5 turns 720 into 1080 and 271 into 406, because
                // the cast truncates 406.5. The stored values compound if scaling happens again.
                int transitionPoint = (int)(factor.Height * m_HeightTransitionPoint);
                int smallHeight = (int)(factor.Height * m_SummaryViewHeightSmall);
                int largeHeight = (int)(factor.Height * m_SummaryViewHeightLarge);

                m_HeightTransitionPoint = transitionPoint;
                m_SummaryViewHeightSmall = smallHeight;
                m_SummaryViewHeightLarge = largeHeight;
            }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSessionsFilter;
        private System.Windows.Forms.FlowLayoutPanel sessionsFilterFlowPanel;
        private System.Windows.Forms.ToolTip ToolTipGenerator;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;
        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Panel headingPanel;
        private Panel addInRepositorySummaryPanel;
        private UISessionsMasterDetail sessionsMasterDetailView;

        #endregion

        #region Misc

        /// <summary>
        /// Set in OnLoad so the one-time setup does not repeat.
        /// </summary>
        private bool m_OnLoadProcessed;

        #endregion //Misc
    }
}
