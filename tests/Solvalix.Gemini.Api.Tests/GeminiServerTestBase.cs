using System;
using System.Net;
using System.Net.Sockets;
using GeminiServer;

namespace Solvalix.Gemini.Api.Tests
{
    /// <summary>
    /// Starts a Gemini stand-in server with the sample data on a free loopback port for each test
    /// and stops it afterwards, so no test sees another's issues.
    /// </summary>
    public abstract class GeminiServerTestBase : IDisposable
    {
        private readonly GeminiHttpServer m_Server;

        /// <summary>
        /// A server that takes every verb.
        /// </summary>
        protected GeminiServerTestBase()
            : this(false)
        {
        }

        /// <summary>
        /// A server that, with refusePutAndDelete, answers PUT and DELETE with 405.
        /// </summary>
        protected GeminiServerTestBase(bool refusePutAndDelete)
        {
            GeminiStore store = new GeminiStore();
            SampleData.Fill(store);
            m_Server = new GeminiHttpServer(store, FreePort(), refusePutAndDelete);
            m_Server.Start();
        }

        /// <summary>The site address of the running server.</summary>
        protected string Url
        {
            get { return m_Server.Url; }
        }

        /// <summary>
        /// A connection logged in as the sample account that may create and change issues.
        /// </summary>
        protected ServiceManager ConnectAsAdmin()
        {
            return new ServiceManager(Url, SampleData.AdminUser, SampleData.AdminPassword, string.Empty, false);
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose()
        {
            m_Server.Dispose();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
