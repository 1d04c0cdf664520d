// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Handles a change of the selected ribbon page.</summary>
    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);
}
