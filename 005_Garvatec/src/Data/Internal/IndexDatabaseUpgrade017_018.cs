using System;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Performs all definitions required to migrate a version 17 index database to 18
    /// </summary>
    internal class IndexDatabaseUpgrade017_018 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates a upgrade path object between two specific database versions.
        /// </summary>
        public IndexDatabaseUpgrade017_018(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 17), new Version(0, 18))
        {
        }

        /// <summary>
        /// Convenience method to return the Manager in it's native form
        /// </summary>
        public IndexDatabaseUpgradeManager Manager
        {
            // The cast holds only because the constructor accepts an IndexDatabaseUpgradeManager.
            get { return (IndexDatabaseUpgradeManager)base.Manager; }
        }

        /// <summary>
        /// The log message category to use when logging upgrade activity
        /// </summary>
        protected override string LogCategory
        {
            // This is the shared category for index upgrade logging, so this step's messages group
            // with the other versions.
            get { return "Loupe.Data.Upgrade"; }
        }

        /// <summary>
        /// Applies the schema changes for version 18
        /// </summary>
        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This is the only work in this step: there is no before-schema cleanup and no
            // procedure script, so the existing procedures must still work on the version 18
            // schema.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade018Schema, true);
        }

        ///<summary>
        /// Applies changes that need to happen after schema changes
        ///</summary>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        { }

        /// <summary>
        /// No stored procedure changes are needed for this version
        /// </summary>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        { }

        /// <summary>
        /// Does any clean up before an upgrade is aborted
        /// </summary>
        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Does any clean up before a successful upgrade is committed
        /// </summary>
        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        { }
    }
}
