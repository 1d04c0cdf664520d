// Stand-in for the Ninject dependency-injection container: a binding that can take more metadata.

namespace Ninject.Syntax
{
    /// <summary>A binding that can still take metadata.</summary>
    public interface IBindingWithOrOnSyntax<T> : IBindingWithSyntax<T>
    {
    }
}
