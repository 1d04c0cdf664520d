// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>A bar item that opens a sub-menu of other items.</summary>
    public class BarSubItem : BarItem
    {
        private readonly BarItemLinkCollection m_ItemLinks = new BarItemLinkCollection();

        /// <summary>Creates a sub-menu belonging to no manager yet.</summary>
        public BarSubItem()
        {
        }

        /// <summary>Creates a sub-menu with a caption registered with a manager.</summary>
        public BarSubItem(BarManager manager, string caption)
            : base(manager)
        {
            Caption = caption;
        }

        /// <summary>The links of the sub-menu's items.</summary>
        public BarItemLinkCollection ItemLinks { get { return m_ItemLinks; } }

        /// <summary>Adds an item to the sub-menu.</summary>
        public BarItemLink AddItem(BarItem item)
        {
            return m_ItemLinks.Add(item);
        }
    }
}
