// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Makes the points of an argument from the data rows that share it.</summary>
    public delegate SeriesPoint[] SummaryFunction(Series series, object argument, string[] functionArguments, DataSourceValues[] values);
}
