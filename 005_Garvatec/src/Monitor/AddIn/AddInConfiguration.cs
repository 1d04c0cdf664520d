using System;
using System.Linq;

using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Each Add In is provided with this class for the management of its configuration data
    /// </summary>
    public class AddInConfiguration : IAddInConfiguration
    {
        private const int ConfigurationLockTimeout = 10; // number of seconds, configuration should take about .1 seconds to read/write, but we're overly generous in case the system is a bit slow
        private readonly object m_Lock = new object();

        private readonly string m_ConfigurationPath;

        private readonly string m_HubConfigurationFileNamePath;
        private readonly string m_CommonConfigurationFileNamePath;
        private readonly string m_UserConfigurationFileNamePath;
        private readonly string m_MachineConfigurationFileNamePath;

        private readonly string m_UserCredentialsFileNamePath;
        private readonly string m_MachineCredentialsFileNamePath;
        private readonly string m_HubCredentialsFileNamePath;

        private readonly AddInManager m_AddInManager;
        private readonly GlobalAddIn m_AddIn;

        //the actual configuration data is stored hidden - we read/write it on demand so that it's always retrieved from the appropriate place
        private object m_MachineConfig;
        private object m_CommmonConfig;
        private object m_UserConfig;
        private object m_HubConfig;
        private bool m_Initialized;

        /// <summary>
        /// Machine available credentials
        /// </summary>
        private StoredCredentialCollection m_MachineCredentials;

        /// <summary>
        /// User available credentials
        /// </summary>
        private StoredCredentialCollection m_UserCredentials;

        /// <summary>
        /// Hub available credentials (may not all be available)
        /// </summary>
        private StoredCredentialCollection m_HubCredentials;

        private bool m_HubCredentialsAvailable;

        /// <summary>
        /// Create a new instance of the configuration data
        /// </summary>
        /// <param name="addInManager"></param>
        /// <param name="configurationPath"></param>
        /// <param name="addIn"></param>
        public AddInConfiguration(AddInManager addInManager, string configurationPath, GlobalAddIn addIn)
        {
            m_AddInManager = addInManager;
            m_AddIn = addIn;

            // Every file for this add-in lives under its own folder named by the add-in, so two
            // add-ins never share a configuration or credentials file.
            m_ConfigurationPath = System.IO.Path.Combine(configurationPath, addIn.Name);            
            m_HubConfigurationFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "hub.config");
            m_HubCredentialsFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "credentials_hub.bin");
            m_CommonConfigurationFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "common.config");

            // A domain-qualified user name contains a backslash, which would make an extra folder
            // level in the path, so it is flattened to an underscore; one user then gets one file
            // per machine.
            string safeUserName = Log.SessionSummary.FullyQualifiedUserName.Replace("\\", "_");
            m_UserConfigurationFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "user_" + safeUserName + ".config");
            m_UserCredentialsFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "credentials_user_" + safeUserName + ".bin");
            m_MachineConfigurationFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "machine.config");
            m_MachineCredentialsFileNamePath = System.IO.Path.Combine(m_ConfigurationPath, "credentials_machine.bin");
        }

        /// <summary>
        /// Per-Machine Configuration
        /// </summary>
        /// <remarks>Shared by everyone on machine running Loupe, whether the machine is running alone or on a domain</remarks>
        public object Machine
        {
            get
            {
                lock (m_Lock)
                {
                    EnsureInitialized();

                    return m_MachineConfig;
                }
            }
            set
            {
                lock (m_Lock)
                {
                    m_MachineConfig = value;
                }
            }
        }

        /// <summary>
        /// Common Configuration
        /// </summary>
        /// <remarks>Every machine and user uses a copy store don the Loupe Hub server, except if
        /// configured for Hub-less operation, then it uses the machine copy instead.  Used for things
        /// like available statistics categories</remarks>
        public object Common
        {
            get
            {
                lock (m_Lock)
                {
                    EnsureInitialized();

                    return m_CommmonConfig;
                }
            }
            set
            {
                lock (m_Lock)
                {
                    m_CommmonConfig = value;
                }
            }
        }

        /// <summary>
        /// Hub Configuration
        /// </summary>
        /// <remarks>Used only for Hubs (the server integrations).</remarks>
        public object Hub
        {
            get
            {
                lock (m_Lock)
                {
                    EnsureInitialized();

                    return m_HubConfig;
                }
            }
            set
            {
                lock (m_Lock)
                {
                    m_HubConfig = value;
                }
            }
        }

        /// <summary>
        /// User Configuration
        /// </summary>
        /// <remarks>Shared by everyone using a specific user on a single machine</remarks>
        public object User
        {
            get
            {
                lock (m_Lock)
                {
                    EnsureInitialized();

                    return m_UserConfig;
                }
            }
            set
            {
                lock (m_Lock)
                {
                    m_UserConfig = value;
                }
            }
        }

        /// <summary>
        /// Retrieve credentials stored for use by the hub by the requested key
        /// </summary>
        /// <param name="key">The key (name) of the credentials to retrieve</param>
        /// <param name="account">(out) The account that was retrieved, or null</param>
        /// <param name="password">(out) The password that was retrieved, or null</param>
        /// <returns>true if the credentials are found, otherwise false</returns>
        /// <remarks>On non hub systems this always returns empty content.  Local systems will always
        /// cache their hub credentials received from the hub.</remarks>
        public bool GetHubCredentials(string key, out string account, out string password)
        {
            // The outer lock guards the lazy creation of the collection; the inner lock on the
            // collection itself matches the lock taken when hub credentials are overlaid from the
            // server.
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureHubCredentialsInitialized();

                // Taken inside m_Lock, in the same order as in ReadHubCredentials, so the two
                // paths cannot deadlock against each other.
                lock (m_HubCredentials)
                {
                    return m_HubCredentials.GetCredentials(key, out account, out password);
                }
            }
        }

        /// <summary>
        /// Store credentials for use by the hub under the given key
        /// </summary>
        /// <param name="key">The key (name) for the credentials being stored</param>
        /// <param name="account">The account to store</param>
        /// <param name="password">The password to store</param>
        /// <returns>true if an existing credential under the specified name was updated, otherwise false
        /// </returns>
        public bool SetHubCredentials(string key, string account, string password)
        {
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureHubCredentialsInitialized();

                lock (m_HubCredentials)
                {
                    return m_HubCredentials.SetCredentials(key, account, password);
                }
            }
        }

        /// <summary>
        /// Retrieve credentials stored at a machine level the requested key
        /// </summary>
        /// <param name="key">The key (name) of the credentials to retrieve</param>
        /// <param name="account">(out) The account that was retrieved, or null</param>
        /// <param name="password">(out) The password that was retrieved, or null</param>
        /// <returns>true if the credentials are found, otherwise false</returns>
        public bool GetMachineCredentials(string key, out string account, out string password)
        {
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureMachineCredentialsInitialized();
                
                lock (m_MachineCredentials)
                {
                    return m_MachineCredentials.GetCredentials(key, out account, out password);
                }
            }
        }

        /// <summary>
        /// Store credentials at a machine level under the given key
        /// </summary>
        /// <param name="key">The key (name) for the credentials being stored</param>
        /// <param name="account">The account to store</param>
        /// <param name="password">The password to store</param>
        /// <returns>true if an existing credential under the specified name was updated, otherwise false
        /// </returns>
        /// <remarks>Machine level credentials are available to all users that log onto Windows on the
        /// current computer.</remarks>
        public bool SetMachineCredentials(string key, string account, string password)
        {
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureMachineCredentialsInitialized();

                lock (m_MachineCredentials)
                {
                    return m_MachineCredentials.SetCredentials(key, account, password);
                }
            }
        }

        /// <summary>
        /// Retrieve credentials stored for the current user by the requested key
        /// </summary>
        /// <param name="key">The key (name) of the credentials to retrieve</param>
        /// <param name="account">(out) The account that was retrieved, or null</param>
        /// <param name="password">(out) The password that was retrieved, or null</param>
        /// <returns>true if the credentials are found, otherwise false</returns>
        public bool GetUserCredentials(string key, out string account, out string password)
        {
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureUserCredentialsInitialized();

                lock (m_UserCredentials)
                {
                    return m_UserCredentials.GetCredentials(key, out account, out password);
                }
            }
        }

        /// <summary>
        /// Store credentials for the current user under the given key
        /// </summary>
        /// <param name="key">The key (name) for the credentials being stored</param>
        /// <param name="account">The account to store</param>
        /// <param name="password">The password to store</param>
        /// <returns>true if an existing credential under the specified name was updated, otherwise false
        /// </returns>
        public bool SetUserCredentials(string key, string account, string password)
        {
            lock (m_Lock) // avoid lock contention is possible before the credentials are retrieved
            {
                EnsureUserCredentialsInitialized();

                lock (m_UserCredentials)
                {
                    return m_UserCredentials.SetCredentials(key, account, password);
                }
            }
        }

        /// <summary>
        /// True if the configuration loaded credentials from the Loupe Hub
        /// </summary>        
        public bool HubCredentialsAvailable
        {
            get { return m_HubCredentialsAvailable; }
        }

        /// <summary>
        /// Save this configuration data
        /// </summary>
        /// <remarks>Not all add-ins are permitted to save all categories.</remarks>
        public void Save()
        {
            // The order matters: machine data is written locally first, then shared data goes to
            // the hub, then user data is written, so a power loss leaves the workstation at least
            // as current as the server.
            lock (m_Lock)
            {
                //save the local data whether or not we're connected to the server - we write home first so in case
                //the power goes away we don't have a server that knows something that a workstation doesn't yet
                if (m_MachineConfig != null)
                {
                    WriteConfiguration(Server.Client.AddInConfigurationCategory.Machine, m_MachineConfig, m_MachineConfigurationFileNamePath);
                }

                if ((m_MachineCredentials != null) && (m_MachineCredentials.Modified))
                {
                    m_MachineCredentials.Save(m_MachineCredentialsFileNamePath);
                }

                //if we are running in an environment that might have a server, attempt to send it there
                Server.Client.HubConnection connection = null;
                try
                {
                    if (m_CommmonConfig != null)
                    {
                        WriteConfiguration(Server.Client.AddInConfigurationCategory.Common, m_CommmonConfig, m_CommonConfigurationFileNamePath);
                        // In the Generic environment this process is the hub itself, so only the
                        // local file is written and nothing is uploaded.
                        if (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic)
                        {
                            WriteHubConfiguration(Server.Client.AddInConfigurationCategory.Common, m_CommmonConfig, ref connection);
                        }
                    }

                    if (m_HubConfig != null)
                    {
                        WriteConfiguration(Server.Client.AddInConfigurationCategory.Hub, m_HubConfig, m_HubConfigurationFileNamePath);
                        if (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic)
                        {
                            WriteHubConfiguration(Server.Client.AddInConfigurationCategory.Hub, m_HubConfig, ref connection);
                        }
                    }

                    if ((m_HubCredentials != null) && (m_HubCredentials.Modified))
                    {
                        // The hub keeps hub credentials only in its local file; clients never save
                        // them locally and upload them encrypted instead.
                        if (m_AddInManager.Environment == Analyst.AddIn.GarvatecEnvironment.Generic) //we're on the hub, just save our local credentials
                        {
                            m_HubCredentials.Save(m_HubCredentialsFileNamePath);
                        }
                        else
                        {
                            // If the hub connection has no public key, WriteHubCredentials throws
                            // here; the finally block still disposes the connection, but the user
                            // data and credentials below are then not saved.
                            WriteHubCredentials(m_HubCredentials.Export(), ref connection);
                        }
                    }
                }
                finally
                {
                    //dispose the hub connection we opened, if any
                    if (connection != null)
                    {
                        connection.Dispose();
                    }
                }

                if (m_UserConfig != null)
                {
                    WriteConfiguration(Server.Client.AddInConfigurationCategory.User, m_UserConfig, m_UserConfigurationFileNamePath);
                }

                if ((m_UserCredentials != null) && (m_UserCredentials.Modified))
                {
                    m_UserCredentials.Save(m_UserCredentialsFileNamePath);
                }

                //clear our in-memory so the next reference to this data will reload a freshly saved copy in case some
                //COM based hub is saving in parallel with us
                m_Initialized = false;
            }
        }

        /// <summary>
        /// Refresh any configuration the current user has permission to see, on those categories that
        /// require the add-in to read them.
        /// </summary>
        /// <remarks>Not all add-ins are permitted to read all categories.  This includes only
        /// those sets of configuration actually available to this specific user, using the current
        /// authentication (which may be a low authority authentication if the client/hub was
        /// configured that way).</remarks>
        public void Load()
        {
            // The server copy is fetched and cached to the local files first, so the local loads
            // below read the freshest data available.
            Server.Client.HubConnection connection = null;
            try
            {
                RefreshHubConfiguration(ref connection);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Dispose();
                }
            }

            EnsureInitialized();
            EnsureUserCredentialsInitialized();
            EnsureMachineCredentialsInitialized();
            EnsureHubCredentialsInitialized();
        }

        /// <summary>
        /// Pulls Common and Hub configuration and hub credentials from the server into the local
        /// cache. It returns true if at least one configuration category was refreshed; credentials
        /// alone do not count. The caller owns and disposes any connection this opens.
        /// </summary>
        public bool RefreshHubConfiguration(ref Server.Client.HubConnection connection)
        {
            bool result = false;

            //then get copies from the local hub, if possible
            try
            {
                GarvatecAddInAttribute attribute = m_AddIn.AddInAttribute;

                if ((attribute.CommonConfiguration != null) && (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic))
                {
                    bool successful = ReadHubConfiguration(Server.Client.AddInConfigurationCategory.Common, attribute.CommonConfiguration, m_CommonConfigurationFileNamePath, ref connection);
                    // This keeps an earlier success: once the result is true, a later failure does
                    // not reset it.
                    result = result ? true : successful;
                }

                if ((attribute.HubConfiguration != null) && (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic))
                {
                    bool successful = ReadHubConfiguration(Server.Client.AddInConfigurationCategory.Hub, attribute.HubConfiguration, m_HubConfigurationFileNamePath, ref connection);
                    result = result ? true : successful;
                }

                // Credentials are read from the server on every refresh and are only held in
                // memory on clients, so they are unavailable when the server cannot be reached.
                if (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic)
                {
                    m_HubCredentialsAvailable = ReadHubCredentials(ref connection);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to refresh addin configuration from hub",
                    "While attempting to read the latest configuration information from the hub an exception was thrown.\r\n"
                    + "Add In: {0}\r\n"
                    + "Exception: {1}", m_AddIn.Name, ex.Message);
            }

            // A forced reload is needed because ReadHubConfiguration rewrote the local files that
            // the in-memory copies were read from.
            if (result) // we have a fresh copy, we want to refresh our configuration on the next use
            {
                lock (m_Lock)
                {
                    m_Initialized = false;
                    EnsureInitialized();
                }
            }

            return result;
        }

        /// <summary>
        /// Export the hub credentials collection in encrypted format using the specified public key
        /// </summary>
        /// <param name="publicKey">The public key with which the credentials will be encrypted</param>
        /// <returns>The encrypted credentials blob that can be exported to a client</returns>
        public byte[] ExportHubCredentials(string publicKey)
        {
            // Only the hub holds the full local credential store, so exporting anywhere else is
            // refused. The blob is encrypted with the public key supplied by the requesting
            // client.
            if (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic)
            {
                throw new InvalidOperationException("Exporting credentials is only supported on the hub server");
            }

            lock (m_Lock)
            {
                EnsureHubCredentialsInitialized();

                //convert the credentials to a data block
                byte[] unEncrypted = m_HubCredentials.Export();

                // An empty or null export is returned as it is rather than encrypted.
                if ((unEncrypted != null) && (unEncrypted.Length > 0))
                {
                    //now encrypt this block
                    Garvatec.Data.Encryption encryption = new Data.Encryption(publicKey);
                    return encryption.Encrypt(unEncrypted);
                }

                return unEncrypted;
            }
        }

        /// <summary>
        /// Import an encrypted credentials export block from the hub
        /// </summary>
        /// <param name="encryptedData">The encrypted data blob to import</param>
        public void ImportHubCredentials(byte[] encryptedData)
        {
            // Only the hub server may import; the block is merged into the in-memory store and
            // then saved to disk at once, so it is never held in memory unsaved.
            if (m_AddInManager.Environment != Analyst.AddIn.GarvatecEnvironment.Generic)
            {
                throw new InvalidOperationException("Importing credentials is only supported on the hub server");
            }

            lock (m_Lock)
            {
                EnsureHubCredentialsInitialized();

                m_HubCredentials.Decrypt(encryptedData);

                m_HubCredentials.Save(m_HubCredentialsFileNamePath);
            }
        }

        /// <summary>
        /// Reloads all four categories when m_Initialized is false. A category stays null when the
        /// add-in declares no type for it or its file does not exist, and it is also null when the
        /// file cannot be read, because ReadConfiguration logs the error and returns null.
        /// </summary>
        private void EnsureInitialized()
        {
            lock (m_Lock)
            {
                if (!m_Initialized)
                {
                    // The flag is set before the reads, so a failed read is not retried until the
                    // next Save or refresh clears it.
                    m_Initialized = true;

                    //throw away any configuration we have
                    m_MachineConfig = null;
                    m_CommmonConfig = null;
                    m_HubConfig = null;
                    m_UserConfig = null;

                    GarvatecAddInAttribute attribute = m_AddIn.AddInAttribute;

                    if (attribute.MachineConfiguration != null)
                    {
                        if (System.IO.File.Exists(m_MachineConfigurationFileNamePath))
                        {
                            m_MachineConfig = ReadConfiguration(Server.Client.AddInConfigurationCategory.Machine, attribute.MachineConfiguration, m_MachineConfigurationFileNamePath);
                        }
                    }

                    if (attribute.CommonConfiguration != null)
                    {
                        if (System.IO.File.Exists(m_CommonConfigurationFileNamePath))
                        {
                            m_CommmonConfig = ReadConfiguration(Server.Client.AddInConfigurationCategory.Common, attribute.CommonConfiguration, m_CommonConfigurationFileNamePath);
                        }
                    }

                    if (attribute.HubConfiguration != null)
                    {
                        if (System.IO.File.Exists(m_HubConfigurationFileNamePath))
                        {
                            m_HubConfig = ReadConfiguration(Server.Client.AddInConfigurationCategory.Hub, attribute.HubConfiguration, m_HubConfigurationFileNamePath);
                        }
                    }

                    if (attribute.UserConfiguration != null)
                    {
                        if (System.IO.File.Exists(m_UserConfigurationFileNamePath))
                        {
                            m_UserConfig = ReadConfiguration(Server.Client.AddInConfigurationCategory.User, attribute.UserConfiguration, m_UserConfigurationFileNamePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the Remote scope. The collection starts empty on clients and is filled only from
        /// server responses; the hub loads its own file instead.
        /// </summary>
        private void EnsureHubCredentialsInitialized()
        {
            lock (m_Lock)
            {
                if (m_HubCredentials == null)
                {
                    m_HubCredentials = new StoredCredentialCollection(StoredCredentialScope.Remote);

                    //on the server, read in our local file copy of the credentials
                    if (m_AddInManager.Environment == Analyst.AddIn.GarvatecEnvironment.Generic)
                    {
                        m_HubCredentials.Load(m_HubCredentialsFileNamePath);
                    }
                }
            }
        }

        private void EnsureMachineCredentialsInitialized()
        {
            lock (m_Lock)
            {
                if (m_MachineCredentials == null)
                {
                    m_MachineCredentials = new StoredCredentialCollection(StoredCredentialScope.Machine);

                    m_MachineCredentials.Load(m_MachineCredentialsFileNamePath);
                }
            }
        }

        private void EnsureUserCredentialsInitialized()
        {
            lock (m_Lock)
            {
                if (m_UserCredentials == null)
                {
                    m_UserCredentials = new StoredCredentialCollection(StoredCredentialScope.User);

                    m_UserCredentials.Load(m_UserCredentialsFileNamePath);
                }
            }
        }

        private static string GetCategoryName(Server.Client.AddInConfigurationCategory category)
        {
            switch (category)
            {
                case Server.Client.AddInConfigurationCategory.Common:
                    return "Common";

                case Server.Client.AddInConfigurationCategory.Hub:
                    return "Hub";

                case Server.Client.AddInConfigurationCategory.Machine:
                    return "Machine";

                case Server.Client.AddInConfigurationCategory.User:
                    return "User";
            }

            throw new ArgumentOutOfRangeException("category");
        }

        /// <summary>
        /// Returns null when the file cannot be locked, opened or deserialized, and the error is
        /// logged. A zero-length file gives a new default instance of configType.
        /// </summary>
        private object ReadConfiguration(Server.Client.AddInConfigurationCategory category, Type configType, string configFileNamePath)
        {
            object result = null;

            try
            {
                // The interprocess lock is keyed by the configuration folder and the category
                // name, so readers and writers of the same category in other processes wait up to
                // ConfigurationLockTimeout seconds.
                using (Garvatec.Data.InterprocessLock fileLock = Garvatec.Data.InterprocessLockManager.Lock(this, m_ConfigurationPath,
                           category.ToString(), ConfigurationLockTimeout, true))
                {
                    // A null lock means the timeout expired. Throwing here takes the logged error
                    // path, so the file is not read without the lock.
                    if (fileLock == null)
                        throw new Garvatec.GarvatecException("Unable to get a lock on the configuration file to read it.");

                    using (System.IO.FileStream configFile = new System.IO.FileStream(configFileNamePath, System.IO.FileMode.Open,
                                                                System.IO.FileAccess.Read, System.IO.FileShare.None))
                    {
                        if (configFile.Length > 0)
                        {
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(configType);
                            result = serializer.Deserialize(configFile);
                        }
                        else
                        {
                            return Activator.CreateInstance(configType); //just return a new instance of the object since the file is empty
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to read " + GetCategoryName(category) + " addin configuration",
                    "While reading the configuration an exception was thrown.\r\n"
                    + "File: {0}\r\n"
                    + "Exception: {1}", configFileNamePath, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Fetches one category from the server and, when the response is valid, overwrites the
        /// local cached file with it. It returns false when there is no server, no connection, the
        /// protocol is too old, or the response is invalid.
        /// </summary>
        private bool ReadHubConfiguration(Server.Client.AddInConfigurationCategory category, Type configType, string configFileNamePath, ref Server.Client.HubConnection connection)
        {
            bool result = false;
            Server.Client.AddInConfigurationGetRequest request = new Server.Client.AddInConfigurationGetRequest(m_AddIn.Name, category, configType);

            if (!m_AddInManager.IsServerAvailable)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to retrieve " + GetCategoryName(category) + " addin configuration from server because no server connection is available",
                    "There is currently no server connection available so no attempt will be made to retrieve the latest configuration file. The local cached configuration will be used (if available).\r\n"
                    + "Add In: {0}\r\n"
                    + "Category: {1}\r\n", m_AddIn.Name, category);

                return false;
            }

            try
            {
                // If the caller already has a connection it is reused; a connection created here
                // is handed back through ref for the caller to dispose.
                if (connection == null)
                    connection = m_AddInManager.GetServerConnection();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to create hub connection",
                    "While attempting to get the hub connection an exception was thrown which indicates an internal processing problem.\r\n"
                    + "Exception: {0}", ex.Message);
            }

            if (connection != null)
            {
                // Configuration requests need protocol version 1.0 or later; older servers are
                // skipped and the local cache is used.
                if (connection.ProtocolVersion < new System.Version(1, 0))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to retrieve " + GetCategoryName(category) + " addin configuration from server because the server is out of date",
                        "The server is available but it implements version {2} of the server protocol which is too old for this functionality. The local cached configuration will be used (if available).\r\n"
                        + "Add In: {0}\r\n"
                        + "Category: {1}\r\n", m_AddIn.Name, category, connection.ProtocolVersion);
                }
                else
                {
                    try
                    {
                        connection.EnableLogging = true;
                        connection.ExecuteRequest(request, 1);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to retrieve " + GetCategoryName(category) + " addin configuration from server",
                            "While attempting to retrieve the latest addin configuration from the server an exception was thrown.\r\n"
                            + "Add In: {0}\r\n"
                            + "Category: {1}\r\n"
                            + "Exception: {2}", m_AddIn.Name, category, ex.Message);
                    }

                    // This is checked even after an exception, because a failed request is
                    // expected to leave IsValid false; then the local file is kept unchanged.
                    if (request.IsValid)
                    {
                        WriteConfiguration(category, request.Configuration, configFileNamePath);
                        result = true;
                    }
                }
            }

            return result;
        }

        private bool ReadHubCredentials(ref Server.Client.HubConnection connection)
        {
            bool result = false;
            // The request carries this machine's public key, so the hub can encrypt the
            // credentials it returns for this client only.
            Server.Client.AddInCredentialsGetRequest request = new Server.Client.AddInCredentialsGetRequest(m_AddIn.Name, m_AddInManager.PublicKey);

            if (!m_AddInManager.IsServerAvailable)
            {
                Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to retrieve addin credentials from server because no server connection is available",
                    "There is currently no server connection available so no attempt will be made to retrieve the latest credential data.  Since credentials are never cached locally they will not be available.\r\n"
                    + "Add In: {0}\r\n", m_AddIn.Name);

                return false;
            }

            try
            {
                if (connection == null)
                    connection = m_AddInManager.GetServerConnection();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to create hub connection",
                    "While attempting to get the hub connection an exception was thrown which indicates an internal processing problem.\r\n"
                    + "Exception: {0}", ex.Message);
            }

            if (connection != null)
            {
                if (connection.ProtocolVersion < new System.Version(1, 0))
                {
                    Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to retrieve addin credentials from server because the server is out of date",
                        "The server is available but it implements version {1} of the server protocol which is too old for this functionality.\r\n"
                        + "Add In: {0}\r\n", m_AddIn.Name, connection.ProtocolVersion);
                }
                else
                {
                    try
                    {
                        connection.EnableLogging = true;
                        connection.ExecuteRequest(request, 1);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to retrieve addin credentials from server",
                            "While attempting to retrieve the latest addin credentials from the server an exception was thrown.\r\n"
                            + "Add In: {0}\r\n"
                            + "Exception: {1}", m_AddIn.Name, ex.Message);
                    }

                    if (request.IsValid)
                    {
                        // Credentials from the server are decrypted and overlaid onto the
                        // in-memory store, and are not written to disk here.
                        EnsureHubCredentialsInitialized();

                        //overlay the credentials we got back from the hub into in-memory hub store
                        lock (m_Lock)
                        {
                            lock (m_HubCredentials)
                            {
                                m_HubCredentials.Decrypt(request.RawData);
                            }
                        }

                        result = true;
                    }
                }
            }

            return result;
        }

        private void WriteConfiguration(Server.Client.AddInConfigurationCategory category, object configuration, string configFileNamePath)
        {
            try
            {
                Garvatec.FileSystemTools.EnsurePathExists(configFileNamePath);

                // The lock result is not checked here, unlike in ReadConfiguration, so a write
                // continues even if the lock times out.
                using (Garvatec.Data.InterprocessLockManager.Lock(this, m_ConfigurationPath,
                           category.ToString(), ConfigurationLockTimeout, true))
                {
                    // FileMode.Create truncates any existing file, so a serialization failure
                    // partway through can leave a partial file, which is then read back as invalid
                    // or empty.
                    using (System.IO.FileStream configFile = new System.IO.FileStream(configFileNamePath, System.IO.FileMode.Create,
                                                                System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
                    {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(configuration.GetType());

                        serializer.Serialize(configFile, configuration);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to write " + GetCategoryName(category) + " addin configuration",
                    "While writing the configuration an exception was thrown.\r\n"
                    + "File: {0}\r\n"
                    + "Exception: {1}", configFileNamePath, ex.Message);
            }
        }

        /// <summary>
        /// Uploads one category to the server, creating the shared connection if needed. Every
        /// failure is logged and never thrown, so a local save still counts even when the upload
        /// fails.
        /// </summary>
        private void WriteHubConfiguration(Server.Client.AddInConfigurationCategory category, object config, ref Server.Client.HubConnection connection)
        {
            if (config != null)
            {
                Server.Client.AddInConfigurationUploadRequest request = new Server.Client.AddInConfigurationUploadRequest(m_AddIn.Name, category, config);

                try
                {
                    if (connection == null)
                        connection = m_AddInManager.GetServerConnection();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to create hub connection",
                        "While attempting to get the hub connection an exception was thrown which indicates an internal processing problem.\r\n"
                        + "Exception: {0}", ex.Message);
                }

                if (connection != null)
                {
                    if (connection.ProtocolVersion < new System.Version(1, 0))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to update " + GetCategoryName(category) + " addin configuration on server because the server is out of date",
                            "The server is available but it implements version {2} of the server protocol which is too old for this functionality.\r\n"
                            + "Add In: {0}\r\n"
                            + "Category: {1}\r\n", m_AddIn.Name, category, connection.ProtocolVersion);
                    }
                    else
                    {
                        try
                        {
                            connection.EnableLogging = true;
                            connection.ExecuteRequest(request, 1);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to update " + GetCategoryName(category) + " addin configuration on server",
                                "While attempting to store the latest addin configuration to the server an exception was thrown.\r\n"
                                + "Add In: {0}\r\n"
                                + "Category: {1}\r\n"
                                + "Exception: {2}", m_AddIn.Name, category, ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encrypts the exported credentials with the hub connection's public key before upload, so
        /// credentials never travel unencrypted.
        /// </summary>
        private void WriteHubCredentials(byte[] rawData, ref Server.Client.HubConnection connection)
        {
            if (rawData != null)
            {
                try
                {
                    if (connection == null)
                        connection = m_AddInManager.GetServerConnection();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to create hub connection",
                        "While attempting to get the hub connection an exception was thrown which indicates an internal processing problem.\r\n"
                        + "Exception: {0}", ex.Message);
                }

                if (connection != null)
                {
                    if (connection.ProtocolVersion < new System.Version(1, 0))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Loupe.Add Ins.Configuration", "Unable to update addin credentials on server because the server is out of date",
                            "The server is available but it implements version {1} of the server protocol which is too old for this functionality.\r\n"
                            + "Add In: {0}\r\n", m_AddIn.Name, connection.ProtocolVersion);
                    }
                    else
                    {
                        // This throws instead of logging, so the caller's Save is interrupted.
                        if (string.IsNullOrEmpty(connection.PublicKey))
                            throw new InvalidOperationException("The current hub connection doesn't have a public key so it isn't possible to encrypt credentials for transfer.");

                        Garvatec.Data.Encryption encryption = new Data.Encryption(connection.PublicKey);
                        byte[] encryptedData = encryption.Encrypt(rawData);

                        Server.Client.AddInCredentialsUploadRequest request = new Server.Client.AddInCredentialsUploadRequest(m_AddIn.Name, encryptedData);

                        try
                        {
                            connection.EnableLogging = true;
                            connection.ExecuteRequest(request, 1);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins.Configuration", "Unable to update addin credentials on server",
                                "While attempting to store the latest addin credentials to the server an exception was thrown.\r\n"
                                + "Add In: {0}\r\n"
                                + "Exception: {1}", m_AddIn.Name, ex.Message);
                        }
                    }
                }
            }
        }
    }
}
