/*
 * Runs the hub's session protocol end to end through a HandlerChannel over a fresh TestRepository:
 * an agent uploads a session in parts, and a desktop subscribes and then lists, downloads and
 * unsubscribes. It also checks that bad credentials, unroutable paths, unknown add-ins and
 * licensed configuration are refused. Send returns the exchange, and the tests check its status
 * code; Execute throws HttpException on refusal, and the tests read the code from that. Subscribe
 * must run before any token-signed Execute call, because it leaves the channel on the
 * ClientRepository scheme holding the issued token.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Serialization;
using Garvatec.Monitor;
using Garvatec.Server.Client;
using Garvatec.Server.Data;
using Garvatec.Server.Web;
using Xunit;

namespace Garvatec.Server.Tests
{
    /// <summary>
    /// The hub's session protocol as the desktop and agents use it, from behind the license check: the requests go
    /// through the module's routing into the handler's methods for their commands (see <see cref="HandlerChannel"/>).
    /// </summary>
    public class HubProtocolTests
    {
        /// <summary>
        /// Subscribe stores this value as the repository's shared secret and signs the registration
        /// with it, so both sides always match.
        /// </summary>
        private const string Secret = "hub secret";

        [Fact]
        public void AgentUploadsAHeaderAndItsFileInChunksAndTheDesktopListsAndDownloadsTheSession()
        {
            // The agent produces a real session file; its bytes and header drive every upload and
            // comparison below.
            string sessionFile = AgentProgram.Run();
            byte[] content = File.ReadAllBytes(sessionFile);
            SessionHeader header = LocalRepository.LoadSessionHeader(sessionFile);
            Guid clientId = Guid.NewGuid();

            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                // The agent sends the header, then the file in two parts; a part that would leave a gap is refused.
                string session = "Hosts/" + Guid.NewGuid() + "/Sessions/" + header.Id;
                // The header goes up first as a PUT of the serialized index update, answered with
                // 201 Created.
                AssertStatus(201, channel.Send("PUT", session + "/session.hdr", "application/octet-stream", new IndexUpdate(header).ToByteArray()));
                // FileSize carries the whole length, so the hub can tell a partial part from a
                // completing one.
                string file = session + "/Files/" + header.FileId + ".glf?FileSize=" + content.Length;
                int half = content.Length / 2;
                AssertStatus(200, channel.Send("POST", file + "&Start=0", "application/octet-stream", content.Take(half).ToArray()));
                // Starting at half + 1 skips one byte. For a 1001-byte file, half is 500: the
                // first part covers 0..499, and a part at 501 would leave byte 500 unwritten, so
                // it gets 400.
                AssertStatus(400, channel.Send("POST", file + "&Start=" + (half + 1), "application/octet-stream", content.Skip(half + 1).ToArray()));
                using (SHA1 sha1 = SHA1.Create())
                {
                    // The channel takes the whole file's SHA-1 as BitConverter's dash-separated
                    // hex, set before the part that completes the upload.
                    channel.Hash = BitConverter.ToString(sha1.ComputeHash(content));
                }

                // The accepted parts, 0..half-1 and half..end, cover every byte. Complete and
                // SessionComplete mark both the file and the session as finished.
                AssertStatus(200, channel.Send("POST", file + "&Start=" + half + "&Complete=true&SessionComplete=true", "application/octet-stream", content.Skip(half).ToArray()));

                // The desktop subscribes with the hub's shared secret, takes its access token and reads the session.
                Subscribe(test, channel, clientId);
                SessionsVersionGetRequest version = new SessionsVersionGetRequest();
                channel.Execute(version);
                // The hub reports the same sessions version that its repository holds.
                Assert.Equal(test.Repository.GetSessionsVersion(), version.SessionsVersion);

                SessionHeadersGetRequest headers = new SessionHeadersGetRequest(0);
                channel.Execute(headers);
                // The repository started empty, so the uploaded session is the only one listed.
                SessionXml listed = Assert.Single(headers.Sessions.sessions);
                Assert.Equal(header.Id, new Guid(listed.id));
                Assert.Equal(AgentProgram.Product, listed.sessionDetail.productName);

                SessionFilesGetRequest files = new SessionFilesGetRequest(header.Id);
                channel.Execute(files);
                Assert.Equal(header.FileId, new Guid(Assert.Single(files.Files.files).id));

                // The file is downloaded both plainly and with compression; both must give back
                // the uploaded bytes exactly.
                Assert.Equal(content, Download(channel, new SessionDownloadRequest(clientId, header.Id, header.FileId)));
                Assert.Equal(content, Download(channel, new SessionDownloadRequest(clientId, header.Id, header.FileId) { EnableCompression = true }));

                // The desktop records how far it has read, and reads the hub's submission counts.
                channel.Execute(new SessionsVersionUploadRequest(clientId, version.SessionsVersion));
                ClientRepositoryXml subscription;
                test.Repository.GetClientRepository(clientId, out subscription);
                // Uploading the sessions version is checked by reading the stored subscription's
                // currentSessionsVersion.
                Assert.Equal(version.SessionsVersion, subscription.currentSessionsVersion);
                SubmissionMetricsGetRequest metrics = new SubmissionMetricsGetRequest();
                channel.Execute(metrics);
                Assert.NotNull(metrics.SubmissionMetrics);

                // Once it unsubscribes, its token no longer opens the hub.
                channel.Execute(new ClientRepositoryDeleteRequest(clientId));
                Assert.False(test.Repository.ClientRepositoryExists(clientId));
                // The channel still holds the deleted repository's token, and the hub now answers
                // it with 401.
                Assert.Equal(401, Assert.Throws<HttpException>(() => channel.Execute(new SessionHeadersGetRequest(0))).GetHttpCode());
            }
        }

        [Fact]
        public void AnUploadThatTheAgentRestartsAfterDeletingItsPartMustBeginAgain()
        {
            // Without a header upload, the file part stands alone under random host, session and
            // file ids.
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                string file = "Hosts/" + Guid.NewGuid() + "/Sessions/" + Guid.NewGuid() + "/Files/" + Guid.NewGuid() + ".glf";
                // The first 5 of 10 bytes are accepted as a partial part.
                AssertStatus(200, channel.Send("POST", file + "?FileSize=10&Start=0", "application/octet-stream", new byte[5]));
                AssertStatus(200, channel.Send("DELETE", file, null, null));
                // After the DELETE nothing is stored, so continuing at byte 5 is a gap and is
                // refused with 400.
                AssertStatus(400, channel.Send("POST", file + "?FileSize=10&Start=5", "application/octet-stream", new byte[5]));
                // Starting again at byte 0 is accepted, as for a new upload.
                AssertStatus(200, channel.Send("POST", file + "?FileSize=10&Start=0", "application/octet-stream", new byte[5]));
            }
        }

        [Fact]
        public void RequestsWithoutTheRightCredentialAreRefused()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                Guid clientId = Guid.NewGuid();
                // The channel is signed with a valid token first, so each refusal below comes from
                // the credential that replaces it.
                Subscribe(test, channel, clientId);

                // A token the hub did not issue.
                channel.Key = "not the token";
                Assert.Equal(401, Assert.Throws<HttpException>(() => channel.Execute(new SessionHeadersGetRequest(0))).GetHttpCode());

                // A wrong shared secret registers no repository, and an unsigned request reads no metrics.
                channel.Scheme = SessionDataRequestAuthType.SharedSecret;
                channel.Key = "wrong secret";
                // With a wrong secret, the registration PUT gets 401 and stores nothing.
                AssertStatus(401, channel.Send("PUT", "Repositories/" + Guid.NewGuid() + "/Repository.xml", "text/xml", new byte[0]));
                channel.Key = null;
                // The scheme is still SharedSecret here, but with no key; metrics need a signed
                // request.
                Assert.Equal(401, Assert.Throws<HttpException>(() => channel.Execute(new SubmissionMetricsGetRequest())).GetHttpCode());
            }
        }

        [Fact]
        public void ARepositoryPutsOnlyTheRegistrationOfTheIdItIsSignedFor()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                Guid otherId = Guid.NewGuid();
                // The repository under otherId is registered with host name "desktop" by
                // Subscribe; this is checked below to show it was left untouched.
                Subscribe(test, channel, otherId);
                Guid clientId = Guid.NewGuid();
                // Subscribing second leaves the channel signed with clientId's token.
                Subscribe(test, channel, clientId);

                // Signed as one repository, a registration carrying another repository's id is refused and stores nothing.
                XmlSerializer serializer = new XmlSerializer(typeof(ClientRepositoryXml));
                using (MemoryStream registration = new MemoryStream())
                {
                    serializer.Serialize(registration, DataConverter.ToClientRepositoryXml(otherId, "elsewhere", "other key", "Active", DateTimeOffset.Now, 0, null, DateTimeOffset.Now));
                    // The URL and the signature name clientId, but the body carries otherId, so
                    // the hub answers 400.
                    AssertStatus(400, channel.Send("PUT", "Repositories/" + clientId + "/Repository.xml", "text/xml", registration.ToArray()));
                }

                ClientRepositoryXml other;
                test.Repository.GetClientRepository(otherId, out other);
                // The host name is still "desktop" and not "elsewhere", so the refused PUT changed
                // nothing.
                Assert.Equal("desktop", other.hostName);
            }
        }

        [Fact]
        public void TheModuleRefusesPathsItCannotRouteAndTheHandlerVerbsItDoesNotServe()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                // No subscription is made, so these requests go out without a token, and the
                // status comes from routing and verb checks.
                AssertStatus(400, channel.Send("GET", "Unknown.xml", null, null));
                AssertStatus(404, channel.Send("GET", "Sessions/12345/session.glf", null, null));
                AssertStatus(400, channel.Send("GET", "Hosts/" + Guid.NewGuid(), null, null));
                AssertStatus(400, channel.Send("GET", "Repositories/" + Guid.NewGuid() + "/Repository.xml/More", null, null));
                // The path is known but the verb is not served, so the answer is 405.
                AssertStatus(405, channel.Send("DELETE", "SessionsVersion.xml", null, null));
                // Putting a session description under Sessions is forbidden with 403 rather than
                // routed.
                AssertStatus(403, channel.Send("PUT", "Sessions/" + Guid.NewGuid() + "/session.xml", "text/xml", new byte[0]));
            }
        }

        [Fact]
        public void AddInRequestsForAnAddInTheHubDoesNotHaveAreNotFound()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                Subscribe(test, channel, Guid.NewGuid());
                // A name the hub has no add-in for gives 404, both for configuration and for
                // credentials.
                Assert.Equal(404, Assert.Throws<HttpException>(() => channel.Execute(new AddInConfigurationGetRequest("Missing", AddInConfigurationCategory.Hub, typeof(object)))).GetHttpCode());
                Assert.Equal(404, Assert.Throws<HttpException>(() => channel.Execute(new AddInCredentialsGetRequest("Missing", "client key"))).GetHttpCode());
            }
        }

        [Fact]
        public void TheHubConfigurationStaysBehindTheLicenseCheck()
        {
            using (TestRepository test = new TestRepository())
            using (HandlerChannel channel = new HandlerChannel(test))
            {
                // These checks run without a license, so fetching Configuration.xml throws instead
                // of returning a status.
                Assert.Throws<GarvatecServerException>(() => channel.Send("GET", "Configuration.xml", null, null));
                Assert.Throws<GarvatecLicenseException>(() => ServerContext.LicenseKey);
            }
        }

        /// <summary>
        /// Executes the download, copies its session stream into memory and returns the bytes.
        /// Disposing the request at the end frees whatever it holds, both streams included.
        /// </summary>
        private static byte[] Download(HandlerChannel channel, SessionDownloadRequest download)
        {
            using (download)
            {
                channel.Execute(download);
                using (Stream stream = download.GetSessionStream())
                using (MemoryStream copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }

        private static void AssertStatus(int expected, HandlerWorkerRequest exchange)
        {
            // A failed check reports the actual code and its description.
            Assert.True(exchange.StatusCode == expected, exchange.StatusCode + " " + exchange.StatusDescription);
        }

        /// <summary>
        /// Order matters here. The shared secret is set on the repository and the channel before
        /// registering. The key is then cleared to fetch AccessToken.bin, and the channel switches
        /// to the token scheme. Each call starts again from SharedSecret, so calling it a second
        /// time works after an earlier call left the channel on a token.
        /// </summary>
        private static void Subscribe(TestRepository test, HandlerChannel channel, Guid clientId)
        {
            test.Repository.SetSharedSecret(Secret);
            channel.RepositoryId = clientId;
            channel.Scheme = SessionDataRequestAuthType.SharedSecret;
            channel.Key = Secret;
            XmlSerializer serializer = new XmlSerializer(typeof(ClientRepositoryXml));
            using (MemoryStream subscription = new MemoryStream())
            {
                serializer.Serialize(subscription, DataConverter.ToClientRepositoryXml(clientId, "desktop", "key", "Active", DateTimeOffset.Now, 0, null, DateTimeOffset.Now));
                byte[] answer = channel.UploadData("Repositories/" + clientId + "/Repository.xml", "PUT", "text/xml", subscription.ToArray(), null, -1);
                // The hub echoes the stored registration; its id must be the one just registered.
                Assert.Equal(clientId, new Guid(((ClientRepositoryXml)serializer.Deserialize(new MemoryStream(answer))).id));
            }

            channel.Key = null;
            string token = channel.Send("GET", "Repositories/" + clientId + "/AccessToken.bin", null, null).ResponseText;
            channel.Scheme = SessionDataRequestAuthType.ClientRepository;
            channel.Key = token;
        }
    }
}
