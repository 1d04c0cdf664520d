// Stand-in for the Ninject dependency-injection container: a binding that can still be named.

namespace Ninject.Syntax
{
    /// <summary>A binding that can still be named or take metadata.</summary>
    public interface IBindingNamedWithOrOnSyntax<T> : IBindingWithOrOnSyntax<T>
    {
        /// <summary>Names the binding, so that requests by name find it.</summary>
        IBindingWithOrOnSyntax<T> Named(string name);
    }
}
