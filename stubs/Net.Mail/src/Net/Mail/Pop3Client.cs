// Stand-in for the embedded POP3 client library the hub collects mailed packages with; it hands on
// to MailKit's POP3 client.
using System;
using System.Collections.Generic;
using MailKit.Security;

namespace Net.Mail
{
    /// <summary>
    /// A POP3 connection to one mailbox.
    /// </summary>
    public class Pop3Client : IDisposable
    {
        private readonly string m_Server;
        private readonly int m_Port;
        private readonly bool m_UseSsl;
        private readonly string m_UserName;
        private readonly string m_Password;
        private readonly MailKit.Net.Pop3.Pop3Client m_Client = new MailKit.Net.Pop3.Pop3Client();

        /// <summary>
        /// Creates a client for a mailbox; nothing is sent until <see cref="Authenticate"/>.
        /// </summary>
        public Pop3Client(string server, int port, bool useSsl, string userName, string password)
        {
            if (string.IsNullOrEmpty(server))
                throw new ArgumentNullException("server");

            m_Server = server;
            m_Port = port;
            m_UseSsl = useSsl;
            m_UserName = userName;
            m_Password = password;
            CurrentState = Pop3State.Unknown;
        }

        /// <summary>The state of the connection.</summary>
        public Pop3State CurrentState { get; private set; }

        /// <summary>
        /// Connects to the server and logs in.
        /// </summary>
        public void Authenticate()
        {
            m_Client.Connect(m_Server, m_Port, m_UseSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            CurrentState = Pop3State.Authorization;

            m_Client.Authenticate(m_UserName ?? string.Empty, m_Password ?? string.Empty);
            CurrentState = Pop3State.Transaction;
        }

        /// <summary>
        /// Returns how many messages the mailbox holds and their total size.
        /// </summary>
        public Stat Stat()
        {
            EnsureTransaction();

            long octets = 0;
            int count = m_Client.Count;
            if (count > 0)
            {
                foreach (int size in m_Client.GetMessageSizes())
                    octets += size;
            }

            return new Stat(count, octets);
        }

        /// <summary>
        /// Lists the messages of the mailbox with their numbers and sizes.
        /// </summary>
        public List<Pop3ListItem> List()
        {
            EnsureTransaction();

            List<Pop3ListItem> items = new List<Pop3ListItem>();
            if (m_Client.Count == 0)
                return items;

            IList<int> sizes = m_Client.GetMessageSizes();
            for (int index = 0; index < sizes.Count; index++)
                items.Add(new Pop3ListItem(index + 1, sizes[index]));

            return items;
        }

        /// <summary>
        /// Reads a listed message.
        /// </summary>
        public MailMessageEx RetrMailMessageEx(Pop3ListItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureTransaction();
            return MailMessageEx.FromMime(item.MessageId, m_Client.GetMessage(item.MessageId - 1));
        }

        /// <summary>
        /// Marks a listed message for deletion; it is removed when the session ends with <see cref="Quit"/>.
        /// </summary>
        public void Dele(Pop3ListItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            EnsureTransaction();
            m_Client.DeleteMessage(item.MessageId - 1);
        }

        /// <summary>
        /// Ends the session, applying the deletions, and disconnects.
        /// </summary>
        public void Quit()
        {
            if (CurrentState == Pop3State.Unknown)
                return;

            CurrentState = Pop3State.Update;
            m_Client.Disconnect(true);
            CurrentState = Pop3State.Unknown;
        }

        /// <summary>
        /// Closes the connection without applying deletions when <see cref="Quit"/> was not called.
        /// </summary>
        public void Dispose()
        {
            if (m_Client.IsConnected)
                m_Client.Disconnect(false);

            CurrentState = Pop3State.Unknown;
            m_Client.Dispose();
        }

        private void EnsureTransaction()
        {
            if (CurrentState != Pop3State.Transaction)
                throw new InvalidOperationException("The mailbox must be authenticated first.");
        }
    }
}
