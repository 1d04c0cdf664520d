// Stand-in for the Ninject dependency-injection container: the member a dependency is injected into.

using System;
using System.Reflection;

namespace Ninject.Planning.Targets
{
    /// <summary>A constructor parameter or a property that receives a dependency.</summary>
    public interface ITarget
    {
        /// <summary>Gets the member: the constructor of a parameter, or the property.</summary>
        MemberInfo Member { get; }

        /// <summary>Gets the type the target takes.</summary>
        Type Type { get; }
    }
}
