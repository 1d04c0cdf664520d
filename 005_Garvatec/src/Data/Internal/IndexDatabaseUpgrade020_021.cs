using System;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Performs all definitions required to migrate a version 20 index database to 21
    /// </summary>
    internal class IndexDatabaseUpgrade020_021 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates a upgrade path object between two specific database versions.
        /// </summary>
        public IndexDatabaseUpgrade020_021(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 20), new Version(0, 21))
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
        /// Applies changes that need to happen before schema changes
        /// </summary>
        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This runs first, before the schema script, so anything that depends on the old
            // schema can be handled before the tables change.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade021BeforeSchema, true);
        }

        /// <summary>
        /// Applies the schema changes for version 21
        /// </summary>
        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This sits between the before-schema and stored procedure scripts, so the procedures
            // are created against the version 21 schema.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade021Schema, true);
        }

        ///<summary>
        /// Applies changes that need to happen after schema changes
        ///</summary>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        { }

        /// <summary>
        /// Applies changes to the sproc catalog and schema.
        /// </summary>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // The procedure script runs after the schema script so it compiles against the new
            // tables.
            ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade021StoredProcs, true);
        }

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
