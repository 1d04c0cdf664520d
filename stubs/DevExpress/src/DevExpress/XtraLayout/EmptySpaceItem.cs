// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraLayout
{
    /// <summary>An empty area of a layout.</summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
        /// <summary>Whether the item is highlighted under the mouse.</summary>
        public bool AllowHotTrack { get; set; }
    }
}
