// Stand-in for the Ninject dependency-injection container: choosing what a binding hands out.

using System;
using Ninject.Activation;

namespace Ninject.Syntax
{
    /// <summary>Chooses the target of a binding.</summary>
    public interface IBindingToSyntax<T> : IBindingSyntax
    {
        /// <summary>Binds the service to an implementation type the kernel builds.</summary>
        IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T;

        /// <summary>Binds the service to itself.</summary>
        IBindingWhenInNamedWithOrOnSyntax<T> ToSelf();

        /// <summary>Binds the service to one instance, kept for the kernel's life.</summary>
        IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value);

        /// <summary>Binds the service to a method called on activation.</summary>
        IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method);
    }
}
