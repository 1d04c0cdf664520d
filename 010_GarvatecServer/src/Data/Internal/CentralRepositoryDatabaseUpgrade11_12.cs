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
    /// The upgrade from the 1.1 version (up to beta 12) of the schema to the
    /// 1.2 and up version of the schema (RTW)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    internal class CentralRepositoryDatabaseUpgrade11_12 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade11_12(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1,1), new Version(1,2))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast relies on the constructor's parameter type.
            get
            {
                // Not used by this step; every script runs through base.ExecuteSql.
                return (CentralRepositoryDatabaseUpgradeManager)base.Manager;
            }
        }

        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The log message category to use for the upgrade.
        /// </summary>
        protected override string LogCategory
        {
            // Shared category across all upgrade steps.
            get
            {
                // Changing it here alone would separate this step's messages from the others.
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
            //Update the various tables
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12Schema, true);
        }

        /// <summary>
        /// During the OnStoredProcUpgrade override, we drop and recreate any
        /// stored procedures that need to be updated or changed as part of this upgrade.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the sessions
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12StoredProcs, true);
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
            //This is the right time to run an active session purge
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12Commit, true);
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
