using System;

namespace Garvatec.Monitor.PostSharp
{
    /// <summary>
    /// Marks a method as a feature of the product whose use is worth noting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public sealed class GFeatureAttribute : Attribute
    {
    }
}
