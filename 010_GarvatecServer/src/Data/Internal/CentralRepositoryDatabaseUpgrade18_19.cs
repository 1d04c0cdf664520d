namespace Garvatec.Server.Data.Internal
{
    using Garvatec.Data;
    using Garvatec;

    /// <summary>
    /// Database upgrader for the Central Repository from 1.8 to 1.9
    /// </summary>
    internal class CentralRepositoryDatabaseUpgrade18_19 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CentralRepositoryDatabaseUpgrade18_19"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public CentralRepositoryDatabaseUpgrade18_19(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new System.Version(1, 8), new System.Version(1, 9))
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
                // All central repository upgrade steps log under this same category.
                return "Loupe.Server.Repository.Upgrade";
            }
        }

        /// <summary>
        /// Called after the schema upgrade is called (allows you to do data migration before constraints are applied where necessary).
        /// </summary>
        /// <param name="progressMonitors">The stack of progress monitors currently in play</param>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            // Only the SQL provider has post-schema work; any other provider falls through and
            // does nothing.
            switch (Manager.Provider)
            {
                case SqlDatabaseProvider _:
                    // This runs after the schema script, so the data it migrates can rely on the
                    // 1.9 tables already existing.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade19SqlPostSchema, true);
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
            // Schema work runs only for the SQL provider; others leave the schema untouched at
            // this step.
            switch (Manager.Provider)
            {
                    case SqlDatabaseProvider _:
                    // The schema script must run before the after-schema data script in this same
                    // step.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade19SqlSchema, true);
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
                    // Stored procedures are replaced in their own step so they can refer to the
                    // upgraded schema.
                    ExecuteSql(CentralRepositoryDatabaseScriptsPost16.Upgrade19SqlStoredProcs, true);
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
        #endregion
    }
}
