// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>An item of a button bar group.</summary>
    public class ButtonBarItem : Component
    {
        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the caption.</summary>
        public string Text { get; set; }
    }
}
