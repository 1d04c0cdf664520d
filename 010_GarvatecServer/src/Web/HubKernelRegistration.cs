using daltaTo.Common.InversionOfControl;
using Garvatec.Server.Data;
using Garvatec.Server.Data.Entity;

namespace Garvatec.Server.Web
{
    /// <summary>
    /// Binds what the hub's membership, role and profile providers ask the service locator for: the context of
    /// the session data module, and contexts over the repository database of the request being served.
    /// </summary>
    public class HubKernelRegistration : KernelRegistration
    {
        /// <summary>
        /// Registers the bindings; both are resolved on each request because the module builds its context on its
        /// first request and a multitenant hub serves a repository per tenant.
        /// </summary>
        protected override void RegisterCore()
        {
            Kernel.Bind<IServerContext>().ToMethod(c => SessionDataModule.Context);
            Kernel.Bind<IDbContextFactory>().ToMethod(c => new ProviderDbContextFactory(() => SessionDataModule.Context.GetRepositoryForRequest().GetContext()));
        }
    }
}
