// Stand-in for the Ninject dependency-injection container: the member a dependency is injected into.

using System;
using System.Reflection;

namespace Ninject.Planning.Targets
{
    /// <summary>A constructor parameter or a property that receives a dependency.</summary>
    internal class Target : ITarget
    {
        public Target(MemberInfo member, Type type, bool isOptional)
        {
            Member = member;
            Type = type;
            IsOptional = isOptional;
        }

        public MemberInfo Member { get; private set; }

        public Type Type { get; private set; }

        /// <summary>Gets whether the target may stay empty when nothing resolves it.</summary>
        public bool IsOptional { get; private set; }
    }
}
