// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>What the user may do with a column.</summary>
    public class OptionsColumn
    {
        /// <summary>Whether the user may resize the column.</summary>
        public bool AllowSize { get; set; } = true;

        /// <summary>Whether the user may sort by the column.</summary>
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;

        /// <summary>Whether the header shows the caption.</summary>
        public bool ShowCaption { get; set; } = true;
    }
}
