/*
 * Gives each test its own hub repository in a new folder under the temp path. The constructor aims
 * the server configuration at that folder, builds a server context, and opens a CentralRepository
 * over a multi-user VistaDB file there. Dispose must run last: it closes the repository, clears
 * the connection pool for that database file, and only then deletes the folder.
 */
using System;
using System.IO;
using Garvatec.Data;
using Garvatec.Server.Data;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// A hub repository in a temporary data folder, opened (created and upgraded) through its own code.
    /// </summary>
    public sealed class TestRepository : IDisposable
    {
        public TestRepository()
        {
            // A GUID in "N" form names each instance's folder, so parallel tests never share a
            // database.
            DataPath = Path.Combine(Path.GetTempPath(), "GarvatecServerTests", Guid.NewGuid().ToString("N"));
            RepositoryPath = Path.Combine(DataPath, "Repository");
            Directory.CreateDirectory(DataPath);

            Configuration = new ServerConfiguration(Path.Combine(DataPath, "Server.config"));
            Configuration.ServerStorage.DataPath = DataPath;
            Context = new ServerContext(true, Configuration);

            VistaDBDatabaseProviderSettings settings = new VistaDBDatabaseProviderSettings
            {
                DatabaseFileNamePath = DatabaseFileNamePath,
                MultiUserMode = true
            };
            // The repository path lies inside DataPath, so one recursive delete in Dispose removes
            // everything it wrote.
            Repository = new CentralRepository(Context, "http://localhost/", settings, RepositoryPath);
            Repository.Open(true, null);
        }

        public string DataPath { get; private set; }

        public string RepositoryPath { get; private set; }

        public string DatabaseFileNamePath
        {
            get { return Path.Combine(RepositoryPath, "repository.vdb4"); }
        }

        public ServerConfiguration Configuration { get; private set; }

        public ServerContext Context { get; private set; }

        public CentralRepository Repository { get; private set; }

        /// <summary>
        /// Adds a session file to the repository, as an upload does, and analyses the session.
        /// </summary>
        public void AddAnalysedSession(string sessionFile, Guid sessionId)
        {
            using (MemoryStream upload = new MemoryStream(File.ReadAllBytes(sessionFile)))
            {
                // AddSession must report true, or the analysis below would run against a session
                // that was never stored.
                Assert.True(Repository.AddSession(upload));
            }

            new SessionAnalysisEngine(Context).AnalyzeSession(Repository, sessionId);
        }

        public void Dispose()
        {
            Repository.Dispose();
            // Pooled connections can keep the database file open; clearing the pool first lets the
            // folder be deleted.
            VistaDB.Provider.VistaDBConnection.ClearPool(new VistaDB.Provider.VistaDBConnection("Data Source=" + DatabaseFileNamePath));
            try
            {
                // A folder that is still locked stays behind in the temp path rather than failing
                // the test.
                Directory.Delete(DataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
