// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid
{
    /// <summary>The record navigator of a grid; not drawn by this stand-in.</summary>
    public class GridEmbeddedNavigator
    {
        /// <summary>Whether the navigator is shown.</summary>
        public bool Visible { get; set; }
    }
}
