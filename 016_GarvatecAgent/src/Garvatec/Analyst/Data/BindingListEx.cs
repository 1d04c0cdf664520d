using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Garvatec.Analyst.Data
{
    /// <summary>
    /// A binding list that tells its removals with the removed item (<see cref="ListChangedEventArgsItemDeleted{T}"/>)
    /// and brackets batches of changes with <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>, so bound views can
    /// hold their redraw until a batch is over.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class BindingListEx<T> : BindingList<T>
    {
        private int m_UpdateDepth;

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public BindingListEx()
        {
        }

        /// <summary>
        /// Raised when a batch of changes starts.
        /// </summary>
        public event EventHandler BeginUpdate;

        /// <summary>
        /// Raised when a batch of changes has ended.
        /// </summary>
        public event EventHandler EndUpdate;

        /// <summary>
        /// Whether a batch of changes is under way.
        /// </summary>
        public bool InUpdate
        {
            get { return m_UpdateDepth > 0; }
        }

        /// <summary>
        /// Adds several items as one batch.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            StartBatch();
            try
            {
                foreach (T item in items)
                {
                    Add(item);
                }
            }
            finally
            {
                EndBatch();
            }
        }

        /// <summary>
        /// Starts a batch of changes; batches nest, and only the outermost raises <see cref="BeginUpdate"/>.
        /// </summary>
        public void StartBatch()
        {
            if (m_UpdateDepth++ == 0)
            {
                OnBeginUpdate();
            }
        }

        /// <summary>
        /// Ends a batch of changes; the end of the outermost raises <see cref="EndUpdate"/>.
        /// </summary>
        public void EndBatch()
        {
            if (m_UpdateDepth == 0)
            {
                throw new InvalidOperationException("No batch of changes is under way.");
            }
            if (--m_UpdateDepth == 0)
            {
                OnEndUpdate();
            }
        }

        /// <summary>
        /// Removes an item, telling the removed item with the change.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            T item = this[index];
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                base.RemoveItem(index);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            if (raise)
            {
                OnListChanged(new ListChangedEventArgsItemDeleted<T>(index, item));
            }
        }

        /// <summary>
        /// Raises <see cref="BeginUpdate"/>.
        /// </summary>
        protected virtual void OnBeginUpdate()
        {
            EventHandler handler = BeginUpdate;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises <see cref="EndUpdate"/>.
        /// </summary>
        protected virtual void OnEndUpdate()
        {
            EventHandler handler = EndUpdate;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
