// Stand-in for the Ninject dependency-injection container: the context of one activation.

namespace Ninject.Activation
{
    /// <summary>What a binding's method sees while it activates an instance.</summary>
    public interface IContext
    {
        /// <summary>Gets the kernel that activates.</summary>
        IKernel Kernel { get; }

        /// <summary>Gets the request being served.</summary>
        IRequest Request { get; }
    }
}
