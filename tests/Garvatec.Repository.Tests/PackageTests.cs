/*
 * Exercises packages, zip files that carry sessions and folders between repositories, using the
 * shared user repository and the session files its fixture wrote. One test builds a package from
 * those files, then saves, reopens, edits and merges it, including back into the user repository,
 * and checks the session ids at each step. The other two tests package a bare index, one at an
 * older version and one unreadable. They check that the upgrade or the failure shows up once the
 * package is first used. Session ids are compared sorted, so the order in which a repository lists
 * them does not matter.
 */
using System;
using System.IO;
using Ionic.Zlib;
using System.Linq;
using Garvatec.Data;
using Ionic.Zip;
using Xunit;

namespace Garvatec.Repository.Tests
{
    [Collection(UserRepositoryCollection.Name)]
    public class PackageTests
    {
        /// <summary>
        /// Select criteria matching only Beta's product, so a search folder with them finds Beta's
        /// one session.
        /// </summary>
        private const string Criteria = "Product_Name = 'RepoBeta'";

        private readonly UserRepositoryFixture m_Fixture;

        public PackageTests(UserRepositoryFixture fixture)
        {
            m_Fixture = fixture;
        }

        private static Guid[] SessionIds(RepositoryBase repository)
        {
            // Sorted by id, so two repositories holding the same sessions give equal arrays
            // whatever their listing order.
            return repository.Sessions.Select(session => session.Id).OrderBy(id => id).ToArray();
        }

        /// <summary>
        /// Writes a package file holding only the index given.
        /// </summary>
        private string PackageWithIndex(byte[] index)
        {
            // A fresh name on each call keeps the index tests from writing the same file in the
            // shared data folder.
            string path = m_Fixture.TempFile(Guid.NewGuid().ToString("N") + ".glp");
            using (ZipFile archive = new ZipFile())
            {
                // The archive holds the index entry alone, with no session files, so opening it
                // depends on the index only.
                archive.AddEntry("Index.vdb4", index);
                archive.Save(path);
            }

            return path;
        }

        [Fact]
        public void APackageSavedReopenedAndMergedKeepsItsSessions()
        {
            // Two Alpha files and one Beta file, so the package should end up with three sessions.
            string[] files = m_Fixture.SessionFiles(UserRepositoryFixture.Alpha).Concat(m_Fixture.SessionFiles(UserRepositoryFixture.Beta)).ToArray();
            string path = m_Fixture.TempFile("Saved.glp");
            // The oldest Alpha session is removed from the package later; Beta's single session
            // stays in every package and is later removed from the user repository and merged
            // back.
            Guid removed = m_Fixture.SessionIds(UserRepositoryFixture.Alpha)[0];
            Guid beta = m_Fixture.SessionIds(UserRepositoryFixture.Beta).Single();
            Guid[] expected;
            Guid[] kept;
            using (ProgressMonitorStack monitors = new ProgressMonitorStack("Package"))
            {
                // Files dropped on the desktop are merged into a new package, which is then saved.
                using (Package package = new Package())
                {
                    foreach (string file in files)
                    {
                        package.MergeFile(monitors, file);
                    }

                    // Beta's file is merged a second time, now into the search folder, and adds no
                    // session: the count below stays at three.
                    RepositoryFolder search = package.Folders.Add("Beta search", RepositoryFolderType.Search, Criteria);
                    package.MergeFile(monitors, m_Fixture.SessionFiles(UserRepositoryFixture.Beta).Single(), search);

                    expected = SessionIds(package);
                    Assert.Equal(3, expected.Length);
                    // Merging leaves the package dirty; saving it to the path clears that.
                    Assert.True(package.IsDirty);
                    package.Save(monitors, path);
                    Assert.False(package.IsDirty);
                }

                Assert.True(Package.IsPackage(path));
                // A saved package is recognized as one and a plain session file is not, though the
                // session file still opens as a package further down.
                Assert.False(Package.IsPackage(files[0]));
                using (Package reopened = Package.LoadFileAsPackage(path))
                {
                    Assert.Equal(expected, SessionIds(reopened));
                    Assert.All(expected, id => Assert.Equal(id, reopened.GetSession(id).Id));
                    RepositoryFolder search = reopened.Folders.Single();
                    Assert.Equal(RepositoryFolderType.Search, search.FolderType);
                    Assert.Equal(Criteria, search.SelectCriteria);
                    // The folder's type and criteria survive the save, and its criteria still pick
                    // out Beta's session alone.
                    Assert.Equal(new[] { beta }, search.GetSessionIds());

                    // Saved in place without a session, it reopens without it.
                    Assert.True(reopened.Remove(monitors, removed));
                    // Save without a path writes back to the file the package was opened from.
                    reopened.Save(monitors);
                }

                // Of the three sessions, the two left are the second Alpha run and Beta's.
                kept = expected.Where(id => id != removed).ToArray();
                using (Package resaved = Package.LoadFileAsPackage(path))
                {
                    Assert.Equal(kept, SessionIds(resaved));
                }

                // A package merged into another, or into the user repository's folder, brings its sessions along.
                using (Package merged = new Package())
                {
                    merged.Merge(monitors, path);
                    Assert.Equal(kept, SessionIds(merged));
                    Assert.All(kept, id => Assert.Equal(id, merged.GetSession(id).Id));
                }

                // Beta's session is taken out of the user repository first, so the merge below has
                // to bring it back from the package.
                m_Fixture.Repository.Remove(monitors, beta);
                // A new folder name on each run, because the user repository is shared by every
                // test in the collection.
                RepositoryFolder folder = m_Fixture.Repository.Folders.Add("Imported " + Guid.NewGuid(), RepositoryFolderType.Normal);
                m_Fixture.Merge(path, folder);
                Assert.Equal(kept, folder.GetSessionIds().OrderBy(id => id));
                Assert.Equal(beta, m_Fixture.Repository.GetSession(beta).Id);
            }

            // A session file opens as a package of its own session; any other file does not open.
            using (Package single = Package.LoadFileAsPackage(files[0]))
            {
                Assert.Single(single.Sessions);
            }

            File.WriteAllText(m_Fixture.TempFile("Notes.txt"), "not a session");
            // A text file is no package, and LoadFileAsPackage returns null for it rather than
            // throwing.
            Assert.Null(Package.LoadFileAsPackage(m_Fixture.TempFile("Notes.txt")));
        }

