// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>A page of a tab control.</summary>
    public class UITabPage : TabPage
    {
        private readonly UIFormatStyle m_PanelFormatStyle = new UIFormatStyle();
        private bool m_TabVisible = true;

        /// <summary>Gets the style of the page's area.</summary>
        public UIFormatStyle PanelFormatStyle
        {
            get { return m_PanelFormatStyle; }
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets whether the tab shows; a hidden tab is taken out of its control until shown again.</summary>
        public bool TabVisible
        {
            get { return m_TabVisible; }
            set
            {
                if (m_TabVisible == value)
                {
                    return;
                }
                m_TabVisible = value;
                UITab owner = Owner;
                if (owner != null)
                {
                    owner.UpdatePageVisibility(this);
                }
            }
        }

        internal UITab Owner { get; set; }
    }
}
