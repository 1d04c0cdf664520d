using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data
{
    /// <summary>
    /// Implements upgrading the database from one version to another
    /// </summary>
    public abstract class DatabaseUpgradeBase
    {
        /// <summary>
        /// The log file category used for logging messages from this class
        /// </summary>
        protected abstract string LogCategory { get; }

        /// <summary/>
        protected DatabaseUpgradeBase(DatabaseUpgradeManagerBase manager, Version baselineVersion, Version destinationVersion)
        {
            Manager = manager;
            BaselineVersion = baselineVersion;
            DestinationVersion = destinationVersion;
        }

        /// <summary>
        /// The database manager containing this upgrade operation.
        /// </summary>
        public DatabaseUpgradeManagerBase Manager { get; private set; }     

        /// <summary>
        /// The database version this upgrade will start with
        /// </summary>
        public Version BaselineVersion { get; private set; }

        /// <summary>
        /// The database version that this upgrade will result in, if successful.
        /// </summary>
        public Version DestinationVersion { get; private set; }

        /// <summary>
        /// Upgrades the database from an original version to a later version.
        /// </summary>
        /// <param name="progressMonitors">A monitor stack we attach our own monitor to in order to keep the caller aware of
        /// our deep progress.</param>
        public DatabaseUpgradeEventArgs Upgrade(ProgressMonitorStack progressMonitors)
        {
            // Prefix for every log line of this step, for example "1.0 -> 1.1".
            string description = string.Format("{0} -> {1}", BaselineVersion, DestinationVersion);
            string message = null;
            string exceptionMessage = null;
            Exception exception = null;
            AsyncTaskResult result;

            try
            {
                // The monitor has 5 units. Updates 0 to 4 mark the start of each phase and 5 marks
                // the end.
                using (ProgressMonitor monitor = progressMonitors.NewMonitor(this, progressMonitors.StatusMessage, 5))
                {
                    // message always names the phase in progress, so the outer catch can say which
                    // phase failed.
                    message = "Preparing to upgrade schema";
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);
                    monitor.Update(message, 0, 5);
                    OnBeforeSchemaUpgrade(progressMonitors);

                    message = "Upgrading database schema";
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);
                    monitor.Update(message, 1, 5);
                    OnSchemaUpgrade(progressMonitors);
                    
                    message = "Reviewing database data";
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);
                    monitor.Update(message, 2, 5);
                    OnAfterSchemaUpgrade(progressMonitors);
                    

                    message = "Upgrading database code";
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);
                    monitor.Update(message, 3, 5);
                    OnStoredProcUpgrade(progressMonitors);

                    // Success is fixed once all four phases finish. A failure in the commit block
                    // below does not change it.
                    result = AsyncTaskResult.Success;

                    try
                    {
                        //if it all went well, let's commit our version change.  We do this before the updates so we don't
                        //have to reload the schema after setting the version - enough changes without that!
                        Manager.Provider.SetVersion(DestinationVersion);

                        message = "Committing database update";
                        Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);
                        monitor.Update(message, 4, 5);

                        // OnUpgradeCommit runs after SetVersion. If either throws, the exception
                        // is kept for the result but the step still reports Success.
                        OnUpgradeCommit(progressMonitors);
                    }
                    catch (Exception exception1)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, exception1, LogCategory,
                                  description + ": Error committing database upgrade",
                                  "While attempting to commit the database upgrade from {0} to {1} an exception was thrown.  The upgrade process will continue.  Exception: {2}",
                                  BaselineVersion, DestinationVersion, exception1);
                        // On this path the returned args carry both Success and an exception.
                        exception = exception1;
                    }

                    // Reached on success and after a caught commit error alike.
                    message = "Upgrade committed";
                    monitor.Update(message, 5, 5);
                }
            }
            catch (Exception exception2)
            {
                // A failure in any of the four phases lands here. SetVersion has not run yet in
                // that case, so the recorded version stays at the baseline.
                result = AsyncTaskResult.Failure;

                // Example: "While Upgrading database schema from version 1.0 to 1.1 an error
                // occurred."
                exceptionMessage = string.Format(CultureInfo.CurrentCulture, "While {0} from version {1} to {2} an error occurred.", message, BaselineVersion, DestinationVersion);

                exception = exception2;

                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, exception2, LogCategory, description + ": " + message,
                          "{0}\r\nThe upgrade will be aborted.\r\nException: {1}", exceptionMessage, exception2.Message);

                // Errors thrown by OnUpgradeAbort are only logged. The result stays Failure with
                // the original exception.
                try
                {
                    message = "Aborting database update";
                    Log.Write(LogMessageSeverity.Verbose, LogCategory, description + ": " + message, null);

                    OnUpgradeAbort(progressMonitors);
                }
                catch (Exception exception3)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, exception3, LogCategory,
                              description + ": Error aborting database upgrade",
                              "While attempting to abort the database upgrade from {0} to {1} an exception was thrown.  The upgrade process will abort.  Exception: {2}",
                              BaselineVersion, DestinationVersion, exception3);
                }
            }

            // exceptionMessage is null unless a phase failed.
            return new DatabaseUpgradeEventArgs(BaselineVersion, DestinationVersion, result, exceptionMessage, exception);
        }

        #region Protected Events

        /// <summary>
        /// Executed before the database schema is upgraded
        /// </summary>
        protected virtual void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Upgrades the schema of the database
        /// </summary>
        /// <param name="progressMonitors">A monitor stack we attach our own monitor to in order to keep the caller aware of
        /// our deep progress</param>
        protected virtual void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Executed after database schema is upgraded
        /// </summary>
        protected virtual void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Upgrades the stored procedures of the database
        /// </summary>
        /// <param name="progressMonitors">A monitor stack we attach our own monitor to in order to keep the caller aware of
        /// our deep progress</param>
        protected virtual void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Executed when a database upgrade is committing
        /// </summary>
        /// <param name="progressMonitors">A monitor stack we attach our own monitor to in order to keep the caller aware of
        /// our deep progress</param>
        protected virtual void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Executed when a database upgrade is aborting
        /// </summary>
        /// <param name="progressMonitors">A monitor stack we attach our own monitor to in order to keep the caller aware of
        /// our deep progress</param>
        protected virtual void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        #endregion

        /// <summary>
        /// A convenience method for executing Sql against the database
        /// </summary>
        /// <param name="sqlScript">The sql script to execute.</param>
        /// <param name="supportMultipleStatements">True if the SQL script contains multiple statements.</param>
        /// <remarks>It can be very helpful, when reading sql scripts with multiple statements, that the scripts
        /// are return with each statement carefully delimited.  We have chosen the follow the conventions of the
        /// Microsoft SQL Isql tool where statements are separated by a line containing only the word GO.  For example:
        /// <example><code>
        ///  [Some SQL Statements]
        ///  GO
        ///  [More SQL Statements]
        ///  GO
        /// </code></example>
        /// 
        /// By default this function assumes <paramref name="sqlScript" /> contains multiple statements separated by GO,
        /// and the provider will attempt to split the sqlScript into one command for each statement by looking for GOs
        /// and will execute each statement separately.  Set <paramref name="supportMultipleStatements" /> to false
        /// to execute the script as a single statement.</remarks>
        protected void ExecuteSql(string sqlScript, bool supportMultipleStatements = true)
        {
            // Upgrade scripts always run with preventTimeout, and here multi-statement splitting
            // defaults to true, unlike the provider's own ExecuteSql.
            Manager.Provider.ExecuteSql(sqlScript, supportMultipleStatements, preventTimeout: true);
        }
    }
}
