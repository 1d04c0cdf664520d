// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>An extra pane of an XY diagram.</summary>
    public class XYDiagramPane : XYDiagramPaneBase
    {
        /// <summary>Creates a pane with a name.</summary>
        public XYDiagramPane(string name)
            : base(name)
        {
        }
    }
}
