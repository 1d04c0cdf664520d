// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A cell being drawn.</summary>
    public class GridCellInfo
    {
        /// <summary>Describes a cell.</summary>
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds, GridRowCellState state)
        {
            Column = column;
            RowHandle = rowHandle;
            Bounds = bounds;
            State = state;
        }

        /// <summary>The column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The row handle.</summary>
        internal int RowHandle { get; private set; }

        /// <summary>The cell's rectangle.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>The cell's state.</summary>
        public GridRowCellState State { get; private set; }
    }
}
