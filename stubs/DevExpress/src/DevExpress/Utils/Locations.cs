// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Utils
{
    /// <summary>A side of a thing.</summary>
    public enum Locations
    {
        /// <summary>The default side.</summary>
        Default,
        /// <summary>Above.</summary>
        Top,
        /// <summary>Below.</summary>
        Bottom,
        /// <summary>Left.</summary>
        Left,
        /// <summary>Right.</summary>
        Right
    }
}
