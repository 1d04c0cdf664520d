// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The extra panes of an XY diagram.</summary>
    public class XYDiagramPaneCollection : ChartElementCollection<XYDiagramPane>
    {
        /// <summary>Removes a pane; the default pane is never in the list.</summary>
        public void Remove(XYDiagramPaneBase pane)
        {
            var extraPane = pane as XYDiagramPane;
            if (extraPane != null)
            {
                base.Remove(extraPane);
            }
        }
    }
}
