// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How scale breaks are drawn.</summary>
    public class ScaleBreakOptions
    {
        /// <summary>The size of a break in pixels.</summary>
        public int SizeInPixels { get; set; } = 5;
    }
}
