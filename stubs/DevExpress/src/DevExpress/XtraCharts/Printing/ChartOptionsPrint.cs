// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts.Printing
{
    /// <summary>How a chart prints.</summary>
    public class ChartOptionsPrint
    {
        /// <summary>How the chart is sized on the page.</summary>
        public PrintSizeMode SizeMode { get; set; }
    }
}
