using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Data;

namespace Garvatec.Server.Client
{
    /// <summary>
    /// A connection to a Hub: it reads the Hub's configuration, follows its redirects, authenticates and
    /// executes requests.
    /// </summary>
    /// <remarks>All of the Hub's urls sit under "Hub/" below the site root, which is
    /// "Customers/&lt;customer&gt;/" on the hosted service.</remarks>
    public class HubConnection : IDisposable
    {
        private const string LogCategory = "Garvatec.Server.Client";

        /// <summary>
        /// The host of the hosted service.
        /// </summary>
        private const string HostedServiceHostName = "hub.vendor.example";

        /// <summary>
        /// How many redirects are followed before the configuration is given up as looping.
        /// </summary>
        private const int MaxRedirects = 4;

        private const int MaxRetryDelaySeconds = 30;

        /// <summary>
        /// The first protocol version that lists and serves session fragment files.
        /// </summary>
        private static readonly Version s_FileFragmentsVersion = new Version(1, 2);

        private readonly object m_Lock = new object();

        private readonly bool m_UseGarvatecSds;
        private readonly string m_CustomerName;
        private readonly string m_HostName;
        private readonly int m_Port;
        private readonly bool m_UseSsl;
        private readonly string m_ApplicationBaseDirectory;

        private Uri m_RootUri;
        private Uri m_HubUri;
        private HubConfigurationXml m_Configuration;
        private HubStatus? m_Status;
        private string m_StatusReason;
        private Version m_ProtocolVersion = new Version(0, 0);
        private DateTimeOffset? m_ExpirationDt;
        private LiveStreamClientOptions m_LiveStreamOptions;

        private Guid m_ClientId;
        private string m_CredentialKey;
        private bool m_UseSharedSecret;
        private string m_AccessToken;
        private DateTimeOffset m_LastTimestamp = DateTimeOffset.MinValue;

        private ChannelConnectionState m_ConnectionState = ChannelConnectionState.Disconnected;
        private bool m_Disposed;

        /// <summary>
        /// Raised when the state of the connection changes.
        /// </summary>
        public event EventHandler<ChannelConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Create a connection to a Hub; nothing is sent until the connection is used.
        /// </summary>
        /// <param name="useGarvatecSds">True for the hosted service, which is found by customer name.</param>
        /// <param name="customerName">The customer name on the hosted service.</param>
        /// <param name="hostName">The host of a Hub of one's own.</param>
        /// <param name="port">The port, or 0 for the scheme's default.</param>
        /// <param name="useSsl">True to use HTTPS.</param>
        /// <param name="applicationBaseDirectory">The directory the Hub's site is installed under, or null for the root.</param>
        public HubConnection(bool useGarvatecSds, string customerName, string hostName, int port, bool useSsl, string applicationBaseDirectory)
        {
            m_UseGarvatecSds = useGarvatecSds;
            m_CustomerName = customerName;
            m_HostName = hostName;
            m_Port = port;
            m_UseSsl = useSsl;
            m_ApplicationBaseDirectory = applicationBaseDirectory;

            SetRoot(BuildRootUri(useGarvatecSds, customerName, hostName, port, useSsl, applicationBaseDirectory));
        }

        /// <summary>
        /// True to log each request's outcome.
        /// </summary>
        public bool EnableLogging { get; set; }

        /// <summary>
        /// The address of the Hub's web site, for people to open in a browser.
        /// </summary>
        public string EndUserTestUrl
        {
            get
            {
                lock (m_Lock)
                {
                    return m_RootUri.ToString();
                }
            }
        }

        /// <summary>
        /// The version of the protocol the Hub speaks; 0.0 when the Hub can't be reached.
        /// </summary>
        public Version ProtocolVersion
        {
            get
            {
                EnsureConfiguration(false);
                lock (m_Lock)
                {
                    return m_ProtocolVersion;
                }
            }
        }

