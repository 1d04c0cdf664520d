/*
 * Tests run against one user repository fixture that has already merged agent session files for
 * two products, two sessions for the first and one for the second. Each test reads or changes that
 * shared repository: it merges again, fills folders, marks sessions new or read, or removes a
 * session and merges it back. One test builds a separate index in a temporary folder to check a
 * page size change. Count checks such as the three session rows hold only while every session is
 * present, so the test that removes a session merges its file back before it ends.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Server.Data;
using Xunit;

namespace Garvatec.Repository.Tests
{
    /// <summary>
    /// Tests in one xUnit collection share a single fixture instance and are not run in parallel
    /// with each other, so they take turns on the same repository.
    /// </summary>
    [Collection(UserRepositoryCollection.Name)]
    public class UserRepositoryTests
    {
        /// <summary>
        /// The fixture owns the repository and the session files, and these tests only use them.
        /// </summary>
        private readonly UserRepositoryFixture m_Fixture;

        public UserRepositoryTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        /// <summary>
        /// Each call makes a new stack, which the using blocks below dispose once the repository
        /// call returns.
        /// </summary>
        private static ProgressMonitorStack Monitors()
        {
            return new ProgressMonitorStack("Repository Tests");
        }

        [Fact]
        public void MergingProductFoldersIndexesTheAgentsSessionsOnce()
        {
            // Every test takes the repository from the fixture, so changes made by one test are
            // seen by the tests that run after it.
            Data.Repository repository = m_Fixture.Repository;
            Assert.Equal(PathType.User, repository.PathType);

            // A second merge of the same files finds the sessions known and adds none.
            m_Fixture.Merge(m_Fixture.ProductFolder(UserRepositoryFixture.Alpha));

            // GetSessions returns a data set whose first table has one row per indexed session, so
            // a second merge that indexed a session again would make more than three rows.
            DataRow[] rows = repository.GetSessions().Tables[0].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(3, rows.Length);
            Assert.Equal(new[] { UserRepositoryFixture.AlphaConsole, UserRepositoryFixture.AlphaConsole, UserRepositoryFixture.BetaService },
                rows.Select(row => (string)row["Application_Name"]).OrderBy(name => name));
            // The statuses are looked up by id in the order the fixture gives the ids, and the
            // first alpha session ended normally while the second crashed; Single also fails if an
            // id is missing or listed twice.
            SessionStatus[] statuses = m_Fixture.SessionIds(UserRepositoryFixture.Alpha).Select(id => repository.Sessions.Single(session => session.Id == id).Status).ToArray();
            Assert.Equal(SessionStatus.Normal, statuses[0]);
            Assert.Equal(SessionStatus.Crashed, statuses[1]);
            Guid beta = m_Fixture.SessionIds(UserRepositoryFixture.Beta).Single();
            Assert.Equal(beta, repository.GetSession(beta).Id);

            // The products list names each product's applications and the versions that ran.
            Assert.Equal(new[] { UserRepositoryFixture.Alpha, UserRepositoryFixture.Beta }, repository.Products.Select(product => product.Name));
            // Products[0] is the alpha product by the check above, and Single requires that
            // product to have exactly one application.
            IRepositoryApplication application = repository.Products[0].Applications.Single();
            Assert.Equal(UserRepositoryFixture.AlphaConsole, application.Name);
            // Both alpha sessions come from one application, so the version of the first one must
            // be the single version listed for it.
            Version version = repository.Sessions.First(session => session.Product == UserRepositoryFixture.Alpha).ApplicationVersion;
            Assert.Equal(version, application.Versions.Single().Version);
        }

        [Fact]
        public void FoldersHoldTheSessionsPutInThem()
        {
            Data.Repository repository = m_Fixture.Repository;
            // A new Guid in each folder name keeps the folders of different tests apart, since
            // folder names must be unique regardless of case.
            RepositoryFolder folder = repository.Folders.Add("Alpha runs " + Guid.NewGuid(), RepositoryFolderType.Normal);
            // The third argument is a search filter on the product name column, and the beta
            // session is copied into this folder.
            RepositoryFolder search = repository.Folders.Add("Beta search " + Guid.NewGuid(), RepositoryFolderType.Search, "Product_Name = 'RepoBeta'");
            Guid[] alpha = m_Fixture.SessionIds(UserRepositoryFixture.Alpha);
            Guid[] beta = m_Fixture.SessionIds(UserRepositoryFixture.Beta);

            // Each alpha session is already in the repository, so merging its file into the folder
            // adds it to the folder and adds no new session.
            foreach (string file in m_Fixture.SessionFiles(UserRepositoryFixture.Alpha))
            {
                m_Fixture.Merge(file, folder);
            }

            using (ProgressMonitorStack monitors = Monitors())
            {
                // CreateCopyLink is built from the beta session ids, and PerformCopy puts those
                // sessions into the search folder.
                repository.PerformCopy(monitors, repository.CreateCopyLink(beta), search);
            }

            // Assert.Equal compares the arrays in order, so the folder must list its ids in the
            // order the fixture gives them.
            Assert.Equal(alpha, folder.GetSessionIds());
            Assert.Equal(beta, search.GetSessionIds());

            // Removing a session from a folder leaves it in the repository.
            using (ProgressMonitorStack monitors = Monitors())
            {
                // The third argument names the folder to remove the session from, and the call
                // returns true when the session was removed from it.
                Assert.True(repository.Remove(monitors, alpha[0], folder.Id));
            }

            Assert.Equal(new[] { alpha[1] }, folder.GetSessionIds());
            Assert.True(repository.SessionExists(alpha[0]));
        }

        [Fact]
        public void AFolderMergeCanceledInItsProgressMergesNoMoreFiles()
        {
            Data.Repository repository = m_Fixture.Repository;
            RepositoryFolder folder = repository.Folders.Add("Canceled merge " + Guid.NewGuid(), RepositoryFolderType.Normal);

            using (ProgressMonitorStack monitors = Monitors())
            {
                monitors.Cancel();
                repository.MergeFolder(monitors, m_Fixture.ProductFolder(UserRepositoryFixture.Alpha), folder);
            }

            Assert.Empty(folder.GetSessionIds());
        }

        [Fact]
        public void MergingWithoutProgressMonitorsAddsTheSessions()
        {
            // The beta file is merged twice, once through its product folder and once on its own,
            // and both calls take null for the monitors.
            Data.Repository repository = m_Fixture.Repository;
            string file = m_Fixture.SessionFiles(UserRepositoryFixture.Beta).Single();

            // Progress reporting is optional for a merge.
            repository.Merge(null, m_Fixture.ProductFolder(UserRepositoryFixture.Beta));
            repository.MergeFile(null, file);

            Assert.True(repository.SessionExists(m_Fixture.SessionIds(UserRepositoryFixture.Beta).Single()));
        }

        [Fact]
        public void AFolderNameIsTakenOnlyOnce()
        {
            Data.Repository repository = m_Fixture.Repository;
            // The Guid makes the name unique, so only the upper-case copy can clash with it.
            string name = "Runs " + Guid.NewGuid();
            repository.Folders.Add(name, RepositoryFolderType.Normal);

            // Folder names differ only by case, so the second folder is refused and nothing of it is stored.
            Assert.Throws<ArgumentException>(() => repository.Folders.Add(name.ToUpperInvariant(), RepositoryFolderType.Normal));
            // Refresh reloads the folder list from storage, so the check below sees what was
            // stored and not only what is held in memory.
            repository.Folders.Refresh();

            // The comparison ignores case, so an upper-case copy that had been stored would make
            // two matches and fail.
            Assert.Single(repository.Folders, folder => string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void ASessionNotYetReadGoesToTheHubAsNotProcessed()
        {
            Data.Repository repository = m_Fixture.Repository;
            // The first alpha session is marked new, and the converter then builds the session
            // record that is sent to the hub.
            Guid alpha = m_Fixture.SessionIds(UserRepositoryFixture.Alpha)[0];

            using (ProgressMonitorStack monitors = Monitors())
            {
                repository.SetSessionsNew(monitors, new[] { alpha }, true);
            }

            Assert.False(RepositoryDataConverter.RepositoryToSessionXml(repository, alpha).sessionDetail.isProcessed);
        }

        [Fact]
        public void SessionsAreMarkedReadAndRemoved()
        {
            Data.Repository repository = m_Fixture.Repository;
            Guid[] alpha = m_Fixture.SessionIds(UserRepositoryFixture.Alpha);
            Guid beta = m_Fixture.SessionIds(UserRepositoryFixture.Beta).Single();

            using (ProgressMonitorStack monitors = Monitors())
            {
                // All three sessions are marked new first, so the test does not depend on what
                // earlier tests left behind.
                repository.SetSessionsNew(monitors, alpha.Concat(new[] { beta }).ToArray(), true);
                // SetSessionsNew returns true here, where both alpha sessions were new before the
                // call.
                Assert.True(repository.SetSessionsNew(monitors, alpha, false));
                Assert.Equal(new[] { beta }, repository.Sessions.Where(session => session.IsNew).Select(session => session.Id));
                repository.SetSessionsNew(monitors, new[] { beta }, false);
                Assert.DoesNotContain(repository.Sessions, session => session.IsNew);

                // Remove returns true for a session that exists and false for one that no longer
                // does, as the second call below shows.
                Assert.True(repository.Remove(monitors, beta));
                Assert.False(repository.SessionExists(beta));
                // Three sessions less the removed one leaves two rows.
                Assert.Equal(2, repository.GetSessions().Tables[0].Rows.Count);
                Assert.False(repository.Remove(monitors, beta));
            }

            // The agent's file is untouched, so merging it brings the session back, as new again.
            m_Fixture.Merge(m_Fixture.SessionFiles(UserRepositoryFixture.Beta).Single());
            // The merge brings the session back with IsNew set, even though it had been marked
            // read before it was removed.
            Assert.True(repository.Sessions.Single(session => session.Id == beta).IsNew);
        }

        /// <summary>
        /// The index is built by IndexManager as a new repository would have it, and then it is
        /// reopened through the database provider to change its page size.
        /// </summary>
        [Fact]
        public void ChangingTheIndexPageSizeRewritesTheIndexInPagesOfThatSize()
        {
            // A new repository's index, as the desktop creates it.
            string folder = m_Fixture.TempFile("PageSize" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Index.vdb4");
            Version version;
            using (IndexManager index = new IndexManager(folder, false))
            {
                // Validate(true) creates the index file in the folder, so it exists before the
                // provider opens it below.
                index.Validate(true);
                // The version is kept to check that it reads the same after the page size change.
                version = index.GetVersion();
            }

            VistaDBDatabaseProviderSettings settings = new VistaDBDatabaseProviderSettings { DatabaseFileNamePath = file, MultiProcessLockName = "Index" };
            VistaDBDatabaseProvider provider = (VistaDBDatabaseProvider)settings.CreateProvider(false);
            // The header check below shows that SetPageSize takes kilobytes: 8 becomes 8 × 1024 =
            // 8192 bytes.
            provider.SetPageSize(8);
            // The provider is disposed before the header is read, so the file is no longer held by
            // the provider.
            provider.Dispose();

            // The file header gives the page size in bytes, big-endian, at offset 16.
            byte[] header = new byte[18];
            using (FileStream stream = File.OpenRead(file))
            {
                stream.Read(header, 0, header.Length);
            }
            // The two bytes form a 16-bit number, high byte first, so 8192 is stored as 0x20 then
            // 0x00: 0x20 << 8 = 8192.
            Assert.Equal(8192, (header[16] << 8) | header[17]);

            // The index reads as before.
            using (IndexManager index = new IndexManager(folder, false))
            {
                // The version must be set, because comparing two versions of 0.0 would prove
                // nothing.
                Assert.NotEqual(new Version(0, 0), version);
                Assert.Equal(version, index.GetVersion());
                // A new index holds no sessions, and reading them still works after the rewrite.
                Assert.Empty(index.GetSessionIds().Tables[0].Rows);
            }
        }
    }
}
