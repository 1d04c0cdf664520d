// Stand-in for the Ninject dependency-injection container: the configuration of a binding.

namespace Ninject.Planning.Bindings
{
    /// <summary>How a binding resolves its service.</summary>
    public interface IBindingConfiguration
    {
        /// <summary>Gets what the binding hands out.</summary>
        BindingTarget Target { get; }

        /// <summary>Gets the binding's metadata.</summary>
        IBindingMetadata Metadata { get; }
    }
}
