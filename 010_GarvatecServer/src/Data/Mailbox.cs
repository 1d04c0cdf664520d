using System;
using Garvatec.Server.Data.Internal;

namespace Garvatec.Server.Data
{
    /// <summary>
    /// The POP3 mailbox a repository collects mailed session packages from, with the outcome of its
    /// last check.
    /// </summary>
    public class Mailbox
    {
        private readonly object m_Lock = new object();
        private readonly RepositoryRelationalStore m_Database;
        private readonly Guid m_Id;

        internal Mailbox(RepositoryRelationalStore database, Guid id)
        {
            if (database == null)
                throw new ArgumentNullException("database");

            m_Database = database;
            m_Id = id;
            Refresh();
        }

        /// <summary>The key of the mailbox (the key of its repository).</summary>
        public Guid Id
        {
            get { return m_Id; }
        }

        /// <summary>The POP3 server.</summary>
        public string Server { get; set; }

        /// <summary>The POP3 port; 0 for the default port.</summary>
        public int Port { get; set; }

        /// <summary>True to connect over SSL.</summary>
        public bool UseSsl { get; set; }

        /// <summary>The user to log in as.</summary>
        public string UserName { get; set; }

        /// <summary>The password of the user.</summary>
        public string Password { get; set; }

        /// <summary>True when the mailbox is not (or no longer) stored.</summary>
        public bool IsNew { get; private set; }

        /// <summary>True when the mailbox was removed since it was read.</summary>
        public bool IsDeleted { get; private set; }

        /// <summary>When the last check contacted the server.</summary>
        public DateTimeOffset LastContactDt { get; private set; }

        /// <summary>True when the last check failed.</summary>
        public bool TrackingError { get; private set; }

        /// <summary>What the last check reported.</summary>
        public string TrackingMessage { get; private set; }

        /// <summary>
        /// Reads the mailbox and its tracking from the repository again; a mailbox removed meanwhile is
        /// marked deleted.
        /// </summary>
        public void Refresh()
        {
            lock (m_Lock)
            {
                string server, userName, password;
                int port;
                bool useSsl;
                DateTimeOffset updateDt;

                if (m_Database.GetMailbox(m_Id, out server, out port, out userName, out password, out useSsl, out updateDt))
                {
                    Server = server;
                    Port = port;
                    UserName = userName;
                    Password = password;
                    UseSsl = useSsl;
                    IsNew = false;
                    IsDeleted = false;
                }
                else
                {
                    IsDeleted = !IsNew && (Server != null);
                    IsNew = true;
                }

                DateTimeOffset lastContactDt;
                bool error;
                string statusMessage;
                if (m_Database.GetMailboxTracking(m_Id, out lastContactDt, out error, out statusMessage, out updateDt))
                {
                    LastContactDt = lastContactDt;
                    TrackingError = error;
                    TrackingMessage = statusMessage;
                }
            }
        }

        /// <summary>
        /// Stores the mailbox settings.
        /// </summary>
        public void Save(string updateUser)
        {
            lock (m_Lock)
            {
                m_Database.SaveMailbox(m_Id, Server, Port, UserName, Password, UseSsl);
                IsNew = false;
                IsDeleted = false;
            }
        }

        /// <summary>
        /// Removes the mailbox from the repository.
        /// </summary>
        public void Remove(string updateUser)
        {
            lock (m_Lock)
            {
                m_Database.RemoveMailbox(m_Id);
                IsNew = true;
                IsDeleted = true;
            }
        }

        /// <summary>
        /// Records a successful check with its message.
        /// </summary>
        public void SetTracking(string statusMessage)
        {
            SaveTracking(false, statusMessage);
        }

        /// <summary>
        /// Records a failed check with its message.
        /// </summary>
        public void SetTrackingError(string statusMessage)
        {
            SaveTracking(true, statusMessage);
        }

        private void SaveTracking(bool error, string statusMessage)
        {
            lock (m_Lock)
            {
                LastContactDt = DateTimeOffset.Now;
                TrackingError = error;
                TrackingMessage = statusMessage;
                m_Database.SaveMailboxTracking(m_Id, LastContactDt, error, statusMessage);
            }
        }

        /// <summary>
        /// Describes the mailbox for logs, without the password.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Server: {0}:{1}{2}\r\nUser: {3}\r\n", Server, Port, UseSsl ? " (SSL)" : string.Empty, UserName);
        }
    }
}
