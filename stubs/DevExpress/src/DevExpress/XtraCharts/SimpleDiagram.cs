// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The diagram of pie series.</summary>
    public class SimpleDiagram : Diagram
    {
    }
}
