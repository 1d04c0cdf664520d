using System.Collections.Generic;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Sets a field only when the value differs, so property setters can tell whether to raise a change event.
    /// </summary>
    public static class Field
    {
        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> when they differ.
        /// </summary>
        /// <returns>True when the field changed.</returns>
        public static bool SetValue<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            return true;
        }
    }
}
