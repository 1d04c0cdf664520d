// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>How a column may be filtered.</summary>
    public class OptionsColumnFilter
    {
        /// <summary>Whether the auto-filter row works for the column.</summary>
        public bool AllowAutoFilter { get; set; } = true;

        /// <summary>Whether the column may be filtered.</summary>
        public bool AllowFilter { get; set; } = true;
    }
}
