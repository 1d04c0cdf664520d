// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraTab
{
    /// <summary>Handles a change of the selected tab page.</summary>
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
