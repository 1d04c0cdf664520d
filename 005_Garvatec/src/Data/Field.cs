using System.Collections.Generic;

namespace Garvatec.Data
{
    /// <summary>
    /// Sets a field of type <typeparamref name="T"/> only when the value differs, so property setters can tell
    /// whether to raise a change event; the forms taking a lock set the field while holding it.
    /// </summary>
    public static class Field<T>
    {
        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when they differ.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value)
        {
            return SetValue(ref field, value, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when they differ, holding a lock.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(object lockObject, ref T field, T value)
        {
            return SetValue(lockObject, ref field, value, null);
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when a comparer (the default one when null)
        /// finds them different, holding a lock.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(object lockObject, ref T field, T value, IEqualityComparer<T> comparer)
        {
            lock (lockObject)
            {
                return SetValue(ref field, value, comparer ?? EqualityComparer<T>.Default);
            }
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when they differ and then sets
        /// <paramref name="isDirty"/>, which is left as it was otherwise.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value, ref bool isDirty)
        {
            return SetValue(ref field, value, ref isDirty, null);
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when a comparer (the default one when null)
        /// finds them different and then sets <paramref name="isDirty"/>.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value, ref bool isDirty, IEqualityComparer<T> comparer)
        {
            bool changed = SetValue(ref field, value, comparer ?? EqualityComparer<T>.Default);
            if (changed)
            {
                isDirty = true;
            }
            return changed;
        }

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when a comparer (the default one when null)
        /// finds them different.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue(ref T field, T value, IEqualityComparer<T> comparer)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
            {
                return false;
            }
            field = value;
            return true;
        }
    }
}
