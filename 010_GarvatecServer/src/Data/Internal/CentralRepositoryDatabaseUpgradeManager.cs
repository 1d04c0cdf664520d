using System;
using System.Collections.Generic;

using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Performs any database upgrades required in the central repository database.
    /// </summary>
    internal class CentralRepositoryDatabaseUpgradeManager : DatabaseUpgradeManagerBase
    {
        private readonly RepositoryRelationalStore m_RelationalStore;
        /// <summary>
        /// The highest step listed below ends at 2.2, which matches this value; raising it requires
        /// adding a step that reaches it.
        /// </summary>
        private readonly Version m_LatestVersion = new Version(2, 2);
        internal CentralRepositoryDatabaseUpgradeManager(RepositoryRelationalStore relationalStore, DatabaseProviderBase provider)
            : base(provider)
        {
            // Kept so that upgrade steps can reach the store through the RelationalStore property.
            m_RelationalStore = relationalStore;
        }

        public RepositoryRelationalStore RelationalStore
        {
            get { return m_RelationalStore; }
        }

        /// <summary>
        /// Called from the constructor to discover the current version of the database and
        /// the latest version to which it can be upgraded.
        /// </summary>
        /// <param name="currentVersion">The current schema version</param>
        /// <param name="latestVersion">The latest schema version to which the database can be upgraded.</param>
        protected override void OnInitialize(out Version currentVersion,
                                             out Version latestVersion)
        {
            currentVersion = Provider.GetVersion();
            latestVersion = m_LatestVersion;
        }

        /// <summary>
        /// Called to create the list of upgrade modules that provide the necessary steps to perform the upgrade.
        /// </summary>
        /// <returns>
        /// An array of <see cref="DatabaseUpgradeBase"/> objects, one for each progressive upgrade step that must be performed.
        /// </returns>
        protected override DatabaseUpgradeBase[] OnUpgradeModulesCreate()
        {
            // The steps are listed in order of their source version, not by class name: 05_13
            // follows 10_11 and comes before 11_12. Insert a new step where its source version
            // falls.
            List<DatabaseUpgradeBase> models = new List<DatabaseUpgradeBase>();

            models.Add(new CentralRepositoryDatabaseUpgrade0_01(this));
            models.Add(new CentralRepositoryDatabaseUpgrade01_02(this));
            models.Add(new CentralRepositoryDatabaseUpgrade02_03(this));
            models.Add(new CentralRepositoryDatabaseUpgrade03_04(this));
            models.Add(new CentralRepositoryDatabaseUpgrade04_05(this));
            models.Add(new CentralRepositoryDatabaseUpgrade10_11(this));
            models.Add(new CentralRepositoryDatabaseUpgrade05_13(this));
            models.Add(new CentralRepositoryDatabaseUpgrade11_12(this));
            models.Add(new CentralRepositoryDatabaseUpgrade12_13(this));
            models.Add(new CentralRepositoryDatabaseUpgrade13_14(this));
            models.Add(new CentralRepositoryDatabaseUpgrade14_15(this));
            models.Add(new CentralRepositoryDatabaseUpgrade15_16(this));
            models.Add(new CentralRepositoryDatabaseUpgrade16_17(this));
            models.Add(new CentralRepositoryDatabaseUpgrade17_18(this));
            models.Add(new CentralRepositoryDatabaseUpgrade18_19(this));
            models.Add(new CentralRepositoryDatabaseUpgrade19_20(this));
            models.Add(new CentralRepositoryDatabaseUpgrade20_21(this));
            models.Add(new CentralRepositoryDatabaseUpgrade21_22(this));

            return models.ToArray();
        }

        protected override void OnUpgradeStart()
        {
            // A backup is taken before the first step so that OnUpgradeAbort can return the
            // database to its pre-upgrade state.
            Provider.Backup();
        }

        /// <summary>
        /// Whether the schema upgrade succeeded or failed, this step allows you to commit
        /// any data into the database based on the upgrade. Note that this is not a separate
        /// task - the overall upgrade is already complete prior to running this method.
        /// </summary>
        /// <remarks>This method is not required to be successful and will not affect
        /// whether the schema upgrade is marked as completed. It is effectively silent
        /// except for an Aware report to note successful completion or an unexpected
        /// exception.  Exception will not be reported to the user or even logged.  See
        /// <see cref="OnUpgradeCommit"/> for the equivalent critical method.</remarks>
        protected override void OnUpgradeCommit()
        {
            // Compact runs before CleanupBackup, so the backup is deleted only after compaction
            // has succeeded.
            Provider.Compact();
            Provider.CleanupBackup();
        }

        /// <summary>
        /// If an exception is caught, the schema upgrade will be aborted.
        /// </summary>
        /// <remarks>This provides an opportunity to do any cleanup necessary to matainain a
        /// consistent data structure.  The database will automatically restore itself to the
        /// latest commit, so cleanup is not required.</remarks>
        protected override void OnUpgradeAbort()
        {
            // Restores the backup from OnUpgradeStart, discarding all steps applied in this run.
            Provider.Restore();
        }
    }
}
