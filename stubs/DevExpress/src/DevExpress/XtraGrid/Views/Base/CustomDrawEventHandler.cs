// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Handles a custom-draw event.</summary>
    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);
}
