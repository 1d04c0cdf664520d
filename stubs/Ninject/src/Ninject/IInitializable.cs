// Stand-in for the Ninject dependency-injection container: the activation callback.

namespace Ninject
{
    /// <summary>Implemented by objects that want a call once the kernel has injected them.</summary>
    public interface IInitializable
    {
        /// <summary>Called after the constructor and the property injection.</summary>
        void Initialize();
    }
}
