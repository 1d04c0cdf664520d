using daltaTo.Common.Data;

namespace daltaTo.Common.Reflection
{
    /// <summary>
    /// An object taken up for reflection; the extension methods of
    /// <see cref="ReflectionSessionExtensions"/> read it.
    /// </summary>
    public interface IReflectionSession<out TReflect> : IFluentInput<TReflect>
    {
    }
}
