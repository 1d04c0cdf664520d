// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The area a chart draws its series in.</summary>
    public abstract class Diagram
    {
        /// <summary>The chart the diagram belongs to.</summary>
        public ChartControl Chart { get; internal set; }
    }
}
