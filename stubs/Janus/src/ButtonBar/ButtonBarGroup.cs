// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>A group of items in a button bar.</summary>
    public class ButtonBarGroup : Component
    {
        private readonly ButtonBarCollection<ButtonBarItem> m_Items = new ButtonBarCollection<ButtonBarItem>();

        /// <summary>Gets the items.</summary>
        public ButtonBarCollection<ButtonBarItem> Items
        {
            get { return m_Items; }
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the caption.</summary>
        public string Text { get; set; }
    }
}
