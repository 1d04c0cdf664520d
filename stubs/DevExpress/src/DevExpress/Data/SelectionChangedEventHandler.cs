// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.Data
{
    /// <summary>Handles a change of the selected rows.</summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
