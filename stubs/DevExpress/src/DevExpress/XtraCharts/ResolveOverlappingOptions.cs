// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How overlapping axis labels are resolved.</summary>
    public class ResolveOverlappingOptions
    {
        /// <summary>Whether labels may be hidden.</summary>
        public bool AllowHide { get; set; } = true;

        /// <summary>Whether labels may be rotated.</summary>
        public bool AllowRotate { get; set; } = true;

        /// <summary>Whether labels may be staggered.</summary>
        public bool AllowStagger { get; set; } = true;
    }
}
