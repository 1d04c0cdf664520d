// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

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
