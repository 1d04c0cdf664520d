/*
 * Moves the repository database from version 1.7 to 1.8 through the hooks of DatabaseUpgradeBase,
 * which receives the manager and both versions. Only the schema and stored-procedure hooks do
 * work: each passes one resource script to ExecuteSql with true. The other hooks are empty.
 */
using System;
using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Upgrades the central repository database from version 1.7 to 1.8: the daily submission counts.
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade17_18 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Creates the step for the given upgrade manager.
        /// </summary>
        public CentralRepositoryDatabaseUpgrade17_18(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(1, 7), new Version(1, 8))
        {
        }

        protected override string LogCategory
        {
            get { return "Garvatec.Server.Repository.Upgrade"; }
        }

        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // The script text is fetched on each access through the resource manager, for the
            // culture set on CentralRepositoryDatabaseScriptsPost16.Culture.
            ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade18Schema, true);
        }

        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade18StoredProcs, true);
        }

        /// <summary>
        /// Empty, so an abort runs no compensating work of its own in this step.
        /// </summary>
        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
        }
    }
}
