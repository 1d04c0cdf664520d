// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Handles styling a row.</summary>
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
}
