// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.Charts.Native
{
    /// <summary>A point of a chart series as the chart engine sees it.</summary>
    public interface ISeriesPoint
    {
    }
}
