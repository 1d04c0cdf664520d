/*
 * Answers one POP3 conversation per call to Converse, drawing every reply from a single list of
 * message texts. DELE only records a zero-based index for that conversation, and QUIT then removes
 * the recorded messages from the list, so a conversation that ends without QUIT removes nothing.
 * Count and the command loop lock the same list, so a test can read the count while a conversation
 * is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A small POP3 server on the loopback address holding one mailbox; DELE removes a message at QUIT.
    /// </summary>
    internal sealed class Pop3Mailbox : LoopbackServer
    {
        /// <summary>
        /// This list is both the mailbox contents and the lock shared by Count and Converse;
        /// message number 1 is element 0.
        /// </summary>
        private readonly List<string> m_Messages = new List<string>();

        /// <summary>
        /// The messages keep their argument order, and calling it with no arguments gives an empty
        /// mailbox.
        /// </summary>
        public Pop3Mailbox(params string[] messages)
        {
            m_Messages.AddRange(messages);
        }

        public int Count
        {
            get
            {
                lock (m_Messages)
                {
                    return m_Messages.Count;
                }
            }
        }

        protected override void Converse(StreamReader reader, StreamWriter writer)
        {
            // Holds the indices marked by DELE in this conversation only; as a set it makes a
            // repeated DELE of the same number answer -ERR.
            HashSet<int> deleted = new HashSet<int>();
            writer.WriteLine("+OK ready");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] words = line.Split(' ');
                string command = words[0].ToUpperInvariant();
                int number;
                // Turns the POP3 number into a list index, so "RETR 2" gives 1; a missing or
                // non-numeric argument gives -1, which is what makes a bare LIST list every
                // message.
                int index = words.Length > 1 && int.TryParse(words[1], out number) ? number - 1 : -1;
                lock (m_Messages)
                {
                    // The lock is held for the whole reply, so QUIT's removals cannot interleave
                    // with another reader of the list.
                    if (command == "CAPA")
                        writer.Write("+OK\r\nUSER\r\n.\r\n");
                    else if (command == "STAT")
                        writer.WriteLine("+OK {0} {1}", m_Messages.Count, m_Messages.Sum(m => m.Length));
                    else if (command == "LIST" && index < 0)
                        writer.Write("+OK\r\n" + string.Concat(m_Messages.Select((m, i) => (i + 1) + " " + m.Length + "\r\n")) + ".\r\n");
                    else if (command == "LIST")
                        writer.WriteLine("+OK {0} {1}", index + 1, m_Messages[index].Length);
                    else if (command == "RETR")
                        writer.Write("+OK\r\n" + string.Join("\r\n", m_Messages[index].Split(new[] { "\r\n" }, StringSplitOptions.None).Select(l => l.StartsWith(".") ? "." + l : l)) + "\r\n.\r\n");
                    else if (command == "DELE")
                        writer.WriteLine(deleted.Add(index) ? "+OK" : "-ERR");
                    else if (command == "QUIT")
                    {
                        // Removing the highest indices first keeps the lower ones valid; with
                        // messages 1 and 3 of three deleted, index 2 goes before index 0.
                        foreach (int removed in deleted.OrderByDescending(i => i))
                            m_Messages.RemoveAt(removed);
                        writer.WriteLine("+OK bye");
                        // Leaves the loop after QUIT even if the client goes on sending.
                        break;
                    }
                    else if (command == "USER" || command == "PASS" || command == "NOOP")
                        writer.WriteLine("+OK");
                    else
                        writer.WriteLine("-ERR unknown");
                }
            }
        }
    }
}
