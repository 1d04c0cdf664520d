// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The bar manager that owns a ribbon's items.</summary>
    public class RibbonBarManager : BarManager
    {
        private readonly RibbonControl m_Ribbon;

        /// <summary>Creates the manager of a ribbon.</summary>
        internal RibbonBarManager(RibbonControl ribbon)
        {
            m_Ribbon = ribbon;
        }

        /// <summary>The ribbon.</summary>
        public RibbonControl Ribbon { get { return m_Ribbon; } }
    }
}
