using System;

namespace Garvatec.Monitor
{
    /// <summary>
    /// Tells how a collection changed and which item the change was about.
    /// </summary>
    /// <typeparam name="TCollection">The type of the collection.</typeparam>
    /// <typeparam name="TItem">The type of its items.</typeparam>
    public class CollectionChangedEventArgs<TCollection, TItem> : EventArgs
    {
        /// <summary>
        /// Creates the arguments of a change.
        /// </summary>
        /// <param name="collection">The collection that changed.</param>
        /// <param name="subject">The item the change was about (null when it was about the whole collection).</param>
        /// <param name="action">How the collection changed.</param>
        public CollectionChangedEventArgs(TCollection collection, TItem subject, CollectionAction action)
        {
            Collection = collection;
            Subject = subject;
            Action = action;
        }

        /// <summary>
        /// The collection that changed.
        /// </summary>
        public TCollection Collection { get; private set; }

        /// <summary>
        /// The item the change was about (default when it was about the whole collection).
        /// </summary>
        public TItem Subject { get; private set; }

        /// <summary>
        /// How the collection changed.
        /// </summary>
        public CollectionAction Action { get; private set; }
    }
}
