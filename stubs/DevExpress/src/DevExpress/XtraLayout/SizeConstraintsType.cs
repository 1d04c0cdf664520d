// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraLayout
{
    /// <summary>How a layout item's size is limited.</summary>
    public enum SizeConstraintsType
    {
        /// <summary>By its control.</summary>
        Default,
        /// <summary>By MinSize and MaxSize.</summary>
        Custom,
        /// <summary>Not resized.</summary>
        SupportHorzAlignment
    }
}
