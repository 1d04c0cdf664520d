// Stand-in for the embedded POP3 client library's connection states; the client hands on to MailKit.
namespace Net.Mail
{
    /// <summary>
    /// The state of a POP3 connection.
    /// </summary>
    public enum Pop3State
    {
        /// <summary>Not connected.</summary>
        Unknown = 0,

        /// <summary>Connected, not yet logged in.</summary>
        Authorization = 1,

        /// <summary>Logged in: messages can be listed, read and deleted.</summary>
        Transaction = 2,

        /// <summary>QUIT was sent: deletions are being applied and the connection closes.</summary>
        Update = 3
    }
}
