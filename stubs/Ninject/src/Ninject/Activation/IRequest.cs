// Stand-in for the Ninject dependency-injection container: a request for a service.

using System;
using System.Collections.Generic;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Targets;

namespace Ninject.Activation
{
    /// <summary>A request for a service.</summary>
    public interface IRequest
    {
        /// <summary>Gets the service type asked for.</summary>
        Type Service { get; }

        /// <summary>Gets the test of the bindings' metadata, or null for any binding.</summary>
        Func<IBindingMetadata, bool> Constraint { get; }

        /// <summary>Gets the parameters of the request.</summary>
        IEnumerable<IParameter> Parameters { get; }

        /// <summary>Gets whether an unresolved request gives nothing instead of an error.</summary>
        bool IsOptional { get; }

        /// <summary>Gets whether more than one matching binding is an error.</summary>
        bool IsUnique { get; }

        /// <summary>Gets the member being injected, or null for a request made directly.</summary>
        ITarget Target { get; }
    }
}
