using System;
using System.Collections.Generic;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A command of an add-in over the log messages selected in a session.
    /// </summary>
    public interface ILogMessageCommand : IDisposable
    {
        /// <summary>
        /// Called once after the command is created.
        /// </summary>
        void Initialize(ISessionAddInContext context);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();

        /// <summary>
        /// Registers the menu entries of the command.
        /// </summary>
        void RegisterCommands(IUserInterfaceContext controller);

        /// <summary>
        /// Called before the menu entries are shown for the selected messages, to update them.
        /// </summary>
        void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ILogMessage> messages);

        /// <summary>
        /// Runs the named entry over the selected messages.
        /// </summary>
        void Process(IUserInterfaceContext controller, string commandName, IList<ILogMessage> messages);
    }
}
