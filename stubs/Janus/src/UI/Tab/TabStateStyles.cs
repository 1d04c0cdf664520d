// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>Styles of the tabs by state.</summary>
    public class TabStateStyles
    {
        private readonly UIFormatStyle m_FormatStyle = new UIFormatStyle();

        /// <summary>Gets the style of tabs.</summary>
        public UIFormatStyle FormatStyle
        {
            get { return m_FormatStyle; }
        }
    }
}
