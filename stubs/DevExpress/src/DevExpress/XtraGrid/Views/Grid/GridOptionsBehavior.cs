// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How a grid view behaves.</summary>
    public class GridOptionsBehavior
    {
        /// <summary>Whether rows may be added.</summary>
        public DefaultBoolean AllowAddRows { get; set; }

        /// <summary>Whether rows may be deleted.</summary>
        public DefaultBoolean AllowDeleteRows { get; set; }

        /// <summary>Whether group rows stay on top while scrolling.</summary>
        public DefaultBoolean AllowFixedGroups { get; set; }

        /// <summary>Whether groups open when rows are grouped.</summary>
        public bool AutoExpandAllGroups { get; set; }

        /// <summary>Whether cells may be edited.</summary>
        public bool Editable { get; set; } = true;

        /// <summary>Whether the data is read-only.</summary>
        public bool ReadOnly { get; set; }
    }
}
