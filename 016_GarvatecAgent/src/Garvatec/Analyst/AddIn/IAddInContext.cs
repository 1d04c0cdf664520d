using System;

namespace Garvatec.Analyst.AddIn
{
    /// <summary>
    /// What the host offers every part of an add-in.
    /// </summary>
    public interface IAddInContext
    {
        /// <summary>
        /// The program the add-in runs in.
        /// </summary>
        GarvatecEnvironment Environment { get; }

        /// <summary>
        /// True if a user is present to see dialogs and views.
        /// </summary>
        bool IsUserInterfaceSupported { get; }

        /// <summary>
        /// True if a Hub is configured, whether or not it can be reached now.
        /// </summary>
        bool IsServerConfigured { get; }

        /// <summary>
        /// True if a Hub is configured and can be reached now.
        /// </summary>
        bool IsServerAvailable { get; }

        /// <summary>
        /// The log the add-in records with.
        /// </summary>
        ILog Log { get; }

        /// <summary>
        /// The repository shared by the program.
        /// </summary>
        IRepository CommonRepository { get; }

        /// <summary>
        /// The add-in's running configuration.
        /// </summary>
        IAddInConfiguration Configuration { get; }

        /// <summary>
        /// The add-in's controller, or null if it could not be created.
        /// </summary>
        IAddInController Controller { get; }

        /// <summary>
        /// Asks the host to show its repository summary.
        /// </summary>
        void DisplayRepositorySummary(object state);

        /// <summary>
        /// Asks the host to show a session of a repository.
        /// </summary>
        void DisplaySession(IRepository repository, Guid sessionId, object state);

        /// <summary>
        /// Asks the host to show the add-in's configuration editor.
        /// </summary>
        void EditConfiguration();
    }
}
