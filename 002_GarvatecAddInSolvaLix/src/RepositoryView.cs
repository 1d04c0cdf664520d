using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.AddIn.SolvaLix.Properties;
using Garvatec.Windows.UI;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Show the list of issues for the session within this repository.
    /// </summary>
    public partial class RepositoryView : XtraUserControl, IRepositorySummaryView
    {

        private IRepositoryAddInContext m_Context;
        private AddInController m_Controller;

        private string m_Title;

        public event EventHandler TitleChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler SelectView;

        private bool m_OnLoadProcessed;


        #region Construction and Initialization

        /// <summary>
        /// Construct a RepositoryView
        /// </summary>
        public RepositoryView()
        {
            InitializeComponent();

            // The summary view's menus need the bar manager of the hidden ribbon, which only
            // exists at run time; the designer leaves BarManager null.
            issuesSummaryView.BarManager = ribbonControl.Manager; //BarManager not available at design time

            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// Title of the control for display in a tabstrip or window title bar. Limit the title to no more
        /// than 40 characters so the panel is still readable in narrow tab strips (as few as four panels can
        /// cause tabs to be narrower than 40 characters).
        /// </summary>
        [Browsable(false)]
        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// Icon
        /// </summary>
        [Browsable(false)]
        public Icon Icon
        {
            // The icon comes straight from the summary view, so it follows any change made there.
            get { return issuesSummaryView.Icon; }
        }

        /// <summary>
        /// Initialize any variables or resources required before the user interface is fully available
        /// </summary>
        public void Initialize(IRepositoryAddInContext context)
        {
            m_Context = context;
            // The cast throws if the context supplies a controller of another type; later calls
            // such as the refresh button depend on it.
            m_Controller = (AddInController)m_Context.Controller;

            issuesSummaryView.InitializeForRepositoryView(context);
            issuesSummaryView.ShowColumn(IssueListColumn.Project);
            issuesSummaryView.ShowColumn(IssueListColumn.Component);
            issuesSummaryView.ShowColumn(IssueListColumn.AssignedTo);
            issuesSummaryView.ShowColumn(IssueListColumn.Priority);
            issuesSummaryView.ShowColumn(IssueListColumn.Severity);
            issuesSummaryView.ShowColumn(IssueListColumn.DueDate);

            // Initialize ends by building the title, so Title is null until Initialize has run.
            ConfigurationChanged();
        }

        /// <summary>
        /// Called when the configuration of the session view has been changed in the options dialog.
        /// </summary>
        public void ConfigurationChanged()
        {
            //build our title
            CommonConfig config = m_Controller.CommonConfiguration;
            // A null configuration is treated the same as an empty URL.
            string url = (config != null ? config.Url : null);

            Uri serverUrl = null;

            if (!String.IsNullOrEmpty(url))
            {
                // The Uri constructor throws on a relative or malformed string; swallowing that
                // leaves serverUrl null so a bad URL reads as not configured instead of failing
                // the options dialog.
                try
                {
                    serverUrl = new Uri(url);
                }
                catch
                {
                }
            }

            // Only an absolute URL that parses counts as configured; an empty, null or malformed
            // URL, or a null CommonConfiguration, all give the "Not Configured" title.
            m_Title = (serverUrl == null ? "Gemini Project Management System Not Configured" : "Gemini");

            // The summary view is told of the change after the title is rebuilt, whether or not
            // the URL parsed.
            issuesSummaryView.ConfigurationChanged();
        }

        /// <summary>
        /// View is now active - start doing any processing desired now.
        /// </summary>
        public void ActivateView()
        {
            issuesSummaryView.ActivateView();
        }

        /// <summary>
        /// View is no longer active - suspend things you don't need active anymore
        /// </summary>
        public void DeactivateView()
        {
            issuesSummaryView.DeactivateView();
        }

        /// <summary>
        /// The collection of sessions we're showing by issues.  Not all the sessions in this collection will have issues and therefore
        /// appear.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public ISessionSummaryCollection SessionSummaries
        {
            // Sessions are handed to the summary view unchanged; sessions with no issues are not
            // shown.
            get { return issuesSummaryView.SessionSummaries; }
            set { issuesSummaryView.SessionSummaries = value; }
        }

        /// <summary>
        /// The current selection of items in this view.  May be empty.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IList<ISessionSummary> SelectedItems
        {
            // The selection comes from the summary view and may be empty.
            get { return issuesSummaryView.SelectedItems; }
        }

        /// <summary>
        /// Text displayed under the title but before the list of selected items.
        /// </summary>
        [Browsable(false)]
        public string SelectedItemsLabel
        {
            get { return issuesSummaryView.SelectedItemsLabel; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Called to open a specific state in the view
        /// </summary>
        public void Open(object state)
        {
            //nothing to do in this view...
        }

        /// <summary>
        /// Called to clear cached data and refresh the view with the latest from the server.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// Close this view out.  Return true if it's okay to close, false if the user wants to not close and cancels.
        /// </summary>
        /// <param name="closeReason"></param>
        public bool Close(CloseReason closeReason)
        {
            //nothing to do here ...
            return true;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Handle the OnLoad event for our control
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // OnLoad can run more than once for a control that is re-parented; the flag keeps the
            // refresh icon from being scaled and assigned again.
            if (!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;

                // The icon is scaled to 16x16 so it fits the 23-pixel-high button beside its text.
                btnRefresh.Image = FormTools.ScaleIcon(Resources.favicon, new Size(16, 16));
            }
        }

        /// <summary>
        /// Raise the SelectionChanged event
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null reference.
            EventHandler handler = SelectionChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raise the SelectView event
        /// </summary>
        protected virtual void OnSelectView()
        {
            EventHandler handler = SelectView;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raise the TitleChanged event
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            EventHandler handler = TitleChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }
    
        #endregion 

        #region Private Methods

        /// <summary>
        /// Internal helper uset o update the toolbar button and view to use
        /// </summary>
        private void ActionSetIssueView(IssueListView newView)
        {
            // The grouping is applied before the caption and Tag are updated, so an exception from
            // the summary view leaves the button showing the previous grouping.
            issuesSummaryView.View = newView;
            string caption = "Change View";
            BarButtonItem matchingButton = null;

            switch (newView)
            {
                case IssueListView.ByAssignedTo:
                    caption = "By Assigned To";
                    matchingButton = barButtonViewByAssignedTo;
                    break;
                case IssueListView.ByDueDate:
                    caption = "By Due Date";
                    matchingButton = barButtonViewByDueDate;
                    break;
                case IssueListView.ByPriority:
                    caption = "By Priority";
                    matchingButton = barButtonViewByPriority;
                    break;
                case IssueListView.ByProject:
                    caption = "By Project";
                    matchingButton = barButtonViewByProject;
                    break;
                case IssueListView.BySeverity:
                    caption = "By Severity";
                    matchingButton = barButtonViewBySeverity;
                    break;
                case IssueListView.ByUpdateDate:
                    caption = "By Update Date";
                    matchingButton = barButtonViewByUpdateDate;
                    break;
                // No grouping keeps the "Change View" caption but still records the default item,
                // so the next button click returns to the ungrouped list.
                case IssueListView.None:
                    matchingButton = barButtonViewDefault;
                    break;
                default:
                    // Any IssueListView value without a case here is rejected; a new grouping
                    // needs a case, a bar button and a menu link added together.
                    throw new ArgumentOutOfRangeException("newView");
            }

            // The text is assigned only when it differs, so re-selecting the current grouping
            // leaves the button untouched.
            if (btnSelectView.Text != caption)
                btnSelectView.Text = caption;

            // The Tag holds the menu item for the current grouping, so a click on the main part of
            // the drop-down button re-runs that grouping without opening the menu.
            btnSelectView.Tag = matchingButton;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handle the selection changing in our issue summary
        /// </summary>
        private void issuesSummaryView_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// Handle the title changing in our issue summary
        /// </summary>
        private void issuesSummaryView_TitleChanged(object sender, EventArgs e)
        {
            OnTitleChanged();
        }

        /// <summary>
        /// Handle the request to select this view
        /// </summary>
        private void issuesSummaryView_SelectView(object sender, EventArgs e)
        {
            OnSelectView();
        }

        
        /// <summary>
        /// Change the view to group issues by assigned to
        /// </summary>
        private void barButtonViewByAssignedTo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.ByAssignedTo);
        }

        /// <summary>
        /// Change the view to group issues by due date
        /// </summary>
        private void barButtonViewByDueDate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.ByDueDate);
        }

        /// <summary>
        /// Change the view to group issues by priority
        /// </summary>
        private void barButtonViewByPriority_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.ByPriority);
        }

        /// <summary>
        /// Change the view to group issues by project
        /// </summary>
        private void barButtonViewByProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.ByProject);
        }

        /// <summary>
        /// Change the view to group issues by severity
        /// </summary>
        private void barButtonViewBySeverity_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.BySeverity);
        }

        /// <summary>
        /// Change the view to group issues by update date
        /// </summary>
        private void barButtonViewByUpdateDate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.ByUpdateDate);
        }

        /// <summary>
        /// Change the view to no grouping
        /// </summary>
        private void barButtonViewDefault_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionSetIssueView(IssueListView.None);
        }

        /// <summary>
        /// Refresh the issue list
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Refresh goes through the controller's reset of the issue list rather than through
            // RefreshData.
            m_Controller.ResetIssueList();
        }

        /// <summary>
        /// Jump directly to the assigned viw mode without showing a menu first.
        /// </summary>
        private void btnSelectView_Click(object sender, EventArgs e)
        {
            // The Tag is null until a grouping has been picked from the menu, and then a click
            // does nothing.
            BarButtonItem selectedItem = (btnSelectView.Tag as BarButtonItem);

            // PerformClick raises the item's ItemClick, which calls ActionSetIssueView again with
            // the same view.
            if (selectedItem != null)
                selectedItem.PerformClick();
        }

        
        
        #endregion

    }
}
