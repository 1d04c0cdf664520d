// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Handles a custom-draw event.</summary>
    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);
}
