// Stand-in for the Ninject dependency-injection container: the kernel contract.

using System;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>A container that holds bindings and resolves services from them.</summary>
    public interface IKernel : IBindingRoot, IResolutionRoot, IDisposable
    {
    }
}
