// Stand-in for the Ninject dependency-injection container: what a binding hands out.

namespace Ninject.Planning.Bindings
{
    /// <summary>What a binding resolves to.</summary>
    public enum BindingTarget
    {
        /// <summary>The service type itself, built by the kernel.</summary>
        Self,

        /// <summary>Another type, built by the kernel.</summary>
        Type,

        /// <summary>One given instance.</summary>
        Constant,

        /// <summary>The result of a method.</summary>
        Method
    }
}
