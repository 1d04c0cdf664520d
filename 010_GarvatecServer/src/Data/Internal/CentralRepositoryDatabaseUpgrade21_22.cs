namespace Garvatec.Server.Data.Internal
{
    using Garvatec.Data;
    using Garvatec;

    /// <summary>
    /// Database upgrader for the Central Repository from 2.1 to 2.2
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade21_22 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CentralRepositoryDatabaseUpgrade21_22"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public CentralRepositoryDatabaseUpgrade21_22(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new System.Version(2, 1), new System.Version(2, 2))
        {
        }

        /// <summary>
        /// Shadows the base Manager property so we can cast it to the real type.
        /// </summary>
        /// <value>The manager.</value>
        public new CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast holds because the constructor only accepts a
            // CentralRepositoryDatabaseUpgradeManager.
            get { return (CentralRepositoryDatabaseUpgradeManager)base.Manager; }
        }
        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The category we log to for Upgrades
        /// </summary>
        protected override string LogCategory
        {
            get
            {
                // Shared log category with the other central repository upgrade steps.
                return "Loupe.Server.Repository.Upgrade";
            }
        }

        /// <summary>
        /// Called after the schema upgrade is called (allows you to do data migration before constraints are applied where necessary).
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // Runs after the 2.2 schema script in the same step, so it can fill or fix
                    // data before procedures depend on it.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade22SqlAfterSchema, true);
                    break;
            }
        }

        /// <summary>
        /// Perform the before-schema-upgrade custom work
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnBeforeSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Perform the custom schema upgrade work
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // The schema script comes first of the three 2.2 scripts; the after-schema and
                    // stored procedure scripts assume its tables.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade22SqlSchema, true);
                    break;
            }
        }

        /// <summary>
        /// Perform the custom stored procedure upgrade work
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // The 2.2 procedures are installed last, once the schema and data are both in
                    // place.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade22SqlStoredProcs, true);
                    break;
            }
        }

        /// <summary>
        /// Called to notify the custom work of an abort (failure or user cancel)
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
        {
        }

        /// <summary>
        /// Called to notify that we are now committed to the upgrade path (this is the first one really past the beginning)
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
        {
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
