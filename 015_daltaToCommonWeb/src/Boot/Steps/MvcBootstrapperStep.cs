using System;
using System.Web.Mvc;
using Ninject;
using System.Web.Routing;
using daltaTo.Common.Boot;

namespace daltaTo.Common.Web.Boot.Steps
{
    /// <summary>
    /// Represents a bootstrapper step that configures things related to the MVC framework.
    /// </summary>
    [CLSCompliant(false)]
    public class MvcBootstrapperStep : BootstrapperStep
    {
        private readonly Action<RouteCollection> routeBuilder;

        /// <summary>
        /// Initializes an instance of the MvcBootstrapperStep class.
        /// </summary>
        public MvcBootstrapperStep(Action<RouteCollection> routeBuilder)
        {
            // Routes are only ever built through this delegate, so a null one is rejected here
            // rather than failing later when the step runs.
            if (routeBuilder == null)
            {
                throw new ArgumentNullException("routeBuilder");
            }

            this.routeBuilder = routeBuilder;
        }

        /// <summary>
        /// Gets or sets the <see cref="RouteCollection"/> object containing the routes for the application.
        /// </summary>
        [Inject]
        public RouteCollection Routes { get; set; }

        /// <summary>
        /// Performs the actions of the current step.
        /// </summary>
        /// <returns>
        /// A value indicating whether the step succeeded.
        /// </returns>
        protected override bool RunCore()
        {
            // Routes is set by property injection, so this step must be activated through the
            // kernel first; otherwise the builder receives null.
            this.routeBuilder(this.Routes);
            return true;
        }

        /// <summary>
        /// Performs the shutdown actions of the current step.
        /// </summary>
        /// <returns>
        /// A value indicating whether the step succeeded.
        /// </returns>
        protected override bool ShutdownCore()
        {
            // Nothing is undone at shutdown; registered routes stay in place.
            return true;
        }
    }
}
