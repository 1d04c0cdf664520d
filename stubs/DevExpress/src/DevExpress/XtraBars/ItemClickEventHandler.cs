// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>Handles a click on a bar item.</summary>
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
