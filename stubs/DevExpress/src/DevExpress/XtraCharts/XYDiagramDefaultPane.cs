// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>The default pane of an XY diagram.</summary>
    public class XYDiagramDefaultPane : XYDiagramPaneBase
    {
        /// <summary>Creates the default pane.</summary>
        internal XYDiagramDefaultPane()
            : base("Default Pane")
        {
        }
    }
}
