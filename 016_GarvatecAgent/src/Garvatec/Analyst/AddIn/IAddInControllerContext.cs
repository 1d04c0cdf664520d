using System;
using System.Drawing;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// Where an add-in controller registers the commands, analyzers and views it brings.
    /// </summary>
    public interface IAddInControllerContext
    {
        /// <summary>
        /// Registers a global command type (an <see cref="IAddInCommand"/>).
        /// </summary>
        void RegisterCommand(Type command);

        /// <summary>
        /// Registers a command type over log messages (an <see cref="ILogMessageCommand"/>).
        /// </summary>
        void RegisterLogMessageCommand(Type command);

        /// <summary>
        /// Registers a session analyzer type (an <see cref="ISessionAnalyzer"/>).
        /// </summary>
        void RegisterSessionAnalyzer(Type analyzer);

        /// <summary>
        /// Registers a command type over sessions (an <see cref="ISessionCommand"/>).
        /// </summary>
        void RegisterSessionCommand(Type command);

        /// <summary>
        /// Registers the session controller type (an <see cref="ISessionController"/>); one per add-in.
        /// </summary>
        void RegisterSessionController(Type controller);

        /// <summary>
        /// Registers the repository summary view type (an <see cref="IRepositorySummaryView"/>); one per add-in.
        /// </summary>
        void RegisterRepositorySummaryView(Type view, string label, string description, string toolTip, Icon icon);

        /// <summary>
        /// Registers a session summary view type (an <see cref="ISessionSummaryView"/>).
        /// </summary>
        void RegisterSessionSummaryView(Type view, string label, string description, string toolTip, Icon icon);

        /// <summary>
        /// Registers a session view type (an <see cref="ISessionView"/>).
        /// </summary>
        void RegisterSessionView(Type view, string label, string description, string toolTip, Icon icon);
    }
}
