// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraLayout
{
    /// <summary>The items of a layout group.</summary>
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup m_Owner;

        /// <summary>Creates the item list of a group.</summary>
        internal LayoutGroupItemCollection(LayoutControlGroup owner)
        {
            m_Owner = owner;
        }

        /// <summary>Adds several items.</summary>
        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>Ties the added item to the group.</summary>
        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Parent = m_Owner;
            base.InsertItem(index, item);
        }
    }
}
