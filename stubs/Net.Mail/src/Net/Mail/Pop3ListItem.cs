// Stand-in for the embedded POP3 client library's message list entry; the client hands on to MailKit.
namespace Net.Mail
{
    /// <summary>
    /// One message of a mailbox listing: its number and size.
    /// </summary>
    public class Pop3ListItem
    {
        /// <summary>
        /// Creates a listing entry.
        /// </summary>
        public Pop3ListItem(int messageId, long octets)
        {
            MessageId = messageId;
            Octets = octets;
        }

        /// <summary>The message number (1-based, as POP3 numbers messages).</summary>
        public int MessageId { get; private set; }

        /// <summary>The size of the message in bytes.</summary>
        public long Octets { get; private set; }
    }
}
