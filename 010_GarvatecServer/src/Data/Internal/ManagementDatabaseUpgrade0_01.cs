using System;
using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// A class to perform upgrade from version 0.0 to version 0.1.
    /// </summary>
    internal class ManagementDatabaseUpgrade0_01 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementDatabaseUpgrade0_01" /> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public ManagementDatabaseUpgrade0_01(ManagementDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 0), new Version(0, 1))
        {
        }

        /// <summary>
        /// A convenience property to return the manager
        /// </summary>
        /// <value></value>
        public new ManagementDatabaseUpgradeManager Manager
        {
            // The constructor takes only a ManagementDatabaseUpgradeManager, so this cast cannot
            // fail.
            get { return (ManagementDatabaseUpgradeManager)base.Manager; }
        }

        /// <summary>
        /// A category used to log the progress of the database upgrade
        /// </summary>
        protected override string LogCategory
        {
            // Central repository upgrades log under this same category, so log entries from the
            // two databases are not told apart by category.
            get { return "Loupe.Server.Repository.Upgrade"; }
        }


        /// <summary>
        /// Load new stored procedures that won't get dropped by the schema upgrade (i.e
        /// those that aren't directly managed with the schema)
        /// </summary>
        /// <param name="progressMonitors">
        /// A stack of progress monitors. The upgrade procedure may add its own progress
        /// monitors to the top of the stack to report more detailed information.  However,
        /// any monitors added must be removed prior to exiting, much like performing a strong
        /// stack pop.
        /// </param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
        }
        /// <summary>
        /// If an exception is caught, the schema upgrade will be aborted.
        /// </summary>
        /// <remarks>
        /// This provides an opportunity to do any cleanup necessary to matainain a
        /// consistent data structure.  The database will automatically restore itself to the
        /// latest commit, so cleanup is not required.
        /// </remarks>
        /// <param name="progressMonitors">
        /// A stack of progress monitors. The upgrade procedure may add its own progress
        /// monitors to the top of the stack to report more detailed information.  However,
        /// any monitors added must be removed prior to exiting, much like performing a strong
        /// stack pop.
        /// </param>
        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Whether the schema upgrade succeeded or failed, this step allows you to commit
        /// any data into the database based on the upgrade. Note that this is not a separate
        /// task - the overall upgrade is already complete prior to running this method.
        /// </summary>
        /// <remarks>
        /// This method is strictly required or required to be successful.  If it fails the
        /// database will revert to the prior version. This is an critical method - see
        /// CommitNoncritical. If upgrade is successful and no exception is encountered here,
        /// <see cref="OnUpgradeCommit"/>prior to calling <see cref="DatabaseBase.ManageUpgrade"/>to
        /// complete the upgrade.
        /// </remarks>
        /// <param name="progressMonitors">
        /// A stack of progress monitors. The upgrade procedure may add its own progress
        /// monitors to the top of the stack to report more detailed information.  However,
        /// any monitors added must be removed prior to exiting, much like performing a strong
        /// stack pop.
        /// </param>
        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
            //Update the version number.  How we do this depends on the database.  When the framework
            //offers a mechanism for this it will be safer and easier.
            Manager.Provider.SetVersion(DestinationVersion);
        }
    }
}
