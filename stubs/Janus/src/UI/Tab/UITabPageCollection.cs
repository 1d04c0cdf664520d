// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>The pages of a tab control.</summary>
    public class UITabPageCollection : System.Collections.Generic.List<UITabPage>
    {
        private readonly UITab m_Tab;

        internal UITabPageCollection(UITab tab)
        {
            m_Tab = tab;
        }

        /// <summary>Adds a page.</summary>
        public new void Add(UITabPage page)
        {
            base.Add(page);
            page.Owner = m_Tab;
            m_Tab.UpdatePageVisibility(page);
        }

        /// <summary>Adds every page of an array.</summary>
        public void AddRange(UITabPage[] pages)
        {
            foreach (UITabPage page in pages)
            {
                Add(page);
            }
        }
    }
}
