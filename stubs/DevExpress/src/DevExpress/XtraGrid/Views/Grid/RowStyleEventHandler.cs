// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Handles styling a row.</summary>
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
}
