using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Garvatec.AddIn.SolvaLix.Internal;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;
using Solvalix.Gemini.Commons.Dto;

namespace Garvatec.AddIn.SolvaLix
{
    /// <summary>
    /// Looks a Gemini issue up by its id and selects the sessions filed with it.
    /// </summary>
    public class LookupView : UserControl, ISessionSummaryView
    {
        private const string DefaultTitle = "Gemini Lookup";

        private readonly object m_Lock = new object();
        private IRepositoryAddInContext m_Context;
        private AddInController m_Controller;
        private ISessionSummaryCollection m_SessionSummaries;
        private IList<Guid> m_IssueSessionIds;
        private List<ISessionSummary> m_SelectedItems = new List<ISessionSummary>();
        private string m_SelectedItemsLabel = "Sessions for a Gemini issue";
        private volatile int m_CurrentLookupId;

        private TextBox txtIssueId;
        private Button btnFind;
        private Label lblIssue;

        /// <summary>
        /// Creates the view; it does nothing until initialized.
        /// </summary>
        public LookupView()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>Raised when the title changes.</summary>
        public event EventHandler TitleChanged;

        /// <summary>Raised when the selected sessions change.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when the view asks to be shown.</summary>
        public event EventHandler SelectView;

        /// <summary>The title of the view.</summary>
        [Browsable(false)]
        public string Title
        {
            get { return DefaultTitle; }
        }

        /// <summary>The icon of the view.</summary>
        [Browsable(false)]
        public Icon Icon
        {
            get { return Properties.Resources.favicon; }
        }

        /// <summary>The sessions of the issue found, among the sessions the view works on.</summary>
        [Browsable(false)]
        public ISessionSummaryCollection SessionSummaries
        {
            get { return m_SessionSummaries; }
            set
            {
                lock (m_Lock)
                {
                    m_SessionSummaries = value;
                }

                UpdateSelectedSessions();
            }
        }

        /// <summary>The sessions filed with the issue found.</summary>
        [Browsable(false)]
        public IList<ISessionSummary> SelectedItems
        {
            get { return m_SelectedItems; }
        }

        /// <summary>A label for the selected sessions.</summary>
        [Browsable(false)]
        public string SelectedItemsLabel
        {
            get { return m_SelectedItemsLabel; }
        }

        /// <summary>
        /// Takes the add-in's controller from the context.
        /// </summary>
        public void Initialize(IRepositoryAddInContext context)
        {
            m_Context = context;
            m_Controller = (AddInController)context.Controller;
        }

        /// <summary>Nothing is kept from the configuration.</summary>
        public void ConfigurationChanged()
        {
        }

        /// <summary>Nothing to do when shown.</summary>
        public void ActivateView()
        {
        }

        /// <summary>Nothing to do when hidden.</summary>
        public void DeactivateView()
        {
        }

        /// <summary>
        /// Looks the issue up on the server (off the UI thread) and selects its sessions.
        /// </summary>
        /// <param name="issueId">The Gemini issue id.</param>
        public void Lookup(int issueId)
        {
            m_CurrentLookupId = issueId;
            UseWaitCursor = true;
            lblIssue.Text = string.Format("Looking up issue {0}...", issueId);
            ThreadPool.QueueUserWorkItem(AsyncLookup, issueId);
        }

        private void AsyncLookup(object state)
        {
            int issueId = (int)state;
            IssueDto issue = null;
            IList<Guid> sessionIds = null;
            string text;
            try
            {
                issue = m_Controller.FindIssueById(issueId);
                if (issue == null)
                {
                    text = string.Format("Issue {0} was not found.", issueId);
                }
                else
                {
                    sessionIds = new IssueController(m_Controller, issue).GetSessionIds();
                    text = string.Format("Issue {0}: {1} ({2} sessions)", issueId, issue.Entity.Title, sessionIds.Count);
                }
            }
            catch (Exception ex)
            {
                m_Context.Log.Warning(ex, AddInController.LogCategory, "Unable to look up Gemini issue", "Issue Id: {0}\r\nException: {1}", issueId, ex.Message);
                text = "Server not available";
            }

            // A later lookup replaces this one; its result is dropped.
            if (issueId != m_CurrentLookupId)
            {
                return;
            }

            lock (m_Lock)
            {
                m_IssueSessionIds = sessionIds;
                m_SelectedItemsLabel = (issue == null) ? "Sessions for a Gemini issue" : string.Format("Sessions associated with issue {0}", issueId);
            }

            ThreadSafeDisplayResult(text);
        }

        private void ThreadSafeDisplayResult(string text)
        {
            if (Disposing || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ThreadSafeDisplayResult), text);
                return;
            }

            lblIssue.Text = text;
            UseWaitCursor = false;
            UpdateSelectedSessions();
        }

        private void UpdateSelectedSessions()
        {
            lock (m_Lock)
            {
                List<ISessionSummary> selection = new List<ISessionSummary>();
                if ((m_SessionSummaries != null) && (m_IssueSessionIds != null))
                {
                    // Enumerating the summaries keeps their order in the selection.
                    foreach (ISessionSummary summary in m_SessionSummaries)
                    {
                        if (m_IssueSessionIds.Contains(summary.Id))
                        {
                            selection.Add(summary);
                        }
                    }
                }

                m_SelectedItems = selection;
            }

            EventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            int issueId;
            if (int.TryParse(txtIssueId.Text.Trim(), out issueId) && (issueId > 0))
            {
                Lookup(issueId);
            }
            else
            {
                lblIssue.Text = "Enter the number of a Gemini issue.";
            }
        }

        private void InitializeComponent()
        {
            txtIssueId = new TextBox();
            btnFind = new Button();
            lblIssue = new Label();

            FlowLayoutPanel inputPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            inputPanel.Controls.Add(new Label { Text = "Issue Id:", AutoSize = true, Anchor = AnchorStyles.Left });
            txtIssueId.Width = 100;
            inputPanel.Controls.Add(txtIssueId);
            btnFind.Text = "Find";
            btnFind.Click += btnFind_Click;
            inputPanel.Controls.Add(btnFind);

            lblIssue.Dock = DockStyle.Fill;
            lblIssue.Padding = new Padding(4);

            Controls.Add(lblIssue);
            Controls.Add(inputPanel);
            Size = new Size(400, 120);
        }
    }
}
