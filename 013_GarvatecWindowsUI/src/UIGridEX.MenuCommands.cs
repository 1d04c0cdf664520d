using System;
using System.Diagnostics;
using DevExpress.XtraBars;
using Janus.Windows.GridEX;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// The context menu items of <see cref="UIGridEX"/> that the menu wires up but whose handlers were not part of
    /// the grid's other pieces: Refresh Data, Find, Print Selected and Save As.
    /// </summary>
    public partial class UIGridEX
    {
        private void _uicRefresh_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Request Refresh Data.");
            Refetch();
        }

        /// <summary>
        /// Moves to the next row whose cell in the clicked column has the clicked cell's value, wrapping to the
        /// start when none follows.
        /// </summary>
        private void _uicFind_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            if ((m_CurColumn == null) || (m_CurCell == null))
            {
                return;
            }

            Trace.TraceInformation("User Request Find next {0} = {1}.", m_CurColumn.Key, m_CurCell.Value);
            if (!Find(m_CurColumn, ConditionOperator.Equal, m_CurCell.Value, Row, 1))
            {
                Find(m_CurColumn, ConditionOperator.Equal, m_CurCell.Value, -1, 1);
            }
        }

        /// <summary>
        /// Previews the print of the grid; the grid's print document prints the selected rows when rows are selected.
        /// </summary>
        private void _uicPrintSelected_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("Print Selected requested.");
            ActionPrintView();
        }

        /// <summary>
        /// Saves the grid contents to a file the user picks, without opening it afterwards (unlike Export).
        /// </summary>
        private void _uicSaveAs_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Trace.TraceInformation("User Requested Save As");
            try
            {
                string destinationFilePath;
                ActionExport(null, null, false, out destinationFilePath);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Unable to Save As\r\nWhile saving the grid contents, an exception was thrown: {0}", ex);
            }
        }
    }
}
