// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The border of an editor.</summary>
    public enum BorderStyles
    {
        /// <summary>No border.</summary>
        NoBorder,
        /// <summary>A single line.</summary>
        Simple,
        /// <summary>Flat.</summary>
        Flat,
        /// <summary>Flat, highlighted under the mouse.</summary>
        HotFlat,
        /// <summary>Thin flat.</summary>
        UltraFlat,
        /// <summary>3D.</summary>
        Style3D,
        /// <summary>Office 2003.</summary>
        Office2003,
        /// <summary>The look-and-feel's default.</summary>
        Default
    }
}
