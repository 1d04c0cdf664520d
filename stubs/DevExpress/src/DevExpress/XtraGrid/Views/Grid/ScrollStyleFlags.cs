// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>How a grid view scrolls.</summary>
    [Flags]
    public enum ScrollStyleFlags
    {
        /// <summary>Plain scrolling.</summary>
        None = 0,
        /// <summary>Scroll bars grow under the mouse.</summary>
        LiveHorzScroll = 1,
        /// <summary>Rows move while the scroll bar is dragged.</summary>
        LiveVertScroll = 2
    }
}
