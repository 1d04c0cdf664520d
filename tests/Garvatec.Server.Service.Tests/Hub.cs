using System;
using System.IO;
using Garvatec.Data;
using Garvatec.Server.Data;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A single-repository hub in a temporary data folder whose repository is opened through its own code, as the
    /// server context opens it once licensing has let it start.
    /// </summary>
    internal sealed class Hub : IDisposable
    {
        public Hub()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "GarvatecServiceTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Configuration = new ServerConfiguration(Path.Combine(DataPath, "Server.config"));
            Configuration.ServerStorage.DataPath = DataPath;
            Context = new ServerContext(false, Configuration);
            string repositoryPath = Path.Combine(DataPath, "Repository");
            m_DatabaseFileNamePath = Path.Combine(repositoryPath, "repository.vdb4");
            VistaDBDatabaseProviderSettings settings = new VistaDBDatabaseProviderSettings { DatabaseFileNamePath = m_DatabaseFileNamePath, MultiUserMode = true };
            Repository = new CentralRepository(Context, "http://localhost/", settings, repositoryPath);
            Repository.Open(true, null);
        }

        public string DataPath { get; private set; }

        public ServerConfiguration Configuration { get; private set; }

        public ServerContext Context { get; private set; }

        public CentralRepository Repository { get; private set; }

        public void Dispose()
        {
            Repository.Dispose();
            VistaDB.Provider.VistaDBConnection.ClearPool(new VistaDB.Provider.VistaDBConnection("Data Source=" + m_DatabaseFileNamePath));
            try
            {
                Directory.Delete(DataPath, true);
            }
            catch (IOException)
            {
            }
        }

        private readonly string m_DatabaseFileNamePath;
    }
}
