// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column and the direction the rows are sorted by it.</summary>
    public class GridColumnSortInfo
    {
        private readonly GridColumn m_Column;
        private readonly ColumnSortOrder m_SortOrder;

        /// <summary>Creates a sort entry.</summary>
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            m_Column = column;
            m_SortOrder = sortOrder;
        }

        /// <summary>The column.</summary>
        public GridColumn Column { get { return m_Column; } }

        /// <summary>The direction.</summary>
        public ColumnSortOrder SortOrder { get { return m_SortOrder; } }
    }
}
