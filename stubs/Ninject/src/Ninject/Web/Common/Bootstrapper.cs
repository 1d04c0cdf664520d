// Stand-in for the Ninject web extension: joins a kernel to the ASP.NET MVC application.

using System;
using System.Web.Mvc;
using System.Web.Routing;
using Ninject.Web.Mvc;

namespace Ninject.Web.Common
{
    /// <summary>Joins a kernel to the web application: routes, dependency resolution and bound filters.</summary>
    public class Bootstrapper
    {
        private static IKernel s_Kernel;

        /// <summary>Gets the kernel the application was joined to, or null.</summary>
        internal static IKernel Kernel
        {
            get { return s_Kernel; }
        }

        /// <summary>
        /// Takes the kernel from the callback, binds the application's route table in it, makes it
        /// the MVC dependency resolver and adds the provider of the filters bound with BindFilter.
        /// </summary>
        public void Initialize(Func<IKernel> createKernelCallback)
        {
            var kernel = createKernelCallback();
            kernel.Bind<RouteCollection>().ToConstant(RouteTable.Routes);
            DependencyResolver.SetResolver(t => kernel.TryGet(t), t => kernel.GetAll(t));
            FilterProviders.Providers.Add(new NinjectFilterProvider(kernel));
            s_Kernel = kernel;
        }
    }
}
