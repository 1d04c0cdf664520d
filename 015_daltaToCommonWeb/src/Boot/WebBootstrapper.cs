using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using daltaTo.Common.Boot;
using daltaTo.Common.Boot.Steps;
using daltaTo.Common.Configuration;
using daltaTo.Common.Web.Boot.Steps;
using daltaTo.Common.Web.Configuration;
using daltaTo.Common.Web.Mvc.Filters;
using Ninject;
using Ninject.Syntax;
using Ninject.Web.Mvc.FilterBindingSyntax;
using daltaTo.Common.Web.Threading;
using daltaTo.Common.Threading;
using System.Web;
using Ninject.Activation;
using System.IO;

namespace daltaTo.Common.Web.Boot
{
    /// <summary>
    /// Provides a base class for performing bootstrapping of the application.
    /// </summary>
    [CLSCompliant(false)]
    public class WebBootstrapper : Bootstrapper
    {
        // ---------------------------------------------------------------------

        #region Methods

        /// <summary>
        /// Creates the steps to be used to perform bootstrapping.
        /// </summary>
        /// <returns>
        /// An enumerable collection of boot steps.
        /// </returns>
        protected override IEnumerable<BootstrapperStep> CreateSteps()
        {
            // Order matters: both initialisation passes need the kernel from the creation step,
            // and pass One runs before exception handling and thread storage are set up. Only pass
            // Two and the later steps come after those.
            return new[]
            {
                this.CreateKernelCreationStep(),
                this.CreateKernelInitialisationStep(KernelInitialisationPass.One),
                this.CreateExceptionHandlingStep(),
                this.CreateThreadStorageStep(),
                this.CreateKernelInitialisationStep(KernelInitialisationPass.Two),
                this.CreateKernelRegistrationStep(),
                this.CreateMvcBootstrapperStep()
            };
        }

        /// <summary>
        /// Gets the directory that should be scanned to load assemblies.
        /// </summary>
        /// <returns>
        /// The path of the directory to scan.
        /// </returns>
        protected override string GetDirectoryToScan()
        {
            // A web application keeps its assemblies under bin, not in the application base
            // itself. For example, a base of C:\site gives C:\site\bin.
            return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "bin");
        }

        /// <summary>
        /// Registers the kernel to use for thread state storage.
        /// </summary>
        /// <param name="kernel">
        /// The kernel to perform registration against.
        /// </param>
        protected override void RegisterThreadStorage(IKernel kernel)
        {
            // One constant instance serves every request. This works because HttpContextStorage
            // holds no state of its own and reads HttpContext.Current on each call.
            kernel.Bind<IThreadStorage>().ToConstant(new HybridContextStorage(new HttpContextStorage(), new CallContextStorage()));
        }

        /// <summary>
        /// Initialises the specifed kernel during a given pass.
        /// </summary>
        /// <param name="kernel">The kernel that is requesting initialisation.</param>
        /// <param name="pass">The state of the bootstrapper.</param>
        protected override void InitialiseKernel(IKernel kernel, KernelInitialisationPass pass)
        {
            // The base registrations for this pass are made before the web-specific ones below.
            base.InitialiseKernel(kernel, pass);

            // Web registrations happen only in pass One; pass Two adds nothing here beyond the
            // base class.
            if (pass == KernelInitialisationPass.One)
            {
                this.RegisterWebHooks(kernel);
                this.RegisterGlobalFilters(kernel);
                this.RegisterControllerFactory(kernel);
                this.RegisterViewEngines(kernel);
            }
        }

        /// <summary>
        /// Registers common web hooks.
        /// </summary>
        /// <param name="kernel">The kernel to registration hooks against.</param>
        protected virtual void RegisterWebHooks(IKernel kernel)
        {
            // Hands the existing kernel to Ninject.Web.Common. The lambda returns that kernel
            // rather than creating another one.
            new Ninject.Web.Common.Bootstrapper().Initialize(() => kernel);
        }

        /// <summary>
        /// Registers the configuration source for the specified kernel.
        /// </summary>
        /// <param name="kernel">The kernel to register services against.</param>
        protected override void RegisterConfigurationSource(IKernel kernel)
        {
            // Singleton, because the constructor opens web.config; a single instance means edits
            // made through its sections and a later Save act on the same loaded configuration.
            kernel.Bind<IConfigurationSource>().To<WebConfigurationSource>().InSingletonScope();
        }

        /// <summary>
        /// Registers the controller factory for the specified kernel.
        /// </summary>
        /// <param name="kernel">The kernel to register services against.</param>
        protected virtual void RegisterControllerFactory(IKernel kernel)
        {
            // A single DefaultControllerFactory is shared by all requests. Override this method to
            // supply a different factory.
            kernel.Bind<IControllerFactory>().ToMethod(c => new DefaultControllerFactory()).InSingletonScope();
        }

        /// <summary>
        /// Registers the view engines for the specified kernel.
        /// </summary>
        /// <param name="kernel">The kernel to register services against.</param>
        protected virtual void RegisterViewEngines(IKernel kernel)
        {
        }

        /// <summary>
        /// Register the global MVC filters.
        /// </summary>
        /// <param name="kernel">The kernel to registration services against.</param>
        protected virtual void RegisterGlobalFilters(IKernel kernel)
        {
            // A global filter with no explicit order. Being a singleton, the one LoggingFilter
            // serves every request, so it keeps per-request state in LogicalThreadContext rather
            // than in fields.
            kernel.BindFilter<LoggingFilter>(FilterScope.Global, null).InSingletonScope();
        }

        /// <summary>
        /// Registers the routes for the application.
        /// </summary>
        /// <param name="routes">The routes to be registered.</param>
        protected virtual void RegisterRoutes(RouteCollection routes)
        {
        }

        /// <summary>
        /// Creates the step that configures MVC by invoking <see cref="RegisterRoutes"/>.
        /// </summary>
        /// <returns>The bootstrapper step.</returns>
        protected virtual BootstrapperStep CreateMvcBootstrapperStep()
        {
            // Binds the virtual method, so a subclass override of RegisterRoutes is what runs.
            return new MvcBootstrapperStep(this.RegisterRoutes);
        }

        #endregion
    }
}
