// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Handles a change of the selected ribbon page.</summary>
    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);
}
