using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;
using Garvatec.Data;
using Garvatec.Analyst.AddIn;


namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Drilldown view of session details from the local database
    /// </summary>
    public class UIDBSessionAnalysis : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Signature must match ThreadSafeGridBind so it can be marshalled through BeginInvoke.
        /// </summary>
        private delegate void ThreadSafeGridBindInvoker(DataTable messageTable, Guid sessionId, bool dataExists);

        public event EventHandler SessionOpen;

        readonly object m_Lock = new object();
        private Guid m_SessionId;
        private IPersistentRepository m_Repository;
        private SessionDetailsView m_View;
        private string m_EmptyGridMessage;

        /// <summary>
        /// Creates a new view of session details, this one reading from the Garvatec log management system
        /// </summary>
        public UIDBSessionAnalysis()
        {
            InitializeComponent();

            //apply the OS recommended UI font to the user interface
            FormTools.ApplyOSFont(this);

            //start with details view
            m_View = SessionDetailsView.None;
            // m_View is set to None first so this call is not skipped by the same-view check and
            // the class column is set up.
            SetDisplayView(SessionDetailsView.AnalysisByClass);

            // Sorts by severity name first, then by highest count within each severity. This
            // replaces the single icon sort that InitializeComponent set.
            errorSummaryGridView.SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(errorSummaryIcon, DevExpress.Data.ColumnSortOrder.Ascending), 
                                                                   new GridColumnSortInfo(errorSummaryMessageCountColumn, DevExpress.Data.ColumnSortOrder.Descending) });
        }

        /// <summary>
        /// Initializes this view to display data from the specified repository.
        /// </summary>
        /// <param name="repository"></param>
        public void Initialize(IPersistentRepository repository)
        {
            m_Repository = repository;

            // Seed with a fresh ID so the Guid.Empty call below gets past the no-change check in
            // SetDisplaySession and the grid is cleared.
            m_SessionId = Guid.NewGuid();
            SetDisplaySession(Guid.Empty); //start with nothing
        }

        /// <summary>
        /// The ID of the session we're logged into
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid SessionId
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SessionId;
                }
            }

            set
            {
                //this is a sync set, to avoid any overlaps with async sets
                lock (m_Lock)
                {
                    SetDisplaySession(value);
                }
            }
        }

        [DefaultValue(SessionDetailsView.AnalysisByClass)]
        public SessionDetailsView View
        {
            get { return m_View; }
            set { SetDisplayView(value); }
        }

        /// <summary>
        /// Raises the SessionOpen event and performs additional work for this view when a session is open
        /// </summary>
        protected virtual void OnSessionOpen()
        {
            // No subscribers means no event is raised.
            if(SessionOpen != null)
                SessionOpen(this, new EventArgs()); //no args
        }

        /// <summary>
        /// The async method to display the contents of a session in the intended thread
        /// </summary>
        /// <param name="state"></param>
        private void AsyncDisplaySession(object state)
        {
            try
            {
                //confirm we're still supposed to be displaying this ID, we may have missed a message.
                Guid sessionId = (Guid)state;
                // This runs on a pool thread. The getter takes m_Lock, and a work item queued for
                // an earlier session returns here without touching the repository.
                if (sessionId != SessionId)
                    return;

                //read the rest of it and prepare to display
                DataTable messageTable = null;
                bool dataExists = m_Repository.SessionDataExists(sessionId);
                if (dataExists)
                {
                    DataSet sessionData;

                    switch (m_View)
                    {
                        case SessionDetailsView.AnalysisByClass:
                            sessionData = m_Repository.GetSessionLogMessagesByClass(m_SessionId);
                            break;
                        case SessionDetailsView.AnalysisByCategory:
                            sessionData = m_Repository.GetSessionLogMessagesByCategory(m_SessionId);
                            break;
                        default:
                            // Views without a grouping query show an empty grid for the session.
                            ThreadSafeGridBind(null, sessionId, dataExists);
                            return;
                    }

                    messageTable = sessionData.Tables[0];
                }

                // messageTable stays null when the store has no data for the session. The grid
                // then shows the "not available" message instead of the "no errors" one.
                ThreadSafeGridBind(messageTable, sessionId, dataExists);
            }
            catch (Exception ex)
            {
                //no paddles, but log it.
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Garvatec.User Interface.Repository View", "Unable to display session summary due to " + ex.GetType() + " exception", ex.Message);
            }
        }

        /// <summary>
        /// Helper method for binding to gridvew since thread safety around invoke calls is critical
        /// </summary>
        private void ThreadSafeGridBind(DataTable messageTable, Guid sessionId, bool dataExists)
        {
            if (InvokeRequired)
            {
                var invoker = new ThreadSafeGridBindInvoker(ThreadSafeGridBind);
                // BeginInvoke re-enters this method on the UI thread without blocking the pool
                // thread. The delegate type must match this method's signature.
                BeginInvoke(invoker, new object[] { messageTable, sessionId, dataExists });
                return;
            }

            //if we've changed IDs while waiting for this invoke to complete we need to ignore this call
            if(sessionId != SessionId)
            {
                if (messageTable != null)
                    messageTable.Dispose();

                return;
            }

            errorSummaryGrid.DataSource = messageTable;

            if (dataExists)
            {
                // The store had data but the query returned no critical, error or warning rows.
                m_EmptyGridMessage = "No errors or warnings were present in the session data";
            }
            else
            {
                m_EmptyGridMessage = "Session data is not available. Open the session to get the latest data from the server.";
            }

            //set the messages to display from the top of the grid.
            errorSummaryGridView.MoveFirst();

            // The wait cursor is only cleared by a bind for the current session. A dropped stale
            // result leaves it on for the newer load still pending.
            UseWaitCursor = false;
        }

        private void SetDisplaySession(Guid sessionId)
        {
            // Repeating the current ID does nothing, so setting the same session does not start a
            // second load.
            if (m_SessionId == sessionId)
                return; //no change

            // Before Initialize the ID is not even stored, so a session set before initialization
            // is lost.
            if(m_Repository == null)
                return; //not yet initialized

            m_SessionId = sessionId;

            //null out our grid immediately, we're re-populating it
            errorSummaryGrid.DataSource = null;
            // Guid.Empty means "show nothing". The grid stays cleared and no background load is
            // queued.
            if (m_SessionId != Guid.Empty)
            {
                //we'll update showing charts and grids in a separate thread to give the UI a chance to update 
                //and deal with deferred virtual data retrieval issues
                UseWaitCursor = true;
                // The ID is passed as state so the worker can tell whether it is still current
                // when it runs.
                ThreadPool.QueueUserWorkItem(AsyncDisplaySession, m_SessionId);
            }
        }

        private void SetDisplayView(SessionDetailsView newView)
        {
            if (newView == m_View)
                return;

            m_View = newView;

            //null out our grid immediately, we're re-populating it (also helps with column header indexing)
            if (m_View != SessionDetailsView.Details)
            {
                string fieldName;
                string caption;
                switch (m_View)
                {
                    case SessionDetailsView.AnalysisByClass:
                        fieldName = "Class";
                        caption = "Class";
                        break;
                    case SessionDetailsView.AnalysisByCategory:
                        fieldName = "Category";
                        caption = "Category";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Unbinding is needed only when the bound field actually changes. A caption-only
                // update keeps the current rows.
                if (errorSummaryCategoryColumn.FieldName != fieldName)
                {
                    errorSummaryGrid.DataSource = null;
                    errorSummaryCategoryColumn.FieldName = fieldName;
                }

                errorSummaryCategoryColumn.Caption = caption;
            }

            //if we already have a session then our views depend on data from that session
            if (m_SessionId != Guid.Empty)
            {
                //we'll update showing charts and grids in a separate thread to give the UI a chance to update 
                //and deal with deferred virtual data retrieval issues
                UseWaitCursor = true;
                // Switching views on an open session reloads it, because class and category
                // groupings come from different queries.
                ThreadPool.QueueUserWorkItem(AsyncDisplaySession, m_SessionId);
            }
        }
        #region User Interface Events

        /// <summary>
        /// Paints the icons by severity level
        /// </summary>
        private void errorSummaryGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == errorSummaryIcon
                && e.RowHandle >= 0 //ignore for the filter row and other non-data rows
                )
            {
                Graphics g = e.Graphics;
                // The cell holds Severity_Name, which is used as an image key. The keys set in
                // InitializeComponent are "critical", "error", "warning" and "Information".
                Image thumbnail = smallIconImages.Images[(string)e.CellValue];
                Rectangle bounds = e.Bounds;

                g.DrawImage(thumbnail, bounds.Location);
                    
                // Marks the cell as drawn so the grid does not also paint the severity text over
                // the icon.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Responsible for displaying the "this grid is empty" message.
        /// </summary>
        private void errorSummaryGridView_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            // m_EmptyGridMessage is null until the first bind for a session completes.
            errorSummaryGridView.DisplayEmptyGridMessage(e, m_EmptyGridMessage);
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl errorSummaryGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView errorSummaryGridView;
        private GridColumn errorSummaryIcon;
        private GridColumn errorSummarySeverityColumn;
        private DevExpress.XtraGrid.Columns.GridColumn errorSummaryMessageCountColumn;
        private GridColumn errorSummaryCategoryColumn;
        private GridColumn errorSummaryCaptionColumn;
        private ImageList smallIconImages;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIDBSessionAnalysis));
            this.errorSummaryGrid = new DevExpress.XtraGrid.GridControl();
            this.errorSummaryGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.errorSummaryIcon = new DevExpress.XtraGrid.Columns.GridColumn();
            this.errorSummarySeverityColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.errorSummaryMessageCountColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.errorSummaryCategoryColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.errorSummaryCaptionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorSummaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorSummaryGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // errorSummaryGrid
            // 
            this.errorSummaryGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorSummaryGrid.Location = new System.Drawing.Point(0, 0);
            this.errorSummaryGrid.MainView = this.errorSummaryGridView;
            this.errorSummaryGrid.Name = "errorSummaryGrid";
            this.errorSummaryGrid.Size = new System.Drawing.Size(675, 178);
            this.errorSummaryGrid.TabIndex = 3;
            this.errorSummaryGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.errorSummaryGridView});
            // 
            // errorSummaryGridView
            // 
            this.errorSummaryGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.errorSummaryIcon,
            this.errorSummarySeverityColumn,
            this.errorSummaryMessageCountColumn,
            this.errorSummaryCategoryColumn,
            this.errorSummaryCaptionColumn});
            this.errorSummaryGridView.GridControl = this.errorSummaryGrid;
            this.errorSummaryGridView.Name = "errorSummaryGridView";
            this.errorSummaryGridView.OptionsBehavior.Editable = false;
            this.errorSummaryGridView.OptionsBehavior.ReadOnly = true;
            this.errorSummaryGridView.OptionsView.ShowGroupPanel = false;
            this.errorSummaryGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.errorSummaryGridView.OptionsView.ShowIndicator = false;
            this.errorSummaryGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.errorSummaryGridView.RowSeparatorHeight = 1;
            this.errorSummaryGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.errorSummaryIcon, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.errorSummaryGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.errorSummaryGridView_CustomDrawCell);
            this.errorSummaryGridView.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.errorSummaryGridView_CustomDrawEmptyForeground);
            // 
            // errorSummaryIcon
            // 
            this.errorSummaryIcon.FieldName = "Severity_Name";
            this.errorSummaryIcon.MaxWidth = 24;
            this.errorSummaryIcon.Name = "errorSummaryIcon";
            this.errorSummaryIcon.OptionsColumn.AllowSize = false;
            this.errorSummaryIcon.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.errorSummaryIcon.OptionsColumn.ShowCaption = false;
            this.errorSummaryIcon.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this.errorSummaryIcon.Visible = true;
            this.errorSummaryIcon.VisibleIndex = 0;
            this.errorSummaryIcon.Width = 24;
            // 
            // errorSummarySeverityColumn
            // 
            this.errorSummarySeverityColumn.Caption = "Severity";
            this.errorSummarySeverityColumn.FieldName = "Severity_Name";
            this.errorSummarySeverityColumn.Name = "errorSummarySeverityColumn";
            // 
            // errorSummaryMessageCountColumn
            // 
            this.errorSummaryMessageCountColumn.AppearanceCell.Options.UseTextOptions = true;
            this.errorSummaryMessageCountColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.errorSummaryMessageCountColumn.AppearanceHeader.Options.UseTextOptions = true;
            this.errorSummaryMessageCountColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.errorSummaryMessageCountColumn.Caption = "Count";
            this.errorSummaryMessageCountColumn.DisplayFormat.FormatString = "N0";
            this.errorSummaryMessageCountColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.errorSummaryMessageCountColumn.FieldName = "Message_Count";
            this.errorSummaryMessageCountColumn.GroupFormat.FormatString = "N0";
            this.errorSummaryMessageCountColumn.GroupFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.errorSummaryMessageCountColumn.MaxWidth = 100;
            this.errorSummaryMessageCountColumn.Name = "errorSummaryMessageCountColumn";
            this.errorSummaryMessageCountColumn.Visible = true;
            this.errorSummaryMessageCountColumn.VisibleIndex = 1;
            // 
            // errorSummaryCategoryColumn
            // 
            this.errorSummaryCategoryColumn.Caption = "Category";
            this.errorSummaryCategoryColumn.FieldName = "Category";
            this.errorSummaryCategoryColumn.Name = "errorSummaryCategoryColumn";
            this.errorSummaryCategoryColumn.Visible = true;
            this.errorSummaryCategoryColumn.VisibleIndex = 2;
            this.errorSummaryCategoryColumn.Width = 100;
            // 
            // errorSummaryCaptionColumn
            // 
            this.errorSummaryCaptionColumn.Caption = "Caption";
            this.errorSummaryCaptionColumn.FieldName = "Caption";
            this.errorSummaryCaptionColumn.Name = "errorSummaryCaptionColumn";
            this.errorSummaryCaptionColumn.Visible = true;
            this.errorSummaryCaptionColumn.VisibleIndex = 3;
            this.errorSummaryCaptionColumn.Width = 474;
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "Information");
            // 
            // UIDBSessionAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.errorSummaryGrid);
            this.Name = "UIDBSessionAnalysis";
            this.Size = new System.Drawing.Size(675, 178);
            ((System.ComponentModel.ISupportInitialize)(this.errorSummaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorSummaryGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
