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
    /// The upgrade from the 0.3 version (beta 2) of the schema to the
    /// 0.4 version of the schema (beta 3)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    internal class CentralRepositoryDatabaseUpgrade03_04 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade03_04(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(0,3), new Version(0,4))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast relies on the constructor only accepting a
            // CentralRepositoryDatabaseUpgradeManager, so it cannot fail for an instance built
            // through that constructor.
            get
            {
                return (CentralRepositoryDatabaseUpgradeManager)base.Manager;
            }
        }

        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The log message category to use for the upgrade.
        /// </summary>
        protected override string LogCategory
        {
            // Kept identical across all upgrade steps so a multi-step upgrade logs under one
            // category.
            get
            {
                return "Loupe.Server.Repository.Upgrade";
            }
        }

        /// <summary>
        /// During the OnSchemaUpdate override, we perform all the
        /// work necessary to change the schema
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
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
        }

        /// <summary>
        /// During the OnStoredProcUpgrade override, we drop and recreate any
        /// stored procedures that need to be updated or changed as part of this upgrade.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the sessions
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade04StoredProcs, true);
        }

        /// <summary>
        /// During the OnUpgradeAbort override, we cleanup anything that's
        /// left undone as a result of the upgrade being aborted - usually
        /// this is just cleaning up things like thread state which we can't
        /// rollback.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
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
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
