/*
 * Upgrades the central repository database schema from version 0.1 to 0.2 by overriding hooks of
 * the base upgrade class. The schema and stored-procedure hooks each run one script, the commit
 * hook runs a data script, and the before, after and abort hooks do nothing.
 */
using System;
using System.Linq;

using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// A class for handling the database schema upgrade from version 0.1 to 0.2
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade01_02 : DatabaseUpgradeBase
    {
        public CentralRepositoryDatabaseUpgrade01_02(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version("0.1"), new Version("0.2"))
        {
        }

        public new CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast works because the constructor only accepts a
            // CentralRepositoryDatabaseUpgradeManager and hands it to the base.
            get { return (CentralRepositoryDatabaseUpgradeManager)base.Manager; }
        }

        protected override string LogCategory
        {
            get
            {
                return "Loupe.Server.Repository.Upgrade";
            }
        }

        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade02Schema, true);
        }

        /// <summary>
        /// Left empty, so this upgrade adds no work around the schema step and undoes nothing on
        /// abort.
        /// </summary>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade02StoredProcs, true);
        }

        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
            // The data script runs in the commit hook rather than with the schema script, and gets
            // the same true flag as the other two scripts.
            ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade02Data, true);
        }
    }
}
