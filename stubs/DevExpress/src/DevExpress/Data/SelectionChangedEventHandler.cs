// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.Data
{
    /// <summary>Handles a change of the selected rows.</summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
