// Stand-in for the Ninject dependency-injection container: the common part of the binding syntax.

using Ninject.Planning.Bindings;

namespace Ninject.Syntax
{
    /// <summary>A binding being configured.</summary>
    public interface IBindingSyntax
    {
        /// <summary>Gets the configuration of the binding.</summary>
        IBindingConfiguration BindingConfiguration { get; }
    }
}
