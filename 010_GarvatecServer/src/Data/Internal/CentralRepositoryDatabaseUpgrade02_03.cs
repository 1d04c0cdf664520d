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
    /// The upgrade from the 0.2 version (beta 1) of the schema to the
    /// 0.3 and up version of the schema (beta 2 and beyond)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    internal class CentralRepositoryDatabaseUpgrade02_03 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade02_03(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(0, 2), new Version(0, 3))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast is unchecked at compile time, so this relies on the manager passed to the
            // constructor always being a CentralRepositoryDatabaseUpgradeManager; the
            // constructor's parameter type is what keeps that true.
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
            // Every upgrade step shares this category, so log output from a chain of steps can be
            // filtered together; changing it here alone would split one step's messages from the
            // rest.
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
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade03StoredProcs, true);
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
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
