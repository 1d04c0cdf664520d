// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>Names the page an event is about.</summary>
    public class TabEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a page.</summary>
        public TabEventArgs(UITabPage page)
        {
            Page = page;
        }

        /// <summary>Gets the page.</summary>
        public UITabPage Page { get; private set; }
    }
}
