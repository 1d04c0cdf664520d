using System;

namespace Garvatec.Data
{
    /// <summary>
    /// A named lock held across processes; disposing it releases the lock.
    /// </summary>
    /// <remarks>Obtained from <see cref="InterprocessLockManager.Lock(object, string, string, int, bool)"/>.</remarks>
    public sealed class InterprocessLock : IDisposable
    {
        private readonly InterprocessLockManager.LockState m_State;
        private bool m_Disposed;

        internal InterprocessLock(InterprocessLockManager.LockState state)
        {
            m_State = state;
        }

        /// <summary>
        /// Releases the lock; further calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
            InterprocessLockManager.Release(m_State);
        }
    }
}
