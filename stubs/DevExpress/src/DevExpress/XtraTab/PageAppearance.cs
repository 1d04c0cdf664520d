// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>The appearances of the parts of tab pages.</summary>
    public class PageAppearance
    {
        private readonly AppearanceObject m_Header = new AppearanceObject();
        private readonly AppearanceObject m_PageClient = new AppearanceObject();

        /// <summary>The tab headers.</summary>
        public AppearanceObject Header { get { return m_Header; } }

        /// <summary>The page areas.</summary>
        public AppearanceObject PageClient { get { return m_PageClient; } }
    }
}
