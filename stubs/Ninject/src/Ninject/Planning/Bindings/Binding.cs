// Stand-in for the Ninject dependency-injection container: one binding of a service.

using System;
using Ninject.Activation;

namespace Ninject.Planning.Bindings
{
    /// <summary>One binding of a service: its target and the scope its instances are kept in.</summary>
    internal class Binding : IBindingConfiguration
    {
        public Binding(Type service)
        {
            Service = service;
            Metadata = new BindingMetadata();
            Target = BindingTarget.Self;
            Implementation = service;
        }

        /// <summary>Gets the service type the binding answers for.</summary>
        public Type Service { get; private set; }

        public BindingTarget Target { get; set; }

        public IBindingMetadata Metadata { get; private set; }

        /// <summary>Gets or sets the type the kernel builds for Self and Type targets.</summary>
        public Type Implementation { get; set; }

        /// <summary>Gets or sets the instance of a Constant target.</summary>
        public object Constant { get; set; }

        /// <summary>Gets or sets the method of a Method target.</summary>
        public Func<IContext, object> Method { get; set; }

        /// <summary>
        /// Gets or sets the callback giving the object an instance lives with (the kernel, a thread);
        /// null means transient.
        /// </summary>
        public Func<IContext, object> Scope { get; set; }
    }
}
