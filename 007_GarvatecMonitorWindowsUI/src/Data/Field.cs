using System.Collections.Generic;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Sets the fields of the views' data classes and says whether they changed, so a property raises
    /// its change notification only for a real change.
    /// </summary>
    internal static class Field<T>
    {
        /// <summary>
        /// Set the field.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value)
        {
            return SetValue(ref field, value, null);
        }

        /// <summary>
        /// Set the field, comparing with the comparer given (the default comparer when null).
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value, IEqualityComparer<T> comparer)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
                return false;

            field = value;
            return true;
        }

        /// <summary>
        /// Set the field while holding the lock given, so readers under the same lock see the old or the new value whole.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(object lockObject, ref T field, T value)
        {
            lock (lockObject)
            {
                return SetValue(ref field, value, null);
            }
        }
    }
}
