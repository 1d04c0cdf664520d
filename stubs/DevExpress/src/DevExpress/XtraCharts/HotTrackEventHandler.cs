// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>Handles hot-tracking or selecting a chart element.</summary>
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
}
