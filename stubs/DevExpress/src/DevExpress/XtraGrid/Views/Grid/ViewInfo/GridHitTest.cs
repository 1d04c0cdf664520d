// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The part of a grid view at a point.</summary>
    public enum GridHitTest
    {
        /// <summary>Outside the view.</summary>
        None,
        /// <summary>A data cell.</summary>
        RowCell,
        /// <summary>The indicator before a row.</summary>
        RowIndicator,
        /// <summary>A group row.</summary>
        GroupRow,
        /// <summary>A column header.</summary>
        Column,
        /// <summary>The empty area below the rows.</summary>
        EmptyRow,
        /// <summary>The group panel.</summary>
        GroupPanel
    }
}
