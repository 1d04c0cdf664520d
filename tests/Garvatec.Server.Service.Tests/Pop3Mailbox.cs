using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A small POP3 server on the loopback address holding one mailbox; DELE removes a message at QUIT.
    /// </summary>
    internal sealed class Pop3Mailbox : IDisposable
    {
        public Pop3Mailbox(params string[] messages)
        {
            m_Messages = messages.ToList();
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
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

        public void Dispose()
        {
            m_Listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = m_Listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    using (StreamReader reader = new StreamReader(stream))
                    using (StreamWriter writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true })
                    {
                        HashSet<int> deleted = new HashSet<int>();
                        writer.WriteLine("+OK ready");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] words = line.Split(' ');
                            string command = words[0].ToUpperInvariant();
                            int number;
                            int index = words.Length > 1 && int.TryParse(words[1], out number) ? number - 1 : -1;
                            lock (m_Messages)
                            {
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
                                    foreach (int removed in deleted.OrderByDescending(i => i))
                                        m_Messages.RemoveAt(removed);
                                    writer.WriteLine("+OK bye");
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
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private readonly List<string> m_Messages;
        private readonly TcpListener m_Listener;
    }
}
