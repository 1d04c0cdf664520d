// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraBars
{
    /// <summary>One place where a bar item is shown.</summary>
    public class BarItemLink
    {
        private readonly BarItem m_Item;

        /// <summary>Creates a link to an item.</summary>
        public BarItemLink(BarItem item)
        {
            m_Item = item;
        }

        /// <summary>The item linked.</summary>
        public BarItem Item { get { return m_Item; } }

        /// <summary>Whether a separator is drawn before the link.</summary>
        public bool BeginGroup { get; set; }

        /// <summary>Clicks the item through this link.</summary>
        internal void PerformClick()
        {
            m_Item.OnClick();
        }
    }
}
