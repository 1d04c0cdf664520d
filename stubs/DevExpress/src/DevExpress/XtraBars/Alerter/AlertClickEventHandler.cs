// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Handles a click on an alert window.</summary>
    public delegate void AlertClickEventHandler(object sender, AlertClickEventArgs e);
}
