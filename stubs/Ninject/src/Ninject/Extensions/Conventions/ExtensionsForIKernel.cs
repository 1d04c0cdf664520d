// Stand-in for the Ninject conventions extension: the entry to a convention scan.

using System;
using Ninject.Extensions.Conventions.Syntax;
using Ninject.Syntax;

namespace Ninject.Extensions.Conventions
{
    /// <summary>Binds by convention.</summary>
    public static class ExtensionsForIKernel
    {
        /// <summary>Runs a convention scan described by the configuration and binds what it selects.</summary>
        public static void Bind(this IBindingRoot root, Action<IFromSyntax> configure)
        {
            configure(new ConventionSyntax(root));
        }
    }
}
