using System;
using System.Windows.Forms;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A view an add-in shows for one session.
    /// </summary>
    public interface ISessionView : IUserInterfaceView, IDisposable
    {
        /// <summary>
        /// The session the view shows.
        /// </summary>
        ISession Session { get; set; }

        /// <summary>
        /// Called once after the view is created.
        /// </summary>
        void Initialize(ISessionAddInContext context);

        /// <summary>
        /// Reloads what the view shows.
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Asks the view to close.
        /// </summary>
        /// <returns>False to keep the view open.</returns>
        bool Close(CloseReason closeReason);
    }
}
