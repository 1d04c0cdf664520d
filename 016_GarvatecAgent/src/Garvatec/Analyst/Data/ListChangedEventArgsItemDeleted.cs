using System.ComponentModel;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// The <see cref="ListChangedType.ItemDeleted"/> change of a list, carrying the item that was removed (a plain
    /// list change only tells where it was).
    /// </summary>
    /// <typeparam name="T">The type of the items of the list.</typeparam>
    public class ListChangedEventArgsItemDeleted<T> : ListChangedEventArgs
    {
        /// <summary>
        /// Creates the change for an item removed from a position.
        /// </summary>
        public ListChangedEventArgsItemDeleted(int index, T item)
            : base(ListChangedType.ItemDeleted, index)
        {
            Item = item;
        }

        /// <summary>
        /// The item that was removed.
        /// </summary>
        public T Item { get; private set; }
    }
}
