using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Context menu event arguments for a DevExpress grid, carrying the view, column,
    /// data row and value the menu was opened on.
    /// </summary>
    public class UIDXContextMenuEventArgs : Garvatec.Windows.UI.ContextMenuEventArgs
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so a handler sees the same view,
        /// column, row and value that were captured when the menu opened.
        /// </summary>
        private readonly GridView m_CurView;
        private readonly GridColumn m_CurColumn;
        private readonly object m_DataRow;
        private readonly object m_Value;

        /// <summary>
        /// Internal, so only this assembly raises these arguments. The context menu is passed to
        /// the base class; the other four arguments are stored as given, with no null checks.
        /// </summary>
        internal UIDXContextMenuEventArgs(PopupMenu contextMenu, GridView view, GridColumn column, object dataRow, object value)
            : base(contextMenu)
        {
            m_CurView = view;
            m_DataRow = dataRow;
            m_Value = value;
            m_CurColumn = column;
        }


        public GridView View
        {
            get { return m_CurView; }
        }

        public object DataRow
        {
            get { return m_DataRow; }
        }

        public GridColumn Column
        {
            get { return m_CurColumn; }
        }

        public object Value
        {
            get { return m_Value; }
        }
    }
}
