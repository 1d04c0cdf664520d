using System;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// An add-in's controller for one open session.
    /// </summary>
    public interface ISessionController : IDisposable
    {
        /// <summary>
        /// Called once after the controller is created.
        /// </summary>
        void Initialize(ISessionAddInContext context, ISession session);

        /// <summary>
        /// Called when the session is opened, with the state the opener passed.
        /// </summary>
        void Open(object state);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();
    }
}
