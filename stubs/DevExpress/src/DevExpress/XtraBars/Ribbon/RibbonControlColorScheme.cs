// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The colours of a ribbon's parts.</summary>
    public enum RibbonControlColorScheme
    {
        /// <summary>The default.</summary>
        Default,
        /// <summary>Blue.</summary>
        Blue,
        /// <summary>Green.</summary>
        Green
    }
}
