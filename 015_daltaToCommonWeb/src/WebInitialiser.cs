/*
 * Registers four HTTP modules dynamically in a fixed order: error handling, then the log context,
 * then the per-request Ninject module, and last the bootstrapper module.
 */
using daltaTo.Common.Web.Modules;
using Microsoft.Web.Infrastructure.DynamicModuleHelper;
using Ninject.Web.Common;

namespace daltaTo.Common.Web
{
    public static class WebInitialiser
    {
        public static void Initialise()
        {
            // NOTE: Ordering here is important!
            DynamicModuleUtility.RegisterModule(typeof(ErrorHandlingModule));
            DynamicModuleUtility.RegisterModule(typeof(LogContextModule));
            DynamicModuleUtility.RegisterModule(typeof(OnePerRequestHttpModule));
            DynamicModuleUtility.RegisterModule(typeof(BootstrapperModule));
        }
    }
}
