// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraCharts
{
    /// <summary>Handles hot-tracking or selecting a chart element.</summary>
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
}
