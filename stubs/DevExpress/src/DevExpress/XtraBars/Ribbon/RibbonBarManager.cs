// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The bar manager that owns a ribbon's items.</summary>
    public class RibbonBarManager : BarManager
    {
        /// <summary>Creates the manager of a ribbon.</summary>
        internal RibbonBarManager()
        {
        }
    }
}
