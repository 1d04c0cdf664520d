// Stand-in for the Ninject dependency-injection container: a parameter of a request.

namespace Ninject.Parameters
{
    /// <summary>A parameter passed with a request; this stand-in resolves without them.</summary>
    public interface IParameter
    {
    }
}
