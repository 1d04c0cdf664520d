// Stand-in for the Ninject dependency-injection container: a module of bindings.

namespace Ninject.Modules
{
    /// <summary>A class that groups bindings; found by the callers through its type only.</summary>
    public interface INinjectModule
    {
    }
}
