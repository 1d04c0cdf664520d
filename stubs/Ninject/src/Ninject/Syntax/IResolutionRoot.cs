// Stand-in for the Ninject dependency-injection container: the root of resolution.

using System;
using System.Collections.Generic;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;

namespace Ninject.Syntax
{
    /// <summary>Resolves services; the Get, TryGet and GetAll forms are extension methods over it.</summary>
    public interface IResolutionRoot
    {
        /// <summary>Creates a request for a service.</summary>
        /// <param name="service">The service type.</param>
        /// <param name="constraint">A test of the bindings' metadata, or null for any binding.</param>
        /// <param name="parameters">Parameters of the request.</param>
        /// <param name="isOptional">Whether an unresolved request gives nothing instead of an error.</param>
        /// <param name="isUnique">Whether more than one matching binding is an error.</param>
        IRequest CreateRequest(Type service, Func<IBindingMetadata, bool> constraint, IEnumerable<IParameter> parameters, bool isOptional, bool isUnique);

        /// <summary>Tells whether an explicit binding matches the request.</summary>
        bool CanResolve(IRequest request);

        /// <summary>Resolves the instances of every binding that matches the request.</summary>
        IEnumerable<object> Resolve(IRequest request);

        /// <summary>Injects the properties of an existing object and initialises it.</summary>
        void Inject(object instance);
    }
}
