/*
 * Shows a modal dialog that summarizes how a session's file storage is used. The constructor
 * builds a two-level grid schema by hand: a root table bound by property name to the nested
 * PacketTypeSummary rollups, and a child table bound to the individual PacketTypeStorageSummary
 * entries. DisplaySummary fills the fragment grid directly from the session's summary, groups the
 * packet entries by type name into rollups, binds them, and then shows the form. While the grid
 * renders, GetChildList supplies each rollup's detail rows and FormattingRow shortens the
 * displayed full type names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Messaging;
using Garvatec.Serialization;
using Janus.Windows.GridEX;
using Garvatec.Monitor.Windows.UI.Properties;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Summarize storage for a session file
    /// </summary>
    public partial class SessionFileSummaryDialog : XtraForm
    {
        /// <summary>
        /// Rollups bound to packetSummaryGrid; replaced with a new list on every DisplaySummary
        /// call, even when there are no packet entries.
        /// </summary>
        private List<PacketTypeSummary> m_PacketTypeSummaries;

        /// <summary />
        public SessionFileSummaryDialog()
        {
            InitializeComponent();

            // Column keys must match PacketTypeSummary property names for binding; rows sort by
            // Percentage, largest share first.
            GridEXTable summaryTable = new GridEXTable();
            packetSummaryGrid.RootTable = summaryTable;
            summaryTable.Columns.Add("TypeName").Caption = "Type";
            summaryTable.Columns.Add(new GridEXColumn("Percentage") { Caption = "Size (%)", FormatString = "P", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            summaryTable.Columns.Add(new GridEXColumn("Size") { Caption = "Size (bytes)", FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            summaryTable.Columns.Add(new GridEXColumn("Packets") { FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            summaryTable.Columns.Add(new GridEXColumn("AverageSize") { Caption = "Average", FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            summaryTable.SortKeys.Add("Percentage", Janus.Windows.GridEX.SortOrder.Descending);

            // Child column keys match PacketTypeStorageSummary members; its rows come from
            // packetSummaryGrid_GetChildList, not from a data member.
            GridEXTable detailTable = new GridEXTable();
            packetSummaryGrid.RootTable.ChildTables.Add(detailTable);
            detailTable.Columns.Add("QualifiedTypeName").Caption = "Full Type Name";
            detailTable.Columns.Add(new GridEXColumn("PacketSize") { Caption = "Size (bytes)", FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            detailTable.Columns.Add(new GridEXColumn("PacketCount") { Caption = "Packets", FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            detailTable.Columns.Add(new GridEXColumn("AveragePacketSize") { Caption = "Average", FormatString = "N0", HeaderAlignment = TextAlignment.Center, TextAlignment = TextAlignment.Far });
            detailTable.SortKeys.Add("PacketSize", Janus.Windows.GridEX.SortOrder.Descending);
        }

        /// <summary>
        /// Display the file storage summary for the specified session
        /// </summary>
        public DialogResult DisplaySummary(Session session)
        {
            // When the session has no storage summary, the label keeps its design-time text and
            // neither grid is bound, but the dialog is still shown.
            FileStorageSummary summary = session.FileStorageSummary;

            List<PacketTypeStorageSummary> packetList = null;
            List<FragmentStorageSummary> fragmentList = null;
            if (summary != null)
            {
                lblTotalSize.Text = string.Format("Total Size: {0:N0} bytes", summary.TotalRawFileSize);

                packetList = summary.PacketList;
                fragmentList = summary.FragmentList;
            }
            
            if (fragmentList != null)
            {
                fragmentSummaryGrid.DataSource = session.FileStorageSummary.FragmentList;
                fragmentSummaryGrid.BindingContext = new BindingContext();
            }

            m_PacketTypeSummaries = new List<PacketTypeSummary>();
            
            //summarize by type
            if (packetList != null)
            {
                // Entries sharing a TypeName fold into one rollup; for example two entries of type
                // A with 2 and 3 packets and 100 and 200 bytes give Packets 5, Size 300 and
                // AverageSize 60.
                var typeSummaries = from sum in packetList
                                    group sum by sum.TypeName into g
                                    select new { TypeName = g.Key, Summaries = g };

                foreach (var typeSummary in typeSummaries)
                {
                    // The whole file's raw size is passed in so each rollup can compute its
                    // Percentage share.
                    PacketTypeSummary packetTypeSummary = new PacketTypeSummary(typeSummary.TypeName, summary.TotalRawFileSize);

                    foreach (PacketTypeStorageSummary typeSum in typeSummary.Summaries)
                    {
                        packetTypeSummary.Packets += typeSum.PacketCount;
                        packetTypeSummary.Size += typeSum.PacketSize;
                        packetTypeSummary.Summaries.Add(typeSum);
                    }

                    m_PacketTypeSummaries.Add(packetTypeSummary);
                }

                packetSummaryGrid.DataSource = m_PacketTypeSummaries;
                packetSummaryGrid.BindingContext = new BindingContext();

                // Expanding before sizing lets the column widths account for child rows too;
                // collapsing afterwards shows only the rollups.
                packetSummaryGrid.ExpandRecords();
                packetSummaryGrid.AutoSizeColumns();
                packetSummaryGrid.CollapseRecords();
            }

            // Returns the result of the OK or Cancel button, which the designer wires as
            // AcceptButton and CancelButton.
            return ShowDialog();
        }


        class PacketTypeSummary
        {
            private readonly long m_TotalSize;

            public PacketTypeSummary(string typeName, long totalSize)
            {
                m_TotalSize = totalSize;
                TypeName = typeName;
                Summaries = new BindingList<PacketTypeStorageSummary>();
            }

            public string TypeName { get; set; }

            public int Packets { get; set; }

            public long Size { get; set; }
            
            public long AverageSize
            {
                // Uses integer division, so 300 bytes over 7 packets gives 42; zero packets gives
                // 0 instead of dividing by zero.
                get { return (Packets == 0) ? 0 : Size / Packets; }
            }

            public decimal Percentage
            {
                // Returns a fraction rather than a percent; the "P" format string shows 300 of
                // 1200 bytes as 25%.
                get { return ((decimal)Size) / ((decimal)m_TotalSize); }
            }

            public BindingList<PacketTypeStorageSummary> Summaries { get; set; }
        }

        private void packetSummaryGrid_GetChildList(object sender, GetChildListEventArgs e)
        {
            PacketTypeSummary packetTypeStorageSummary = (PacketTypeSummary)e.ParentRow.DataRow;
            // Only types with more than one entry get child rows; a single entry would just repeat
            // its parent row, so those types get an empty list.
            if (packetTypeStorageSummary.Summaries.Count > 1)
                e.ChildList = packetTypeStorageSummary.Summaries;
            else
            {
                BindingList<PacketTypeStorageSummary> childList = new BindingList<PacketTypeStorageSummary>();
                e.ChildList = childList;
            }
        }

        private void packetSummaryGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                if (e.Row.DataRow is PacketTypeStorageSummary)
                {
                    //truncate the namespace part
                    GridEXCell val = e.Row.Cells["QualifiedTypeName"];
                    string name = (string)val.Value;
                    // Keeps the text after the first '+', but only when it is neither the first
                    // nor the last character; "Outer+Inner" displays as "Inner".
                    int index = name.IndexOf("+");
                    if (index > 0 && index < (name.Length - 1))
                    {
                        name = name.Substring(index + 1);
                    }
                    // Only the displayed text changes; the cell's Value keeps the full name.
                    val.Text = name;
                }
            }
        }


        private void fragmentSummaryGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                if (e.Row.DataRow is FragmentStorageSummary)
                {
                    GridEXCell val = e.Row.Cells["StartTime"];
                    DateTimeOffset offset = (DateTimeOffset)val.Value;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which can be null, before the base form
            // releases its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
