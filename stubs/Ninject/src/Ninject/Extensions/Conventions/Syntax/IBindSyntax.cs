// Stand-in for the Ninject conventions extension: binding the selected types.

using Ninject.Extensions.Conventions.BindingGenerators;

namespace Ninject.Extensions.Conventions.Syntax
{
    /// <summary>Binds the selected types.</summary>
    public interface IBindSyntax
    {
        /// <summary>Has the generator create the bindings of each selected type.</summary>
        void BindWith(IBindingGenerator generator);
    }
}
