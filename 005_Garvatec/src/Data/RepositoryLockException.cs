using System;

namespace Garvatec.Data
{
    /// <summary>
    /// An exception indicating a repository lock could not be acquired in time.
    /// </summary>
    public class RepositoryLockException : GarvatecException
    {
        /// <summary>
        /// Kept for callers that report the failure. ToString formats these three values instead of
        /// the message.
        /// </summary>
        private readonly string m_IndexPath;
        private readonly string m_LockName;
        private readonly int m_TimeoutSeconds;

        /// <summary>
        /// Create a default exception instance
        /// </summary>
        public RepositoryLockException(string indexPath, string lockName, int timeoutSeconds, string message) : this(indexPath, lockName, timeoutSeconds, message, null)
        {
        }

        /// <summary>
        /// Create an exception instance based off an underlying cause
        /// </summary>
        public RepositoryLockException(string indexPath, string lockName, int timeoutSeconds, string message, Exception innerException) : base(message, innerException)
        {
            m_IndexPath = indexPath;
            m_LockName = lockName;
            m_TimeoutSeconds = timeoutSeconds;
        }

        /// <summary>
        /// Gets the lock wait timeout which was exceeded.
        /// </summary>
        public int TimeoutSeconds
        {
            get { return m_TimeoutSeconds; }
        }

        /// <summary>
        /// Gets the name of the lock which could not be acquired.
        /// </summary>
        public string LockName
        {
            get { return m_LockName; }
        }
        
        /// <summary>
        /// Gets the path to the directory containing the repository index.
        /// </summary>
        public string IndexPath
        {
            get { return m_IndexPath; }
        }

        /// <summary>
        /// The serialization-friendly message associated with this exception.
        /// </summary>
        public override string ToString()
        {
            // Example: lock "Index", 30 seconds and path C:\Repo give "Unable to acquire the Index
            // lock in time after waiting 30 seconds.  Lock Path: 'C:\Repo'". The message and the
            // inner exception are left out.
            return string.Format("Unable to acquire the {0} lock in time after waiting {1} seconds.  Lock Path: '{2}'", LockName, TimeoutSeconds, IndexPath);
        }
    }
}
