// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraNavBar
{
    /// <summary>Handles an event about a navigation bar group.</summary>
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
}
