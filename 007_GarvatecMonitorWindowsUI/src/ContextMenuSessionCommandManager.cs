using System;
using System.Collections.Generic;
using System.Threading;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    #region ContextMenuSessionCommandManager class

    /// <summary>
    /// A class to manage providing a context menu for the session grid
    /// </summary>
    public class ContextMenuSessionCommandManager : ContextMenuCommandManager<SessionCommand>
    {
        private readonly SessionCommandManager m_CommandManager;

        #region Constructor

        /// <summary>
        /// Create a context menu command manager for sessions
        /// </summary>
        public ContextMenuSessionCommandManager(SessionCommandManager commandManager)
            : base(commandManager)
        {
            m_CommandManager = commandManager;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Display the context menu itself
        /// </summary>
        public void ContextMenuDisplay(IList<ISessionSummary> sessionSummaries, ContextMenuEventArgs e)
        {
            // Commands are refreshed against this selection before the base class builds the menu,
            // so visibility and enablement match what was right-clicked.
            m_CommandManager.UpdateCommands(sessionSummaries);

            base.OnContextMenuDisplay(e);
        }

        /// <summary>
        /// True if there is at least one command registered and visible for the current context.
        /// </summary>
        public bool HaveCommands
        {
            get { return m_CommandManager.HaveCommands; }
        }

        /// <summary>
        /// Process the chosen command
        /// </summary>
        public void ContextMenuProcess(IList<ISessionSummary> sessionSummaries, SessionCommand command)
        {
            // A null command means nothing was chosen, so the call does nothing.
            if (command != null)
            {
                // Interactive commands run directly on the UI thread because they may open their
                // own dialogs, which a background worker could not host.
                if (command.IsUserInteractive)
                {
                    //no worker thread wrapper, we let the user do whatever they want on the main UI thread.
                    ActionHandlerProcess(m_CommandManager, command, sessionSummaries);
                }
                else
                {
                    using (UIProgressDialog dialog = new UIProgressDialog())
                    {
                        // The manager, command and selection are packed in this order;
                        // AsyncHandlerProcess unpacks them by the same index positions, so both
                        // must change together.
                        AsyncTaskArguments args = new AsyncTaskArguments(command.Label, new object[] { m_CommandManager, command, sessionSummaries, });
                        dialog.Execute(AsyncHandlerProcess, args, false);

                        // A null TaskResult or a success or cancel result ends quietly; only a
                        // Failed result is turned into an exception for the caller.
                        if ((args.TaskResult != null) && (args.TaskResult.Result == AsyncTaskResult.Failed))
                        {
                            //we're doing the blocking operation

                            if (args.TaskResult.Exception != null)
                            {
                                //got an exception, throw it back to the caller to deal with.
                                throw args.TaskResult.Exception;
                            }
                            else
                            {
                                if (String.IsNullOrEmpty(args.TaskResult.Message))
                                {
                                    // With neither an exception nor a message, a generic text
                                    // naming the command label still gives the caller something to
                                    // show.
                                    throw new GarvatecAddinException(command.Extension.Registration.AddInType, "Unable to execute " + command.Label, null);
                                }
                                else
                                {
                                    throw new GarvatecAddinException(command.Extension.Registration.AddInType, args.TaskResult.Message, null);
                                }
                            }
                        } //else successful or cancelled, nothing more to do
                    }
                }
            }
        }

        /// <summary>
        /// This runs as the progress dialog's task. Every failure is caught and stored in
        /// TaskResult rather than thrown, so ContextMenuProcess can rethrow it on the calling
        /// thread after the dialog closes.
        /// </summary>
        private static void AsyncHandlerProcess(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            try
            {
                object[] argState = (object[])args.State;
                SessionCommandManager commandManager = (SessionCommandManager)argState[0];
                SessionCommand command = (SessionCommand)argState[1];
                IList<ISessionSummary> sessionSummaries = (IList<ISessionSummary>)argState[2];

                string progressStatus;
                // A single selection gets singular wording; two sessions give "Processing 2
                // selected sessions". An empty list also takes the plural form and reads
                // "Processing 0 selected sessions".
                if (sessionSummaries.Count == 1)
                {
                    progressStatus = "Processing the selected session";
                }
                else
                {
                    progressStatus = String.Format("Processing {0} selected sessions", sessionSummaries.Count);
                }

                // The monitor only carries the status text while the command runs; success is
                // recorded inside its scope, so an exception from Process never sets Success.
                using (ProgressMonitor monitor = args.ProgressMonitors.NewMonitor(null, progressStatus, 0))
                {
                    ActionHandlerProcess(commandManager, command, sessionSummaries);

                    //Our task result is success
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Success);
                }
            }
            catch (Exception ex)
            {
                args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, null, ex);
            }
        }

        /// <summary>
        /// The interactive and background paths both end up here, so both run the command the same
        /// way.
        /// </summary>
        private static void ActionHandlerProcess(SessionCommandManager commandManager, SessionCommand command, IList<ISessionSummary> sessionSummaries)
        {
            commandManager.Process(command, sessionSummaries);
        }

        #endregion
    }

    #endregion
}
