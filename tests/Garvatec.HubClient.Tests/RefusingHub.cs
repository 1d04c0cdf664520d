using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Garvatec.Server.Data;

namespace Garvatec.HubClient.Tests
{
    /// <summary>
    /// A server on a loopback port that says it is an available Hub and refuses every other request as the Hub
    /// refuses a wrong credential.
    /// </summary>
    internal sealed class RefusingHub : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();

        public RefusingHub()
        {
            // Picks the port first, because the listener prefix below must name a concrete port.
            Port = FreePort();
            m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            m_Listener.Start();
            // Background, so a thread still blocked in GetContext does not keep the test process
            // alive.
            new Thread(Answer) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        /// <summary>
        /// A loopback port nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Serves one request at a time until the listener closes.
        /// </summary>
        private void Answer()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; Close from Dispose makes this throw one of
                    // the two exceptions caught below, which ends the thread.
                    context = m_Listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                // Disposing the response sends it, with any status and body set inside.
                using (HttpListenerResponse response = context.Response)
                {
                    // Matches any path ending in the configuration file, in any letter case, so a
                    // Hub under a virtual directory is answered too.
                    if (context.Request.Url.AbsolutePath.EndsWith("/Hub/Configuration.xml", StringComparison.OrdinalIgnoreCase))
                    {
                        response.ContentType = "text/xml";
                        new XmlSerializer(typeof(HubConfigurationXml)).Serialize(response.OutputStream,
                            new HubConfigurationXml { status = HubStatusXml.Available, protocolVersion = "1.2" });
                    }
                    else
                    {
                        // No body is written, so the client sees only the status.
                        response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    }
                }
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
