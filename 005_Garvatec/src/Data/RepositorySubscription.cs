using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;
using Garvatec.Server.Data;
using Garvatec.Messaging;

namespace Garvatec.Data
{
    /// <summary>
    /// Describes and holds status information about a subscription between a Loupe Repository and a Server
    /// </summary>
    /// <remarks>Except for the RepositoryId, all fields are for information only and may not take effect until a new subscription is made.
    /// Most of these should only be changed with
    /// great care because they are used by RepositorySubscriptionEngine to determine what to collect data from.  You must typically 
    /// stop any subscription engines using this configuration first, change the configuration with this class and then
    /// create new subscription engines.
    /// </remarks>
    public class RepositorySubscription
    {
        private readonly object m_Lock = new object();
        private readonly string m_SubscriptionPath;
        private readonly string m_FileNamePath;

        private Guid m_RepositoryId;
        private bool m_IsConnected;

        private bool m_UseGarvatecSds;
        private string m_CustomerName;
        private string m_HostName;
        private int m_Port;
        private bool m_UseSsl;
        private string m_ApplicationBaseDirectory;
        private string m_ComputerKey;
        private DateTimeOffset m_AddedDt;
        private SessionSynchronizationMode m_SyncMode;

        private RepositorySubscriptionState m_SubscriptionState;

        /// <summary>
        /// Create a new RepositorySubscription instance for an existing repository
        /// </summary>
        /// <param name="repositoryId">The Unique Identifier of the target repository</param>
        /// <param name="subscriptionPath">The file system directory in which subscription metadata will be stored</param>
        internal RepositorySubscription(Guid repositoryId, string subscriptionPath)
        {

            // Guid.Empty is refused because Refresh compares this id with the stored one, and
            // every later load would then mismatch.
            if (repositoryId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("repositoryId", "The repository Id is an empty guid");
            }

            if (String.IsNullOrEmpty(subscriptionPath))
            {
                throw new ArgumentNullException("subscriptionPath");
            }

            m_RepositoryId = repositoryId;
            m_SubscriptionPath = subscriptionPath;
            // The settings file always sits at this fixed name inside the subscription directory.
            // Exists, Refresh, Save and Disconnect all use this one path.
            m_FileNamePath = Path.Combine(m_SubscriptionPath, "repository_sync.info");


            // A failed load must not stop construction. Refresh already logs and swallows its own
            // errors, and this outer catch also covers anything it lets escape, leaving the fields
            // at their defaults.
            try
            {
                Refresh();
            }
            catch
            {
                //We don't care if we get an exception on the refresh, we'll be reloaded when a 'connection' is made.
            }
        }

        /// <summary>
        /// The Unique Identifier of the Repository this subscription is attached to.
        /// </summary>
        public Guid RepositoryId
        {
            get { return m_RepositoryId; }
        }

        /// <summary>
        /// Determine if we should use Garvatec data services or our own server options.
        /// </summary>
        public bool UseGarvatecSds
        {
            get { return m_UseGarvatecSds; }
            set { m_UseGarvatecSds = value; }
        }

        /// <summary>
        /// If we should use the GSDS network, what is the customer name
        /// </summary>
        public string CustomerName
        {
            get { return m_CustomerName; }
            set { m_CustomerName = value; }
        }

        /// <summary>
        /// If we're not using GSDS, what is the base directory expecting this application?
        /// </summary>
        public string ApplicationBaseDirectory
        {
            get { return m_ApplicationBaseDirectory; }
            set { m_ApplicationBaseDirectory = value; }
        }

        /// <summary>
        /// The server name to which we'll attempt to subscribe and synchronize.  This
        /// may be the same as the safety valve server hostname.  Not used if GSDS is enabled.
        /// </summary>
        public string HostName
        {
            get { return m_HostName; }
            set { m_HostName = value; }
        }

        /// <summary>
        /// The port number.  If not specified (zero), defaults to 80 for many applications
        /// or 443 for SSL based applications
        /// </summary>
        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        /// <summary>
        /// Determines if we should use SSL (HTTPS) rather than HTTP
        /// </summary>
        public bool UseSsl
        {
            get { return m_UseSsl; }
            set { m_UseSsl = value; }
        }

        /// <summary>
        /// The Computer Key to identify the client receiving data from the repository.
        /// You must supply a unique key even if the client didn't previously have a repository
        /// or if that repository was deleted, or the recieving client would be shared by two repositories.
        /// </summary>
        /// <remarks>
        /// This is similar to the logging Product Key but may not be exactly the same.
        /// </remarks>
        public string ComputerKey
        {
            get { return m_ComputerKey; }
            set { m_ComputerKey = value; }
        }

