// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The page categories of a ribbon.</summary>
    public class RibbonPageCategoryCollection : Collection<RibbonPageCategory>
    {
        private readonly RibbonControl m_Ribbon;

        /// <summary>Creates the category list of a ribbon.</summary>
        internal RibbonPageCategoryCollection(RibbonControl ribbon)
        {
            m_Ribbon = ribbon;
        }

        /// <summary>Adds several categories.</summary>
        public void AddRange(RibbonPageCategory[] categories)
        {
            foreach (var category in categories)
            {
                Add(category);
            }
        }

        /// <summary>Ties the category's pages to the ribbon.</summary>
        protected override void InsertItem(int index, RibbonPageCategory item)
        {
            base.InsertItem(index, item);
            foreach (RibbonPage page in item.Pages)
            {
                page.Ribbon = m_Ribbon;
            }

            m_Ribbon.OnPagesChanged();
        }
    }
}
