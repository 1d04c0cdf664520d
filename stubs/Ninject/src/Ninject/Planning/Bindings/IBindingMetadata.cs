// Stand-in for the Ninject dependency-injection container: the metadata of a binding.

namespace Ninject.Planning.Bindings
{
    /// <summary>The name and the keyed values of a binding, which request constraints test.</summary>
    public interface IBindingMetadata
    {
        /// <summary>Gets or sets the binding's name; null when unnamed.</summary>
        string Name { get; set; }

        /// <summary>Gets the value stored under the key, or the type's default when there is none.</summary>
        T Get<T>(string key);

        /// <summary>Stores a value under the key.</summary>
        void Set(string key, object value);
    }
}
