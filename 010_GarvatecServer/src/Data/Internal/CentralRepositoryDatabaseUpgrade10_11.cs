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
    /// The upgrade from the 1.0 version (up to beta 10) of the schema to the
    /// 1.1 and up version of the schema (beta 11+)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    internal class CentralRepositoryDatabaseUpgrade10_11 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade10_11(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1,0), new Version(1,1))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The constructor only accepts this manager type, so the cast cannot fail.
            get
            {
                // Provided for symmetry with the other steps; this step only uses base.ExecuteSql.
                return (CentralRepositoryDatabaseUpgradeManager)base.Manager;
            }
        }

        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The log message category to use for the upgrade.
        /// </summary>
        protected override string LogCategory
        {
            // Shared with every other upgrade step.
            get
            {
                // Kept identical so the 1.0 to 1.1 step logs together with the rest of the chain.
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
            //Update the User_Profile table with new columns
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade11Schema, true);
        }

        /// <summary>
        /// During the OnAfterSchemaUpgrade override, we perform any stuff that
        /// needs to be done after the schema has been channged, but before
        /// we have committed the transaction.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the default values of the new columns.
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade11AfterSchema, true);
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
            //Update the in-progress sessions to Lost so they won't confuse the active purge still
            //and they'll be clearly visible as Lost
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade11PreSchemaUpgrade, true);
        }

        /// <summary>
        /// During the OnStoredProcUpgrade override, we drop and recreate any
        /// stored procedures that need to be updated or changed as part of this upgrade.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Update the sessions
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade11StoredProcs, true);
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
            //This is the right time to clean up the repository in case the upgrade happens while
            //another process was running or where the repository was shut down or crashed.
            //We know that we're executing this with the database still single threaded (the upgrade
            //thread is the only one using the model).

            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade11Commit, true);
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
