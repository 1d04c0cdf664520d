using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Transactions;

using Garvatec;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Internal
{
    /// <summary>
    /// The upgrade from the 0.5 version (beta 4) of the schema to the
    /// 1.0 version of the schema (up to beta 10)
    /// </summary>
    /// <remarks>
    /// This is a private class used internally by the repository - so it should always be used
    /// with other locks - we don't make it thread safe since there's no need to expose it for
    /// outside use.
    /// </remarks>
    /// <remarks>This upgrade ONLY works on VistaDB providers at this time.</remarks>
    internal class CentralRepositoryDatabaseUpgrade05_13 : DatabaseUpgradeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">The Upgrade Manager that is hosting us for an upgrade.</param>
        public CentralRepositoryDatabaseUpgrade05_13(CentralRepositoryDatabaseUpgradeManager manager)
            : base(manager, new Version(0,5), new Version(1,3))
        {
        }

        /// <summary>
        /// The upgrade manager instance that is managing our upgrade (with strong typing).
        /// </summary>
        public CentralRepositoryDatabaseUpgradeManager Manager
        {
            // The cast holds because the constructor only accepts this manager type;
            // OnSchemaUpgrade reads Provider through it.
            get
            {
                return (CentralRepositoryDatabaseUpgradeManager)base.Manager;
            }
        }

        #region DatabaseUpgradeBase Overrides

        /// <summary>
        /// The log message category to use for the upgrade.
        /// </summary>
        protected override string LogCategory
        {
            // Same category as the other upgrade steps so the file rebuild's messages sort with
            // the rest of the chain.
            get
            {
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
            //This upgrade can only work on VistaDB
            if ((Manager.Provider is VistaDBDatabaseProvider) == false)
            {
                // Thrown before any file is touched, so a SQL Server repository is left exactly as
                // it was.
                throw new NotSupportedException("Upgrading from version 0.5 to 1.3 is only supported for VistaDB.  Contact Garvatec Software for a manual upgrade if you are using SQL Server.");
            }

            // The cast cannot fail here because the type check above already threw for any other
            // provider.
            VistaDBDatabaseProvider oldProvider = (VistaDBDatabaseProvider)Manager.Provider;
            VistaDBDatabaseProviderSettings tempSettings = new VistaDBDatabaseProviderSettings();
            // The temporary database sits beside the live file, so the later File.Move calls stay
            // on the same volume and the swap is a rename rather than a copy.
            string datafileDir = Path.GetDirectoryName(oldProvider.ProviderSettings.DatabaseFileNamePath);
            tempSettings.DatabaseFileNamePath = Path.Combine(datafileDir, "upgrade_database.vdb4");
            // A separate lock name keeps the temporary store from contending with the lock held on
            // the live database while both are open.
            tempSettings.MultiProcessLockName = "upgrade_database";

            // Incremented once per reported step, giving 25 updates against the 30 the monitor is
            // sized for, so the bar never overruns.
            int progressCounter = 0;
            using(ProgressMonitor progressMonitor = progressMonitors.NewMonitor(this, "Copying Embedded Database", 30))       //just a majic number guess at how many operations we're going to report progress on
            {
                // Everything inside runs with the finally below removing the temporary file and the
                // upgrade lock, whether the rebuild succeeds or throws, and the .preupgrade backup
                // once the new file is in place.
                try
                {
                    // A leftover temporary file from an earlier failed run is deleted first so the
                    // new store is created from scratch rather than opened with stale data.
                    progressMonitor.Update("Creating new database");

                    //delete any existing temp database
                    if (File.Exists(tempSettings.DatabaseFileNamePath))
                        File.Delete(tempSettings.DatabaseFileNamePath);

                    //create a repostory for the new file
                    RepositoryRelationalStore newStore = new RepositoryRelationalStore(tempSettings, null);
                    // Cast is sound only because tempSettings is VistaDB settings, so the new
                    // store's provider is a VistaDB provider.
                    VistaDBDatabaseProvider newProvider = (VistaDBDatabaseProvider)newStore.Database.Provider;

                    //Flush the data from the new repository so we don't have conflicts
                    newProvider.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12VistaDBFlushData, true, false);

                    //Update data in the source database to replace new Guid values
                    progressMonitor.Update("Modifying source data for upgrade", progressCounter++);
                    // These rows are rewritten to the new store's system user before copying, so
                    // the copied foreign keys point at a user that exists in the new database;
                    // this changes the source file, which is replaced later anyway.
                    oldProvider.ExecuteSql(String.Format("UPDATE Notification_Suppression_Rule SET FK_Updated_User_Id = cast('{0}' as uniqueidentifier)", newStore.SystemUserId), false, false);
                    oldProvider.ExecuteSql(String.Format("UPDATE Session SET FK_Updated_User_Id = cast('{0}' as uniqueidentifier)", newStore.SystemUserId), false, false);
                    oldProvider.ExecuteSql(String.Format("UPDATE Session_Filter SET FK_Updated_User_Id = cast('{0}' as uniqueidentifier)", newStore.SystemUserId), false, false);
                    
                    // Every profile becomes a plain user in the source before the copy, so the
                    // type key matches a row the new store defines.
                    oldProvider.ExecuteSql("UPDATE User_Profile SET FK_User_Type_Id = cast('84add658-eb0b-4ccf-ac9d-ae1bd85bcd27' as uniqueidentifier)", false, false);        //hard-coded from RepositoryRelationalStore.CodeTypeId_PlainUser

                    //then copy the data from the old to the new
                    using (IDbConnection sourceConnection = oldProvider.CreateConnection())
                    {
                        // Both connections stay open for the whole copy; the order of tables below
                        // matters, with lookup and parent tables copied before tables that
                        // reference them.
                        using (IDbConnection destConnection = newProvider.CreateConnection())
                        {
                            //this is arduous - we need to copy the tables one at a time

                            //copy Application_Type table 
                            progressMonitor.Update("Copying table Application_Type", progressCounter++);
                            // Each copy carries rows from the source table of the same name into
                            // the new store, whose seed data was flushed above so copied rows do
                            // not collide with it.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Application_Type");

                            //copy the Boot_Mode table 
                            progressMonitor.Update("Copying table Boot_Mode", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Boot_Mode");

                            //copy the Client_Host table 
                            progressMonitor.Update("Copying table Client_Host", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Client_Host");

                            //copy the Client_Repository_Status table 
                            progressMonitor.Update("Copying table Client_Repository_Status", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Client_Repository_Status");

                            //copy the Folders_Version table 
                            progressMonitor.Update("Copying table Folders_Version", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Folders_Version");

                            //copy the Filter_Operator table 
                            progressMonitor.Update("Copying table Rule_Operator", progressCounter++);
                            // The source table is named Rule_Operator while the destination is
                            // Filter_Operator, so this form takes a source query and a destination
                            // name instead of one shared table name.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "SELECT * FROM Rule_Operator", "Filter_Operator");

                            //copy the Folder_Type table 
                            progressMonitor.Update("Copying table Folder_Type", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Folder_Type");

                            //copy the Log_Message_Severity table 
                            progressMonitor.Update("Copying table Log_Message_Severity", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Log_Message_Severity");

                            //copy the Mailbox table 
                            progressMonitor.Update("Copying table Mailbox", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Mailbox");

                            //copy the Notification_Suppression_Rule table 
                            progressMonitor.Update("Copying table Notification_Suppression_Rule", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Notification_Suppression_Rule");

                            //copy the Notification_Type table 
                            progressMonitor.Update("Copying table Notification_Type", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Notification_Type");

                            //copy the Processor_Architecture table 
                            progressMonitor.Update("Copying table Processor_Architecture", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Processor_Architecture");

                            //copy the Repository table 
                            progressMonitor.Update("Copying table Repository", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Repository");

                            //copy the Repository_Attribute table 
                            progressMonitor.Update("Copying table Repository_Attribute", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Repository_Attribute");

                            //copy the Repository_Submission_Metric table 
                            progressMonitor.Update("Copying table Repository_Submission_Metric", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Repository_Submission_Metric");

                            //copy the Session table 
                            progressMonitor.Update("Copying table Session", progressCounter++);
                            // Session is copied after Application_Type, Boot_Mode, Client_Host and
                            // the other lookups, and before Session_Detail, Session_File and
                            // Session_Property, which reference it.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session");

                            //copy the Session_Status table 
                            progressMonitor.Update("Copying table Session_Status", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session_Status");

                            //copy the Sessions_Version table 
                            progressMonitor.Update("Copying table Sessions_Version", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Sessions_Version");

                            //copy the User_Profile table 
                            progressMonitor.Update("Copying table User_Profile", progressCounter++);
                            // User_Profile comes after the type rewrite above and before
                            // Session_Filter and Notification_Rule.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "User_Profile");

                            //copy the Client_Repository table 
                            progressMonitor.Update("Copying table Client_Repository", progressCounter++);
                            // Client_Repository and Client_Host_Session follow Repository,
                            // Client_Host and Session, which they depend on.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Client_Repository");

                            //copy the Client_Host_Session table 
                            progressMonitor.Update("Copying table Client_Host_Session", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Client_Host_Session");

                            //copy the Session_Detail table 
                            progressMonitor.Update("Copying table Session_Detail", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session_Detail");

                            //copy the Session_Filter table 
                            progressMonitor.Update("Copying table Session_Filter", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session_Filter");

                            //copy the Notification_Rule table 
                            progressMonitor.Update("Copying table Notification_Rule", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Notification_Rule");

                            //copy the Session_File table 
                            progressMonitor.Update("Copying table Session_File", progressCounter++);
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session_File");

                            //copy the Session_Property table
                            progressMonitor.Update("Copying table Session_Property", progressCounter++);
                            // Session_Property is copied last among the session tables, after
                            // Session itself.
                            DatabaseCopyEngine.CopyTable(sourceConnection, destConnection, "Session_Property");
                        }
                    }

                    // These steps run on the new store only, after all rows are present.
                    progressMonitor.Update("Updating new repository data to complete changes", progressCounter++);
                    // Single quotes in the zone id are doubled so the value stays one SQL literal;
                    // for example O'Zone becomes 'O''Zone'.
                    newProvider.ExecuteSql(String.Format("UPDATE Repository SET Default_Time_Zone_Code = '{0}'", TimeZoneInfo.Local.Id.Replace("'", "''")), false, false);

                    //we've set it so everything will be in the local time zone, now we can make it not nullable.
                    newProvider.ExecuteSql("ALTER TABLE Repository ALTER COLUMN Default_Time_Zone_Code NVarChar(32) NOT NULL;", false, false);
                    
                    //update the generated tables
                    newProvider.ExecuteSql("IF EXISTS(SELECT 1 FROM dbo.Session_Filter) INSERT dbo.Rules_Version(Last_Version)(SELECT MAX(Version) FROM dbo.Session_Filter);", false, false);
                    // The version tables are seeded only when rows exist; with an empty source
                    // table, MAX would return null, so nothing is inserted.
                    newProvider.ExecuteSql("IF EXISTS(SELECT 1 FROM dbo.User_Profile) INSERT dbo.Users_Version(Last_Version)(SELECT MAX(Version) FROM dbo.User_Profile);", false, false);

                    //make the changes to the filesystem
                    progressMonitor.Update("Copying files and cleaning up", progressCounter++);
                    // The live file is renamed aside before the new one takes its name; if the
                    // second move fails, the finally block keeps the backup, so the original
                    // data survives that failure.
                    File.Move(oldProvider.ProviderSettings.DatabaseFileNamePath, oldProvider.ProviderSettings.DatabaseFileNamePath + ".preupgrade");
                    // After this move the temporary path no longer exists, so the temporary-file
                    // cleanup in the finally block does nothing on success.
                    File.Move(newProvider.ProviderSettings.DatabaseFileNamePath, oldProvider.ProviderSettings.DatabaseFileNamePath);
                }
                finally
                {
                    //clean up any existing temp file regardless of success
                    if (File.Exists(tempSettings.DatabaseFileNamePath))
                        File.Delete(tempSettings.DatabaseFileNamePath);

                    //delete the old file as well if it exists and the new file is in place.
                    if (File.Exists(oldProvider.ProviderSettings.DatabaseFileNamePath + ".preupgrade") && File.Exists(oldProvider.ProviderSettings.DatabaseFileNamePath))
                        File.Delete(oldProvider.ProviderSettings.DatabaseFileNamePath + ".preupgrade");

                    //delete any upgrade.lock file
                    string upgradeLock = Path.Combine(Path.GetDirectoryName(oldProvider.ProviderSettings.DatabaseFileNamePath), "upgrade_Database.lock");
                    // The lock file name differs in case from the lock name set above; on a
                    // case-insensitive file system both refer to the same file.
                    if (File.Exists(upgradeLock))
                        File.Delete(upgradeLock);
                }
            }
        }

        /// <summary>
        /// During the OnAfterSchemaUpgrade override, we perform any stuff that
        /// needs to be done after the schema has been changed, but before
        /// we have committed the transaction.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
        {
            //Here we will go through the trouble to "categorize" every session in the repository since session categorization is
            //new.  This can take a while.  No real sense in writing much progress path stuff in here either.

            using (ProgressMonitor progressMonitor = progressMonitors.NewMonitor(this, "Categorizing all existing sessions", 1))
            {
                // Categorizing runs after the rebuilt file is in place, so it works on the copied
                // sessions.
                Log.Write(LogMessageSeverity.Verbose, LogCategory, "Categorizing all existing sessions", "Since session categorization is new and is somewhat complicated we have to loop through every session and call our stored procedure to categorize the session.");
                // This runs every session through the categorization script and can take a long
                // time on a large repository; the progress monitor is given only one step.
                base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12VistaDBSessionCategorize, true);
            }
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
            //prepare for the schema upgrade by defining any functions needed
            base.ExecuteSql(CentralRepositoryDatabaseScripts.Upgrade12VistaDBPrep, true);
        }

        /// <summary>
        /// During the OnStoredProcUpgrade override, we drop and recreate any
        /// stored procedures that need to be updated or changed as part of this upgrade.
        /// </summary>
        /// <param name="progressMonitors">Progress monitor for reporting progress during long-running operations</param>
        protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
        {
            //VistaDB has no stored procedures, or at least none that we use so we're not writing an upgrade script for it.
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
        }

        #endregion DatabaseUpgradeBase Overrides
    }
}
