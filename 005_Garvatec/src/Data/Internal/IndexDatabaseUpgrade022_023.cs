using System;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Applies the version 23 stored procedure changes to the index database
    /// </summary>
    internal class IndexDatabaseUpgrade022_023 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates a upgrade path object between two specific database versions.
        /// </summary>
        public IndexDatabaseUpgrade022_023(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 22), new Version(0, 23))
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
            // This is the shared category for index upgrade logging; the warning written in
            // OnBeforeSchemaUpgrade uses it as well.
            get { return "Loupe.Data.Upgrade"; }
        }

        /// <summary>
        /// Applies changes to the sproc catalog and schema.
        /// </summary>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This runs after OnBeforeSchemaUpgrade has tried to remove the existing procedures,
            // so the create script does not collide with them.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade023StoredProcs, true);
        }

        /// <summary>
        /// Applies changes that need to happen before schema changes
        /// </summary>
        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // Some databases at version 22 already have the version 23 procedure and others don't,
            // so the cleanup may fail and that failure must not stop the upgrade.
            try
            {
                ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade023BeforeSchema, true);
            }
            catch (Exception exception)
            {
                // Every exception is caught here, not only a missing procedure, so the upgrade
                // goes on and any real fault shows up only as this queued warning.
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, exception, LogCategory, "Unable to clean up existing stored procedures for version 23, likely because of previous out-of-sync update", "We messed up our configuration management and some folks got a stored procedure, others didn't so if the exception is the stored procedure couldn't be found then we should be fine.");
            }
        }
    }
}
