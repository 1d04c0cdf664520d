// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
