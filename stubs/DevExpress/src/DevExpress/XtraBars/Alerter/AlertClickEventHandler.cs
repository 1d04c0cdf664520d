// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Handles a click on an alert window.</summary>
    public delegate void AlertClickEventHandler(object sender, AlertClickEventArgs e);
}
