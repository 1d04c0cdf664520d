// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The area a chart draws its series in.</summary>
    public abstract class Diagram
    {
        /// <summary>The chart the diagram belongs to.</summary>
        internal ChartControl Chart { get; set; }
    }
}
