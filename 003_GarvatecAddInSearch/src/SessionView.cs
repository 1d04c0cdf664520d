/*
 * A WinForms user control that searches the current session's log messages and shows the selected
 * match in a detail pane. A search starts from the button or the criteria editor's PerformSearch
 * event, records its arguments under a lock as the current request, and runs the query on a
 * thread-pool thread, which drops its work if newer arguments have replaced it. Results are
 * marshalled back to the UI thread, bound to the grid, and the wait cursor is cleared. Selecting a
 * grid row hands the message object inside it to the detail view, which also gets the inner
 * session object whenever Session is set. Session must be set before searching, since the query
 * reads m_Session.Messages, and Initialize must have stored the context that the failure paths log
 * through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Janus.Windows.GridEX;

using Garvatec.Analyst;
using Garvatec.Monitor;
using Garvatec.AddIn.Search.Internal;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Windows.UI;
using System.Reflection;

namespace Garvatec.AddIn.Search
{
    public class SessionView : UserControl, Analyst.AddIn.ISessionView
    {
        #region Public Properties and Methods

        /// <summary>
        /// Returns m_Title, which no code in this class assigns after its initializer.
        /// </summary>
        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// The icon displayed for this view
        /// </summary>
        public System.Drawing.Icon Icon
        {
            // Reads the search icon from the assembly's resources on each get.
            get { return Search.Properties.Resources.search; }
        }

        /// <summary>
        /// Stores the context and casts its Controller and SessionController to concrete types;
        /// either cast throws InvalidCastException if the host supplies other types. When the
        /// session controller holds a previous result, its arguments prefill the criteria editor so
        /// the last search reappears.
        /// </summary>
        public void Initialize(Analyst.AddIn.ISessionAddInContext context)
        {
            m_Context = context;
            m_Controller = (LogMessageSearchController)context.Controller;
            SessionController controller = (SessionController)context.SessionController;

            if (controller.LastSearchResult != null)
                searchCriteriaEditor.Arguments = controller.LastSearchResult.Args;
        }

        /// <summary>
        /// Does nothing; the grid changes only when a search runs.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// Ask if the view will allow itself to close.  By default it (and all it's panes) are asked and if any one
        /// reports false the close is aborted.
        /// </summary>
        /// <param name="closeReason"></param>
        /// <returns></returns>
        public bool Close(CloseReason closeReason)
        {
            // Never vetoes the close, whatever the reason, including while a background search is
            // still running.
            return true;
        }

        /// <summary>
        /// The Session object this Add-In is currently operating upon.
        /// </summary>
        public Analyst.Data.ISession Session
        {
            get { return m_Session; }
            // Goes through SetDisplaySession, which also passes the inner session object to the
            // detail pane.
            set { SetDisplaySession(value); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// No code in this class raises this event.
        /// </summary>
        public event EventHandler TitleChanged;
        
        #endregion

        #region Private Properties and Methods

        /// <summary>
        /// Pixel width of a long run of 'N' characters in the OS font; static, so it is measured
        /// once and shared by every instance, with zero meaning not yet measured.
        /// </summary>
        private static int MessageColumnReferenceWidth;

        private Analyst.AddIn.ISessionAddInContext m_Context;
        private LogMessageSearchController m_Controller;
        private Analyst.Data.ISession m_Session;
        /// <summary>
        /// Guards m_CurrentSearchArguments, which the UI thread writes and pool threads read.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// The latest search request; it is compared by reference, so submitting identical criteria
        /// twice still makes the first request stale.
        /// </summary>
        private SearchArguments m_CurrentSearchArguments;
        private string m_Title = "Search Messages";

        private System.ComponentModel.IContainer components;
        private SearchCriteriaEditor searchCriteriaEditor;
        private Panel searchInputPanel;
        private Button btnSearch;
        private SplitContainer logMessageSplitContainer;
        private UIGridEX logMessagesGrid;
        private UILogMessageDetailView logMessageDetails;
        private ImageList smallIconImages;

        public SessionView()
        {
            this.InitializeComponent();

            // Called after InitializeComponent so it acts on the child controls already created.
            this.ApplyOSFont();

            this.logMessageDetails.LogMessage = null;
        }

        /// <summary>
        /// Executes a search
        /// </summary>
        private void ActionSearch()
        {
            // Cleared later by ThreadSafeClearWaitCursor, either after results bind or from the
            // inner catch in AsyncSearch.
            this.UseWaitCursor = true;

            // The reference taken here becomes the identity of this search for the staleness
            // checks.
            SearchArguments args = this.searchCriteriaEditor.Arguments;

            // Lock our object to find out if any existing search is running
            lock (m_Lock)
            {
                // Record the search arguments associated with the current search, so we can know when/if we've been replaced
                m_CurrentSearchArguments = args;
                // Start the search
                System.Threading.ThreadPool.QueueUserWorkItem(AsyncSearch, args);
            }
        }

        /// <summary>
        /// Runs on a pool thread with the arguments queued by ActionSearch and checks staleness
        /// before querying and again before publishing. Example: searches A then B are queued
        /// quickly; if A reaches its second check after B was recorded, A sees B in
        /// m_CurrentSearchArguments and returns without touching the grid or the cursor.
        /// </summary>
        private void AsyncSearch(object state)
        {
            try
            {
                SearchArguments request = (SearchArguments)state;

                // Let go quickly, if this request is already stale
                lock (m_Lock)
                {
                    if (!ReferenceEquals(request, m_CurrentSearchArguments))
                    {
                        return;
                    }
                }

                try
                {
                    // Perform the search
                    string searchToken = request.Criteria;
                    // Each flag is tested on its own bit: Element = Caption | Details (5) gives
                    // searchCaption and searchDetails true and searchDescription false. The
                    // Exception bit is not consulted.
                    bool searchCaption = (request.Element & LogDataElement.Caption) == LogDataElement.Caption;
                    bool searchDescription = (request.Element & LogDataElement.Description) == LogDataElement.Description;
                    bool searchDetails = (request.Element & LogDataElement.Details) == LogDataElement.Details;

                    // A message matches when the token appears, by case-sensitive ordinal
                    // Contains, in any selected non-null field and its timestamp lies in the
                    // range, which is inclusive at both ends and open at any end left null. The
                    // query is deferred: it runs only when the List constructor below enumerates
                    // it. A null Criteria makes Contains throw for any non-null selected field,
                    // which lands in the warning path.
                    IOrderedEnumerable<Analyst.Data.ILogMessage> matchingMessages = from s in m_Session.Messages
                                                                                    where ((searchCaption &&
                                                                                           (s.Caption != null) &&
                                                                                           (s.Caption.Contains(searchToken)))
                                                                                           ||
                                                                                          (searchDescription &&
                                                                                           (s.Description != null) &&
                                                                                           (s.Description.Contains(searchToken)))
                                                                                          ||
                                                                                          (searchDetails &&
                                                                                           (s.Details != null) &&
                                                                                           (s.Details.Contains(searchToken)))) &&
                                                                                          ((!request.RangeStart.HasValue ||
                                                                                            (s.Timestamp >= request.RangeStart)) &&
                                                                                           (!request.RangeEnd.HasValue ||
                                                                                            (s.Timestamp <= request.RangeEnd)))
                                                                                    orderby s.Sequence
                                                                                    select s;

                    // Make sure nothing has changed before we report results in case of a late-returning search
                    lock (m_Lock)
                    {
                        if (!ReferenceEquals(request, m_CurrentSearchArguments))
                        {
                            return;
                        }
                    }

                    // The list is built here, on the pool thread, so the grid binds a concrete
                    // collection rather than the lazy query.
                    ThreadSafeDisplaySearchResults(new List<Analyst.Data.ILogMessage>(matchingMessages));
                }
                catch (Exception ex)
                {
                    // Logs a warning with the exception message as detail; the grid keeps its
                    // previous results.
                    m_Context.Log.Warning(ex, "Log Message Search.Session View", "Unable to complete session log message search due to exception", ex.Message);

                    // Make sure we always do this even if we otherwise blow up.
                    ThreadSafeClearWaitCursor();
                }
            }
            catch (Exception ex)
            {
                // Catches anything outside the inner try, including a failure while logging,
                // because an unhandled exception on a pool thread ends the process.
                m_Context.Log.ReportException(ex, "Log Message Search.Session View", true, false);
            }
        }

        /// <summary>
        /// Automatically sizes the columns of the Log Message grid
        /// </summary>
        private void AutoSizeColumns()
        {
            // Only reached on the UI thread, through ThreadSafeDisplaySearchResults, which
            // CreateGraphics requires.
            if (MessageColumnReferenceWidth == 0)
            {
                Graphics graphics = this.CreateGraphics();

                MessageColumnReferenceWidth = (int)graphics.MeasureString("NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNN",
                                                                         FormTools.OSFont).Width;
            }

            // Relies on the grid layout defining a column keyed "Caption"; the result is used
            // without a check.
            GridEXColumn messageColumn = logMessagesGrid.RootTable.Columns["Caption"];

            // Do the initial auto fit
            logMessagesGrid.AutoSizeColumns();

            // Our rule is that the message field is always the reference width or 80% whichever is smaller
            messageColumn.Width = MessageColumnReferenceWidth;
            // Example: a grid 600 pixels wide gives maxWidth 480, so a reference width of 700 is
            // cut to 480 while one of 400 stays.
            int maxWidth = (int)((logMessagesGrid.Width) * 0.80);

            if (messageColumn.Width > maxWidth)
            {
                messageColumn.Width = maxWidth;
            }
        }

        /// <summary>
        /// Matches ThreadSafeDisplaySearchResults so that method can be passed to BeginInvoke.
        /// </summary>
        private delegate void ThreadSafeDisplaySearchResultsInvoker(List<Analyst.Data.ILogMessage> matchingMessages);

        /// <summary>
        /// Sets the data into the results space on the screen via a call to BeginInvoke if called from the non UI thread.
        /// </summary>
        /// <param name="matchingMessages"></param>
        private void ThreadSafeDisplaySearchResults(List<Analyst.Data.ILogMessage> matchingMessages)
        {
            // From a pool thread the method posts itself to the UI thread and returns at once;
            // that second call falls through to the binding code.
            if (this.InvokeRequired)
            {
                ThreadSafeDisplaySearchResultsInvoker callback = ThreadSafeDisplaySearchResults;
                // Use async so we don't lock inserting results if we're already busy displaying results
                // for some reason (like to prevent deadlock).
                this.BeginInvoke(callback, matchingMessages);
                return;
            }

            logMessagesGrid.DataSource = matchingMessages;
            // A new BindingContext replaces the grid's binding managers, so none from the previous
            // list are reused.
            logMessagesGrid.BindingContext = new BindingContext();

            // Sized after binding so the new rows are measured.
            AutoSizeColumns();

            // Already on the UI thread here, so the cursor is cleared directly.
            ThreadSafeClearWaitCursor();
        }

        /// <summary>
        /// Same self-posting pattern as ThreadSafeDisplaySearchResults, so the pool thread's catch
        /// block and the UI thread can both call it.
        /// </summary>
        private void ThreadSafeClearWaitCursor()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker callback = ThreadSafeClearWaitCursor;
                this.BeginInvoke(callback);
                return;
            }

            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Reads the private instance field m_Message from the selected message's runtime type by
        /// reflection and gives that object, cast to LogMessage, to the detail view. A null
        /// selection skips the reflection and passes null, which clears the view.
        /// </summary>
        private void DisplayLogMessage(Analyst.Data.ILogMessage selectedMessage)
        {
            object messageObject = null;
            
            if (selectedMessage != null)
            {
                // Tricky way to evade a problem where we've extracted the wrapped object
                FieldInfo wrappedReference = selectedMessage.GetType().GetField("m_Message", BindingFlags.NonPublic | BindingFlags.Instance);
                messageObject = wrappedReference.GetValue(selectedMessage);
            }

            this.logMessageDetails.LogMessage = (LogMessage)messageObject;
        }

        /// <summary>
        /// Stores the session, then reads its public WrappedObject property by reflection and gives
        /// that object, cast to Session, to the detail view; a null value passes null through. It
        /// shows the first message when any exist, and then sets LogMessage to null, so the pane
        /// ends with no message shown.
        /// </summary>
        private void SetDisplaySession(Analyst.Data.ISession value)
        {
            m_Session = value;

            // Tricky way to evade a problem where we've extracted the wrapped object
            object wrappedSession = null;
            if (m_Session != null)
            {
                wrappedSession = m_Session.GetType().GetProperty("WrappedObject",
                                                                 BindingFlags.Public | BindingFlags.Instance).GetValue(
                                                                     m_Session,
                                                                     null);
            }
            
            this.logMessageDetails.Session = (Session)wrappedSession;

            // Display the first message so we have something there.
            if ((m_Session != null) && (m_Session.MessageCount > 0))
            {
                DisplayLogMessage(m_Session.Messages[0]);
            }

            this.logMessageDetails.LogMessage = null;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ActionSearch();
        }

        /// <summary>
        /// The button and the editor's PerformSearch event start the same search.
        /// </summary>
        private void searchCriteriaEditor_PerformSearch(object sender, EventArgs e)
        {
            ActionSearch();
        }

        /// <summary>
        /// Uses the first selected item that is a record row and skips other row types; with no
        /// record selected, null reaches DisplayLogMessage and clears the pane.
        /// </summary>
        private void logMessagesGrid_SelectionChanged(object sender, EventArgs e)
        {
            Analyst.Data.ILogMessage selectedMessage = null;

            // Using our nice extension method, this gets us the first selected message (if any)
            foreach (GridEXSelectedItem selected in this.logMessagesGrid.SelectedItems)
            {
                if (selected.RowType != RowType.Record) continue; // skip rows that aren't records.

                selectedMessage = this.logMessagesGrid.ObjectFromRow<Analyst.Data.ILogMessage>(selected.GetRow());
                break;
            }

            DisplayLogMessage(selectedMessage);
        }

        /// <summary>
        /// Runs for each row as the grid formats it: sets the severity icon and shortens long
        /// captions for display only.
        /// </summary>
        private void logMessagesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            GridEXRow row = e.Row;

            if (e.Row.RowType == RowType.Record)
            {
                // Set the right icon.
                Analyst.Data.ILogMessage message = (Analyst.Data.ILogMessage)row.DataRow;

                string iconKey;
                // The keys match the names given to smallIconImages in InitializeComponent; any
                // other severity gets an empty key, which names no image in the list.
                switch (message.Severity)
                {
                    case Analyst.Data.LogMessageSeverity.Critical:
                        iconKey = "critical";
                        break;
                    case Analyst.Data.LogMessageSeverity.Error:
                        iconKey = "error";
                        break;
                    case Analyst.Data.LogMessageSeverity.Warning:
                        iconKey = "warning";
                        break;
                    case Analyst.Data.LogMessageSeverity.Information:
                        iconKey = "information";
                        break;
                    default:
                        iconKey = String.Empty;
                        break;
                }

                row.Cells["Icon"].ImageKey = iconKey;

                // Example: a 5000-character caption is shown as its first 1024 characters plus
                // "...", 1027 in all, while a caption of exactly 1024 is left as is. Only the cell
                // text changes, not the message.
                if (!String.IsNullOrEmpty(message.Caption) && (message.Caption.Length > 1024))
                {
                    // For really insanely long captions, we don't want to take all the CPU to try to fit them on the screen, so we're just going to keep the first
                    // 1024 characters in the column, which is way more than we possibly have space to display, but performance friendly.
                    row.Cells["Caption"].Text = StringReference.GetReference(message.Caption.Substring(0, 1024) + "...");
                }
            }
        }
                 
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the component container, which owns smallIconImages; the child controls are
        /// disposed by the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a search panel docked at the top and a horizontal split that fills the rest,
        /// with the results grid above and the detail view below; the detail pane keeps its height
        /// on resize. The grid's columns come from a layout string in the resources, and the four
        /// image keys match the severity icons. It also wires PerformSearch, Click, FormattingRow
        /// and SelectionChanged to this class's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout logMessagesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionView));
            this.searchCriteriaEditor = new Garvatec.AddIn.Search.Internal.SearchCriteriaEditor();
            this.searchInputPanel = new System.Windows.Forms.Panel();
            this.btnSearch = new System.Windows.Forms.Button();
            this.logMessageSplitContainer = new System.Windows.Forms.SplitContainer();
            this.logMessagesGrid = new Garvatec.Windows.UI.UIGridEX();
            this.smallIconImages = new System.Windows.Forms.ImageList(this.components);
            this.logMessageDetails = new Garvatec.Monitor.Windows.UI.UILogMessageDetailView();
            this.searchInputPanel.SuspendLayout();
            this.logMessageSplitContainer.Panel1.SuspendLayout();
            this.logMessageSplitContainer.Panel2.SuspendLayout();
            this.logMessageSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logMessagesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // searchCriteriaEditor
            // 
            this.searchCriteriaEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.searchCriteriaEditor.Location = new System.Drawing.Point(0, 0);
            this.searchCriteriaEditor.MinimumSize = new System.Drawing.Size(641, 50);
            this.searchCriteriaEditor.Name = "searchCriteriaEditor";
            this.searchCriteriaEditor.SearchCondition = "";
            this.searchCriteriaEditor.Size = new System.Drawing.Size(641, 55);
            this.searchCriteriaEditor.TabIndex = 0;
            this.searchCriteriaEditor.PerformSearch += new System.EventHandler(this.searchCriteriaEditor_PerformSearch);
            // 
            // searchInputPanel
            // 
            this.searchInputPanel.Controls.Add(this.btnSearch);
            this.searchInputPanel.Controls.Add(this.searchCriteriaEditor);
            this.searchInputPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchInputPanel.Location = new System.Drawing.Point(0, 0);
            this.searchInputPanel.Name = "searchInputPanel";
            this.searchInputPanel.Size = new System.Drawing.Size(763, 54);
            this.searchInputPanel.TabIndex = 1;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(647, 2);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // logMessageSplitContainer
            // 
            this.logMessageSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logMessageSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.logMessageSplitContainer.Location = new System.Drawing.Point(0, 54);
            this.logMessageSplitContainer.Name = "logMessageSplitContainer";
            this.logMessageSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.logMessageSplitContainer.Panel1.Controls.Add(this.logMessagesGrid);
            this.logMessageSplitContainer.Panel2.Controls.Add(this.logMessageDetails);
            this.logMessageSplitContainer.Size = new System.Drawing.Size(763, 456);
            this.logMessageSplitContainer.SplitterDistance = 308;
            this.logMessageSplitContainer.TabIndex = 2;
            // 
            // logMessagesGrid
            // 
            this.logMessagesGrid.BackgroundColorFiltered = System.Drawing.Color.Cornsilk;
            this.logMessagesGrid.BackgroundColorUnfiltered = System.Drawing.SystemColors.Window;
            this.logMessagesGrid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.logMessagesGrid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            this.logMessagesGrid.ColumnAutoResizeMinWidth = 450;
            logMessagesGrid_DesignTimeLayout.LayoutString = resources.GetString("logMessagesGrid_DesignTimeLayout.LayoutString");
            this.logMessagesGrid.DesignTimeLayout = logMessagesGrid_DesignTimeLayout;
            this.logMessagesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logMessagesGrid.FocusCellFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.logMessagesGrid.GroupByBoxVisible = false;
            this.logMessagesGrid.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.logMessagesGrid.ImageList = this.smallIconImages;
            this.logMessagesGrid.Location = new System.Drawing.Point(0, 0);
            this.logMessagesGrid.Name = "logMessagesGrid";
            this.logMessagesGrid.RowFormatStyle.LineAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.logMessagesGrid.SelectedFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.logMessagesGrid.SelectedFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.logMessagesGrid.SelectedFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.logMessagesGrid.SelectedInactiveFormatStyle.BackColor = System.Drawing.Color.Gold;
            this.logMessagesGrid.SelectedInactiveFormatStyle.BackColorGradient = System.Drawing.Color.Orange;
            this.logMessagesGrid.SelectedInactiveFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
            this.logMessagesGrid.Size = new System.Drawing.Size(763, 308);
            this.logMessagesGrid.TabIndex = 0;
            this.logMessagesGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.logMessagesGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.logMessagesGrid_FormattingRow);
            this.logMessagesGrid.SelectionChanged += new System.EventHandler(this.logMessagesGrid_SelectionChanged);
            // 
            // smallIconImages
            // 
            this.smallIconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIconImages.ImageStream")));
            this.smallIconImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallIconImages.Images.SetKeyName(0, "critical");
            this.smallIconImages.Images.SetKeyName(1, "error");
            this.smallIconImages.Images.SetKeyName(2, "warning");
            this.smallIconImages.Images.SetKeyName(3, "information");
            // 
            // logMessageDetails
            // 
            this.logMessageDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logMessageDetails.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.logMessageDetails.Location = new System.Drawing.Point(0, 0);
            this.logMessageDetails.LogMessage = null;
            this.logMessageDetails.Name = "logMessageDetails";
            this.logMessageDetails.Session = null;
            this.logMessageDetails.ShowDescriptionPreformatted = false;
            this.logMessageDetails.Size = new System.Drawing.Size(763, 144);
            this.logMessageDetails.TabIndex = 0;
            this.logMessageDetails.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // SessionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logMessageSplitContainer);
            this.Controls.Add(this.searchInputPanel);
            this.Name = "SessionView";
            this.Size = new System.Drawing.Size(763, 510);
            this.searchInputPanel.ResumeLayout(false);
            this.logMessageSplitContainer.Panel1.ResumeLayout(false);
            this.logMessageSplitContainer.Panel2.ResumeLayout(false);
            this.logMessageSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logMessagesGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