        /// <summary>
        /// The date that this client added a repository to its streams
        /// </summary>
        public DateTimeOffset AddedDt
        {
            get { return m_AddedDt; }
            set
            {
                m_AddedDt = value;
            }
        }

        /// <summary>
        /// Determines how that session data will be synchronized with the repository - synchronization
        /// mode.
        /// </summary>
        public SessionSynchronizationMode SyncMode
        {
            get { return m_SyncMode; }
            set { m_SyncMode = value; }
        }

        /// <summary>
        /// Determine if the subscription currently exists (does not tell you if it is connected)
        /// </summary>
        public bool Exists
        {
            get { return File.Exists(m_FileNamePath); }
        }

        /// <summary>
        /// Determines if the subscription is connected and has a valid configuration.  Doesn't prove that subscription
        /// is active or that the safety valve is configured, but necessary to prove that.
        /// </summary>
        public bool IsConnected
        {
            get { return m_IsConnected; }
        }

        /// <summary>
        /// Directs the system to open a web browser and navigate to the end user configuration site
        /// for this subscription.
        /// </summary>
        public void OpenWebsite()
        {
            // This builds a connection through TestUrl and hands the resulting URL to the shell,
            // which opens the user's default handler for it.
            Process.Start(TestUrl);
        }

        /// <summary>
        /// The URI that should be used to give end users access to information about this subscription/repository
        /// </summary>
        public string TestUrl
        {
            get
            {
                string result;

                // The connection exists only to read the URL and is disposed at once, so every
                // read of this property builds a fresh connection.
                using (HubConnection connection = CreateConnection())
                {
                    result = connection.EndUserTestUrl;
                }

                return result;
            }
        }

        /// <summary>
        /// Creates a connection to the server associated with this subscription.
        /// </summary>
        /// <returns></returns>
        public HubConnection CreateConnection()
        {
            // A new connection is built from the current field values on every call. Settings
            // changed after an earlier call only take effect on connections made after the change.
            HubConnection connection = new HubConnection(m_UseGarvatecSds, m_CustomerName, HostName, Port, UseSsl, ApplicationBaseDirectory);
            connection.EnableLogging = true; //enable logging by default

            //We be using our own special machine credentials - the stored computer key and our repository Id.
            connection.SetCredentials(RepositoryId, m_ComputerKey, false);

            return connection;
        }

