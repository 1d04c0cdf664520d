// Stand-in for the VistaDB provider: direct data access to database files, for the maintenance
// calls the product makes (page size and pack).

using System;

namespace VistaDB.DDA
{
    /// <summary>
    /// Direct access to database files.
    /// </summary>
    public interface IVistaDBDDA : IDisposable
    {
        /// <summary>The page size, in kilobytes, that new database files get.</summary>
        int PageSize { get; }

        /// <summary>
        /// Rewrites a closed database file without its free space.
        /// </summary>
        /// <param name="fileName">The database file.</param>
        /// <param name="encryptionPhrase">The file's encryption phrase; files are not encrypted here, so it must be null.</param>
        /// <param name="backup">True to keep a copy of the file as it was, beside it with ".bak" added.</param>
        /// <param name="progress">Told the percentage done, or null.</param>
        void PackDatabase(string fileName, string encryptionPhrase, bool backup, Action<int> progress);

        /// <summary>
        /// Rewrites a closed database file without its free space, in pages of a new size.
        /// </summary>
        /// <param name="fileName">The database file.</param>
        /// <param name="encryptionPhrase">The file's encryption phrase; files are not encrypted here, so it must be null.</param>
        /// <param name="newPageSize">The page size, in kilobytes, the file is rewritten in.</param>
        /// <param name="backup">True to keep a copy of the file as it was, beside it with ".bak" added.</param>
        /// <param name="progress">Told the percentage done, or null.</param>
        void PackDatabase(string fileName, string encryptionPhrase, int newPageSize, bool backup, Action<int> progress);
    }
}
