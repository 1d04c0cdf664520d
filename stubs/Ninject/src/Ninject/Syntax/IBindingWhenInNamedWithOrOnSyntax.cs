// Stand-in for the Ninject dependency-injection container: a binding whose scope is still open.

namespace Ninject.Syntax
{
    /// <summary>A binding whose scope can still be chosen; transient unless one is.</summary>
    public interface IBindingWhenInNamedWithOrOnSyntax<T> : IBindingNamedWithOrOnSyntax<T>
    {
        /// <summary>One instance for the kernel's life.</summary>
        IBindingNamedWithOrOnSyntax<T> InSingletonScope();

        /// <summary>A new instance on every resolution.</summary>
        IBindingNamedWithOrOnSyntax<T> InTransientScope();

        /// <summary>One instance per thread.</summary>
        IBindingNamedWithOrOnSyntax<T> InThreadScope();
    }
}
