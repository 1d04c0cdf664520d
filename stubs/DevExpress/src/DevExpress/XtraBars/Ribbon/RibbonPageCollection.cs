// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The pages of a ribbon or of a page category.</summary>
    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl m_Ribbon;

        /// <summary>Creates a page list; pages of a ribbon's list are tied to it.</summary>
        internal RibbonPageCollection(RibbonControl ribbon)
        {
            m_Ribbon = ribbon;
        }

        /// <summary>Adds several pages.</summary>
        public void AddRange(RibbonPage[] pages)
        {
            foreach (var page in pages)
            {
                Add(page);
            }
        }

        /// <summary>Ties the added page to the ribbon.</summary>
        protected override void InsertItem(int index, RibbonPage item)
        {
            base.InsertItem(index, item);
            if (m_Ribbon != null)
            {
                item.Ribbon = m_Ribbon;
                m_Ribbon.OnPagesChanged();
            }
        }

        /// <summary>Tells the ribbon.</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Ribbon?.OnPagesChanged();
        }

        /// <summary>Tells the ribbon.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            m_Ribbon?.OnPagesChanged();
        }
    }
}
