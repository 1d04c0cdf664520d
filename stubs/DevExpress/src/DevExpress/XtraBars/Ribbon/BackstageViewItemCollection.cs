// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The items of a backstage view.</summary>
    public class BackstageViewItemCollection : Collection<BackstageViewItem>
    {
        private readonly BackstageViewControl m_Owner;

        /// <summary>Creates the item list of a view.</summary>
        internal BackstageViewItemCollection(BackstageViewControl owner)
        {
            m_Owner = owner;
        }

        /// <summary>Adds several items.</summary>
        public void AddRange(BackstageViewItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>Ties the added item to the view.</summary>
        protected override void InsertItem(int index, BackstageViewItem item)
        {
            item.Control = m_Owner;
            base.InsertItem(index, item);
            m_Owner.OnItemsChanged();
        }
    }
}
