// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts.Printing
{
    /// <summary>How a chart prints.</summary>
    public class ChartOptionsPrint
    {
        /// <summary>How the chart is sized on the page.</summary>
        public PrintSizeMode SizeMode { get; set; }
    }
}
