// Stand-in for the Ninject dependency-injection container: marks a constructor or property the kernel fills.

using System;

namespace Ninject
{
    /// <summary>Marks a property the kernel sets on activation, or the constructor it must use.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InjectAttribute : Attribute
    {
    }
}
