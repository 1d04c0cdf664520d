// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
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

        /// <summary>Whether cells may be edited.</summary>
        public bool AllowEdit { get; set; } = true;

        /// <summary>Whether cells are read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Whether the user may group by the column.</summary>
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
    }
}
