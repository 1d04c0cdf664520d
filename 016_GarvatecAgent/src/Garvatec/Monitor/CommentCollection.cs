using System;
using System.Collections;
using System.Collections.Generic;

namespace Garvatec.Monitor
{
    /// <summary>
    /// The comments users added to one log message, in the order they were added.
    /// </summary>
    public class CommentCollection : IEnumerable<Comment>
    {
        private readonly List<Comment> m_Comments = new List<Comment>();

        /// <summary>
        /// Raised after a comment was added.
        /// </summary>
        public event EventHandler<CollectionChangedEventArgs<CommentCollection, Comment>> CollectionChanged;

        /// <summary>The number of comments.</summary>
        public int Count
        {
            get { return m_Comments.Count; }
        }

        /// <summary>
        /// Adds a comment at the end.
        /// </summary>
        public void Add(Comment comment)
        {
            if (comment == null)
            {
                throw new ArgumentNullException("comment");
            }

            m_Comments.Add(comment);
            OnCollectionChanged(new CollectionChangedEventArgs<CommentCollection, Comment>(this, comment, CollectionAction.Added));
        }

        /// <summary>
        /// Lists the comments in the order they were added.
        /// </summary>
        public IEnumerator<Comment> GetEnumerator()
        {
            return m_Comments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Raises <see cref="CollectionChanged"/>.
        /// </summary>
        protected virtual void OnCollectionChanged(CollectionChangedEventArgs<CommentCollection, Comment> e)
        {
            EventHandler<CollectionChangedEventArgs<CommentCollection, Comment>> handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
