// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraTab
{
    /// <summary>Handles a change of the selected tab page.</summary>
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
