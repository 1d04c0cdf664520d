/*
 * Plays the server side of an SMTP conversation: it answers 250 to every command except DATA and
 * QUIT, gathers DATA lines up to a lone dot, and adds each gathered text to Messages.
 */
using System.Collections.Concurrent;
using System.IO;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A small SMTP server on the loopback address that accepts every message and keeps its DATA text.
    /// </summary>
    internal sealed class SmtpReceiver : LoopbackServer
    {
        /// <summary>
        /// A test can block on Take until the conversation adds a message.
        /// </summary>
        public BlockingCollection<string> Messages { get; } = new BlockingCollection<string>();

        protected override void Converse(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("220 localhost ready");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Compares only the first four characters in upper case, so "data" and "DATA"
                // match, and "EHLO localhost" becomes "EHLO".
                string command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 end with a dot");
                    System.Text.StringBuilder data = new System.Text.StringBuilder();
                    // Lines are kept exactly as sent, with no dot-unstuffing, and each one ends in
                    // AppendLine's newline; a closed stream also ends the loop, and whatever was
                    // read is still stored.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.AppendLine(line);
                    Messages.Add(data.ToString());
                    writer.WriteLine("250 queued");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    // Ends the conversation once QUIT is answered.
                    break;
                }
                else
                {
                    writer.WriteLine("250 ok");
                }
            }
        }
    }
}
