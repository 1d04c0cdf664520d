// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What the user may change in a grid view.</summary>
    public class GridOptionsCustomization
    {
        /// <summary>Move columns.</summary>
        public bool AllowColumnMoving { get; set; } = true;

        /// <summary>Filter rows.</summary>
        public bool AllowFilter { get; set; } = true;

        /// <summary>Group rows.</summary>
        public bool AllowGroup { get; set; } = true;

        /// <summary>Hide columns by dragging them off.</summary>
        public bool AllowQuickHideColumns { get; set; } = true;

        /// <summary>Sort rows by clicking headers.</summary>
        public bool AllowSort { get; set; } = true;
    }
}
