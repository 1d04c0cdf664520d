// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraNavBar
{
    /// <summary>Handles an event about a navigation bar group.</summary>
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
}
