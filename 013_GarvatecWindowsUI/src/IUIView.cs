using System;
using System.Windows.Forms;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A view the application shows in its main area (a session, a repository, a chart, ...), which the container
    /// opens, refreshes and closes.
    /// </summary>
    public interface IUIView
    {
        /// <summary>
        /// Raised after the view has closed.
        /// </summary>
        event EventHandler ViewClosed;

        /// <summary>
        /// Raised before the view closes; a handler may cancel it.
        /// </summary>
        event FormClosingEventHandler ViewClosing;

        /// <summary>
        /// The caption of the view.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Asks the view to close.
        /// </summary>
        /// <returns>True when the view closed, false when it refused.</returns>
        bool Close(CloseReason closeReason);

        /// <summary>
        /// Reloads the data the view shows.
        /// </summary>
        void RefreshData();
    }
}
