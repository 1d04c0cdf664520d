using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Garvatec.Server.Service.Tests
{
    /// <summary>
    /// A line-based server on a free loopback port that talks with one client at a time on a thread of its own.
    /// </summary>
    internal abstract class LoopbackServer : IDisposable
    {
        private readonly TcpListener m_Listener;

        protected LoopbackServer()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
        }

        public void Dispose()
        {
            m_Listener.Stop();
        }

        /// <summary>
        /// Holds one conversation with a client, from the greeting to the client's QUIT or leaving.
        /// </summary>
        protected abstract void Converse(StreamReader reader, StreamWriter writer);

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
                        Converse(reader, writer);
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
    }
}
