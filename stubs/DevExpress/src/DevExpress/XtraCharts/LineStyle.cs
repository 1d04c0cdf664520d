// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>How a line is drawn.</summary>
    public class LineStyle
    {
        /// <summary>The thickness in pixels.</summary>
        public int Thickness { get; set; } = 1;
    }
}
