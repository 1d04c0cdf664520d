using Janus.Windows.GridEX;
using DevExpress.XtraBars;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Event arguments for shared view events
    /// </summary>
    public class UIGridEXContextMenuEventArgs : ContextMenuEventArgs
    {
        private readonly GridEXTable m_CurTable;
        private readonly GridEXRow m_CurRow;
        private readonly GridEXColumn m_CurColumn;
        private readonly GridEXCell m_CurCell;

        /// <summary>
        /// This constructor is internal, so only this assembly raises these args. The values are
        /// stored as given, without any check.
        /// </summary>
        internal UIGridEXContextMenuEventArgs(PopupMenu contextMenu, GridEXTable table, GridEXRow row, GridEXColumn column, GridEXCell cell)
            : base(contextMenu)
        {
            m_CurTable = table;
            m_CurRow = row;
            m_CurCell = cell;
            m_CurColumn = column;
        }

        /// <summary>
        /// The table currently focused in the UIGridEX
        /// </summary>
        public GridEXTable Table { get { return m_CurTable; } }

        /// <summary>
        /// The row under the mouse in the UIGridEX
        /// </summary>
        public GridEXRow Row { get { return m_CurRow; } }

        /// <summary>
        /// The column under the mouse in the UIGridEX
        /// </summary>
        public GridEXColumn Column { get { return m_CurColumn; } }

        /// <summary>
        /// The cell under the mouse in the UIGridEX
        /// </summary>
        public GridEXCell Cell { get { return m_CurCell; } }
    }
}
