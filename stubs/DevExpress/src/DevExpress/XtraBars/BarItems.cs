// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    /// <summary>The items of a bar manager.</summary>
    public class BarItems : Collection<BarItem>
    {
        private readonly BarManager m_Manager;

        /// <summary>Creates the item list of a manager.</summary>
        internal BarItems(BarManager manager)
        {
            m_Manager = manager;
        }

        /// <summary>Adds several items.</summary>
        public void AddRange(BarItem[] items)
        {
            foreach (var item in items)
            {
                if (!Contains(item))
                {
                    Add(item);
                }
            }
        }

        /// <summary>Hands the added item to the manager.</summary>
        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            if (item.Manager != m_Manager)
            {
                item.Manager = m_Manager;
            }
        }
    }
}
