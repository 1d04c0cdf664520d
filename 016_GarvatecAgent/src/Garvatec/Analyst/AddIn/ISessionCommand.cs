using System;
using System.Collections.Generic;

using Garvatec.Analyst.Data;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A command of an add-in over the sessions selected in a repository.
    /// </summary>
    public interface ISessionCommand : IDisposable
    {
        /// <summary>
        /// Called once after the command is created.
        /// </summary>
        void Initialize(IRepositoryAddInContext context);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();

        /// <summary>
        /// Registers the menu entries of the command.
        /// </summary>
        void RegisterCommands(IUserInterfaceContext controller);

        /// <summary>
        /// Called before the menu entries are shown for the selected sessions, to update them.
        /// </summary>
        void BeforeCommandsDisplay(IUserInterfaceContext controller, IList<ISessionSummary> sessionSummaries);

        /// <summary>
        /// Runs the named entry over the selected sessions.
        /// </summary>
        void Process(IUserInterfaceContext controller, string commandName, IList<ISessionSummary> sessionSummaries);
    }
}
