// Stand-in for the Ninject conventions extension: selecting the types of a scan.

using System;

namespace Ninject.Extensions.Conventions.Syntax
{
    /// <summary>Selects the scanned types that get bindings.</summary>
    public interface ISelectSyntax
    {
        /// <summary>Keeps the types the filter accepts.</summary>
        IBindSyntax Select(Func<Type, bool> filter);
    }
}
