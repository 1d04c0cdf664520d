// Stand-in for the Ninject dependency-injection container: the metadata of a binding.

using System.Collections.Generic;

namespace Ninject.Planning.Bindings
{
    /// <summary>Holds the name and the keyed values of a binding.</summary>
    public class BindingMetadata : IBindingMetadata
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        /// <summary>Gets or sets the binding's name; null when unnamed.</summary>
        public string Name { get; set; }

        /// <summary>Gets the value stored under the key, or the type's default when there is none.</summary>
        public T Get<T>(string key)
        {
            object value;
            return m_Values.TryGetValue(key, out value) ? (T)value : default(T);
        }

        /// <summary>Stores a value under the key.</summary>
        public void Set(string key, object value)
        {
            m_Values[key] = value;
        }
    }
}
