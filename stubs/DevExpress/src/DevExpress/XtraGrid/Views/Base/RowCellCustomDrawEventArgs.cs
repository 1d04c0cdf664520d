// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Data of drawing a data cell.</summary>
    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        /// <summary>Creates the data for one cell.</summary>
        public RowCellCustomDrawEventArgs(GraphicsCache cache, GridCellInfo cell, AppearanceObject appearance, object cellValue, string displayText)
            : base(cache, cell.Bounds, appearance)
        {
            Cell = cell;
            CellValue = cellValue;
            DisplayText = displayText;
        }

        /// <summary>The cell.</summary>
        public GridCellInfo Cell { get; private set; }

        /// <summary>The cell's column.</summary>
        public GridColumn Column { get { return Cell.Column; } }

        /// <summary>The cell's row handle.</summary>
        public int RowHandle { get { return Cell.RowHandle; } }

        /// <summary>The cell's value.</summary>
        public object CellValue { get; private set; }

        /// <summary>The text shown; a handler may change it.</summary>
        public string DisplayText { get; set; }
    }
}
