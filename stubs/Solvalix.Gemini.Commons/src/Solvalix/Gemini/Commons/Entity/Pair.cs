// Stand-in for the Gemini key/value pair (the Gemini data library is not served).
namespace Solvalix.Gemini.Commons.Entity
{
    /// <summary>
    /// Two values kept together, such as a custom field id and the value searched for.
    /// </summary>
    public class Pair<TKey, TValue>
    {
        /// <summary>
        /// Holds the two values.
        /// </summary>
        public Pair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>The first value.</summary>
        public TKey Key { get; set; }

        /// <summary>The second value.</summary>
        public TValue Value { get; set; }
    }
}
