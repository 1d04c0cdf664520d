// Stand-in for the VistaDB provider: direct data access carried out on SQLite (pack is VACUUM).

using System;
using System.Data.SQLite;
using System.IO;
using VistaDB.Diagnostic;

namespace VistaDB.DDA
{
    /// <summary>
    /// Direct access to database files through SQLite.
    /// </summary>
    internal sealed class VistaDBDDA : IVistaDBDDA
    {
        /// <inheritdoc />
        public int PageSize
        {
            get
            {
                using (var connection = new SQLiteConnection("Data Source=:memory:"))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand("PRAGMA page_size;", connection))
                    {
                        return (int)((long)command.ExecuteScalar() / 1024);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void PackDatabase(string fileName, string encryptionPhrase, bool backup, Action<int> progress)
        {
            // Zero keeps the page size the file has.
            PackDatabase(fileName, encryptionPhrase, 0, backup, progress);
        }

        /// <inheritdoc />
        public void PackDatabase(string fileName, string encryptionPhrase, int newPageSize, bool backup, Action<int> progress)
        {
            if (encryptionPhrase != null)
            {
                throw new NotSupportedException("Encrypted database files are not supported.");
            }

            if (backup)
            {
                File.Copy(fileName, fileName + ".bak", true);
            }

            var builder = new SQLiteConnectionStringBuilder { DataSource = fileName, FailIfMissing = true, Pooling = false };
            try
            {
                using (var connection = new SQLiteConnection(builder.ToString()))
                {
                    connection.Open();
                    // VACUUM rebuilds the file in the page size set just before it.
                    string pageSize = (newPageSize > 0) ? "PRAGMA page_size = " + (newPageSize * 1024) + "; " : string.Empty;
                    using (var command = new SQLiteCommand(pageSize + "VACUUM;", connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (SQLiteException ex)
            {
                throw new VistaDBException((int)ex.ResultCode, "Unable to pack the database '" + fileName + "': " + ex.Message, ex);
            }

            if (progress != null)
            {
                progress(100);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Each call opens and closes its own connection; nothing is held between calls.
        }
    }
}
