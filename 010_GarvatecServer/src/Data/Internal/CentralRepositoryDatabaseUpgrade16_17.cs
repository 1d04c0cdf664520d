/*
 * Moves the central repository database from version 1.6 to 1.7 with scripts from
 * CentralRepositoryDatabaseScriptsPost16. The schema, after-schema and stored procedure hooks run
 * SQL Server specific scripts only when the provider is a SqlDatabaseProvider. The shared schema
 * and stored procedure scripts run for every provider. The before-schema, abort and commit hooks
 * do nothing.
 */
using System;
using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Upgrades the central repository database from version 1.6 to 1.7
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade16_17 : DatabaseUpgradeBase
    {
        /// <summary>
        /// The base receives the owning manager and the version range 1.6 to 1.7.
        /// </summary>
        public CentralRepositoryDatabaseUpgrade16_17(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1, 6), new Version(1, 7))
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
            // Only SqlDatabaseProvider has an after-schema script here, so other providers skip
            // this stage.
            if (Manager.Provider is SqlDatabaseProvider)
                ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade17SqlAfterSchema, true);
        }

        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // In this hook the SQL Server specific script runs before the shared schema script.
            if (Manager.Provider is SqlDatabaseProvider)
                ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade17SqlSchema, true);

            ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade17Schema, true);
        }

        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // In this hook the order is reversed: the shared procedures run first, then the SQL
            // Server specific ones.
            ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade17StoredProcs, true);

            if (Manager.Provider is SqlDatabaseProvider)
                ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade17SqlStoredProcs, true);
        }

        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
        }
    }
}
