using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.AddIn.Search.Internal;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.AddIn.Search
{
    /// <summary>
    /// View that allows searching log messages across all the sessions in a repository
    /// </summary>
    public class RepositoryView : UserControl, IRepositorySummaryView
    {
        /// <summary>
        /// Guards the session summaries, selection and current search state, which the host and the
        /// search engine may touch from other threads.
        /// </summary>
        private readonly object m_Lock = new object();

        private string m_Title;
        private IRepositoryAddInContext m_Context;
        private LogMessageSearchController m_Controller;
        private SearchEngine m_SearchEngine;
        private ISessionSummaryCollection m_SessionSummaries;
        private string m_SelectedItemsLabel;
        private IList<ISessionSummary> m_SelectedItems;

        private SearchArguments m_CurrentSearchArguments;
        private DataSet m_SearchResults;

        private System.ComponentModel.IContainer components = null;
        private Garvatec.AddIn.Search.Internal.SearchResultsGrid searchResultsGridView;
        private Garvatec.AddIn.Search.Internal.SearchCriteriaEditor searchCriteriaEditor;
        private System.Windows.Forms.Button btnSearch;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RepositoryView()
        {
            InitializeComponent();
        }

        #region Implementation of IUserInterfaceView
        /// <summary>
        /// The title of the view, displayed in the tab header
        /// </summary>
        public string Title { 
            // The title is fixed, so TitleChanged is never needed for it.
            get { return "Find Log Messages"; }
        }

        /// <summary>
        /// Raised to indicate that the Title has changed
        /// </summary>
        public event EventHandler TitleChanged;

        /// <summary>
        /// The icon of the view, displayed in the tab header
        /// </summary>
        public Icon Icon { 
            get { return Properties.Resources.search; }
        }

        /// <summary>
        /// Initializes the view for use.
        /// </summary>
        /// <param name="context"></param>
        public void Initialize(IRepositoryAddInContext context)
        {
            m_Context = context;
            // The cast throws if the host's controller is not a LogMessageSearchController.
            m_Controller = (LogMessageSearchController)context.Controller;

            m_SearchEngine = new SearchEngine(context);
            // Unlike the dialog, this view does not subscribe to StatusUpdated, so search progress
            // is not shown here.
            m_SearchEngine.SearchComplete += SearchEngine_SearchComplete;
        }

        /// <summary>
        /// Called to let the view know that the user has changed one of the AddIn.Options tunables
        /// </summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>
        /// The user interface is being displayed.
        /// </summary>
        public void ActivateView()
        {
        }

        /// <summary>
        /// The user interface has been removed from view.
        /// </summary>
        public void DeactivateView()
        {
        }
        #endregion

        #region Implementation of IRepositorySessionView

        /// <summary>
        /// Sets the repository summaries of the repository being viewed.
        /// </summary>
        public ISessionSummaryCollection SessionSummaries 
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SessionSummaries;
                }
            }
            // Setting summaries can re-evaluate the current selection and raise SelectionChanged
            // on the caller's thread.
            set { SetDisplaySessionSummaries(value); }
        }

        /// <summary>
        /// If supported, the selected items in the view.
        /// </summary>
        public IList<ISessionSummary> SelectedItems
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SelectedItems;
                }
            }
        }

        /// <summary>
        /// Raised to indicate that the selected items have changed
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The label to use with the selected items.
        /// </summary>
        public string SelectedItemsLabel 
        { 
            get
            {
                lock (m_Lock)
                {
                    return m_SelectedItemsLabel;
                }
            }
        }

        /// <summary>
        /// Raised to request the host to switch to our tab
        /// </summary>
        public event EventHandler SelectView;
        #endregion

        /// <summary>
        /// Selects the specified log message from the specified session.
        /// </summary>
        /// <param name="state"></param>
        public void Open(object state)
        {

        }

        /// <summary>
        /// Called when it's time to refresh any cached data.
        /// </summary>
        public void RefreshData()
        {}

        /// <summary>
        /// Closes the session view when a session is closed.
        /// </summary>
        /// <param name="closeReason"></param>
        /// <returns>True to allow the host to close the view, false if the view is vetoing
        /// the close and will handle it on its own.
        /// If one view returns false, the host aborts.</returns>
        public bool Close(CloseReason closeReason)
        {
            // Never vetoes a close.
            return true;
        }

        /// <summary>
        /// Raise the SelectionChanged event
        /// </summary>
        /// <param name="e"></param>
        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Raise the TitleChanged event
        /// </summary>
        /// <param name="e"></param>
        protected void OnTitleChanged(EventArgs e)
        {
            if (TitleChanged != null)
                TitleChanged(this, e);
        }

        /// <summary>
        /// Raise the SelectView event
        /// </summary>
        /// <param name="e"></param>
        protected void OnSelectView(EventArgs e)
        {
            if (SelectView != null)
                SelectView(this, e);
        }

        /// <summary>
        /// Initiates an asynchronous search
        /// </summary>
        private void ActionSearch()
        {
            // Cleared when the results are displayed or an invalid completion arrives.
            UseWaitCursor = true;

            SearchArguments args = searchCriteriaEditor.Arguments;

            // The request becomes current before the search starts, so its completion can be
            // matched by reference.
            lock (m_Lock)
            {
                m_CurrentSearchArguments = args;
            }
            
            m_SearchEngine.SearchAsync(args);
        }

        /// <summary>
        /// User changed the selection in the results view
        /// </summary>
        /// <param name="selectedResult"></param>
        /// <param name="relatedSessions"></param>
        private void ActionSelectionChanged(DataRowView selectedResult, IList<Guid> relatedSessions)
        {
            // Builds a one-line label from the message: cut at the first line break, then limit to
            // 80 characters.
            string message = (string)selectedResult["DataContent"];

            int lineBreakIndex = message.IndexOfAny(new char[] { '\r', '\n' });
            // Greater than zero, not greater or equal: a message starting with a line break is
            // left whole here and only the length limit applies.
            if (lineBreakIndex > 0)
            {
                message = message.Substring(0, lineBreakIndex) + "...";
            }

            if(message.Length > 80)
            {
                // Keeps 77 characters and appends "..." so the result is at most 80; e.g. a
                // 120-character line becomes its first 77 characters, trimmed of trailing spaces,
                // plus "...".
                message = message.Substring(0, 77).TrimEnd() + "...";
            }

            string label = string.Format("Sessions with the {0} \"{1}\"", selectedResult["DataElementName"], message);

            // Sized for the best case where every related session exists in the repository.
            List<ISessionSummary> selectedSessions = new List<ISessionSummary>(relatedSessions.Count);

            lock (m_Lock)
            {
                //figure out which of our sessions in the repo match the id's in the results that are loaded
                foreach (Guid sessionId in relatedSessions)
                {
                    ISessionSummary summary = null;

                    try
                    {
                        // A lookup failure is taken to mean the session is not in this repository,
                        // so such sessions are skipped rather than failing the whole selection.
                        summary = m_SessionSummaries[sessionId];
                    }
                    catch (Exception)
                    {
                        //this means the session isn't in the repository
                    }

                    if (summary != null)
                    {
                        selectedSessions.Add(summary);
                    }
                }

                // Selection and its label are replaced together under the lock so readers never
                // see one without the other.
                m_SelectedItems = selectedSessions;
                m_SelectedItemsLabel = label;
            }

            // Raised outside the lock so handlers calling SelectedItems or SelectedItemsLabel do
            // not run while the lock is held.
            OnSelectionChanged(new EventArgs());
        }

        /// <summary>
        /// Clears the wait cursor.
        /// </summary>
        private void ThreadSafeClearWait()
        {
            if (InvokeRequired)
            {
                MethodInvoker invoker = ThreadSafeClearWait;
                BeginInvoke(invoker);
                return;
            }
            

            UseWaitCursor = false;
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
                //need to ask the UI thread to execute this
                DisplayResultsInvoker invoker = ThreadSafeDisplayResults;
                // BeginInvoke keeps the engine's thread from waiting on the UI thread.
                BeginInvoke(invoker, new object[] { request, results });
                return;
            }

            lock (m_Lock)
            {
                // By reference: only the latest request's results are shown, and superseded ones
                // are disposed here.
                if (!ReferenceEquals(request, m_CurrentSearchArguments))
                {
                    //this new search has been superceded because we already have a new search started
                    results.Dispose();
                    return;
                }

                if (m_SearchResults != null)
                {
                    //dispose the old results
                    m_SearchResults.Dispose();
                }

                // This view owns the result set from here on and disposes it when the next
                // accepted one arrives.
                m_SearchResults = results;
            }
            
            // Bound outside the lock so grid refresh work does not hold it.
            searchResultsGridView.SearchResults = m_SearchResults;

            UseWaitCursor = false;
        }

        /// <summary>
        /// Assign new summaries and look to see if we need to adjust our selection too
        /// </summary>
        /// <param name="value"></param>
        private void SetDisplaySessionSummaries(ISessionSummaryCollection value)
        {
            //if our selection changes, we'll be raising our selection event from this thread. Hopefully that's okay.  We really don't
            //want to raise events from a lock, but I don't know that ActionSelectionChanged is guaranteed execute quickly.
            //but since it came from outside us we don't have a choice. We can't avoid that anyway?              
            
            lock (m_Lock)
            {
                // Stored first so the selection recomputed below resolves sessions against the new
                // collection.
                m_SessionSummaries = value;
            }

            //now check our result selection
            DataRowView selectedResult = searchResultsGridView.SelectedResult;
            IList<Guid> relatedSessions = searchResultsGridView.RelatedSessions;
            
            // Only when a result is selected does the selection need recomputing; sessions missing
            // from the new collection drop out of it.
            if ((selectedResult != null)&& (relatedSessions != null))
            {
                //yup, check for a selection change.
                ActionSelectionChanged(searchResultsGridView.SelectedResult, searchResultsGridView.RelatedSessions);
            }
        }

        #region Event Handlers

        /// <summary>
        /// Event handler for clicking the search button.  Executes the search asynchronously.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            ActionSearch();
        }

        /// <summary>
        /// Event handler for changes to the search criteria.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchCriteriaEditor_CriteriaChanged(object sender, EventArgs e)
        {
            //nothing special to do here
        }

        /// <summary>
        /// Event handler when the search criteria editor is updated with the enter key, causing the search to perform.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchCriteriaEditor_PerformSearch(object sender, EventArgs e)
        {
            ActionSearch();
        }

        /// <summary>
        /// Event handler when an element in the result set was selected.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="e"></param>
        void searchResults_SelectionChanged(object state, SelectedResultsEventArgs e)
        {
            ActionSelectionChanged(e.SelectedResult, e.RelatedSessions);
        }

        /// <summary>
        /// Event handler when an element in the result set was double clicked.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="e"></param>
        void searchResults_SelectionDoubleClicked(object state, SelectedResultsEventArgs e)
        {
            //nothing special to do here
        }

        /// <summary>
        /// Event handler when a search result is completed.
        /// </summary>
        /// <param name="source"> </param>
        /// <param name="e"></param>
        private void SearchEngine_SearchComplete(object source, SearchResultEventArgs e)
        {
            // An invalid completion has nothing to display but must still clear the wait cursor.
            if (e.IsValid)
            {
                ThreadSafeDisplayResults(e.Arguments, e.Results);
                return;
            }

            ThreadSafeClearWait();
        }

        #endregion

        #region Private Delegates
        private delegate void DisplayResultsInvoker(SearchArguments request, DataSet results);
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
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSearch = new System.Windows.Forms.Button();
            this.searchCriteriaEditor = new Garvatec.AddIn.Search.Internal.SearchCriteriaEditor();
            this.searchResultsGridView = new Garvatec.AddIn.Search.Internal.SearchResultsGrid();
            this.SuspendLayout();
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(644, 3);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // searchCriteriaEditor
            // 
            this.searchCriteriaEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.searchCriteriaEditor.Location = new System.Drawing.Point(0, 1);
            this.searchCriteriaEditor.MinimumSize = new System.Drawing.Size(641, 50);
            this.searchCriteriaEditor.Name = "searchCriteriaEditor";
            this.searchCriteriaEditor.SearchCondition = "";
            this.searchCriteriaEditor.Size = new System.Drawing.Size(641, 54);
            this.searchCriteriaEditor.TabIndex = 1;
            this.searchCriteriaEditor.CriteriaChanged += new System.EventHandler(this.searchCriteriaEditor_CriteriaChanged);
            this.searchCriteriaEditor.PerformSearch += new System.EventHandler(this.searchCriteriaEditor_PerformSearch);
            // 
            // searchResultsGridView
            // 
            this.searchResultsGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchResultsGridView.Location = new System.Drawing.Point(3, 57);
            this.searchResultsGridView.Name = "searchResultsGridView";
            this.searchResultsGridView.Size = new System.Drawing.Size(716, 329);
            this.searchResultsGridView.TabIndex = 0;
            this.searchResultsGridView.SelectionChanged += new Garvatec.AddIn.Search.Internal.ResultEventHandler(this.searchResults_SelectionChanged);
            this.searchResultsGridView.SelectionDoubleClicked += new Garvatec.AddIn.Search.Internal.ResultEventHandler(this.searchResults_SelectionDoubleClicked);
            // 
            // RepositoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.searchCriteriaEditor);
            this.Controls.Add(this.searchResultsGridView);
            this.Name = "RepositoryView";
            this.Size = new System.Drawing.Size(719, 386);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
