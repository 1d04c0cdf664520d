// Stand-in for the Ninject dependency-injection container: marks a dependency that may stay unresolved.

using System;

namespace Ninject
{
    /// <summary>Marks an injected property or parameter that is left empty when nothing resolves it.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class OptionalAttribute : Attribute
    {
    }
}
