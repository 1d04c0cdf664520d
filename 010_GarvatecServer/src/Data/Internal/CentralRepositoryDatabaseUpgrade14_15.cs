using System;
using System.Linq;
using System.Data.SqlClient;
using System.Transactions;

using Garvatec;
using Garvatec.Analyst;
using Garvatec.Data;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// The upgrade from the 1.4 version (up to v1.1.1) of the schema to the
    /// 1.5 and up version of the schema (v1.2 to 1.2.2)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    internal class CentralRepositoryDatabaseUpgrade14_15 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade14_15(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1,4), new Version(1,5))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast holds because the constructor only accepts this manager type.
            get
            {
                // Not used by this step; scripts run through base.ExecuteSql.
                return (CentralRepositoryDatabaseUpgradeManager)base.Manager;
            }
        }

        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The log message category to use for the upgrade.
        /// </summary>
        protected override string LogCategory
        {
            // Shared category across the upgrade chain.
            get
            {
                // Keep it the same as the other steps so one upgrade's log output stays together.
                return "Loupe.Server.Repository.Upgrade";
            }
        }

        /// <summary>
        /// During the OnAfterSchemaUpgrade override, we perform any stuff that
        /// needs to be done after the schema has been channged, but before
        /// we have committed the transaction.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// During the OnBeforeSchemaUpgrade override, we cleanup anything
        /// that needs to be done before we start the schema upgrade, such
        /// as removing constraints and removing keys that will need to
        /// have type changes
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the sba index key
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade15BeforeSchema, true);
        }

        /// <summary>
        /// During the OnSchemaUpdate override, we perform all the
        /// work necessary to change the schema
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the model upgrade to the change mode
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade15Schema, true);
        }

        /// <summary>
        /// During the OnStoredProcUpgrade override, we drop and recreate any
        /// stored procedures that need to be updated or changed as part of this upgrade.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the sprocs
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade15StoredProcs, true);
        }

        /// <summary>
        /// During the OnUpgradeAbort override, we cleanup anything that's
        /// left undone as a result of the upgrade being aborted - usually
        /// this is just cleaning up things like thread state which we can't
        /// rollback.
        /// </summary>
        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// During the OnUpgradeCommit override, we cleanup anything that
        /// must be done after the upgrade transaction has been committed.
        /// In most cases, this is not needed, but changing file structure
        /// and rebuilding tables are sometimes doable here where they
        /// would otherwise fail if the database has them referenced.
        /// </summary>
        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
            //Now populate the With SBA Columns
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade15Commit, true);
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
