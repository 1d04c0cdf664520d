// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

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