        /// <summary>
        /// Refresh the subscription details from disk.  This WILL overwrite any changes made prior to the refresh.
        /// </summary>
        /// <remarks>This is called automatically at startup.</remarks>
        public void Refresh()
        {
            // A missing file means there is no subscription, so the instance is marked
            // disconnected. The other fields keep whatever values they already held.
            if (File.Exists(m_FileNamePath) == false)
            {
                m_IsConnected = false;
                return;
            }

            try
            {
                //load the sync file.  It is possible that another thread is in the middle of messing with it, but we have no access
                //so the result may be a "File in use" exception even though this library fully manages this file.
                byte[] bytes = null;
                bool success = false;
                // Reads are retried every 100 ms for up to 10 seconds, about 100 attempts, to ride
                // out another writer holding the file. After that the last exception is rethrown
                // to the outer catch.
                DateTime maxTime = DateTime.Now.AddSeconds(10);
                while (success == false)
                {
                    try
                    {
                        bytes = File.ReadAllBytes(m_FileNamePath);
                        success = true;
                    }
                    catch (Exception)
                    {
                        if (DateTime.Now < maxTime)
                        {
                            //sleep for a moment
                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                
                //Ok, now we can parse the file
                RepositorySubscriptionXml configData;
                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(RepositorySubscriptionXml));
                    configData = (RepositorySubscriptionXml)serializer.Deserialize(stream);
                }

                //Validate we're looking at the same repository Id.
                Guid repositoryId = new Guid(configData.id);
                
                //now parse out the rest
                m_UseGarvatecSds = configData.useGarvatecSds;
                m_CustomerName = configData.customerName;
                m_HostName = configData.hostName;
                // Unspecified values fall back to defaults: port 0 means "use the default port",
                // and SSL is off.
                m_Port = configData.portSpecified ? configData.port : 0;
                m_UseSsl = configData.useSslSpecified ? configData.useSsl : false;
                m_ApplicationBaseDirectory = configData.applicationBaseDirectory;
                m_SyncMode = RepositoryDataConverter.FromSessionSynchronizationModeXml(configData.syncMode.ToString());

                // The connection settings above are loaded even when the ids differ. Only the
                // computer key and added date are taken from a file that belongs to the same
                // repository.
                if (m_RepositoryId == repositoryId)
                {
                    //Matching repositories, so we can pull out all of the "matching repository" config properties.
                    m_ComputerKey = configData.computerKey;
                    m_AddedDt = DataConverter.FromDateTimeOffsetXml(configData.addedDt);
                }
                else
                {
                    Log.Write(LogMessageSeverity.Error, "Loupe.Repository.Subscribe", "Unable to Read Repository Subscription due to missmatched Repository Id", "While attempting to read an existing repository subscription from disk at {0} the stored repository Id doesn't match our current repository id, so the subscription couldn't be completely loaded.\r\nCurrent Repository Id: {1}\r\nStored Repository Id: {2}", m_FileNamePath, m_RepositoryId, repositoryId);
                }

                //assume connected if we have a computer key from the server
                m_IsConnected = (String.IsNullOrEmpty(m_ComputerKey) == false);

                if (m_IsConnected)
                {
                    //validate and parse the host string such that computerkeys we already have are valid
                    try
                    {
                        // Stored settings that no longer validate turn the subscription
                        // disconnected, but the computer key is left as it was.
                        ServerConfiguration.ValidateConfiguration(m_UseGarvatecSds, m_CustomerName, m_HostName, m_Port, m_UseSsl, m_ApplicationBaseDirectory);
                    }
                    catch (Exception)
                    {
                        //Configuration has changed such that we are now disconnected.
                        m_IsConnected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to Read Repository Subscription", "While attempting to read an existing repository subscription from disk at {0} an exception was thrown, so the subscription couldn't be completely loaded.\r\nException ({1}): {2}", m_FileNamePath, ex.GetType().FullName, ex.Message);
            }
        }

        /// <summary>
        /// Save the sessionState to disk as a field
        /// </summary>
        public void Save()
        {
            //just save the bits on the repository path
            FileSystemTools.EnsurePathExists(m_FileNamePath);

            RepositorySubscriptionXml syncData = new RepositorySubscriptionXml();

            syncData.id = RepositoryId.ToString();
            syncData.useGarvatecSds = m_UseGarvatecSds;

            // Only the settings for the chosen mode are written. On the next Refresh the other
            // mode's fields come back null or at their defaults.
            if (m_UseGarvatecSds)
            {
                syncData.customerName = m_CustomerName;
            }
            else
            {
                syncData.hostName = m_HostName;
                // Port 0 is not written at all, so Refresh reads it back as 0 through
                // portSpecified being false.
                if (m_Port != 0)
                {
                    syncData.port = m_Port;
                    syncData.portSpecified = true;
                }
                syncData.useSsl = m_UseSsl;
                syncData.useSslSpecified = true;
                syncData.applicationBaseDirectory = m_ApplicationBaseDirectory;
            }

            syncData.computerKey = ComputerKey;
            syncData.addedDt = DataConverter.ToDateTimeOffsetXml(AddedDt);
            syncData.syncMode = RepositoryDataConverter.ToSessionSynchronizationModeXml(SyncMode.ToString());

            //Now serialize it to a byte array
            byte[] bytes;
            using (MemoryStream stream = new MemoryStream(2048))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RepositorySubscriptionXml));
                serializer.Serialize(stream, syncData);

                bytes = stream.ToArray();
            }

            //and now write out the file. If nobody is writing to it.  It is possible that another thread is in the middle of messing with it, but we have no access
            //so the result may be a "File in use" exception even though this library fully manages this file.
            bool success = false;
            // Writes use the same 10 second, 100 ms retry as reads. Unlike Refresh, the final
            // failure is rethrown to the caller after being logged.
            DateTime maxTime = DateTime.Now.AddSeconds(10);
            while (success == false)
            {
                try
                {
                    File.WriteAllBytes(m_FileNamePath, bytes);
                    success = true;
                }
                catch (Exception ex)
                {
                    if (DateTime.Now < maxTime)
                    {
                        //sleep for a moment
                        System.Threading.Thread.Sleep(100);
                    }
                    else
                    {
                        Log.Write(LogMessageSeverity.Verbose, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to Update Repository Subscription", "While attempting to write out the repository subscription to disk at {0} an exception was thrown repeatedly, and we exhausted our retries\r\nException ({1}): {2}", m_FileNamePath, ex.GetType().FullName, ex.Message);
                        throw;
                    }
                }
            }

            // Passing this formats the object through ToString, which dumps the configuration but
            // leaves out the computer key.
            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Repository subscription saved", "The repository subscription has been saved to disk.\r\nFile: {0}\r\nCurrent configuration:\r\n{1}", m_FileNamePath, this);
        }

        /// <summary>
        /// Establishes the basic parameters for subscribing between a local repository and a stream in a safety valve.  This data
        /// is all transferred from the repository and does not include things that only exist on the reciever.
        /// </summary>
        /// <param name="sharedSecret">The shared secret to connect the client to the repository</param>
        /// <param name="hostName">The server (stream) name that the repository will connect to.  This is the stream name used by the server
        /// and the client, even if the underlying host in one or both cases is different.  This allows reconfiguring either without
        /// breaking the relationship between the repository and what the server thinks it is connected to.  If you do need to change
        /// the underlying host, we recommend you disconnect before retrying to add the subscription to a repository on a different host.
        /// Cannot be null or empty.</param>
        /// <param name="computerKey">The machine key used to identify the source machine.  Allows the client to correctly identify
        /// a renamed computer, or to consolidate data from multiple repositories from the same machine together under a single
        /// client.</param>
        /// <param name="publicKey">An optional public key for a public encryption key to use for encrypting communications</param>
        public void Connect(string sharedSecret, string hostName, string computerKey, string publicKey)
        {
            using (HubConnection connection = CreateConnection())
            {
                HubStatus state;
                string reason;

                // CanConnect is checked before any request is sent, so a local configuration
                // problem fails fast with its reason.
                if (connection.CanConnect(out state, out reason) == false)
                {
                    throw new InvalidOperationException("Unable to connect the subscription because " + reason);
                }

                Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Repository subscription being connected", "The repository subscription for repository {0} is being connected to a server (or reconnected).\r\nFile: {1}\r\nCurrent Configuration:\r\n{2}", m_RepositoryId, m_FileNamePath, this);

                //Now we attempt to retrieve the configuration as parameterized.
                ClientRepositoryXml customerRepository = new ClientRepositoryXml
                {
                    id = m_RepositoryId.ToString(),
                    status = ClientRepositoryStatusXml.Unknown,
                    hostName = hostName,
                    computerKey = computerKey,
                    publicKey = publicKey,
                    addedDt = DataConverter.ToDateTimeOffsetXml(DateTimeOffset.Now),
                    currentSessionsVersion = 0,  //not yet known
                    lastContactDt = DataConverter.ToDateTimeOffsetXml(DateTimeOffset.Now)  //we don't know yet, so we'll just set it to now.
                };

                // The subscription is registered on the server with the shared secret. A null
                // result is treated as failure, and nothing is saved in that case.
                ClientRepositoryXml customerRepositoryResult = connection.CreateSubscription(customerRepository, sharedSecret);
                
                if (customerRepositoryResult == null)
                {
                    Log.Write(LogMessageSeverity.Error, "Loupe.Repository.Subscribe", "No client repository configuration received from server", "Because no client repository Xml was received from the server we'll report that we couldn't create the subscription.");

                    throw new InvalidOperationException("Unable to connect the subscription.");
                }

                //Now we update our information from that of the safety valve
                try
                {
                    // The computer key comes from the caller, but the added date is the server's
                    // value, not the local time sent in the request.
                    m_ComputerKey = computerKey;
                    m_AddedDt = DataConverter.FromDateTimeOffsetXml(customerRepositoryResult.addedDt);

                    // A fresh state object is reset here rather than through State, so a cached
                    // m_SubscriptionState is not the instance that gets reset. A failed reset only
                    // logs a warning.
                    RepositorySubscriptionState subscriptionState = new RepositorySubscriptionState(m_SubscriptionPath);
                    subscriptionState.Reset();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to successfully reset repository subscription state", "While attempting to reset the repository subscription state for repository {0} an exception was thrown.  The subscription may not retrieve old session data.\r\nException: {1}", RepositoryId, ex.Message);
                }


            }

            //Save it out.  This will bail if there is a serious problem preventing storage.
            m_IsConnected = true;
            Save();
        }

        /// <summary>
        /// Disconnects the repository subscription from the remote event stream.  Only works if connected.  This will
        /// leave all of the locally stored metadata in place (in the repository directory and its parent feed directory),
        /// but it will remove it from the safety valve so that no additional data will be subscribed.
        /// </summary>
        public void Disconnect()
        {
            // A disconnected instance returns without contacting the server or touching files.
            if (IsConnected == false)
            {
                return;
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Repository subscription being disconnected", "The repository subscription for repository {0} is being disconnected and purged from disk.\r\nFile: {1}\r\nCurrent Configuration:\r\n{2}", m_RepositoryId, m_FileNamePath, this);

            try
            {
                // The delete is retried once after a short pause if the file is locked. A second
                // IOException goes to the caller before the state reset and the server notice
                // happen.
                File.Delete(m_FileNamePath);
            }
            catch (IOException)
            {
                // Some process is still holding the file - give it a chance to release before trying again
                // We can't just wait for it to be done, because we don't want to stop whatever is holding the
                // file - if any.
                System.Threading.Thread.Sleep(16);
                File.Delete(m_FileNamePath);
            }

            try
            {
                State.Reset();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to reset subscription state", "While we attempted to disconnect the existing subscription for repository {0} an exception was thrown trying to resent the stored state.\r\nException: {1}", m_RepositoryId, ex.Message);
            }

            // The local teardown counts as done even if the server notice below fails.
            m_IsConnected = false;

            //Now attempt to notify the server to de-register this computerkey for this repository.
            try
            {
                using (HubConnection connection = CreateConnection())
                {
                    ClientRepositoryDeleteRequest request = new ClientRepositoryDeleteRequest(m_RepositoryId);
                    // Server deregistration is best effort. Its failures are logged as warnings
                    // and never undo the local disconnect.
                    connection.ExecuteRequest(request, 0);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Repository.Subscribe", "Unable to notify server of disconnection", "While attempting to notify the server that we no longer want to subscribe to it an exception was thrown.  We will proceed to act as if it suceeded anyway.  Exception:\r\n{0}", ex.Message);
            }

            Log.Write(LogMessageSeverity.Verbose, "Loupe.Repository.Subscribe", "Repository subscription disconnected successfully", "The repository subscription for repository {0} has been disconnected.", m_RepositoryId);
        }

        /// <summary>
        /// Indicates if the subscription could currently connect.  Requires no connection to the server
        /// </summary>
        /// <param name="status">The cause of a failure or current status, if it could not connect. The hub
        /// status combined all local failure states and current remote server state.</param>
        /// <param name="reason">An exception message to explain the reason for a failure, if it could not connect.
        /// Not currently localized.</param>
        /// <returns>True if it would be possible to connect (assuming credentials are correct), False if the current state indicates
        /// it is not currently possible to connect.</returns>
        public bool CanConnect(out HubStatus status, out string reason)
        {
            // This checks only the current fields locally. It never builds a connection.
            return HubConnection.CanConnect(m_UseGarvatecSds, m_CustomerName, m_HostName, m_Port, m_UseSsl, m_ApplicationBaseDirectory, out status, out reason);
        }

        /// <summary>
        /// Returns the subscription state object
        /// </summary>
        public RepositorySubscriptionState State
        {
            get
            {
                // The lock makes sure only one state object is created. The return itself is read
                // outside the lock.
                lock (m_Lock)
                {
                    if (m_SubscriptionState == null)
                    {
                        m_SubscriptionState = new RepositorySubscriptionState(m_SubscriptionPath);
                    }
                }

                return m_SubscriptionState;
            }
        }

        /// <summary>
        /// Generates a text dump of the critical state of this subscription
        /// </summary>
        /// <returns>A string representing a dump of all current subscription information</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(1024);

            builder.AppendFormat("Repository Id: {0}\r\n", m_RepositoryId);
            builder.AppendFormat("Sync Mode: {0}\r\n", m_SyncMode);

            builder.AppendFormat("Use Garvatec SDS: {0}\r\n", m_UseGarvatecSds);
            if (m_UseGarvatecSds)
            {
                builder.AppendFormat("Customer Name: {0}\r\n", m_CustomerName);
            }
            else
            {
                builder.AppendFormat("Host Name: {0}\r\n", m_HostName);
                builder.AppendFormat("Port Override: {0}\r\n", m_Port);
                builder.AppendFormat("Use SSL: {0}\r\n", m_UseSsl);
                builder.AppendFormat("Application Base Directory: {0}\r\n", m_ApplicationBaseDirectory);
            }

            builder.AppendFormat("Added Dt: {0}\r\n", m_AddedDt);
            builder.AppendFormat("Is Connected: {0}\r\n", m_IsConnected);

            return builder.ToString();
        }
    }
}
