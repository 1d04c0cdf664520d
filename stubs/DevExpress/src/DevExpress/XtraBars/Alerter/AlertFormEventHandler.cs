// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraBars.Alerter
{
    /// <summary>Handles an event about an alert window.</summary>
    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);
}
