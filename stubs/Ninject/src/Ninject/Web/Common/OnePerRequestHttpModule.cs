// Stand-in for the Ninject web extension: ends what a kernel keeps for a request.

using System;
using System.Web;

namespace Ninject.Web.Common
{
    /// <summary>At the end of each request, drops and disposes what the kernel kept for that request.</summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        /// <summary>Hooks the end of the application's requests.</summary>
        public void Init(HttpApplication context)
        {
            context.EndRequest += (sender, e) =>
            {
                var kernel = Bootstrapper.Kernel as StandardKernel;
                if (kernel != null)
                {
                    kernel.Release(((HttpApplication)sender).Context);
                }
            };
        }

        /// <summary>Holds nothing to dispose.</summary>
        public void Dispose()
        {
        }
    }
}
