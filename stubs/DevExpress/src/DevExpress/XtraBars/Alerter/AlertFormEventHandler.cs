// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Handles an event about an alert window.</summary>
    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);
}
