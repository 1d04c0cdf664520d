using System;

namespace Garvatec.Data
{
    /// <summary>
    /// One level of a batch of database operations: the root batch of a thread, or a batch nested in it. Disposing
    /// it ends that level and raises <see cref="Disposed"/>, which the owner of a root batch uses to end the batch.
    /// </summary>
    public sealed class BatchOperation : IDisposable
    {
        private readonly object m_Lock = new object();
        private bool m_IsDisposed;

        /// <summary>
        /// Creates a batch level.
        /// </summary>
        /// <param name="owner">The object the batch runs against (may be null).</param>
        /// <param name="parent">The root batch this one is nested in, or null for a root batch.</param>
        public BatchOperation(IBatchable owner, BatchOperation parent)
        {
            Owner = owner;
            Parent = parent;
        }

        /// <summary>
        /// Raised once, when the batch level is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// The object the batch runs against (may be null).
        /// </summary>
        public IBatchable Owner { get; private set; }

        /// <summary>
        /// The root batch this one is nested in, or null for a root batch.
        /// </summary>
        public BatchOperation Parent { get; private set; }

        /// <summary>
        /// Whether the batch level has ended.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsDisposed;
                }
            }
        }

        /// <summary>
        /// Ends the batch level.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                if (m_IsDisposed)
                {
                    return;
                }
                m_IsDisposed = true;
            }

            EventHandler handler = Disposed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
