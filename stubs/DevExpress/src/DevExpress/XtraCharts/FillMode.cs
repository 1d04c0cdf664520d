// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How an area is filled.</summary>
    public enum FillMode
    {
        /// <summary>As the palette says.</summary>
        Empty,
        /// <summary>One colour.</summary>
        Solid,
        /// <summary>A gradient.</summary>
        Gradient,
        /// <summary>A hatch.</summary>
        Hatch
    }
}
