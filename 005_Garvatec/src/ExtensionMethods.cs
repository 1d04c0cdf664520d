using System;
using System.Data.SqlClient;
using System.Transactions;

using Ionic.Zlib;

using TransactionScope = System.Transactions.TransactionScope;

namespace Garvatec
{
    /// <summary>
    /// Methods inserted into existing types
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Compress a string into a byte array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Compress(this string data)
        {
            // Null and empty are handled before GZipStream so each round-trips through Decompress
            // unchanged.
            if (ReferenceEquals(data, null)) { return null; } //special case, null string == null array
            if (data == string.Empty) { return new byte[0]; } //special case - shortcut, empty string == empty array

            return GZipStream.CompressString(data);
        }

        /// <summary>
        /// Decompress a byte array into a string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Decompress(this byte[] data)
        {
            if (ReferenceEquals(data, null)) { return null; }
            // A zero-length array is never valid gzip input, so it maps back to the empty string
            // produced by Compress.
            if (data.Length == 0) { return string.Empty; }

            return GZipStream.UncompressString(data);
        }

        /// <summary>
        /// Returns a transaction against other Product databases that is always guaranteed to complete immediately without blocking on other transactions.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Since these transactions are read-only against the database they should never block, but we need to protect against database-level locks.</remarks>
        public static TransactionScope CreateNonBlockingTransaction()
        {
            //define a transaction that can not block with other transactions
            var transactionOptions = new TransactionOptions {IsolationLevel = IsolationLevel.Snapshot, Timeout = TimeSpan.FromMinutes(30)};
            // RequiresNew keeps this scope out of any ambient transaction, so the snapshot
            // isolation and the thirty-minute timeout apply; the caller owns the scope and must
            // dispose it.
            var transaction = new TransactionScope(TransactionScopeOption.RequiresNew, transactionOptions);
            return transaction;
        }

        /// <summary>
        /// Makes the connection to SQL Server go over TCP/IP, in the form the running framework's client takes.
        /// </summary>
        /// <remarks>Set the server name (DataSource) first.</remarks>
        public static void UseTcpIp(this SqlConnectionStringBuilder builder)
        {
            // Mono's client has no network library setting (its setter throws); it takes the
            // protocol as a prefix of the server name instead.
            if (Type.GetType("Mono.Runtime") == null)
            {
                builder.NetworkLibrary = "dbmssocn";
            }
            else if (builder.DataSource.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase) == false)
            {
                builder.DataSource = "tcp:" + builder.DataSource;
            }
        }
    }
}
