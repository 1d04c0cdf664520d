using System;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using Garvatec.AddIn.Search;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Server.Client;
using Garvatec.Server.Web;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// The hub serving the configuration and credentials of an add-in it loads (the search add-in, installed in the
    /// shared add-in folder and enabled in the repository's add-in settings) to the desktop's own add-in requests, from
    /// behind the license check (see <see cref="HandlerChannel"/>).
    /// </summary>
    public class HubAddInTests
    {
        private const string Secret = "hub secret";
        private static readonly string SearchAddIn = typeof(LogMessageSearchController).FullName;

        [Fact]
        public void TheHubHandsOutAndStoresTheConfigurationAndCredentialsOfAnAddInItLoads()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = OpenWithSearchAddIn(test))
            {
                channel.Execute(new AddInConfigurationUploadRequest(SearchAddIn, AddInConfigurationCategory.Common, new CommonConfig { SqlServer = "index" }));
                Assert.Equal("index", ((CommonConfig)Read(channel, AddInConfigurationCategory.Common, typeof(CommonConfig))).SqlServer);

                // The hub stores what it is sent before it asks its service to reload the add-in; that notice needs
                // the licensed hub, so the upload is answered with an error.
                AddInConfigurationUploadRequest hub = new AddInConfigurationUploadRequest(SearchAddIn, AddInConfigurationCategory.Hub, new HubConfig { UseIntegratedAuthentication = false });
                Assert.Equal(500, Assert.Throws<HttpException>(() => channel.Execute(hub)).GetHttpCode());
                Assert.False(((HubConfig)Read(channel, AddInConfigurationCategory.Hub, typeof(HubConfig))).UseIntegratedAuthentication);

                // The desktop encrypts credentials with the key the hub publishes; the hub stores them (its reload notice
                // is refused again) and hands them back encrypted with the key the desktop sends.
                StoredCredentialCollection sent = new StoredCredentialCollection(StoredCredentialScope.Remote);
                sent.SetCredentials("SearchRepository", "indexer", "word");
                AddInCredentialsUploadRequest upload = new AddInCredentialsUploadRequest(SearchAddIn, new Encryption(test.Context.PublicKey).Encrypt(sent.Export()));
                Assert.Equal(500, Assert.Throws<HttpException>(() => channel.Execute(upload)).GetHttpCode());

                StoredCredentialCollection received = new StoredCredentialCollection(StoredCredentialScope.Remote);
                AddInCredentialsGetRequest download = new AddInCredentialsGetRequest(SearchAddIn, received.PublicKey);
                channel.Execute(download);
                received.Decrypt(download.RawData);
                string account, password;
                Assert.True(received.GetCredentials("SearchRepository", out account, out password));
                Assert.Equal("indexer/word", account + "/" + password);
            }
        }

        [Fact]
        public void AddInRequestsWithoutAPublicKeyOrASignatureAreRefused()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = OpenWithSearchAddIn(test))
            {
                Assert.Equal(400, channel.Send("GET", "AddIns/" + SearchAddIn + "/Credentials.bin", null, null).StatusCode);
                channel.Key = null;
                Assert.Equal(401, Assert.Throws<HttpException>(() => Read(channel, AddInConfigurationCategory.Common, typeof(CommonConfig))).GetHttpCode());
            }
        }

        private static object Read(HandlerChannel channel, AddInConfigurationCategory category, Type type)
        {
            AddInConfigurationGetRequest request = new AddInConfigurationGetRequest(SearchAddIn, category, type);
            channel.Execute(request);
            Assert.True(request.IsValid);
            return request.Configuration;
        }

        /// <summary>
        /// Installs the search add-in in a shared add-in folder of the test's own, enables it in the repository's add-in
        /// settings, has the hub load it, and signs the channel's requests with the hub's shared secret.
        /// </summary>
        private static HandlerChannel OpenWithSearchAddIn(TestRepository test)
        {
            string programs = Path.Combine(test.DataPath, "Programs");
            string addInFolder = Path.Combine(programs, "Garvatec\\Add In");
            Directory.CreateDirectory(addInFolder);
            string assembly = typeof(LogMessageSearchController).Assembly.Location;
            File.Copy(assembly, Path.Combine(addInFolder, Path.GetFileName(assembly)));

            string settings = Path.Combine(test.RepositoryPath, "AddIns");
            Directory.CreateDirectory(settings);
            using (StreamWriter writer = new StreamWriter(Path.Combine(settings, "addInConfiguration.xml")))
            {
                new XmlSerializer(typeof(GlobalAddInConfiguration[])).Serialize(writer, new[] { new GlobalAddInConfiguration { TypeName = SearchAddIn, Enabled = true } });
            }

            // The manager takes its add-in folder from the environment when the hub first asks for it.
            string common = Environment.GetEnvironmentVariable("CommonProgramFiles(x86)");
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", programs);
            try
            {
                test.Repository.AddInManager.GetLoadedAddIn(SearchAddIn);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", common);
            }

            test.Repository.SetSharedSecret(Secret);
            return new HandlerChannel(test) { RepositoryId = Guid.NewGuid(), Scheme = SessionDataRequestAuthType.SharedSecret, Key = Secret };
        }
    }
}
