// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A group of item links on a ribbon page.</summary>
    public class RibbonPageGroup : Component
    {
        private readonly BarItemLinkCollection m_ItemLinks = new BarItemLinkCollection();
        private bool m_Visible = true;

        /// <summary>Creates a group.</summary>
        public RibbonPageGroup()
        {
            m_ItemLinks.Changed += (sender, e) => Page?.OnChanged();
        }

        /// <summary>Creates a group with a caption.</summary>
        public RibbonPageGroup(string text)
            : this()
        {
            Text = text;
        }

        /// <summary>The page the group is on.</summary>
        internal RibbonPage Page { get; set; }

        /// <summary>The links of the group's items.</summary>
        public BarItemLinkCollection ItemLinks { get { return m_ItemLinks; } }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The caption.</summary>
        public string Text { get; set; }

        /// <summary>Whether the group is shown.</summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                m_Visible = value;
                Page?.OnChanged();
            }
        }
    }
}
