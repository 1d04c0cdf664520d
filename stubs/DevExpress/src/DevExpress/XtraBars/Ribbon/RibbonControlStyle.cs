// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The look of a ribbon.</summary>
    public enum RibbonControlStyle
    {
        /// <summary>The default.</summary>
        Default,
        /// <summary>Office 2007.</summary>
        Office2007,
        /// <summary>Office 2010.</summary>
        Office2010,
        /// <summary>Office 2013.</summary>
        Office2013
    }
}
