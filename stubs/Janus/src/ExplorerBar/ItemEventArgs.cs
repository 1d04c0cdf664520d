// Stand-in for the Janus WinForms suite (Janus.Windows.ExplorerBar): the argument of an explorer bar item click.

using System;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>Names the explorer bar item an event is about.</summary>
    public class ItemEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for an item.</summary>
        public ItemEventArgs(object item)
        {
            Item = item;
        }

        /// <summary>Gets the item.</summary>
        public object Item { get; private set; }
    }
}
