/*
 * Copies the central repository, table by table, from whatever database the current provider
 * connects to into a SQL Server database, and can then point the server configuration at that
 * database. The three-argument Migrate does the work. It makes sure the destination database
 * exists and gets a SQL Server provider for it through a repository store. It then opens a source
 * and a destination connection, empties a fixed set of destination tables and copies a fixed list
 * of tables in grouped order, reporting one progress step per action. The four-argument Migrate
 * calls it first and only afterwards enables the SQL Server connector and saves the configuration.
 */
using System;
using System.Data.Common;
using Garvatec.Data;
using Garvatec.Server.Configuration;
using Garvatec.Server.Data.Entity;
using Garvatec.Server.Data.Internal;


namespace Garvatec.Server.Data
{
    /// <summary>
    /// Facilitates importing of data from an embedded VistaDB database into a SQL Server database
    /// </summary>
    public class CentralRepositoryMigrator
    {
        /// <summary>
        /// Copies all central repository data from the current database provider into a new SQL Server database based on the provided settings.
        /// </summary>
        public void Migrate(DatabaseProviderBase currentProvider, SqlDatabaseProviderSettings destinationSettings, ProgressMonitorStack progressMonitors)
        {
            // Post-incremented on every Update call, so the first message reports 0 and each later
            // message reports one more than the one before. The copy calls report no progress of
            // their own, so this counter is the only progress the monitor sees.
            int step = 0;

            //We fake out some granular progress reporting here since most of the steps don't have progress updates.
            const int totalProgress = 78;
            
            // The monitor is disposed when this block ends, whether the migration finishes or an
            // exception escapes. Its total is the fixed constant above and is not computed from
            // the number of Update calls, so adding or removing steps leaves it unchanged.
            using (ProgressMonitor progressMonitor = progressMonitors.NewMonitor(this, "Copying Embedded Database to SQL Server", totalProgress))
            {
                // Reported with step 0 before any database work, so the monitor shows activity
                // even if creating the database takes a while.
                progressMonitor.Update("Creating new database", step++);
                // Runs before the store below is built, so the store is created against a database
                // that already exists on the server named in the destination connection string.
                SqlDatabaseProvider.EnsureDatabaseExists(destinationSettings.ConnectionString);

                //to get this to work we use the entity framework - store the full provider define, but put the connection string in the desired location
                var destinationStore = new RepositoryRelationalStore(destinationSettings, null);
                // The cast throws InvalidCastException if the store's provider is not a
                // SqlDatabaseProvider, which stops the migration before any connection is created
                // or any table is touched.
                var destinationProvider = (SqlDatabaseProvider)destinationStore.Database.Provider;

                // The source connection comes from the caller's provider and the destination from
                // the SQL Server provider. The nested using blocks dispose the destination first
                // and then the source, including when a truncate or copy throws.
                using (DbConnection sourceConnection = currentProvider.CreateConnection())
                {
                    // Built from the provider obtained through the store rather than directly from
                    // the destination settings, so both the store and this connection target the
                    // same database.
                    using (DbConnection destinationConnection = destinationProvider.CreateConnection())
                    {
                        // Every truncation below happens before the first copy, so each table
                        // emptied here holds only the rows copied from the source. Tables not in
                        // this list, such as Environment or Product, are copied without being
                        // emptied first.
                        progressMonitor.Update("Preparing new database", step++);
                        // Repository and Repository_Attribute are refilled later in the common
                        // group, while User_Profile is refilled only in the first dependent group.
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Repository");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Repository_Attribute");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "User_Profile");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Application_Metric_Interval");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Application_Type");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Boot_Mode");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Client_Repository_Status");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Filter_Operator");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Folder_Type");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Issue_Note_Category");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Issue_Status");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Log_Content_Element");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Log_Content_Search_Action");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Log_Message_Severity");
                        // Notification_Event and User_Profile are the only truncated tables that
                        // are copied back in a dependent group rather than with the common tables.
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Notification_Event");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Notification_Source");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Notification_Type");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Processor_Architecture");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Release_Type");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Session_Collection_Action");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Session_Event_Action");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Session_Status");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "User_Type");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Folders_Version");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Issues_Version");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Rules_Version");
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Sessions_Version");
                        // All 28 TruncateTable calls finish under the single "Preparing new
                        // database" step, so the counter does not move while they run.
                        DatabaseCopyEngine.TruncateTable(destinationConnection, "Users_Version");

                        //Common Tables

                        progressMonitor.Update("Copying table Application_Metric_Interval", step++);
                        // CopyTable takes one table name for both connections, so the table must
                        // exist under the same name in the source and in the destination.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Application_Metric_Interval");

                        progressMonitor.Update("Copying table Application_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Application_Type");

                        progressMonitor.Update("Copying table Boot_Mode", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Boot_Mode");

                        progressMonitor.Update("Copying table Client_Host", step++);
                        // Client_Host is copied here without a prior truncation, unlike most
                        // tables in this group.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Client_Host");

                        progressMonitor.Update("Copying table Client_Repository_Status", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Client_Repository_Status");

                        progressMonitor.Update("Copying table Environment", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Environment");

                        progressMonitor.Update("Copying table Filter_Operator", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Filter_Operator");

                        progressMonitor.Update("Copying table Folders_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Folders_Version");

                        progressMonitor.Update("Copying table Folder_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Folder_Type");

                        progressMonitor.Update("Copying table Issue_Link_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Issue_Link_Type");

                        progressMonitor.Update("Copying table Issue_Name", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Issue_Name");

                        progressMonitor.Update("Copying table Issue_Note_Category", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Issue_Note_Category");

                        progressMonitor.Update("Copying table Issue_Status", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Issue_Status");

                        progressMonitor.Update("Copying table Issues_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Issues_Version");

                        progressMonitor.Update("Copying table Log_Content_Element", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Log_Content_Element");

                        progressMonitor.Update("Copying table Log_Content_Search", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Log_Content_Search");

                        progressMonitor.Update("Copying table Log_Content_Search_Action", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Log_Content_Search_Action");

                        progressMonitor.Update("Copying table Log_Message_Severity", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Log_Message_Severity");

                        progressMonitor.Update("Copying table Mailbox", step++);
                        // Mailbox is copied in the common group, ahead of Mailbox_Tracking in the
                        // first dependent group.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Mailbox");

                        progressMonitor.Update("Copying table Method_Source_Info", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Method_Source_Info");

                        progressMonitor.Update("Copying table Notification_Source", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Notification_Source");

                        progressMonitor.Update("Copying table Notification_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Notification_Type");

                        progressMonitor.Update("Copying table Promotion_Level", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Promotion_Level");

                        progressMonitor.Update("Copying table Processor_Architecture", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Processor_Architecture");

                        progressMonitor.Update("Copying table Product", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Product");

                        progressMonitor.Update("Copying table Product_Application_Mapping_Rule", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Product_Application_Mapping_Rule");

                        progressMonitor.Update("Copying table Release_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Release_Type");

                        progressMonitor.Update("Copying table Repository", step++);
                        // Repository is copied before Repository_Attribute and
                        // Repository_Submission_Metric, which follow it in the same group.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Repository");

                        progressMonitor.Update("Copying table Repository_Attribute", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Repository_Attribute");

                        progressMonitor.Update("Copying table Repository_Submission_Metric", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Repository_Submission_Metric");

                        progressMonitor.Update("Copying table Rules_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Rules_Version");

                        progressMonitor.Update("Copying table Session_Collection_Action", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Collection_Action");

                        progressMonitor.Update("Copying table Session_Event_Action", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Event_Action");

                        progressMonitor.Update("Copying table Session_Status", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Status");

                        progressMonitor.Update("Copying table Sessions_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Sessions_Version");

                        progressMonitor.Update("Copying table User_Type", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "User_Type");

                        progressMonitor.Update("Copying table Users_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Users_Version");

                        //Dependent Tables
                        progressMonitor.Update("Copying table Application", step++);
                        // The first dependent group starts only after every common table has been
                        // copied. When adding a table, place it in a group that comes after every
                        // table its rows refer to.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Application");

                        progressMonitor.Update("Copying table Client_Repository", step++);
                        // Client_Repository_Status has already been copied in the common group by
                        // the time Client_Repository is copied.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Client_Repository");

                        progressMonitor.Update("Copying table Mailbox_Tracking", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Mailbox_Tracking");

                        progressMonitor.Update("Copying table Notification_Event", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Notification_Event");

                        progressMonitor.Update("Copying table User_Profile", step++);
                        // User_Profile is refilled here after being emptied during preparation,
                        // and it is copied ahead of User_Profile_Favorite_Application later in
                        // this group.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "User_Profile");

                        progressMonitor.Update("Copying table Application_Metric", step++);
                        // Application_Metric and Application_Version follow Application in this
                        // group, so Application's rows are already in the destination when they
                        // are copied.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Application_Metric");

                        progressMonitor.Update("Copying table Application_Version", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Application_Version");

                        progressMonitor.Update("Copying table Session", step++);
                        // Session is copied ahead of Session_Filter in this group and ahead of the
                        // Session_ tables in the two later groups.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session");

                        progressMonitor.Update("Copying table Session_Filter", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Filter");

                        progressMonitor.Update("Copying table User_Profile_Favorite_Application", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "User_Profile_Favorite_Application");

                        //Dependent Tables Again
                        progressMonitor.Update("Copying table Client_Host_Session", step++);
                        // The second dependent group starts only after the whole first dependent
                        // group. Client_Host_Session is therefore copied after both Client_Host
                        // and Session.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Client_Host_Session");

                        progressMonitor.Update("Copying table Notification_Rule", step++);
                        // Notification_Rule and Notification_Suppression_Rule are copied after
                        // Notification_Event, Notification_Source and Notification_Type are
                        // already in the destination.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Notification_Rule");

                        progressMonitor.Update("Copying table Notification_Suppression_Rule", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Notification_Suppression_Rule");

                        progressMonitor.Update("Copying table Session_Detail", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Detail");

                        progressMonitor.Update("Copying table Session_File", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_File");

                        progressMonitor.Update("Copying table Session_Fragment_File", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Fragment_File");

                        progressMonitor.Update("Copying table Session_Property", step++);
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Property");

                        //Dependent Tables Yet Again
                        progressMonitor.Update("Copying table Session_Analysis", step++);
                        // Session_Analysis and Session_Categorization form the last group and are
                        // the final tables copied, after Session and the second group's session
                        // tables.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Analysis");

                        progressMonitor.Update("Copying table Session_Categorization", step++);
                        // Once this copy returns, both using blocks end, disposing the destination
                        // and then the source connection before the final progress message.
                        DatabaseCopyEngine.CopyTable(sourceConnection, destinationConnection, "Session_Categorization");
                    }
                }

                // Reported after both connections are disposed; it is the last Update before the
                // monitor is disposed, and no further work follows it in this method.
                progressMonitor.Update("Committing migration", step++);
            }
        }

        /// <summary>
        /// Copies all central repository data from the current database provider into a new SQL Server database based on the provided settings.
        /// Also updates the configuration file to use the new settings.
        /// </summary>
        public void Migrate(DatabaseProviderBase currentProvider, ServerConfiguration currentConfiguration, SqlDatabaseProviderSettings destinationSettings, ProgressMonitorStack progressMonitors)
        {
            // Any exception from the migration leaves this method before the settings below
            // change, so the configuration is switched only when every truncate and copy has
            // returned.
            Migrate(currentProvider, destinationSettings, progressMonitors);

            //once we've successfully migrated, we need to update the configuration
            currentConfiguration.SqlServerConnector.Enabled = true;
            // Taken from the same settings the copy wrote to, so the saved configuration points at
            // the database that was just filled.
            currentConfiguration.SqlServerConnector.ConnectionString = destinationSettings.ConnectionString;
            // Called last, after Enabled and ConnectionString have both been set, so the save
            // includes both changes.
            currentConfiguration.Save();
        }

    }
}
