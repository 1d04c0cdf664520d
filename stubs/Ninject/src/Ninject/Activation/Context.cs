// Stand-in for the Ninject dependency-injection container: the context of one activation.

namespace Ninject.Activation
{
    /// <summary>What a binding's method sees while it activates an instance.</summary>
    internal class Context : IContext
    {
        public Context(IKernel kernel, IRequest request)
        {
            Kernel = kernel;
            Request = request;
        }

        public IKernel Kernel { get; private set; }

        public IRequest Request { get; private set; }
    }
}
