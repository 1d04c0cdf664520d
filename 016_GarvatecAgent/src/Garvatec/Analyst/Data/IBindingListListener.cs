namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// Follows the changes of a list item by item, so it can keep a summary of the list (such as counts by
    /// application) without reading the whole list again.
    /// </summary>
    /// <typeparam name="T">The type of the items of the list.</typeparam>
    public interface IBindingListListener<T>
    {
        /// <summary>
        /// A batch of changes starts.
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// The batch of changes ended.
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// The list was emptied or replaced: forget every item.
        /// </summary>
        void Reset();

        /// <summary>
        /// An item was added.
        /// </summary>
        void Add(T item);

        /// <summary>
        /// An item was removed.
        /// </summary>
        void Remove(T item);
    }
}
