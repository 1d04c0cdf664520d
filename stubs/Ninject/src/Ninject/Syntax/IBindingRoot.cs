// Stand-in for the Ninject dependency-injection container: the root of the binding syntax.

using System;

namespace Ninject.Syntax
{
    /// <summary>Starts bindings.</summary>
    public interface IBindingRoot
    {
        /// <summary>Starts a binding of the service <typeparamref name="T"/>.</summary>
        IBindingToSyntax<T> Bind<T>();

        /// <summary>Starts a binding of the given service type.</summary>
        IBindingToSyntax<object> Bind(Type service);
    }
}
