// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The groups of a ribbon page.</summary>
    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage m_Page;

        /// <summary>Creates the group list of a page.</summary>
        internal RibbonPageGroupCollection(RibbonPage page)
        {
            m_Page = page;
        }

        /// <summary>Adds several groups.</summary>
        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (var group in groups)
            {
                Add(group);
            }
        }

        /// <summary>Ties the added group to the page.</summary>
        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            item.Page = m_Page;
            base.InsertItem(index, item);
            m_Page.OnChanged();
        }

        /// <summary>Tells the page.</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Page.OnChanged();
        }
    }
}
