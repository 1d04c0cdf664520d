using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A small SMTP server on the loopback address that accepts every message and keeps its DATA text.
    /// </summary>
    internal sealed class SmtpReceiver : IDisposable
    {
        public SmtpReceiver()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
        }

        public BlockingCollection<string> Messages { get; } = new BlockingCollection<string>();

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
                        writer.WriteLine("220 localhost ready");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                            if (command == "DATA")
                            {
                                writer.WriteLine("354 end with a dot");
                                System.Text.StringBuilder data = new System.Text.StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    data.AppendLine(line);
                                Messages.Add(data.ToString());
                                writer.WriteLine("250 queued");
                            }
                            else if (command == "QUIT")
                            {
                                writer.WriteLine("221 bye");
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

        private readonly TcpListener m_Listener;
    }
}
