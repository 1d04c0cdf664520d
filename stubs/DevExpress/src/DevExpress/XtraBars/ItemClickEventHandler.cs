// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraBars
{
    /// <summary>Handles a click on a bar item.</summary>
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
