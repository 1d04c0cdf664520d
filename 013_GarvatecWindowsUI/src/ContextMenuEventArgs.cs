using System;
using DevExpress.XtraBars;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Event arguments for shared context menu events
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        private readonly PopupMenu m_ContextMenu;

        /// <summary>
        /// Create a new ContextMenuEventArgs containing just the shared context menu
        /// </summary>
        /// <param name="contextMenu"></param>
        public ContextMenuEventArgs(PopupMenu contextMenu)
        {
            // The menu is stored as given. Handlers add or find commands on this same instance
            // rather than building their own menu.
            m_ContextMenu = contextMenu;
        }

        /// <summary>
        /// The shared context menu
        /// </summary>
        public PopupMenu ContextMenu { get { return m_ContextMenu; } }
    }

}
