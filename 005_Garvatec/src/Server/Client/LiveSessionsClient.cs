using System;
using System.ComponentModel;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client.TcpSocket;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// Watches the sessions streaming live to a Hub.
    /// </summary>
    /// <remarks>The client keeps a TCP connection (SSL when the Hub asks for it) to the Hub's live stream client
    /// port, reconnecting when it drops, and exchanges <see cref="LiveStreamFrame"/> frames over it.</remarks>
    public class LiveSessionsClient : IDisposable
    {
        private const string LogCategory = "Garvatec.Network.Client";
        private const int ReconnectDelayMilliseconds = 10 * 1000;

        private readonly object m_Lock = new object();
        private readonly LiveStreamClientOptions m_Options;
        private readonly Guid m_RepositoryId;
        private readonly SessionSummaryCollection m_Sessions = new SessionSummaryCollection();
        private readonly LiveSessionCollection m_LiveSessions = new LiveSessionCollection();

        private ISynchronizeInvoke m_SyncObject;
        private Thread m_Thread;
        private TcpClient m_TcpClient;
        private Stream m_Stream;
        private bool m_IsConnected;
        private volatile bool m_Disposed;

        /// <summary>
        /// Create a client for a Hub's live stream; it connects when started.
        /// </summary>
        /// <param name="options">Where the Hub's live stream is.</param>
        /// <param name="repositoryId">The repository the client watches for.</param>
        /// <param name="userDataPreferences">How the user wants session data shown; the summaries keep the times
        /// the sessions recorded, which views convert.</param>
        public LiveSessionsClient(LiveStreamClientOptions options, Guid repositoryId, UserDataPreferences userDataPreferences)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            m_Options = options;
            m_RepositoryId = repositoryId;
        }

        /// <summary>
        /// The object whose thread the collections are changed on, typically the view showing them; null to
        /// change them on the client's own thread.
        /// </summary>
        public ISynchronizeInvoke SyncObject
        {
            get
            {
                lock (m_Lock)
                {
                    return m_SyncObject;
                }
            }
            set
            {
                lock (m_Lock)
                {
                    m_SyncObject = value;
                }
            }
        }

        /// <summary>
        /// True while the client is connected to the Hub's live stream.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsConnected;
                }
            }
        }

        /// <summary>
        /// The summaries of the live sessions.
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get { return m_Sessions; }
        }

        /// <summary>
        /// The options the client was made with.
        /// </summary>
        public LiveStreamClientOptions GetOptions()
        {
            return m_Options;
        }

        /// <summary>
        /// Start watching, connecting once before returning; does nothing if the client is already running.
        /// </summary>
        public void Start()
        {
            Thread thread;
            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException("LiveSessionsClient");
                }

                if (m_Thread != null)
                {
                    return;
                }

                thread = m_Thread = new Thread(ClientMain);
                m_Thread.Name = "Garvatec Live Sessions Client";
                m_Thread.IsBackground = true;
            }

            // The views show the client they are handed as connected or not and only look again when handed
            // another, so the first connection is made before the client is handed on.
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                Disconnect();
                LogConnectionFailure(ex);
            }

            thread.Start();
        }

        /// <summary>
        /// Ask the Hub for every live session again.
        /// </summary>
        public void Refresh()
        {
            Stream stream;
            lock (m_Lock)
            {
                stream = m_Stream;
            }

            if (stream == null)
            {
                return;
            }

            try
            {
                SendRequest(stream);
            }
            catch (IOException ex)
            {
                // The reading thread sees the broken connection too and reconnects.
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Unable to ask the hub for live sessions",
                    "The connection to the live stream failed and will be made again.\r\nException: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Find a live session by id.
        /// </summary>
        /// <returns>The session, or null when it isn't live.</returns>
        public LiveSession FindLiveSession(Guid sessionId)
        {
            lock (m_Lock)
            {
                return m_LiveSessions[sessionId];
            }
        }

        /// <summary>
        /// Stop watching and close the connection.
        /// </summary>
        public void Dispose()
        {
            TcpClient tcpClient;
            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    return;
                }

                m_Disposed = true;
                tcpClient = m_TcpClient;
                m_TcpClient = null;
                m_Stream = null;
                m_IsConnected = false;
            }

            // Closing the socket ends the reading thread's blocked read.
            if (tcpClient != null)
            {
                tcpClient.Close();
            }
        }

        private void ClientMain()
        {
            while (m_Disposed == false)
            {
                try
                {
                    if (IsConnected == false)
                    {
                        Connect();
                    }

                    ReadFrames();
                }
                catch (Exception ex)
                {
                    LogConnectionFailure(ex);
                }
                finally
                {
                    Disconnect();
                }

                if (m_Disposed == false)
                {
                    Thread.Sleep(ReconnectDelayMilliseconds);
                }
            }
        }

        private void LogConnectionFailure(Exception ex)
        {
            if (m_Disposed == false)
            {
                Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Live sessions connection lost",
                    "The connection to the hub's live stream at {0}:{1} failed and will be tried again.\r\nException: {2}",
                    m_Options.HostName, m_Options.Port, ex.Message);
            }
        }

        private void Connect()
        {
            TcpClient tcpClient = new TcpClient();
            tcpClient.Connect(m_Options.HostName, m_Options.Port);
            Stream stream = tcpClient.GetStream();
            if (m_Options.UseSsl)
            {
                SslStream sslStream = new SslStream(stream, false);
                sslStream.AuthenticateAsClient(m_Options.HostName);
                stream = sslStream;
            }

            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    tcpClient.Close();
                    throw new ObjectDisposedException("LiveSessionsClient");
                }

                m_TcpClient = tcpClient;
                m_Stream = stream;
                m_IsConnected = true;
            }

            // Sessions that went on or ended while disconnected are only known from a fresh list.
            ApplyChange(ClearSessions);
            SendRequest(stream);
        }

        private void Disconnect()
        {
            TcpClient tcpClient;
            lock (m_Lock)
            {
                tcpClient = m_TcpClient;
                m_TcpClient = null;
                m_Stream = null;
                m_IsConnected = false;
            }

            if (tcpClient != null)
            {
                tcpClient.Close();
            }
        }

        private void SendRequest(Stream stream)
        {
            // Writes come from the reading thread and from Refresh, so whole frames are written under one lock.
            lock (stream)
            {
                LiveStreamFrame.Write(stream, LiveStreamFrame.RequestSessions, m_RepositoryId.ToByteArray());
            }
        }

        private void ReadFrames()
        {
            Stream stream;
            lock (m_Lock)
            {
                stream = m_Stream;
            }

            char kind;
            byte[] payload;
            while ((stream != null) && (m_Disposed == false) && LiveStreamFrame.TryRead(stream, out kind, out payload))
            {
                switch (kind)
                {
                    case LiveStreamFrame.SessionHeader:
                        IndexUpdate update = new IndexUpdate(payload);
                        if (update.IsValid == false)
                        {
                            throw new InvalidDataException("The hub sent a session header that couldn't be read.");
                        }

                        SessionHeader header = update.SessionHeader;
                        ApplyChange(() => AddOrUpdateSession(header));
                        break;
                    case LiveStreamFrame.SessionEnded:
                        if (payload.Length != 16)
                        {
                            throw new InvalidDataException("The hub sent an ended session frame without a session id.");
                        }

                        Guid sessionId = new Guid(payload);
                        ApplyChange(() => RemoveSession(sessionId));
                        break;
                    default:
                        // Frames of kinds this version doesn't know are skipped.
                        break;
                }
            }
        }

        /// <summary>
        /// Change the collections on the sync object's thread when there is one, since views are bound to them.
        /// </summary>
        private void ApplyChange(Action change)
        {
            ISynchronizeInvoke syncObject = SyncObject;
            if ((syncObject != null) && syncObject.InvokeRequired)
            {
                syncObject.BeginInvoke(change, null);
            }
            else
            {
                change();
            }
        }

        private void AddOrUpdateSession(SessionHeader header)
        {
            LiveSession liveSession;
            lock (m_Lock)
            {
                if (m_LiveSessions.TryGetValue(header.Id, out liveSession) == false)
                {
                    m_LiveSessions.Add(new LiveSession(header));
                }

                m_Sessions.Remove(header.Id);
                m_Sessions.Add(new SessionSummary(header));
            }

            if (liveSession != null)
            {
                liveSession.Update(header);
            }
        }

        private void RemoveSession(Guid sessionId)
        {
            lock (m_Lock)
            {
                m_LiveSessions.Remove(sessionId);
                m_Sessions.Remove(sessionId);
            }
        }

        private void ClearSessions()
        {
            lock (m_Lock)
            {
                m_LiveSessions.Clear();
                m_Sessions.Clear();
            }
        }
    }
}