        [Fact]
        public void AnIndexAtAnOlderVersionIsUpgradedOnOpen()
        {
            // The starter index every repository begins from is at the first version.
            byte[] starter;
            // The starter index ships gzip-compressed among the library's resources and is
            // unpacked into memory.
            using (Stream packed = typeof(Package).Assembly.GetManifestResourceStream("Garvatec.Resources.Garvatec_Index_Ref.vdb4.gz"))
            using (GZipStream unpacked = new GZipStream(packed, CompressionMode.Decompress))
            using (MemoryStream buffer = new MemoryStream())
            {
                unpacked.CopyTo(buffer);
                starter = buffer.ToArray();
            }

            using (Package package = Package.LoadFileAsPackage(PackageWithIndex(starter)))
            {
                // The handler is attached after opening, yet its arguments are read below, so the
                // upgrade runs when the package is first used, here by reading IsNewerVersion.
                DatabaseUpgradeEventArgs upgrade = null;
                package.UpgradeEnd += (sender, e) => upgrade = e;

                Assert.False(package.IsNewerVersion);
                Assert.True(package.IsCurrentVersion);
                Assert.Equal(AsyncTaskResult.Success, upgrade.Result);
                // The starter reports version 0.0 and is brought up to the package's own version,
                // leaving the package current and still empty.
                Assert.Equal(new Version(0, 0), upgrade.CurrentVersion);
                Assert.Equal(package.Version, upgrade.UpgradeVersion);
                Assert.Empty(package.Sessions);
            }
        }

        [Fact]
        public void ADamagedIndexIsReportedWhenThePackageIsUsed()
        {
            // Opening succeeds despite the damaged index; the failure comes with the first
            // property read.
            using (Package package = Package.LoadFileAsPackage(PackageWithIndex(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })))
            {
                GarvatecException error = Assert.Throws<GarvatecException>(() => package.IsNewerVersion);
                Assert.Equal("The repository could not initialize successfully.", error.Message);
                // The package that failed is not left registered among the repositories.
                Assert.DoesNotContain(package, RepositoryManager.Repositories);
            }
        }
    }
}
