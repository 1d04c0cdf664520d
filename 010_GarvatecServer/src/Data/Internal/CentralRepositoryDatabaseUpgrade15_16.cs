/*
 * Moves the central repository database from version 1.5 to 1.6 by overriding the hooks of
 * DatabaseUpgradeBase. Only the stored procedure and commit hooks do any work: the first runs a
 * shared script and then a SQL Server specific one, and the second runs a SQL Server commit
 * script. The other hooks are empty, so those stages make no changes in this step.
 */
using System;
using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Upgrades the central repository database from version 1.5 to 1.6
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade15_16 : DatabaseUpgradeBase
    {
        /// <summary>
        /// The base is given the owning manager, the source version 1.5 and the target version 1.6.
        /// </summary>
        public CentralRepositoryDatabaseUpgrade15_16(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1, 5), new Version(1, 6))
        {
        }

        /// <summary>
        /// The upgrade manager that owns this upgrade step
        /// </summary>
        public new CentralRepositoryDatabaseUpgradeManager Manager
        {
            get { return (CentralRepositoryDatabaseUpgradeManager)base.Manager; }
        }

        protected override string LogCategory
        {
            get { return "Loupe.Server.Repository.Upgrade"; }
        }

        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade16StoredProcs, true);

            // The shared script runs for every provider, and this one is added only for a
            // SqlDatabaseProvider.
            if (Manager.Provider is SqlDatabaseProvider)
                ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade16SQLStoredProcs, true);
        }

        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
            // Other providers have no commit work in this step.
            if (Manager.Provider is SqlDatabaseProvider)
                ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade16SQLCommit, true);
        }
    }
}
