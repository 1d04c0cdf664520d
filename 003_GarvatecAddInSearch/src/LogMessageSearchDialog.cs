using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.UI.StatusBar;

using Garvatec.AddIn.Search.Internal;
using Garvatec.Analyst;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// Dialog for searching log messages
    /// </summary>
    public class LogMessageSearchDialog : Form
    {
        #region Private Instance Members
        
        /// <summary>
        /// Guards m_CurrentSearchArguments and m_SearchResults, which are written on the UI thread
        /// but compared against search requests whose completions arrive from the search engine's
        /// thread.
        /// </summary>
        private readonly object m_Lock = new object();

        private IAddInContext m_Context;
        private SearchEngine m_SearchEngine;

        /// <summary>
        /// The arguments of the newest search started. A completed search is shown only if its
        /// arguments are this same instance, so a slow earlier search can never overwrite the
        /// results of a later one.
        /// </summary>
        private SearchArguments m_CurrentSearchArguments;
        /// <summary>
        /// Owned by this dialog: the previous set is disposed each time a newer accepted set
        /// replaces it.
        /// </summary>
        private DataSet m_SearchResults;

        private System.ComponentModel.IContainer components = null;
        private Garvatec.AddIn.Search.Internal.SearchResultsGrid searchResultsGridView;
        private Garvatec.AddIn.Search.Internal.SearchCriteriaEditor searchCriteriaEditor;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSearch;
        private Janus.Windows.UI.StatusBar.UIStatusBar statusBar;
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public LogMessageSearchDialog()
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
            // Runs after InitializeComponent so the "Status" panel exists, and clears its text
            // before any search runs.
            ThreadSafeDisplayStatus(string.Empty);
        }

        /// <summary>
        /// Initializes the dialog for use.
        /// </summary>
        /// <param name="context"></param>
        public void Initialize(IAddInContext context)
        {
            m_Context = context;
            // Initialize must be called before any search is started, since ActionSearch and the
            // engine event handlers use m_SearchEngine and m_Context.
            m_SearchEngine = new SearchEngine(context);
            m_SearchEngine.SearchComplete += SearchEngine_SearchComplete;
            m_SearchEngine.StatusUpdated += SearchEngine_StatusUpdated;
        }

        /// <summary>
        /// Open the specified session ID
        /// </summary>
        /// <param name="sessionId"></param>
        private void ActionOpenSession(Guid sessionId)
        {
            // We can't easily resolve a view here. What we need is to filter sessions already open to see if it's open.
            // If so, switch to that view. If not, open a session view.
            m_Context.DisplaySession(m_Context.CommonRepository, sessionId, null);
        }



        /// <summary>
        /// Initiates an asynchronous search
        /// </summary>
        private void ActionSearch()
        {
            // The wait cursor is cleared either when the results are displayed or when the engine
            // reports an invalid result, on the UI thread.
            UseWaitCursor = true;

            SearchArguments args = searchCriteriaEditor.Arguments;

            // Record the request before starting it so a completion for these arguments can never
            // arrive before they become current.
            lock (m_Lock)
            {
                m_CurrentSearchArguments = args;
            }

            m_SearchEngine.SearchAsync(args);

            
        }

        /// <summary>
        /// Clears the wait cursor.
        /// </summary>
        private void ThreadSafeClearWait()
        {
            // The engine's events can be raised off the UI thread, and UseWaitCursor must be set
            // on the thread that owns the form.
            if (InvokeRequired)
            {
                MethodInvoker invoker = ThreadSafeClearWait;
                BeginInvoke(invoker);
                return;
            }

            UseWaitCursor = false;

        }

        /// <summary>
        /// Display the specified status message
        /// </summary>
        /// <param name="message"></param>
        private void ThreadSafeDisplayStatus(string message)
        {
            // Uses BeginInvoke rather than Invoke so the worker thread raising status never blocks
            // waiting on the UI thread.
            if (InvokeRequired)
            {
                DisplayStatusInvoker invoker = ThreadSafeDisplayStatus;
                BeginInvoke(invoker, new object[] {message});
                return;
            }

            // The "Status" key matches the panel key set in InitializeComponent; renaming one
            // without the other breaks the lookup.
            statusBar.Panels["Status"].Text = message;

        }

        /// <summary>
        /// Handles changes to the search results and refresh the display.
        /// </summary>
        /// <param name="request"> </param>
        /// <param name="results"> </param>
        private void ThreadSafeDisplayResults(SearchArguments request, DataSet results)
        {
            if (InvokeRequired)
            {
                DisplayResultsInvoker invoker = ThreadSafeDisplayResults;
                // The same request instance is passed through so the superseded-search check below
                // still works by reference.
                BeginInvoke(invoker, new object[]{request, results});
                return;
            }

            lock (m_Lock)
            {
                // Compared by reference, not by value: two searches with identical criteria are
                // still distinct requests, and only the latest one is shown.
                if (!ReferenceEquals(request, m_CurrentSearchArguments))
                {
                    //this new search has been superceded because we already have a new search started
                    results.Dispose();
                    // A superseded result set is disposed here because nothing else holds it.
                    return;
                }

                if (m_SearchResults != null)
                {
                    //dispose the old results
                    m_SearchResults.Dispose();
                }

                // The new set is taken under the lock so the superseded check and the swap stay
                // atomic.
                m_SearchResults = results;
            }
            
            // Done outside the lock so the grid's data binding does not run while holding it.
            searchResultsGridView.SearchResults = m_SearchResults;

            UseWaitCursor = false;

            // The count is read from the grid after binding, so it reflects the rows the grid
            // shows, formatted with thousands separators, e.g. 12,345.
            ThreadSafeDisplayStatus(string.Format("Search Complete. {0:N0} results found.", searchResultsGridView.RowCount));
        }


        #region Event Handlers
        /// <summary>
        /// Event handler for clicking the search button.  Executes the search asynchronously.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                ActionSearch();
            }
            catch (Exception ex)
            {
                // Failures are reported through the host's log instead of escaping the click
                // handler.
                m_Context.Log.ReportException(ex, "Log Message Search.Search Dialog", true, false);
            }

        }

        /// <summary>
        /// Event handler for changes to the search criteria.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchCriteriaEditor_CriteriaChanged(object sender, EventArgs e)
        {
            //when the search criteria changes we update whether search is valid
            btnSearch.Enabled = searchCriteriaEditor.IsValid;
        }


        /// <summary>
        /// Event handler when the search criteria editor is updated with the enter key, causing the search to perform.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchCriteriaEditor_PerformSearch(object sender, EventArgs e)
        {
            try
            {
                ActionSearch();
            }
            catch (Exception ex)
            {
                m_Context.Log.ReportException(ex, "Log Message Search.Search Dialog", true, false);
            }
        }

        /// <summary>
        /// Event handler when an element in the result set was double clicked.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="e"></param>
        void searchResultsGridView_SelectionDoubleClicked(object state, SelectedResultsEventArgs e)
        {
            // Only the first related session is opened; a result with no related sessions does
            // nothing.
            if (e.RelatedSessions.Count > 0)
            {
                ActionOpenSession(e.RelatedSessions[0]);
            }
        }

        /// <summary>
        /// Event handler for receiving status updates from the workflow thread.
        /// </summary>
        /// <param name="source"> </param>
        /// <param name="e"></param>
        private void SearchEngine_StatusUpdated(object source, SearchMessageEventArgs e)
        {
            ThreadSafeDisplayStatus(e.Message);
        }

        /// <summary>
        /// Event handler when a search result is completed.
        /// </summary>
        /// <param name="source"> </param>
        /// <param name="e"></param>
        private void SearchEngine_SearchComplete(object source, SearchResultEventArgs e)
        {
            // On an invalid result there is nothing to display, but the wait cursor set by
            // ActionSearch still has to be cleared.
            if (e.IsValid)
            {
                ThreadSafeDisplayResults(e.Arguments, e.Results);
                return;
            }

            ThreadSafeClearWait();
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_SearchEngine != null))
            {
                m_SearchEngine.SearchComplete -= SearchEngine_SearchComplete;
                m_SearchEngine.StatusUpdated -= SearchEngine_StatusUpdated;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel1 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogMessageSearchDialog));
            this.searchResultsGridView = new Garvatec.AddIn.Search.Internal.SearchResultsGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSearch = new System.Windows.Forms.Button();
            this.searchCriteriaEditor = new Garvatec.AddIn.Search.Internal.SearchCriteriaEditor();
            this.statusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchResultsGridView
            // 
            this.searchResultsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchResultsGridView.Location = new System.Drawing.Point(0, 62);
            this.searchResultsGridView.Name = "searchResultsGridView";
            this.searchResultsGridView.Size = new System.Drawing.Size(831, 605);
            this.searchResultsGridView.TabIndex = 2;
            this.searchResultsGridView.SelectionDoubleClicked += new Garvatec.AddIn.Search.Internal.ResultEventHandler(this.searchResultsGridView_SelectionDoubleClicked);
            // 
            // searchCriteriaEditor
            // 
            this.searchCriteriaEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.searchCriteriaEditor.Location = new System.Drawing.Point(3, 4);
            this.searchCriteriaEditor.MinimumSize = new System.Drawing.Size(641, 50);
            this.searchCriteriaEditor.Name = "searchCriteriaEditor";
            this.searchCriteriaEditor.SearchCondition = "";
            this.searchCriteriaEditor.Size = new System.Drawing.Size(641, 58);
            this.searchCriteriaEditor.TabIndex = 3;
            this.searchCriteriaEditor.CriteriaChanged += new System.EventHandler(this.searchCriteriaEditor_CriteriaChanged);
            this.searchCriteriaEditor.PerformSearch += new System.EventHandler(this.searchCriteriaEditor_PerformSearch);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.searchCriteriaEditor);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(831, 62);
            this.panel1.TabIndex = 4;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(650, 5);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(90, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 644);
            this.statusBar.Name = "statusBar";
            uiStatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            uiStatusBarPanel1.BorderColor = System.Drawing.Color.Empty;
            uiStatusBarPanel1.Key = "Status";
            uiStatusBarPanel1.ProgressBarValue = 0;
            uiStatusBarPanel1.Width = 810;
            this.statusBar.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            uiStatusBarPanel1});
            this.statusBar.Size = new System.Drawing.Size(831, 23);
            this.statusBar.TabIndex = 5;
            this.statusBar.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // LogMessageSearchDialog
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(831, 667);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.searchResultsGridView);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(759, 401);
            this.Name = "LogMessageSearchDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Log Message Search";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Delegates
        /// <summary>
        /// Delegate types used by BeginInvoke to marshal these calls back to the UI thread.
        /// </summary>
        private delegate void DisplayResultsInvoker(SearchArguments request, DataSet results);

        private delegate void DisplayStatusInvoker(string message);
        #endregion
    }
}
