using System;
using System.Collections.Generic;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Names the items (for example session ids) a user command acts on.
    /// </summary>
    public class SelectedItemsEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Creates the arguments for no items.
        /// </summary>
        public SelectedItemsEventArgs()
            : this(new List<T>())
        {
        }

        /// <summary>
        /// Creates the arguments for a list of items.
        /// </summary>
        public SelectedItemsEventArgs(IList<T> selectedItems)
        {
            if (selectedItems == null)
            {
                throw new ArgumentNullException("selectedItems");
            }
            SelectedItems = selectedItems;
        }

        /// <summary>
        /// The items.
        /// </summary>
        public IList<T> SelectedItems { get; private set; }
    }
}