        /// <summary>
        /// True when the Hub serves sessions as fragment files.
        /// </summary>
        public bool SupportsFileFragments
        {
            get { return ProtocolVersion >= s_FileFragmentsVersion; }
        }

        /// <summary>
        /// The Hub's public key, used to encrypt data only the Hub may read; null when it has none or
        /// can't be reached.
        /// </summary>
        public string PublicKey
        {
            get
            {
                EnsureConfiguration(false);
                lock (m_Lock)
                {
                    return (m_Configuration == null) ? null : m_Configuration.publicKey;
                }
            }
        }

        /// <summary>
        /// Where to watch the Hub's live sessions, or null when the Hub has no live stream.
        /// </summary>
        public LiveStreamClientOptions ClientLiveStreamOptions
        {
            get
            {
                EnsureConfiguration(false);
                lock (m_Lock)
                {
                    return m_LiveStreamOptions;
                }
            }
        }

        /// <summary>
        /// The status the Hub last reported, or null before it has been reached.
        /// </summary>
        public HubStatus? Status
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Status;
                }
            }
        }

        /// <summary>
        /// When the Hub's service ends, as it last reported, or null when it doesn't expire.
        /// </summary>
        public DateTimeOffset? ExpirationDt
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ExpirationDt;
                }
            }
        }

        /// <summary>
        /// True when the connection holds credentials the Hub has issued or a shared secret.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                lock (m_Lock)
                {
                    return m_UseSharedSecret ? (string.IsNullOrEmpty(m_CredentialKey) == false) : (m_AccessToken != null);
                }
            }
        }

        /// <summary>
        /// The state of the connection.
        /// </summary>
        public ChannelConnectionState ConnectionState
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ConnectionState;
                }
            }
        }

        /// <summary>
        /// Check the settings of a Hub and ask it whether it can be used.
        /// </summary>
        /// <returns>True when the Hub is available.</returns>
        public static bool CanConnect(bool useGarvatecSds, string customerName, string hostName, int port, bool useSsl, string applicationBaseDirectory,
            out HubStatus status, out string reason)
        {
            try
            {
                BuildRootUri(useGarvatecSds, customerName, hostName, port, useSsl, applicationBaseDirectory);
            }
            catch (ArgumentException ex)
            {
                status = HubStatus.Error;
                reason = ex.Message;
                return false;
            }

            using (HubConnection connection = new HubConnection(useGarvatecSds, customerName, hostName, port, useSsl, applicationBaseDirectory))
            {
                return connection.CanConnect(out status, out reason);
            }
        }

        /// <summary>
        /// Ask the Hub whether it can be used.
        /// </summary>
        /// <returns>True when the Hub is available.</returns>
        public bool CanConnect(out HubStatus status, out string reason)
        {
            try
            {
                Reconnect();
            }
            catch (Exception ex)
            {
                status = HubStatus.Error;
                reason = "The hub couldn't be reached: " + ex.Message;
                return false;
            }

            lock (m_Lock)
            {
                status = m_Status.Value;
                reason = m_StatusReason;
            }

            return (status == HubStatus.Ok);
        }

        /// <summary>
        /// Set the credentials the connection authenticates with.
        /// </summary>
        /// <param name="clientId">The id of the client repository the connection acts for.</param>
        /// <param name="key">With a shared secret, the secret; otherwise the name of the client's key, which
        /// the Hub identifies the repository by its id instead of.</param>
        /// <param name="useSharedSecret">True to authenticate with a secret shared with the Hub rather than
        /// an access token the Hub issues to the repository.</param>
        public void SetCredentials(Guid clientId, string key, bool useSharedSecret)
        {
            lock (m_Lock)
            {
                m_ClientId = clientId;
                m_CredentialKey = key;
                m_UseSharedSecret = useSharedSecret;
                m_AccessToken = null;
            }
        }

        /// <summary>
        /// Get an access token for the client repository from the Hub.
        /// </summary>
        /// <exception cref="WebChannelFileNotFoundException">The Hub doesn't know the repository.</exception>
        /// <exception cref="WebChannelAuthorizationException">The Hub refused to issue a token.</exception>
        public void Authenticate()
        {
            EnsureConfiguration(true);

            Guid clientId;
            lock (m_Lock)
            {
                if (m_UseSharedSecret)
                {
                    // A shared secret authenticates each request itself; there is nothing to fetch.
                    return;
                }

                clientId = m_ClientId;
                m_AccessToken = null;
            }

            if (clientId == Guid.Empty)
            {
                throw new InvalidOperationException("No client repository is set to authenticate as.");
            }

            AccessTokenGetRequest request = new AccessTokenGetRequest(clientId);
            ExecuteOnce(request, false, null);

            lock (m_Lock)
            {
                m_AccessToken = request.Token;
            }

            SetConnectionState(ChannelConnectionState.Authenticated);
        }

        /// <summary>
        /// Read the Hub's configuration again, following any redirect it asks for from the configured Hub.
        /// </summary>
        public void Reconnect()
        {
            CheckDisposed();
            SetConnectionState(ChannelConnectionState.Connecting);

            Uri rootUri = BuildRootUri(m_UseGarvatecSds, m_CustomerName, m_HostName, m_Port, m_UseSsl, m_ApplicationBaseDirectory);
            HubConfigurationXml configuration;
            try
            {
                int redirects = 0;
                while (true)
                {
                    configuration = GetConfiguration(rootUri);
                    if (configuration.redirectRequested == false)
                    {
                        break;
                    }

                    redirects++;
                    if (redirects > MaxRedirects)
                    {
                        throw new InvalidDataException("The hub redirected more than " + MaxRedirects + " times.");
                    }

                    rootUri = GetRedirectRootUri(configuration);
                }
            }
            catch (Exception)
            {
                SetConnectionState(ChannelConnectionState.Offline);
                throw;
            }

            ApplyConfiguration(rootUri, configuration);
            SetConnectionState(IsAuthenticated ? ChannelConnectionState.Authenticated : ChannelConnectionState.Connected);
        }

        /// <summary>
        /// Register a client repository with the Hub, authenticating with a secret shared with the Hub.
        /// </summary>
        /// <returns>The registration as the Hub stored it.</returns>
        public ClientRepositoryXml CreateSubscription(ClientRepositoryXml repository, string sharedSecret)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (string.IsNullOrEmpty(sharedSecret))
            {
                throw new ArgumentNullException("sharedSecret");
            }

            EnsureConfiguration(true);

            ClientRepositoryUploadRequest request = new ClientRepositoryUploadRequest(repository);
            ExecuteOnce(request, true, sharedSecret);
            return request.Result;
        }

        /// <summary>
        /// Execute a request, authenticating first when it needs credentials.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="maxRetries">How many times to try again after the Hub couldn't be reached or was busy;
        /// -1 to keep trying. Refusals and missing resources are never retried.</param>
        public void ExecuteRequest(WebChannelRequestBase request, int maxRetries)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            int failures = 0;
            bool reauthenticated = false;
            while (true)
            {
                try
                {
                    // Inside the retry loop, so a Hub that can't be reached yet is waited for like any other failure.
                    EnsureConfiguration(true);

                    if (request.RequiresAuthentication && (IsAuthenticated == false))
                    {
                        // Set first: a token refused right after it was issued is not asked for again.
                        reauthenticated = true;
                        Authenticate();
                    }

                    ExecuteOnce(request, request.SupportsAuthentication, null);
                    return;
                }
                catch (WebChannelAuthorizationException)
                {
                    // The Hub forgets its tokens when it restarts, so a refused token is replaced once.
                    bool canRenewToken;
                    lock (m_Lock)
                    {
                        canRenewToken = (m_UseSharedSecret == false) && (m_ClientId != Guid.Empty);
                        if (canRenewToken)
                        {
                            m_AccessToken = null;
                        }
                    }

                    if (reauthenticated || (canRenewToken == false) || (request.SupportsAuthentication == false))
                    {
                        throw;
                    }

                    reauthenticated = true;
                    if (request.RequiresAuthentication == false)
                    {
                        Authenticate();
                    }
                }
                catch (WebException ex)
                {
                    if (IsTransient(ex) == false)
                    {
                        throw;
                    }

                    failures++;
                    if ((maxRetries >= 0) && (failures > maxRetries))
                    {
                        SetConnectionState(ChannelConnectionState.Offline);
                        throw;
                    }

                    int delaySeconds = Math.Min(MaxRetryDelaySeconds, 1 << Math.Min(failures - 1, 5));
                    if (EnableLogging)
                    {
                        Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Hub request failed, will try again",
                            "The hub couldn't be reached or was busy.\r\nRequest: {0}\r\nAttempt: {1}\r\nNext attempt in {2} seconds\r\nException: {3}",
                            request.GetType().Name, failures, delaySeconds, ex.Message);
                    }

                    SetConnectionState(ChannelConnectionState.Connecting);
                    Thread.Sleep(delaySeconds * 1000);
                }
            }
        }

        /// <summary>
        /// Close the connection.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    return;
                }

                m_Disposed = true;
                m_AccessToken = null;
            }

            SetConnectionState(ChannelConnectionState.Disconnecting);
            SetConnectionState(ChannelConnectionState.Closed);
        }

        /// <summary>
        /// The absolute url of a url relative to the Hub.
        /// </summary>
        internal Uri ResolveUri(string relativeUrl)
        {
            if (relativeUrl == null)
            {
                throw new ArgumentNullException("relativeUrl");
            }

            lock (m_Lock)
            {
                // Request urls are written both with and without a leading slash; both mean the Hub's root.
                return new Uri(m_HubUri, relativeUrl.TrimStart('/'));
            }
        }

        /// <summary>
        /// Add the headers the Hub reads: the client repository, a timestamp, and the authorization hash.
        /// </summary>
        /// <param name="request">The request, whose url is final.</param>
        /// <param name="sendCredentials">True to send the connection's credentials when it has them.</param>
        /// <param name="sharedSecret">A shared secret to authenticate with instead of the connection's credentials, or null.</param>
        internal void AddRequestHeaders(HttpWebRequest request, bool sendCredentials, string sharedSecret)
        {
            DateTimeOffset timestamp;
            string scheme = null;
            string key = null;
            Guid clientId;

            lock (m_Lock)
            {
                // The Hub refuses a token whose timestamps go backwards, so they are kept increasing.
                timestamp = DateTimeOffset.Now;
                if (timestamp <= m_LastTimestamp)
                {
                    timestamp = m_LastTimestamp.AddTicks(TimeSpan.TicksPerMillisecond);
                }

                m_LastTimestamp = timestamp;
                clientId = m_ClientId;

                if (string.IsNullOrEmpty(sharedSecret) == false)
                {
                    scheme = "Garvatec-Shared:";
                    key = sharedSecret;
                }
                else if (sendCredentials)
                {
                    if (m_UseSharedSecret && (string.IsNullOrEmpty(m_CredentialKey) == false))
                    {
                        scheme = "Garvatec-Shared:";
                        key = m_CredentialKey;
                    }
                    else if ((m_UseSharedSecret == false) && (m_AccessToken != null))
                    {
                        scheme = "Garvatec-Repository:";
                        key = m_AccessToken;
                    }
                }
            }

            request.Headers["X-Request-Timestamp"] = timestamp.ToString("o", CultureInfo.InvariantCulture);
            if (clientId != Guid.Empty)
            {
                request.Headers["X-Garvatec-Repository"] = clientId.ToString();
            }

            if (scheme != null)
            {
                // The Hub checks the hash against the path and query it received, so it is taken from the
                // url exactly as it is sent.
                request.Headers["Authorization"] = scheme + " " + CalculateHash(request.RequestUri.PathAndQuery, key);
            }
        }

        /// <summary>
        /// The authorization hash of a request: SHA-1 over the key followed by the salt, in Base64.
        /// </summary>
        internal static string CalculateHash(string salt, string key)
        {
            byte[] input = Encoding.UTF8.GetBytes(key + salt);
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(input));
            }
        }

        private void ExecuteOnce(WebChannelRequestBase request, bool sendCredentials, string sharedSecret)
        {
            CheckDisposed();
            SetConnectionState(ChannelConnectionState.Transferring);
            try
            {
                request.ProcessRequest(new WebChannelConnection(this, sendCredentials, sharedSecret));
            }
            catch (Exception ex)
            {
                if (EnableLogging)
                {
                    Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, LogCategory, "Hub request failed",
                        "Request: {0}\r\nHub: {1}\r\nException: {2}", request.GetType().Name, EndUserTestUrl, ex.Message);
                }

                SetConnectionState((ex is WebException) ? ChannelConnectionState.Offline : ChannelConnectionState.Connected);
                throw;
            }

            SetConnectionState(IsAuthenticated ? ChannelConnectionState.Authenticated : ChannelConnectionState.Connected);
        }

        private void EnsureConfiguration(bool throwOnError)
        {
            lock (m_Lock)
            {
                if (m_Configuration != null)
                {
                    return;
                }
            }

            try
            {
                Reconnect();
            }
            catch (Exception ex)
            {
                if (throwOnError)
                {
                    throw;
                }

                if (EnableLogging)
                {
                    Log.Write(LogMessageSeverity.Information, LogWriteMode.Queued, ex, LogCategory, "Unable to read hub configuration",
                        "The hub couldn't be reached, so it is treated as unavailable.\r\nHub: {0}\r\nException: {1}", EndUserTestUrl, ex.Message);
                }
            }
        }

        private HubConfigurationXml GetConfiguration(Uri rootUri)
        {
            Uri hubUri = new Uri(rootUri, "Hub/");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(hubUri, "Configuration.xml"));
            request.Method = "GET";
            request.Timeout = 60 * 1000;
            request.AllowAutoRedirect = false;

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(HubConfigurationXml));
                HubConfigurationXml configuration = serializer.Deserialize(reader) as HubConfigurationXml;
                if (configuration == null)
                {
                    throw new InvalidDataException("The hub didn't return a configuration document.");
                }

                return configuration;
            }
        }

        private void ApplyConfiguration(Uri rootUri, HubConfigurationXml configuration)
        {
            Version protocolVersion;
            if ((string.IsNullOrEmpty(configuration.protocolVersion)) || (Version.TryParse(configuration.protocolVersion, out protocolVersion) == false))
            {
                protocolVersion = new Version(0, 0);
            }

            string reason;
            HubStatus status = ToHubStatus(configuration.status, out reason);

            LiveStreamClientOptions liveStreamOptions = null;
            if ((configuration.liveStream != null) && (configuration.liveStream.clientPort > 0))
            {
                liveStreamOptions = new LiveStreamClientOptions(rootUri.Host, configuration.liveStream.clientPort, configuration.liveStream.useSsl);
            }

            lock (m_Lock)
            {
                if (rootUri != m_RootUri)
                {
                    // Tokens are issued by one Hub and mean nothing to another.
                    m_AccessToken = null;
                    SetRoot(rootUri);
                }

                m_Configuration = configuration;
                m_ProtocolVersion = protocolVersion;
                m_Status = status;
                m_StatusReason = reason;
                m_ExpirationDt = (configuration.expirationDt == null) ? (DateTimeOffset?)null : DataConverter.FromDateTimeOffsetXml(configuration.expirationDt);
                m_LiveStreamOptions = liveStreamOptions;
            }
        }

        private static HubStatus ToHubStatus(HubStatusXml status, out string reason)
        {
            switch (status)
            {
                case HubStatusXml.Available:
                    reason = "The hub is available.";
                    return HubStatus.Ok;
                case HubStatusXml.Maintenance:
                case HubStatusXml.Ready:
                    reason = "The hub is in maintenance.";
                    return HubStatus.MaintenanceOffline;
                case HubStatusXml.Inert:
                    reason = "The hub's repository is not available.";
                    return HubStatus.MaintenanceOffline;
                case HubStatusXml.Expired:
                case HubStatusXml.Disabled:
                case HubStatusXml.Unlicensed:
                    reason = "The hub's licence doesn't allow data to be exchanged.";
                    return HubStatus.NoLicense;
                default:
                    reason = "The hub reported a failure.";
                    return HubStatus.Error;
            }
        }

        private Uri GetRedirectRootUri(HubConfigurationXml configuration)
        {
            bool useGarvatecSds = configuration.redirectUseGarvatecSdsSpecified && configuration.redirectUseGarvatecSds;

            // A redirect that leaves the port or SSL unspecified uses the defaults.
            return BuildRootUri(useGarvatecSds, configuration.redirectCustomerName, configuration.redirectHostName,
                configuration.redirectPortSpecified ? configuration.redirectPort : 0,
                configuration.redirectUseSslSpecified && configuration.redirectUseSsl,
                configuration.redirectApplicationBaseDirectory);
        }

        private static Uri BuildRootUri(bool useGarvatecSds, string customerName, string hostName, int port, bool useSsl, string applicationBaseDirectory)
        {
            if (useGarvatecSds)
            {
                if (string.IsNullOrWhiteSpace(customerName))
                {
                    throw new ArgumentException("A customer name is required to connect to the hosted service.", "customerName");
                }

                UriBuilder hosted = new UriBuilder(Uri.UriSchemeHttps, HostedServiceHostName);
                hosted.Path = "/Customers/" + Uri.EscapeDataString(customerName.Trim()) + "/";
                return hosted.Uri;
            }

            if (string.IsNullOrWhiteSpace(hostName))
            {
                throw new ArgumentException("A host name is required to connect to a hub.", "hostName");
            }

            if ((port < 0) || (port > 65535))
            {
                throw new ArgumentException("The port must be between 0 and 65535.", "port");
            }

            if (Uri.CheckHostName(hostName.Trim()) == UriHostNameType.Unknown)
            {
                throw new ArgumentException("The host name '" + hostName + "' is not valid.", "hostName");
            }

            UriBuilder builder = new UriBuilder(useSsl ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName.Trim());
            builder.Port = (port == 0) ? -1 : port;

            string directory = (applicationBaseDirectory ?? string.Empty).Trim().Trim('/', '\\');
            builder.Path = string.IsNullOrEmpty(directory) ? "/" : "/" + directory + "/";
            return builder.Uri;
        }

        private void SetRoot(Uri rootUri)
        {
            m_RootUri = rootUri;
            m_HubUri = new Uri(rootUri, "Hub/");
        }

        private static bool IsTransient(WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Timeout:
                    return true;
                case WebExceptionStatus.ProtocolError:
                    HttpWebResponse response = ex.Response as HttpWebResponse;
                    return (response != null) && ((response.StatusCode == HttpStatusCode.ServiceUnavailable) || (response.StatusCode == HttpStatusCode.BadGateway)
                                                  || (response.StatusCode == HttpStatusCode.GatewayTimeout));
                default:
                    return false;
            }
        }

        private void CheckDisposed()
        {
            lock (m_Lock)
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException("HubConnection");
                }
            }
        }

        private void SetConnectionState(ChannelConnectionState state)
        {
            lock (m_Lock)
            {
                if (m_ConnectionState == state)
                {
                    return;
                }

                m_ConnectionState = state;
            }

            EventHandler<ChannelConnectionStateChangedEventArgs> handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, new ChannelConnectionStateChangedEventArgs(state));
            }
        }
    }
}
