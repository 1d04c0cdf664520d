// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The diagram of pie series.</summary>
    public class SimpleDiagram : Diagram
    {
    }
}
