using System;
using System.Net;

using Garvatec.Server.Data.Internal;
using Microsoft.Win32;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// A series of database-related operations that will be performed with certain common data including the user and
    /// as a result are grouped with a common transaction number.
    /// </summary>
    /// <remarks>Intended for normal single-threaded operations only.  Not thread safe.</remarks>
    public class RepositoryTransaction
    {
        private readonly RepositoryRelationalStore m_Database;
        private readonly string m_AuditUser;
        private readonly Guid m_AuditUserId;
        private readonly IPAddress m_IPAddress;

        /// <summary>
        /// -1 marks a version not yet assigned; each is fetched from the store lazily the first
        /// time it is read.
        /// </summary>
        private long m_FoldersVersion = -1;
        private long m_SessionsVersion = -1;
        private long m_UsersVersion = -1;

        /// <summary>
        /// The user, user id and address are fixed for the transaction's life; only the versions
        /// change.
        /// </summary>
        internal RepositoryTransaction(RepositoryRelationalStore repositoryDbManager, Guid auditUserId, string auditUser, IPAddress ipAddress)
        {
            m_Database = repositoryDbManager;
            m_AuditUserId = auditUserId;
            m_AuditUser = auditUser;
            m_IPAddress = ipAddress;
        }

        /// <summary>
        /// Returns a string that represents the changes in this transaction so far.
        /// </summary>
        /// <returns>
        /// A string that represents the changes in this transaction so far.
        /// </returns>
        public override string ToString()
        {
            // Versions still at -1 here show which kinds of change have not been made in this
            // transaction.
            return string.Format("Folder: {0}, Sessions: {1}, Users: {2}, User: {3}, IPAddress: {4}", m_FoldersVersion, m_SessionsVersion, m_UsersVersion, m_AuditUser, m_IPAddress);
        }

        /// <summary>
        /// The folder version associated with any change made during this transaction
        /// </summary>
        public long FoldersVersion
        {
            get
            {
                // The first read assigns a new folder version from the database; every later read
                // in this transaction returns the same number, so all folder changes share it. A
                // transaction that never reads it consumes no version.
                if (m_FoldersVersion < 0)
                {
                    m_FoldersVersion = m_Database.FoldersVersionAssign();
                }
                return m_FoldersVersion;
            }
        }

        /// <summary>
        /// The sessions version associated with any change made during this transaction
        /// </summary>
        public long SessionsVersion
        {
            get
            {
                // Same lazy pattern as FoldersVersion: one sessions version per transaction,
                // allocated only if needed.
                if (m_SessionsVersion < 0)
                {
                    m_SessionsVersion = m_Database.SessionsVersionAssign();
                }
                return m_SessionsVersion;
            }
        }

        /// <summary>
        /// The users version associated with any changes made during this transaction
        /// </summary>
        public long UsersVersion
        {
            get
            {
                // Same lazy pattern: one users version per transaction, allocated on first use.
                if (m_UsersVersion < 0)
                {
                    m_UsersVersion = m_Database.UsersVersionAssign();
                }
                return m_UsersVersion;
            }
        }

        /// <summary>
        /// The user to be used when recording changes made during this transaction
        /// </summary>
        public string AuditUser
        {
            get { return m_AuditUser; }
        }

        /// <summary>
        /// The userId to be used when recording changes made during this transaction (used for Mirroring to Host when a session is uploaded to the Server)
        /// </summary>
        /// <remarks>Empty Guid when unknown</remarks>
        public Guid AuditUserId
        {
            get { return m_AuditUserId; }
        }

        /// <summary>
        /// The IP address associated with the session that initiated this transaction.
        /// </summary>
        /// <remarks>May be null if not available</remarks>
        public IPAddress IPAddress
        {
            get { return m_IPAddress; }
        }
    }
}
