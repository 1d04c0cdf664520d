using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Garvatec.Data
{
    /// <summary>
    /// The ancestor of any object used to manage upgrading a database.
    /// </summary>
    /// <remarks>Database Upgrade Managers are expected to implement OnInitialize, OnUpgrade, and
    /// possibly OnUpgradeCommit and OnUpgradeAbort handlers for events from this base class.  If
    /// such handlers are not implemented the subclass is responsible for exposing the event for
    /// a user interface to subscribe to the event to provide feedback.
    /// 
    /// You can and should use the Log and Monitor APIs from the base Garvatec library for logging
    /// and monitoring progress of upgrades, respectively.  These logging operations are expected to
    /// have a category of "Database Upgrade".  Up to 5 monitor stacks are applied during the over
    /// all upgrade operation.  <seealso cref="Upgrade"/></remarks>
    public abstract class DatabaseUpgradeManagerBase
    {
        /// <summary>
        /// The database provider this instance manages upgrades for
        /// </summary>
        private readonly DatabaseProviderBase m_Provider;

        /// <summary>
        /// These fields are filled once by EnsureInitialized. m_Initialized is set only after both
        /// versions are validated.
        /// </summary>
        private bool m_Initialized;
        private bool m_UpgradeAvailable;
        private Version m_CurrentVersion;
        private Version m_LatestVersion;

        /// <summary>
        /// Rebuilt on every Upgrade call that gets past the version check.
        /// </summary>
        private List<DatabaseUpgradeBase> m_UpgradeSteps; //the execution plan for an upgrade of the database
        
        /// <summary>
        /// Occurs during an upgrade with informational, warning or error messages about the current state and progress of the upgrade.
        /// </summary>
        public event DatabaseUpgradeEventHandler UpgradeProgress;

        /// <summary>
        /// Create an instance attached to the specified provider
        /// </summary>
        protected DatabaseUpgradeManagerBase(DatabaseProviderBase provider)
        {
            m_Provider = provider;
        }

        /// <summary>
        /// Initialize the current and latest version of the database 
        /// </summary>
        /// <remarks>This operation is expected to be quick and could be called during startup - before any database operations
        /// have been attempted.  Hence it cannot rely on the database engine being up and running fully.  If it is unable to make
        /// a connection to the database you should throw an exception because the database is likely permanently corrupt.</remarks>
        protected abstract void OnInitialize(out Version currentVersion, out Version latestVersion);

        /// <summary>
        /// The database provider this instance manages upgrades for.
        /// </summary>
        public DatabaseProviderBase Provider
        { get { return m_Provider; } }

        /// <summary>
        /// Indicates if the current version of the database supports upgrading to the latest automatically.
        /// </summary>
        /// <remarks>This value is determined the first time it is requested.</remarks>
        public bool UpgradeAvailable
        {
            get
            {
                EnsureInitialized();
                return m_UpgradeAvailable;
            }
        }

        /// <summary>
        /// The actual version of the current database, as returned by the database.
        /// </summary>
        /// <remarks>This value is determined the first time it is requested.</remarks>
        public Version CurrentVersion
        {
            get
            {
                EnsureInitialized();
                return m_CurrentVersion;
            }
        }

        /// <summary>
        /// The latest version the database can be upgraded to.
        /// </summary>
        /// <remarks>This value is determined the first time it is requested.</remarks>
        public Version LatestVersion
        {
            get
            {
                EnsureInitialized();
                return m_LatestVersion;
            }
        }

        /// <summary>
        /// Upgrades the database from its current version to the latest version.
        /// </summary>
        public DatabaseUpgradeEventArgs Upgrade(ProgressMonitorStack progressMonitors)
        {
            // Created with a maximum of 0; each Update below supplies its own maximum.
            using (ProgressMonitor monitor = progressMonitors.NewMonitor(this, "Upgrading Database...", 0))
            {
                EnsureInitialized();

                DatabaseUpgradeEventArgs lastUpgradeEvent = null;

                //see how much we need to do, if anything
                if (m_CurrentVersion >= m_LatestVersion)
                {
                    // A database newer than the latest supported version is still reported as
                    // Success, with no steps run.
                    string message = ((m_CurrentVersion > m_LatestVersion) ? "Database is a later version than supported for upgrade" : "Database has already been upgraded to the latest version");
                    monitor.Update(message, 1, 1);
                    return new DatabaseUpgradeEventArgs(m_CurrentVersion, m_LatestVersion, AsyncTaskResult.Success, message, null);
                }

                // CurrentVersion is cached and is not refreshed after steps run, so it stays the
                // pre-upgrade version.
                Version originalVersion = CurrentVersion;

                monitor.Update("Determining upgrade steps...");

                //calculate our steps to do
                m_UpgradeSteps = CalculateExecutionPlan();

                // An empty plan, or one that stops short of the latest version, is reported as a
                // Failure event. OnUpgradeStart, OnUpgradeAbort and OnUpgradeCommit are not called on this path.
                if ((m_UpgradeSteps == null) || (m_UpgradeSteps.Count == 0)
                    || (m_UpgradeSteps[m_UpgradeSteps.Count - 1].DestinationVersion < m_LatestVersion))
                {
                    Trace.TraceError("Unable to calculate the upgrade steps from version {0} to {1}", m_CurrentVersion, m_LatestVersion);

                    string message = "No valid upgrade path could be determined";
                    monitor.Update(message, 1, 1);
                    lastUpgradeEvent = new DatabaseUpgradeEventArgs(originalVersion, m_LatestVersion, AsyncTaskResult.Failure, message, null);
                    OnUpgradeProgress(this, lastUpgradeEvent);
                }
                else
                {
                    int stepNbr = 1;
                    // Example: 2 steps gives stepMax 5. Backup is 1, the steps are 2 and 3, and
                    // rollback or finish is 4.
                    int stepMax = m_UpgradeSteps.Count + 3; //number of steps plus backup, completion, and commit

                    monitor.Update("Backing up database...", stepNbr, stepMax);

                    Trace.TraceInformation("Starting Overall Database Upgrade\r\nStarting the full database upgrade from original version {0} to version {1}.  The upgrade execution plan has {2} individual steps.",
                                           m_CurrentVersion, m_LatestVersion, m_UpgradeSteps.Count);

                    // Runs only when a non-empty plan exists and before any step.
                    OnUpgradeStart();
                    stepNbr++;

                    foreach (DatabaseUpgradeBase step in m_UpgradeSteps)
                    {
                        string message = string.Format(FileSystemTools.UICultureFormat, "Upgrading from version {0} to {1}...", step.BaselineVersion, step.DestinationVersion);
                        monitor.Update(message, stepNbr++, stepMax);

                        //trace the step starting
                        Trace.TraceInformation("Performing Database Upgrade Step\r\nPerforming upgrade from version {0} to {1}.",
                                               step.BaselineVersion, step.DestinationVersion);

                        // Each step attaches its own monitor to the shared stack. A failing step
                        // stops the loop and later steps are skipped.
                        DatabaseUpgradeEventArgs stepUpgradeEvent = step.Upgrade(progressMonitors);

                        if (stepUpgradeEvent.Result == AsyncTaskResult.Failure)
                        {
                            lastUpgradeEvent = stepUpgradeEvent;
                            break;
                        }

                        // Only successful steps raise progress here. A failed step's event is
                        // raised once, in the abort block.
                        OnUpgradeProgress(this, stepUpgradeEvent);
                    }

                    if ((lastUpgradeEvent != null) && (lastUpgradeEvent.Result == AsyncTaskResult.Failure))
                    {
                        try
                        {
                            monitor.Update("Rolling back database upgrade...", stepMax - 1, stepMax);

                            Trace.TraceWarning("Aborting Overall Database Upgrade\r\nStarting the database upgrade abort sequence.\r\n{0}\r\nException: {1}",
                                     lastUpgradeEvent.Message, lastUpgradeEvent.Exception == null ? "(none)" : lastUpgradeEvent.Exception.Message, lastUpgradeEvent.Exception);

                            // Listeners hear about the failure before OnUpgradeAbort runs.
                            OnUpgradeProgress(this, lastUpgradeEvent);

                            // Exceptions from OnUpgradeAbort are only traced. The returned event
                            // stays the failed step's event.
                            OnUpgradeAbort();
                        }
                        catch (Exception exception)
                        {
                            Trace.TraceWarning("Error Aborting Overall Database Upgrade\r\nWhile attempting to abort the database upgrade from {0} to {1} an exception was thrown.  The upgrade process will abort.  Exception: {2}",
                                               originalVersion, LatestVersion, exception);
                        }
                    }

                    if (lastUpgradeEvent == null)
                    {
                        // A success event is created only when no step failed.
                        lastUpgradeEvent = new DatabaseUpgradeEventArgs(originalVersion, m_LatestVersion, AsyncTaskResult.Success, "Database upgraded successfully.", null);
                        OnUpgradeProgress(this, lastUpgradeEvent);
                    }

                    if (lastUpgradeEvent.Result != AsyncTaskResult.Failure)
                    {
                        try
                        {
                            monitor.Update("Finishing database upgrade...", stepMax - 1, stepMax);

                            Trace.TraceInformation("Committing Overall Database Upgrade\r\nThe database upgrade completed all steps without an error, committing overall upgrade from {0} to {1}.",
                                                   originalVersion, LatestVersion);

                            // Exceptions from OnUpgradeCommit are traced and the result
                            // becomes Failure.
                            OnUpgradeCommit();

                            Trace.TraceInformation("Overall Databse Upgrade Committed");
                        }
                        catch (Exception exception)
                        {
                            Trace.TraceWarning("Error Committing Overall Database Upgrade\r\nWhile attempting to commit the database upgrade from {0} to {1} an exception was thrown.  The upgrade process will be considered failed.  Exception: {2}",
                                               originalVersion, LatestVersion, exception);
                            lastUpgradeEvent = new DatabaseUpgradeEventArgs(originalVersion, m_LatestVersion, AsyncTaskResult.Failure, "The database upgrade could not be committed.", exception);
                            OnUpgradeProgress(this, lastUpgradeEvent);
                        }
                    }
                }

                // Every branch above assigns this value, so it is not null here.
                return lastUpgradeEvent;
            }
        }

        #region Protected Methods

        /// <summary>
        /// Perform any actions necessary before the actual upgrade process begins - such as cleaning up abandoned data, etc...
        /// </summary>
        protected abstract void OnUpgradeStart();

        /// <summary>
        /// Perform any actions necessary if an upgrade successfully completed.
        /// </summary>
        /// <remarks>This is the opportunity to activate a database commit, for example, or take
        /// any other actions that are expected after a fully successful upgrade.</remarks>
        protected abstract void OnUpgradeCommit();

        /// <summary>
        /// Perform any actions necessary if an upgrade was aborted.
        /// </summary>
        /// <remarks>Aborted typically means an error was encountered during the upgrade and the
        /// upgrade steps could not be carried out.  This is where you would normally be sure
        /// to reverse any target database changes that are still pending and cause the database
        /// to be rolled back (reverted) to the previous version.</remarks>
        protected abstract void OnUpgradeAbort();

        /// <summary>
        /// Raises the upgrade progress event.
        /// </summary>
        /// <remarks>The default implementation raises the event for the database upgrade manager.
        /// In cases where the subclass overrides this the subclass is responsible for raising the
        /// event in the subclass if desired.</remarks>
        protected virtual void OnUpgradeProgress(object sender, DatabaseUpgradeEventArgs e)
        {
            // Copying to a local keeps a handler that unsubscribes concurrently from leaving a
            // null delegate between the check and the call.
            DatabaseUpgradeEventHandler handler = UpgradeProgress;

            if (handler != null) { handler(sender, e); }
        }


        /// <summary>
        /// Creates the full is of upgrade modules, which is usually just a static list specified
        /// in the implementation.
        /// </summary>
        protected abstract DatabaseUpgradeBase[] OnUpgradeModulesCreate();

        #endregion

        #region Private Methods

        /// <summary>
        /// Determines the list of steps necessary to achieve the desired upgrade
        /// </summary>
        private List<DatabaseUpgradeBase> CalculateExecutionPlan()
        {
            List<DatabaseUpgradeBase> steps = new List<DatabaseUpgradeBase>();
            DatabaseUpgradeBase[] upgradeSteps = OnUpgradeModulesCreate();
            bool stepFound = true;
            // Greedy walk from the current version. Example: with steps 1.0→1.1, 1.0→1.2 and
            // 1.2→2.0 and latest 2.0, it picks 1.0→1.2 and then 1.2→2.0.
            Version currentVersion = m_CurrentVersion;

            while (stepFound)
            {
                //match the current version, choosing the best one based on the target version
                DatabaseUpgradeBase selectedStep = null;

                foreach (DatabaseUpgradeBase step in upgradeSteps)
                {
                    // Version's == operator compares values, not references.
                    if (step.BaselineVersion == currentVersion)
                    {//this step matches the current version
                        //but is it a better match than anything else we've found
                        //for now the rule is simple - the largest (highest) version
                        //destination is preferred.
                        if ((selectedStep == null) || (selectedStep.DestinationVersion < step.DestinationVersion))
                        { //choose this one, it goes to the highest version
                            selectedStep = step;
                        }
                    }
                }

                if (selectedStep == null)
                { //we couldn't find another step so the upgrade ends here
                    stepFound = false;
                }
                else
                { //we used an upgrade step.
                    steps.Add(selectedStep);

                    //update our version so we can use it for the next iteration
                    currentVersion = selectedStep.DestinationVersion;

                    // The walk stops at or beyond the latest version, so a plan's last step may
                    // overshoot it.
                    if (selectedStep.DestinationVersion >= m_LatestVersion)
                    {
                        stepFound = false;
                    }
                }
            }

            //verify that we reached our desired version
            if (steps.Count == 0)
            {
                // Only a warning is traced. Upgrade rejects an empty plan and a plan that
                // stops short of the latest version.
                Trace.TraceWarning("Unable to Calculate Upgrade Execution Plan\r\nStarting from version {0} no steps could be found to upgrade to the target version {1}", m_CurrentVersion, m_LatestVersion);
            }
            else if (steps[steps.Count - 1].DestinationVersion < m_LatestVersion)
            {
                Trace.TraceWarning("Unable to Calculate Upgrade Execution Plan\r\nStarting from version {0} it wasn't possible to upgrade to the target version {1}.  The closest version we could reach is {2}.", m_CurrentVersion, m_LatestVersion, steps[steps.Count - 1].DestinationVersion);
            }

            return steps;
        }

        /// <summary>
        /// Ensures that all of our expected properties (present and future) are initialized.
        /// </summary>
        private void EnsureInitialized()
        {
            if (m_Initialized == false)
            {
                Version currentVersion, latestVersion;

                try
                {
                    // Exceptions are traced and rethrown. m_Initialized stays false, so the next
                    // access tries again.
                    OnInitialize(out currentVersion, out latestVersion);
                }
                catch (Exception exception)
                {
                    Trace.TraceInformation("Unable to Initialize Database Upgrade Manager\r\nThe database upgrade manager failed to initialize because of an exception: {0}", exception);

                    throw;
                }

                // Null versions are rejected here so the >, >= and == comparisons elsewhere never
                // see null.
                if (currentVersion == null)
                { throw new GarvatecException("No current version could be determined for the database."); }
                if (latestVersion == null)
                { throw new GarvatecException("No latest version could be determined for the database."); }

                m_CurrentVersion = currentVersion;
                m_LatestVersion = latestVersion;

                // Example: current 1.0 and latest 1.2 gives true. Equal versions, or a newer
                // database, give false.
                m_UpgradeAvailable = (m_LatestVersion > m_CurrentVersion);

                m_Initialized = true;
            }
        }

        #endregion
    }
}
