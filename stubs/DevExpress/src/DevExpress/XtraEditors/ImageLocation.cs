// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraEditors
{
    /// <summary>Where a button's image sits.</summary>
    public enum ImageLocation
    {
        /// <summary>The default place.</summary>
        Default,
        /// <summary>Left, vertically centred.</summary>
        MiddleLeft,
        /// <summary>Centred.</summary>
        MiddleCenter,
        /// <summary>Right, vertically centred.</summary>
        MiddleRight,
        /// <summary>Top, centred.</summary>
        TopCenter,
        /// <summary>Bottom, centred.</summary>
        BottomCenter
    }
}
