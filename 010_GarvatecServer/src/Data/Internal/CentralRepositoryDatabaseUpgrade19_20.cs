namespace Garvatec.Server.Data.Internal
{
    using Garvatec.Data;
    using Garvatec;

    /// <summary>
    /// Database upgrader for the Central Repository from 1.9 to 2.0
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade19_20 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CentralRepositoryDatabaseUpgrade19_20"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public CentralRepositoryDatabaseUpgrade19_20(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new System.Version(1, 9), new System.Version(2, 0))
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
            // This step has no schema script, so its only data work happens here and only for the
            // SQL provider.
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // Runs once the 2.0 schema phase has finished, before stored procedures are
                    // rebuilt.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade20AfterSchema, true);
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
        }

        /// <summary>
        /// Perform the custom stored procedure upgrade work
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            // Non-SQL providers get no stored procedure changes for 2.0.
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // Stored procedures for 2.0 are installed after the data migration in the
                    // after-schema step.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade20SqlStoredProcs, true);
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
