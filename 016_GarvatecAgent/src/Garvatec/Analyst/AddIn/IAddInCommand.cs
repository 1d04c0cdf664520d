using System;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// A command of an add-in that works on nothing in particular (the host's global menu).
    /// </summary>
    public interface IAddInCommand : IDisposable
    {
        /// <summary>
        /// Called once after the command is created.
        /// </summary>
        void Initialize(IAddInContext context);

        /// <summary>
        /// Called after the add-in's configuration changed.
        /// </summary>
        void ConfigurationChanged();

        /// <summary>
        /// Registers the menu entries of the command.
        /// </summary>
        void RegisterCommands(IUserInterfaceContext controller);

        /// <summary>
        /// Called before the menu entries are shown, to update them.
        /// </summary>
        void BeforeCommandsDisplay(IUserInterfaceContext controller);

        /// <summary>
        /// Runs the named entry.
        /// </summary>
        void Process(IUserInterfaceContext controller, string commandName);
    }
}
