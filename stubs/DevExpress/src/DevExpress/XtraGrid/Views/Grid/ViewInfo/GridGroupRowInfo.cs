// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A group row being drawn.</summary>
    public class GridGroupRowInfo
    {
        /// <summary>Describes a group row.</summary>
        public GridGroupRowInfo(GridColumn column, int rowHandle, Rectangle bounds, string groupText)
        {
            Column = column;
            RowHandle = rowHandle;
            Bounds = bounds;
            GroupText = groupText;
        }

        /// <summary>The grouping column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The row handle.</summary>
        internal int RowHandle { get; private set; }

        /// <summary>The row's rectangle.</summary>
        internal Rectangle Bounds { get; private set; }

        /// <summary>The text shown on the row; a handler may change it.</summary>
        public string GroupText { get; set; }
    }
}
