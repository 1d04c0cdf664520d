/*
 * Runs the application bootstrapper once per app domain, even though ASP.NET creates a module
 * instance for each HttpApplication. The first Init picks a bootstrapper type from the referenced
 * assemblies and runs it. Any failure is stored in a static field rather than thrown, and each
 * later request rethrows it from BeginRequest. Dispose counts instances down and shuts the
 * bootstrapper down when none remain.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using System.Threading;
using daltaTo.Common.Web.Boot;
using System.Reflection;
using daltaTo.Common.Threading;
using daltaTo.Common.Configuration;
using daltaTo.Common.Logging;

namespace daltaTo.Common.Web.Modules
{
    /// <summary>
    /// Represents an HTTP module that bootstraps the application.
    /// </summary>
    internal class BootstrapperModule : IHttpModule
    {
        // ---------------------------------------------------------------------

        #region Fields

        private static readonly object @lock = new object();
        /// <summary>
        /// Number of live module instances, shared by all instances and changed only through
        /// Interlocked.
        /// </summary>
        private static int references;
        /// <summary>
        /// Failure captured while bootstrapping; it stays null while startup has succeeded.
        /// </summary>
        private static volatile Exception error;

        #endregion

        // ---------------------------------------------------------------------

        #region Properties

        /// <summary>
        /// Gets the bootstrapper used by this module to configure the application.
        /// </summary>
        internal static WebBootstrapper Bootstrapper { get; private set; }

        #endregion

        // ---------------------------------------------------------------------

        #region IHttpModule Members

        /// <summary>
        /// Initialises the specified context.
        /// </summary>
        /// <param name="context">The context to be initialised.</param>
        public void Init(HttpApplication context)
        {
            // Only the instance that raises the count from 0 to 1 bootstraps; later instances skip
            // straight to subscribing.
            if (Interlocked.Increment(ref references) == 1)
            {
              var types = (from a in BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                           from t in a.GetTypes()
                           select t).ToArray();

                // The first concrete subclass found, in assembly and type order, is used; if none
                // exists, DefaultIfEmpty falls back to a plain WebBootstrapper.
                Bootstrapper = (from t in types
                                where typeof(WebBootstrapper).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(WebBootstrapper)
                                select Activator.CreateInstance(t)).DefaultIfEmpty(new WebBootstrapper()).First() as WebBootstrapper;

                ExecuteBootstrapper();
            }

           // Every instance subscribes, so each HttpApplication checks the stored failure on its
           // requests.
           context.BeginRequest += OnBeginRequest;
        }

        /// <summary>
        /// Disposes of any resources.
        /// </summary>
        public void Dispose()
        {
            if (Interlocked.Decrement(ref references) <= 0)
            {
                // Runs only when the count drops to zero or below, that is, after the last
                // instance is disposed.
                Bootstrapper.Shutdown();
            }
        }

        #endregion

        // ---------------------------------------------------------------------

        #region Event Handling

        private static void OnBeginRequest(object sender, EventArgs e)
        {
            if (error != null)
            {
                // Any request fails while a startup error is stored, with the original exception
                // as the inner exception.
                throw new ApplicationException("Error during application initialization", error);
            }
        }

        #endregion

        // ---------------------------------------------------------------------

        #region Methods

        private static void ExecuteBootstrapper()
        {
            try
            {
                // A false return is turned into an exception, so a failed run and a thrown
                // exception both end up in the error field.
                if (!Bootstrapper.Run())
                {
                    throw new ApplicationException("Could not initialise application, bootstrapper failed.");
                }
            }
            catch (Exception ex)
            {
                lock (@lock)
                {
                    error = ex;
                }
            }
        }

        #endregion
    }
}
