// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The text a chart shows when it has no data.</summary>
    public class EmptyChartText
    {
        /// <summary>The text.</summary>
        public string Text { get; set; } = string.Empty;
    }
}
