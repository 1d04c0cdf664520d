// Stand-in for the Ninject conventions extension: what makes the bindings of the types a scan selects.

using System;
using System.Collections.Generic;
using Ninject.Syntax;

namespace Ninject.Extensions.Conventions.BindingGenerators
{
    /// <summary>Makes the bindings of one type a convention scan selected.</summary>
    public interface IBindingGenerator
    {
        /// <summary>Creates the bindings of the type on the binding root.</summary>
        IEnumerable<IBindingWhenInNamedWithOrOnSyntax<object>> CreateBindings(Type type, IBindingRoot bindingRoot);
    }
}
