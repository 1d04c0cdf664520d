using System;
using Garvatec.Monitor;

namespace Garvatec.Data.Internal
{
    /// <summary>
    /// Applies the version 24 stored procedure changes to the index database
    /// </summary>
    internal class IndexDatabaseUpgrade023_024 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates a upgrade path object between two specific database versions.
        /// </summary>
        public IndexDatabaseUpgrade023_024(IndexDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 23), new Version(0, 24))
        {
        }

        /// <summary>
        /// Convenience method to return the Manager in it's native form
        /// </summary>
        public IndexDatabaseUpgradeManager Manager
        {
            // The cast holds only because the constructor accepts an IndexDatabaseUpgradeManager;
            // it throws InvalidCastException if the base manager is ever set to another type.
            get { return (IndexDatabaseUpgradeManager)base.Manager; }
        }

        /// <summary>
        /// The log message category to use when logging upgrade activity
        /// </summary>
        protected override string LogCategory
        {
            // Every index upgrade step shares this category, so a single filter picks up the whole
            // upgrade chain.
            get { return "Loupe.Data.Upgrade"; }
        }

        /// <summary>
        /// Applies changes to the sproc catalog and schema.
        /// </summary>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // This step moves the database from 0.23 to 0.24 using the Upgrade024StoredProcs
            // script; the next step (0.24 to 0.25) runs the same script again.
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
