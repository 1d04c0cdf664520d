// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How a grid view is filtered.</summary>
    public class GridOptionsFilter
    {
        /// <summary>Whether the filter editor may be opened.</summary>
        public bool AllowFilterEditor { get; set; } = true;

        /// <summary>Whether the newer custom-filter dialog is used.</summary>
        public bool UseNewCustomFilterDialog { get; set; }
    }
}
