using System;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// The entry class of an add-in, created once by the host.
    /// </summary>
    public interface IAddInController : IDisposable
    {
        /// <summary>
        /// Called once after the controller is created; the add-in registers its extensions here.
        /// </summary>
        void Initialize(IAddInContext context, IAddInControllerContext controllerContext);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();
    }
}
