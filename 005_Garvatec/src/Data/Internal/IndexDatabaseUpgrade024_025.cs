using System;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Reapplies the stored procedure changes to the index database for version 25
    /// </summary>
    internal class IndexDatabaseUpgrade024_025 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates a upgrade path object between two specific database versions.
        /// </summary>
        public IndexDatabaseUpgrade024_025(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 24), new Version(0, 25))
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
            // This is the same category as the other index upgrade steps, so the upgrade log reads
            // as one sequence.
            get { return "Loupe.Data.Upgrade"; }
        }

        /// <summary>
        /// Applies changes to the sproc catalog and schema.
        /// </summary>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This reruns the version 24 procedure script rather than a separate version 25
            // script, so the script must tolerate running against procedures it already created.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade024StoredProcs, true);
        }

        /// <summary>
        /// Applies changes that need to happen before schema changes
        /// </summary>
        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }
    }
}
