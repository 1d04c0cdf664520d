// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Charts.Native
{
    /// <summary>A point of a chart series as the chart engine sees it.</summary>
    public interface ISeriesPoint
    {
    }
}
