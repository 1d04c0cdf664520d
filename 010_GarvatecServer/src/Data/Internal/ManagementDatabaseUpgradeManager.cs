using System;
using System.Collections.Generic;

using Garvatec.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// Performs any database upgrades required in the management repository database.
    /// </summary>
    internal class ManagementDatabaseUpgradeManager : DatabaseUpgradeManagerBase
    {
        /// <summary>
        /// The only upgrade module reaches 0.1, yet this advertises 1.0; the base class decides
        /// what happens when the chain ends short of this version.
        /// </summary>
        private readonly Version m_LatestVersion = new Version(1, 0);
        internal ManagementDatabaseUpgradeManager(DatabaseProviderBase provider)
            : base(provider)
        {
        }

        /// <summary>
        /// Called from the constructor to discover the current version of the database and
        /// the latest version to which it can be upgraded.
        /// </summary>
        /// <param name="currentVersion">The current schema version</param>
        /// <param name="latestVersion">The latest schema version to which the database can be upgraded.</param>
        protected override void OnInitialize(out Version currentVersion, out Version latestVersion)
        {
            // The version is read from the database itself, so it reflects the last SetVersion
            // made by a committed step.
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
            // One entry per version step, kept in ascending order; a new step is appended after
            // the last one with a matching source version.
            List<DatabaseUpgradeBase> models = new List<DatabaseUpgradeBase> { new ManagementDatabaseUpgrade0_01(this) };

            return models.ToArray();
        }

        protected override void OnUpgradeStart()
        {
            // A backup is taken before any step runs so that OnUpgradeAbort can Restore it.
            // Removing it leaves the abort path with nothing to restore.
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
            // Compact runs first, and only then is the backup deleted; if Compact throws, the
            // backup remains on disk.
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
            // Restores the backup taken in OnUpgradeStart, undoing every step applied so far, not
            // just the one that failed.
            Provider.Restore();
        }
    }
}
