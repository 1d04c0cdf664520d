namespace Garvatec
{
    /// <summary>
    /// A value with the name to show for it, as bound to lists and combo boxes.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class NameValuePair<T>
    {
        /// <summary>
        /// Creates a pair.
        /// </summary>
        public NameValuePair(string name, T value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The name shown for the value.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// The name, which lists show when no display member is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
