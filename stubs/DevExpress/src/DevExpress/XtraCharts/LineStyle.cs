// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>How a line is drawn.</summary>
    public class LineStyle
    {
        /// <summary>The thickness in pixels.</summary>
        public int Thickness { get; set; } = 1;
    }
}
