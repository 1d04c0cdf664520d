// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>The appearances of the parts of tab pages.</summary>
    public class PageAppearance
    {
        private readonly AppearanceObject m_Header = new AppearanceObject();

        /// <summary>The tab headers.</summary>
        public AppearanceObject Header { get { return m_Header; } }
    }
}
