// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraBars
{
    /// <summary>Data of a click on a bar item.</summary>
    public class ItemClickEventArgs : EventArgs
    {
        private readonly BarItem m_Item;

        /// <summary>Creates the data for a click on an item.</summary>
        public ItemClickEventArgs(BarItem item)
        {
            m_Item = item;
        }

        /// <summary>The item clicked.</summary>
        public BarItem Item { get { return m_Item; } }
    }
}
