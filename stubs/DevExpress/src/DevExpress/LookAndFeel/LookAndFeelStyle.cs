// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.LookAndFeel
{
    /// <summary>How controls are painted.</summary>
    public enum LookAndFeelStyle
    {
        /// <summary>Flat.</summary>
        Flat,
        /// <summary>Raised.</summary>
        UltraFlat,
        /// <summary>3D.</summary>
        Style3D,
        /// <summary>Office 2003.</summary>
        Office2003,
        /// <summary>By a skin.</summary>
        Skin
    }
}
