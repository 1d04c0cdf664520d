// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How overlapping labels are moved.</summary>
    public enum ResolveOverlappingMode
    {
        /// <summary>Not moved.</summary>
        None,
        /// <summary>The default way.</summary>
        Default,
        /// <summary>Hidden.</summary>
        HideOverlapped,
        /// <summary>Justified around the point.</summary>
        JustifyAroundPoint,
        /// <summary>Justified all around.</summary>
        JustifyAllAroundPoint
    }
}
