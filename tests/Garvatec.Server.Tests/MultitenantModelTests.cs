/*
 * Builds the multitenant management tables in a temporary embedded-database file. It stores one
 * cluster with a tenant, a user linked to that tenant and an application server, then reads them
 * back through a second context the way the hub's management code queries them. Writing and
 * reading use separate contexts over one provider, so the assertions see what reached the file
 * rather than objects still tracked in memory. The finally block clears the file's connection pool
 * before deleting the folder.
 */
using System;
using System.Data.Entity;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Garvatec.Data;
using Garvatec.Server.Data.Entity.Internal;
using Garvatec.Server.Management;
using Garvatec.Server.Management.Entity;
using VistaDB.Provider;
using Xunit;
using ServerStatus = Garvatec.Server.Management.ServerStatus;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// The management model of a multitenant hub. Its database is SQL Server's, so here the tables of the management
    /// script are made in the embedded database the single-tenant hub runs on, and the model is used over them
    /// through the same connection the management repository gives it. (The tenants built from the model name their
    /// SQL Server databases through a connection string builder Mono does not complete, so they are not made here.)
    /// </summary>
    public class MultitenantModelTests
    {
        [Fact]
        public void TenantIsStoredOnItsClusterWithItsUsersAndReadBackAsTheHubQueriesIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GarvatecServerTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            VistaDBDatabaseProviderSettings settings = new VistaDBDatabaseProviderSettings { DatabaseFileNamePath = Path.Combine(folder, "management.vdb4"), MultiUserMode = true };
            try
            {
                // The tables must exist before the provider and the contexts are made over the
                // file.
                CreateTables(settings.DatabaseFileNamePath);
                DatabaseProviderBase provider = new VistaDBDatabaseProvider(settings, false);

                using (CoreContext context = new CoreContext(new GarvatecConnection(provider)))
                {
                    // The status row's Name is the enum member's name, which stored.Status.Value
                    // is expected to turn back into ServerStatus.Available below.
                    Management.Entity.ServerStatus available = new Management.Entity.ServerStatus { Name = ServerStatus.Available.ToString(), Caption = "Available" };
                    // The cluster's storage server points at the test folder itself.
                    Cluster cluster = new Cluster
                    {
                        Name = "Main", ExternalDnsName = "hub.example.com", Status = available,
                        DefaultDatabaseServer = new DatabaseServer { ServerInstanceName = "sql01", UseIntegratedAuth = true },
                        DefaultStorageServer = new StorageServer { ServerUncPath = folder }
                    };
                    // The tenant reuses the cluster's default database and storage servers, so one
                    // row of each is shared. ExpiringOn a day in the past lets the read-back check
                    // an expired trial.
                    TenantRepository tenant = new TenantRepository
                    {
                        Name = "Acme", Cluster = cluster, Status = available, FileRepositoryPath = "Acme", IndexDatabase = "Hub_Acme", IsTrial = true,
                        DatabaseServer = cluster.DefaultDatabaseServer, StorageServer = cluster.DefaultStorageServer, ExpiringOn = DateTimeOffset.Now.AddDays(-1)
                    };
                    CommonUserProfile user = new CommonUserProfile { UserName = "ann@example.com", Type = new CommonUserType { Name = "full", Caption = "Full" } };
                    // Only the link row and the application server are added explicitly. The
                    // tenant, cluster, servers, status, user and user type are reached through
                    // navigation properties, so Entity Framework adds and saves them in the same
                    // SaveChanges.
                    context.Set<UserRepository>().Add(new UserRepository { Repository = tenant, UserProfile = user });
                    context.Set<ApplicationServer>().Add(new ApplicationServer { Name = Environment.MachineName, Cluster = cluster, Status = available, SupportsTransport = true });
                    context.SaveChanges();
                }

                using (CoreContext context = new CoreContext(new GarvatecConnection(provider)))
                {
                    // The queries of ManagementRepository.RefreshStatus, GetTenantRepository and Account.GetUserRepositories.
                    ApplicationServer server = context.Set<ApplicationServer>().Include("Cluster").Single(s => s.Name == Environment.MachineName);
                    Assert.Equal("http://hub.example.com/", server.Cluster.BaseAddress());

                    TenantRepository stored = context.Set<TenantRepository>().Include("Cluster").Include("DatabaseServer").Include("Redirect").Include("StorageServer").Include("Status")
                        .Single(r => r.Name == "Acme");
                    // The tenant and the server were given the same cluster object, so they share
                    // one cluster id.
                    Assert.Equal(server.ClusterId, stored.ClusterId);
                    Assert.Equal(stored.Id, context.Set<UserRepository>().Include(u => u.UserProfile).Include(u => u.Repository)
                        .Where(u => u.UserProfile.UserName == "ann@example.com").Select(r => r.Repository).Single().Id);

                    Assert.Equal(ServerStatus.Available, stored.Status.Value);
                    Assert.Equal("sql01", stored.DatabaseServer.ServerInstanceName);
                    // No redirect was set, so the included Redirect reads back as null.
                    Assert.Null(stored.Redirect);
                    Assert.True(((DateTimeOffset?)stored.ExpiringOn) < DateTimeOffset.Now);
                }
            }
            finally
            {
                // The pool is cleared through a connection on the same data source before the
                // folder and its database file are deleted.
                VistaDBConnection.ClearPool(new VistaDBConnection("Data Source=" + settings.DatabaseFileNamePath));
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Makes the management script's tables (all but the event queue's, which is SQL Server's own) in a new file.
        /// </summary>
        private static void CreateTables(string fileNamePath)
        {
            string script;
            using (Stream resource = typeof(ManagementRepository).Assembly.GetManifestResourceStream("Garvatec.Server.Resources.Garvatec_Core_Ref.sql.gz"))
            using (StreamReader reader = new StreamReader(new GZipStream(resource, CompressionMode.Decompress)))
            {
                script = reader.ReadToEnd();
            }

            // An empty file is written at the path before the connection opens on it.
            File.WriteAllBytes(fileNamePath, new byte[0]);
            using (VistaDBConnection connection = new VistaDBConnection("Data Source=" + fileNamePath))
            {
                connection.Open();
                // The statements run from the first CREATE TABLE up to, but not including, the
                // Event_Queue table, so everything before the tables and from that table on is
                // skipped. Both markers must be present, with Event_Queue after the first, or
                // Substring throws.
                int start = script.IndexOf("CREATE TABLE", StringComparison.Ordinal);
                // Splitting on ';' leaves pieces such as the text after the last statement, and
                // only pieces containing CREATE run. For example, "CREATE TABLE a (x int); CREATE
                // TABLE b (y int); " splits into three pieces, of which two run.
                foreach (string statement in script.Substring(start, script.IndexOf("CREATE TABLE dbo.Event_Queue", StringComparison.Ordinal) - start).Split(';').Where(s => s.Contains("CREATE")))
                {
                    using (VistaDBCommand command = new VistaDBCommand(statement, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
