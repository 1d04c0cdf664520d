/*
 * Groups a set of session summaries by a property the user picks from a fixed table, and lists
 * each group with its session count, its summed critical and error counts, and its summed
 * warnings, largest group first. The constructor fills the combo box from that table and selects
 * the first entry. Initialize stores the sessions and draws the report. A change of selection, or
 * RefreshData, redraws it from the stored list. Closing raises ViewClosing before, and ViewClosed
 * after, the form's own closing handling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A report of sessions the user shapes: the sessions are counted by the property the user picks.
    /// </summary>
    public partial class UIRepositoryDynamicReportDialog : Form, IUIView
    {
        // The properties a report can group by, with the caption the user picks them by.
        private static readonly KeyValuePair<string, Func<ISessionSummary, string>>[] s_Groupings =
        {
            new KeyValuePair<string, Func<ISessionSummary, string>>("Application", session => session.Product + " " + session.Application),
            new KeyValuePair<string, Func<ISessionSummary, string>>("Computer", session => session.HostName),
            new KeyValuePair<string, Func<ISessionSummary, string>>("User", session => session.FullyQualifiedUserName),
            new KeyValuePair<string, Func<ISessionSummary, string>>("Environment", session => session.Environment),
            new KeyValuePair<string, Func<ISessionSummary, string>>("Promotion Level", session => session.PromotionLevel),
            new KeyValuePair<string, Func<ISessionSummary, string>>("Operating System", session => session.OSFullNameWithServicePack)
        };

        /// <summary>
        /// Starts empty, so a redraw before Initialize shows no rows instead of failing.
        /// </summary>
        private IList<ISessionSummary> m_Sessions = new List<ISessionSummary>();

        /// <summary>
        /// Raised when the view has closed.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// Raised when the view is about to close.
        /// </summary>
        public event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// Create the report.
        /// </summary>
        public UIRepositoryDynamicReportDialog()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            foreach (KeyValuePair<string, Func<ISessionSummary, string>> grouping in s_Groupings)
            {
                cboGroupBy.Items.Add(grouping.Key);
            }
            cboGroupBy.SelectedIndex = 0;
        }

        /// <summary>
        /// Set the sessions the report counts.
        /// </summary>
        public void Initialize(SessionSummaryCollection sessions)
        {
            // A null collection becomes an empty list. ToList takes a snapshot, so later changes
            // to the collection show only after Initialize is called again, not on RefreshData.
            m_Sessions = (sessions == null) ? new List<ISessionSummary>() : sessions.ToList();
            DisplayReport();
        }

        /// <summary>
        /// Count the sessions again.
        /// </summary>
        public void RefreshData()
        {
            DisplayReport();
        }

        /// <summary>
        /// Close the view.
        /// </summary>
        public bool Close(CloseReason closeReason)
        {
            // closeReason is not passed on; Form.Close raises the closing events through the
            // overrides below with its own reason.
            Close();
            return true;
        }

        /// <inheritdoc />
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Copying the handler to a local first keeps a handler removed between the check and
            // the call from causing a null call.
            FormClosingEventHandler handler = ViewClosing;
            if (handler != null)
                handler(this, e);
            base.OnFormClosing(e);
        }

        /// <inheritdoc />
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            EventHandler handler = ViewClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
            base.OnFormClosed(e);
        }

        private void DisplayReport()
        {
            // With no selection SelectedIndex is -1, and Math.Max turns it into 0, so the first
            // grouping, Application, is used.
            Func<ISessionSummary, string> keyOf = s_Groupings[Math.Max(0, cboGroupBy.SelectedIndex)].Value;
            groupColumn.Text = s_Groupings[Math.Max(0, cboGroupBy.SelectedIndex)].Key;

            // Suspends painting so the list redraws once after all rows are added; the finally
            // always resumes it, even if grouping throws.
            reportList.BeginUpdate();
            try
            {
                reportList.Items.Clear();
                // A null key joins the empty-string group. Groups are sorted by size, so 3
                // sessions on one host and 1 on another give the host with 3 as the first row.
                foreach (var group in m_Sessions.GroupBy(session => keyOf(session) ?? string.Empty).OrderByDescending(group => group.Count()))
                {
                    // The four values must stay in the order of the list view's columns: key,
                    // count, critical plus errors, warnings.
                    reportList.Items.Add(new ListViewItem(new[]
                    {
                        group.Key,
                        group.Count().ToString(CultureInfo.CurrentCulture),
                        group.Sum(session => session.CriticalCount + session.ErrorCount).ToString(CultureInfo.CurrentCulture),
                        group.Sum(session => session.WarningCount).ToString(CultureInfo.CurrentCulture)
                    }));
                }
            }
            finally
            {
                reportList.EndUpdate();
            }
        }

        private void cboGroupBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayReport();
        }
    }
}
