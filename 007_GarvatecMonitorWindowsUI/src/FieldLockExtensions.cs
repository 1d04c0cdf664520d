using System.Collections.Generic;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Lets a class set its fields under its own lock object: <c>m_Lock.SetValue(ref m_Field, value)</c>.
    /// </summary>
    internal static class FieldLockExtensions
    {
        /// <summary>
        /// Set the field while holding the lock.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue<T>(this object lockObject, ref T field, T value)
        {
            lock (lockObject)
            {
                if (EqualityComparer<T>.Default.Equals(field, value))
                    return false;

                field = value;
                return true;
            }
        }
    }
}
