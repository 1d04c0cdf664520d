// Stand-in for the embedded POP3 client library's mailbox statistics; the client hands on to MailKit.
namespace Net.Mail
{
    /// <summary>
    /// The answer to STAT: how many messages the mailbox holds and their total size.
    /// </summary>
    public class Stat
    {
        /// <summary>
        /// Creates the statistics.
        /// </summary>
        public Stat(int messageCount, long octets)
        {
            MessageCount = messageCount;
            Octets = octets;
        }

        /// <summary>The number of messages.</summary>
        public int MessageCount { get; private set; }

        /// <summary>The total size of the messages in bytes.</summary>
        public long Octets { get; private set; }
    }
}
