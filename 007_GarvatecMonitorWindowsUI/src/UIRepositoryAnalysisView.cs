using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Sums up a repository's sessions by application and version: how many there are, how many
    /// crashed, and how many problems they recorded.
    /// </summary>
    public partial class UIRepositoryAnalysisView : XtraUserControl, IUIView
    {
        private readonly UIRepositoryAnalysisNode m_TreeNode;

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Create the analysis of the repository of a tree node.
        /// </summary>
        public UIRepositoryAnalysisView(UIRepositoryAnalysisNode treeNode)
        {
            if (treeNode == null)
                throw new ArgumentNullException("treeNode");

            m_TreeNode = treeNode;
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            Text = "Analysis";
            RefreshData();
        }

        /// <summary>
        /// Sum up the sessions again.
        /// </summary>
        public void RefreshData()
        {
            DisplayAnalysis(m_TreeNode.Sessions);
        }

        /// <summary>
        /// The view holds no unsaved state, so it agrees to close unless a handler objects.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            FormClosingEventArgs e = new FormClosingEventArgs(closeReason, false);
            FormClosingEventHandler closing = ViewClosing;
            if (closing != null)
                closing(this, e);
            if (e.Cancel)
                return false;

            EventHandler closed = ViewClosed;
            if (closed != null)
                closed(this, EventArgs.Empty);
            return true;
        }

        private void DisplayAnalysis(IEnumerable<ISessionSummary> sessions)
        {
            List<ISessionSummary> list = (sessions == null) ? new List<ISessionSummary>() : sessions.ToList();
            var groups = list.GroupBy(session => new { session.Product, session.Application, session.ApplicationVersion })
                .OrderBy(group => group.Key.Product, StringComparer.CurrentCultureIgnoreCase)
                .ThenBy(group => group.Key.Application, StringComparer.CurrentCultureIgnoreCase)
                .ThenByDescending(group => group.Key.ApplicationVersion);

            analysisList.BeginUpdate();
            try
            {
                analysisList.Items.Clear();
                foreach (var group in groups)
                {
                    analysisList.Items.Add(new ListViewItem(new[]
                    {
                        group.Key.Product + " " + group.Key.Application,
                        (group.Key.ApplicationVersion == null) ? string.Empty : group.Key.ApplicationVersion.ToString(),
                        group.Count().ToString(CultureInfo.CurrentCulture),
                        group.Count(session => session.Status == SessionStatus.Crashed).ToString(CultureInfo.CurrentCulture),
                        group.Sum(session => session.CriticalCount + session.ErrorCount).ToString(CultureInfo.CurrentCulture),
                        group.Sum(session => session.WarningCount).ToString(CultureInfo.CurrentCulture)
                    }));
                }
            }
            finally
            {
                analysisList.EndUpdate();
            }

            lblSummary.Text = string.Format(CultureInfo.CurrentCulture, "{0} sessions of {1} application versions", list.Count, analysisList.Items.Count);
        }
    }
}
