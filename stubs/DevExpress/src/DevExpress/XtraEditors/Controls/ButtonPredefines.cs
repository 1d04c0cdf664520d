// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The kind of an editor button.</summary>
    public enum ButtonPredefines
    {
        /// <summary>Shows an image.</summary>
        Glyph,
        /// <summary>A close button.</summary>
        Close,
        /// <summary>An ellipsis button.</summary>
        Ellipsis,
        /// <summary>A drop-down arrow.</summary>
        DropDown,
        /// <summary>A combo-box arrow.</summary>
        Combo,
        /// <summary>A delete button.</summary>
        Delete,
        /// <summary>A search button.</summary>
        Search,
        /// <summary>A clear button.</summary>
        Clear
    }
}
