// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>Handles a click on a backstage view item.</summary>
    public delegate void BackstageViewItemEventHandler(object sender, BackstageViewItemEventArgs e);
}
