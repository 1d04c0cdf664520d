using System;
using System.Collections.Generic;
using System.ComponentModel;

using Garvatec.Analyst.AddIn;
using Garvatec.Monitor;
using Garvatec.Server.Client;

namespace Garvatec.Data
{
    /// <summary>
    /// An interface for repositories that are used in the analyst and know about the analyst repository model
    /// </summary>
    public interface IAnalystRepository : IRepository, IBatchable
    {
        #region Events

        /// <summary>
        /// Event raised when a property on this repository changes.
        /// </summary>
        /// <remarks><see cref="ISynchronizeInvoke" /> will be used, if available, in case any subscribers are user-interface elements.</remarks>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event raised when any references to resources managed by this object should be released
        /// </summary>
        event EventHandler Closing;
        #endregion

        #region Methods

        /// <summary>
        /// The date and time of the last time this repository was refreshed.
        /// </summary>
        DateTimeOffset LastRefresh { get; }

        /// <summary>
        /// Update the repository from the source to reflect recent changes.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Update the repository from the source to reflect recent changes at some point possibly in the future and possibly forced.
        /// </summary>
        /// <param name="async"></param>
        /// <param name="force"></param>
        void Refresh(bool async, bool force);

        /// <summary>
        /// Removes the specified session from the repository index. For dynamic folders (and subscribed sessions) the session
        /// WILL be recreated the next time the repository is loaded.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionId">The <see cref="Guid"/> of the session to remove</param>
        /// <returns>True if the session is found and is deleted</returns>
        bool Remove(ProgressMonitorStack progressMonitors, Guid sessionId);

        /// <summary>
        /// Removes the specified sessions from the repository index. For dynamic folders (and subscribed sessions) the sessions
        /// WILL be recreated the next time the repository is loaded.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionIds">A list of <see cref="Guid"/>s identifying the sessions to remove</param>
        /// <returns>True if at least one session is found and is deleted</returns>
        bool Remove(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds);

        /// <summary>
        /// Set the sessions to the specified state of New, meaning they haven't been processed before by the current user.
        /// </summary>
        /// <param name="progressMonitors"></param>
        /// <param name="sessionIds">A list of <see cref="Guid"/>s identifying the sessions to adjust</param>
        /// <param name="isNew">True if the sessions should be marked as New. False if they shouldn't</param>
        /// <returns>True if at least one session's state was changed.</returns>
        bool SetSessionsNew(ProgressMonitorStack progressMonitors, IList<Guid> sessionIds, bool isNew);

        /// <summary>
        /// Gets the specified session from the repository. This will cache sessions loaded from the
        /// repository so that further attempts to load the session will use the cached version.
        /// </summary>
        /// <param name="sessionId">The <see cref="Guid"/> of the session to load</param>
        Session GetSession(Guid sessionId);


        /// <summary>
        /// An object for synchronizing type invocation
        /// </summary>
        ISynchronizeInvoke SyncObject { get; set; }

        /// <summary>
        /// Gets a collection of the session summaries for this repository.
        /// </summary>
        /// <remarks>This method should almost never be called, it's far more performant to access sessions through an
        /// analyst repository folder</remarks>
        SessionSummaryCollection Sessions { get; }

        /// <summary>
        /// User-specified preferences that influence how sessions stored in this repository are analyzed.
        /// </summary>
        UserDataPreferences UserDataPreferences { get; set; }

        /// <summary>
        /// Creates a copy link for the current repository.
        /// </summary>
        /// <returns></returns>
        RepositoryCopyLink CreateCopyLink();

        /// <summary>
        /// Creates a copy link based on the repository based on the specified sessions.
        /// </summary>
        /// <param name="sessionIds"></param>
        /// <returns></returns>
        RepositoryCopyLink CreateCopyLink(Guid[] sessionIds);

        #endregion
    }
}
