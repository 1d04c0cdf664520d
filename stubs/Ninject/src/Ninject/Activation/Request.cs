// Stand-in for the Ninject dependency-injection container: a request for a service.

using System;
using System.Collections.Generic;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Targets;

namespace Ninject.Activation
{
    /// <summary>A request for a service.</summary>
    internal class Request : IRequest
    {
        public Request(Type service, Func<IBindingMetadata, bool> constraint, IEnumerable<IParameter> parameters, bool isOptional, bool isUnique, ITarget target)
        {
            Service = service;
            Constraint = constraint;
            Parameters = parameters ?? new IParameter[0];
            IsOptional = isOptional;
            IsUnique = isUnique;
            Target = target;
        }

        public Type Service { get; private set; }

        public Func<IBindingMetadata, bool> Constraint { get; private set; }

        public IEnumerable<IParameter> Parameters { get; private set; }

        public bool IsOptional { get; private set; }

        public bool IsUnique { get; private set; }

        public ITarget Target { get; private set; }
    }
}
