// Stand-in for the Ninject dependency-injection container: adding metadata to a binding.

namespace Ninject.Syntax
{
    /// <summary>Adds metadata to a binding.</summary>
    public interface IBindingWithSyntax<T> : IBindingSyntax
    {
        /// <summary>Stores a value in the binding's metadata.</summary>
        IBindingWithOrOnSyntax<T> WithMetadata(string key, object value);
    }
}
