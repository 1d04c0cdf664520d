using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Server.Client;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Provides UI-compatible Loupe AddIn management.
    /// </summary>
    public class AddInManager : IDisposable
    {
        /// <summary>
        /// Category string attached to every log message this class writes, so add-in loading
        /// messages can be filtered together.
        /// </summary>
        private const string AddInCategory = "Loupe.Add Ins";

        /// <summary />
        public AddInManager(GarvatecEnvironment environment, IRepository repository, string configurationPath)
        {
            m_Environment = environment;
            m_Repository = repository;

            string rootLogFolder = Garvatec.Data.PathManager.FindBestPath(Garvatec.Data.PathType.DefaultLogFolder);
            // On 64-bit Windows this variable points at the 32-bit Common Files folder. That makes
            // the shared add-in folder the same for 32- and 64-bit processes.
            string commonFiles = System.Environment.GetEnvironmentVariable("CommonProgramFiles(x86)");
            if (String.IsNullOrEmpty(commonFiles))
                commonFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles); // if x86 isn't defined we assume this is a 32 bit OS
            string addInFolder = Path.Combine(commonFiles, "Garvatec\\Add In");
            // Search order matters: the shared add-in folder is scanned before the log folder.
            // When two add-ins share a name, the one found first is the one registered.
            m_AddInPaths = new string[] { addInFolder, rootLogFolder };
            m_ConfigurationPath = String.IsNullOrEmpty(configurationPath)
                ? Garvatec.Data.PathManager.FindBestPath(Garvatec.Data.PathType.ApplicationSettingsFolder)
                : Garvatec.Data.PathManager.FindBestPath(Garvatec.Data.PathType.ApplicationSettingsFolder, configurationPath);
            // Under PowerShell the file always goes in the default settings folder, ignoring
            // configurationPath. This lets every PowerShell session share one enable/disable list.
            m_ConfigurationFileNamePath = (environment == GarvatecEnvironment.PowerShell)
                ? Path.Combine(Garvatec.Data.PathManager.FindBestPath(Garvatec.Data.PathType.ApplicationSettingsFolder), "addInConfiguration.xml")
                : Path.Combine(m_ConfigurationPath, "addInConfiguration.xml");

            // Settings are read before any add-in is scanned, so the enabled flags are already
            // known when LoadAddIns runs.
            LoadConfiguration();
        }

        /// <summary>
        /// Raised when Loupe needs to display a session in Loupe's UI.
        /// </summary>
        /// <remarks>
        /// This event will be raised from an arbitrary thread.
        /// </remarks>
        public event DisplaySessionEventHandler DisplaySession;

        /// <summary>
        /// Raised when Loupe needs to display the configuration editor.
        /// </summary>
        /// <remarks>
        /// This event will be raised from an arbitrary thread.
        /// </remarks>
        public event EditConfigurationEventHandler EditConfiguration;


        /// <summary>
        /// The list of paths to be searched for Loupe add ins.
        /// </summary>
        public string[] AddInPaths
        {
            get { return m_AddInPaths; }
        }


        /// <summary>
        /// The root path for configuration files.
        /// </summary>
        public string ConfigurationPath
        {
            get { return m_ConfigurationPath; }
        }


        readonly string[] m_AddInPaths;

        readonly GarvatecEnvironment m_Environment;
        readonly string m_ConfigurationPath;
        readonly string m_ConfigurationFileNamePath;
        readonly IRepository m_Repository;

        /// <summary>
        /// The common repository - the one to which any operations on multiple repositories should apply.
        /// </summary>
        public IRepository CommonRepository
        {
            get { return m_Repository; }
        }


        readonly object m_Lock = new object();
        bool m_IsLoaded = false;
        string m_PublicKey;
        /// <summary>
        /// All three dictionaries ignore case, so "MyAddIn" and "myaddin" count as the same add-in.
        /// A duplicate that differs only in case is treated as a duplicate.
        /// </summary>
        readonly Dictionary<string, GlobalAddInConfiguration> m_GlobalAddInConfiguration = new Dictionary<string, GlobalAddInConfiguration>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, GlobalAddIn> m_RegisteredAddIns = new Dictionary<string, GlobalAddIn>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, GlobalAddIn> m_LoadedAddIns = new Dictionary<string, GlobalAddIn>(StringComparer.OrdinalIgnoreCase);
        readonly LoadedExtensionCollection<GlobalCommandExtension, IAddInCommand> m_GlobalCommandExtensions = new LoadedExtensionCollection<GlobalCommandExtension, IAddInCommand>();
        /// <summary>
        /// One manager per repository is kept here. GetRepositoryManager reuses these entries and
        /// DisposeRepositoryManager removes them.
        /// </summary>
        readonly List<RepositoryAddInManager> m_LoadedRepositoryManagers = new List<RepositoryAddInManager>();

        GlobalCommandManager m_GlobalCommandManager;

        /// <summary>
        /// The public key for the local computer, used for remote credential encryption.
        /// </summary>
        public string PublicKey
        {
            get { return m_PublicKey; }
        }


        /// <summary>
        /// Gets the collection of all registered add ins.
        /// </summary>
        /// <returns>The list of add ins.</returns>
        public IList<GlobalAddIn> GetAddIns()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // A copy is returned so callers can enumerate it outside the lock while add-ins
                // load or unload.
                return new List<GlobalAddIn>(m_RegisteredAddIns.Values);
            }
        }


        /// <summary>
        /// Gets the collection of all registered add ins that are currently loaded.
        /// </summary>
        /// <returns>The list of add ins.</returns>
        public IList<GlobalAddIn> GetLoadedAddIns()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                return new List<GlobalAddIn>(m_LoadedAddIns.Values);
            }
        }


        /// <summary>
        /// Retrieves a loaded addin by its registered name.
        /// </summary>
        /// <param name="name">The registered name.</param>
        /// <returns>The add in.</returns>
        /// <exception cref="KeyNotFoundException">Thrown if no add in with the given name is loaded.</exception>
        public GlobalAddIn GetLoadedAddIn(string name)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // The indexer throws KeyNotFoundException if the name is registered but not
                // loaded, for example when it is disabled or its Initialize threw.
                return m_LoadedAddIns[name];
            }
        }


        /// <summary>
        /// Gets the collection of global commands provided by the loaded add ins.
        /// </summary>
        /// <returns>The list of global commands.</returns>
        public IList<GlobalCommandExtension> GetGlobalCommands()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Returns a snapshot array, not the live collection.
                return m_GlobalCommandExtensions.ToArray();
            }
        }


        /// <summary>
        /// The environment in which Loupe is running.
        /// </summary>
        public GarvatecEnvironment Environment
        {
            get { return m_Environment; }
        }


        /// <summary>
        /// True if the current environment supports Loupe's user interface.
        /// </summary>
        public bool IsUserInterfaceSupported
        {
            get
            {
                // Only the RapidMonitor environment counts as having a UI. PowerShell and other
                // hosts return false.
                return (m_Environment == GarvatecEnvironment.RapidMonitor);
            }
        }


        /// <summary>
        /// True if the current repository has a valid server configuration.  Does not test whether the server is available at this time.
        /// </summary>
        /// <returns>True if a server is configured.</returns>
        public bool IsServerConfigured
        {
            get
            {
                ChannelConnectionState connectionState;
                // The connection state is ignored here. Only whether a subscription exists
                // matters, so this never reports whether the server is reachable.
                return GetServerAvailability(out connectionState);
            }
        }


        /// <summary>
        /// True if the current repository has a valid server configuration and the server is available to connect to right now.  May perform a brief blocking operation to test if the server is available and so should not be called in time-sensitive operations.
        /// </summary>
        /// <returns>True if the server is available at the time of the call.</returns>
        public bool IsServerAvailable
        {
            get
            {
                ChannelConnectionState connectionState;
                GetServerAvailability(out connectionState);

                // Both Connected and Authenticated count as available. Every other state,
                // including the Disconnected default set when no subscription exists, counts as
                // unavailable.
                bool available = ((connectionState == ChannelConnectionState.Connected) ||
                                  (connectionState == ChannelConnectionState.Authenticated));
                return available;
            }
        }


        /// <summary>
        /// Gets the manager for GlobalCommand AddIns.
        /// </summary>
        public GlobalCommandManager GlobalCommands
        {
            get
            {
                lock (m_Lock)
                {
                    // The manager is created lazily and only once. After that the field never
                    // changes, which is why it can be returned after the lock is released.
                    if (m_GlobalCommandManager == null)
                    {
                        m_GlobalCommandManager = new GlobalCommandManager(this);
                    }
                }

                return m_GlobalCommandManager;
            }
        }


        /// <summary>
        /// Gets the manager object for AddIns associated with a given repository.
        /// </summary>
        /// <param name="repository">The repository of interest.</param>
        /// <returns>An add-in manager for the repository.</returns>
        public RepositoryAddInManager GetRepositoryManager(IRepository repository)
        {
            RepositoryAddInManager manager = null;
            lock (m_Lock)
            {
                //look for a loaded repository manager.
                foreach (RepositoryAddInManager loadedManager in m_LoadedRepositoryManagers)
                {
                    // Matching is left to IsRepository, so one manager serves each repository,
                    // however many callers ask for it.
                    if (loadedManager.IsRepository(repository))
                    {
                        manager = loadedManager;
                        break;
                    }
                }

                //if we didn't find one, create one.
                if (manager == null)
                {
                    manager = new RepositoryAddInManager(this, repository);
                    m_LoadedRepositoryManagers.Add(manager);
                }
            }

            return manager;
        }


        /// <summary>
        /// Disposes a specific loaded instance of a RepositoryAddInManager.
        /// </summary>
        /// <param name="repository">The repository associated with the manager.</param>
        public void DisposeRepositoryManager(IRepository repository)
        {
            RepositoryAddInManager manager = null;
            lock (m_Lock)
            {
                //look for a loaded repository manager.
                foreach (RepositoryAddInManager loadedManager in m_LoadedRepositoryManagers)
                {
                    if (loadedManager.IsRepository(repository))
                    {
                        manager = loadedManager;
                        break;
                    }
                }

                if (manager != null)
                {
                    try
                    {
                        // A manager whose Dispose throws is still removed from the list below, so
                        // the next request for the same repository gets a fresh one.
                        manager.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, AddInCategory,
                            "Unable to dispose a loaded Repository Manager",
                            "While attempting to dispose a repository manager an exception was thrown.  Some resources may not be cleaned up until the process exists.\r\nException: {0}", ex.Message);
                    }
                    m_LoadedRepositoryManagers.Remove(manager);
                }
            }
        }


        #region Global Add-In Support

        /// <summary>
        /// Updates the enabled flag for a specific global addin.
        /// </summary>
        /// <param name="addIn">The add in whose setting we're updating.</param>
        /// <param name="enabled">True if the addIn should be enabled, false if it should be disabled.</param>
        public void SetAddInEnabled(GlobalAddIn addIn, bool enabled)
        {
            lock (m_Lock)
            {
                GlobalAddInConfiguration config;
                // An add-in with no entry yet gets one keyed by its name. The key must match
                // addIn.Name, because loading and IsAddInEnabled both look the entry up by that
                // name.
                if (!m_GlobalAddInConfiguration.TryGetValue(addIn.Name, out config))
                {
                    config = new GlobalAddInConfiguration();

                    config.TypeName = addIn.Name;
                    m_GlobalAddInConfiguration.Add(config.TypeName, config);
                }

                // The flag only affects what LoadAddIns does on a later load. This method does not
                // load or unload the add-in now.
                config.Enabled = enabled;

                // Every change is written to disk at once, so the file always matches the
                // in-memory settings. If the write throws, the in-memory change has already been
                // made.
                SaveConfiguration();
            }
        }


        public static Garvatec.Analyst.Data.ISession WrapSession(Session session)
        {
            // Sessions handed to add-ins are wrapped read-only.
            return new Garvatec.Data.ReadOnlySession(session);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                // The values are copied first because UnloadAddIn removes each add-in from
                // m_LoadedAddIns. Enumerating the dictionary directly would fail once it changes.
                List<GlobalAddIn> loadedAddIns = new List<GlobalAddIn>(m_LoadedAddIns.Values);
                foreach (GlobalAddIn addIn in loadedAddIns)
                {
                    UnloadAddIn(addIn);
                }

                //we don't dispose the SubscriptionEngine.  The repository owns that.
            }

            try
            {
                Garvatec.Data.Repository repository = m_Repository as Garvatec.Data.Repository;
                // The subscription engine may already be null during shutdown. Unhooking the
                // handler stops state changes from queuing new refreshes after disposal.
                if (repository != null && repository.SubscriptionEngine != null) // could be getting cleaned up in an orderly shutdown
                {
                    repository.SubscriptionEngine.StateChanged -= SubscriptionEngine_StateChanged;
                }
            }
            catch
            {
                //never ending try's ftw!
            }
        }


        #endregion //Global Add-In Support


        #region Internal Methods and Properties

        /// <summary>
        /// Get the connection to the server, including the latest credentials (if any).
        /// </summary>
        /// <returns>A suitable connection, or null if the server isn't configured.</returns>
        internal HubConnection GetServerConnection()
        {
            Garvatec.Data.Repository repository = m_Repository as Garvatec.Data.Repository;
            if (repository == null)
                return null;

            //this would be really bad, but it can be reset after disposal completes and sometimes that takes a while.
            //in that case just treat the server as unavailable.
            if (repository.SubscriptionEngine == null)
                return null;

            // Without a subscription there is no server to connect to, so null means "not
            // configured" here as well.
            if (!repository.SubscriptionEngine.HasSubscription)
                return null;

            //otherwise this routine belongs to the SubscriptionEngine
            HubConnection connection = repository.SubscriptionEngine.GetSubscription().CreateConnection();
            return connection;
        }


        /// <summary>
        /// Called from InteropBuddy when the add in needs to display a session and Loupe is active.
        /// </summary>
        /// <param name="repository">The repository associated with the session.</param>
        /// <param name="sessionId">The session ID.</param>
        internal void SessionDisplay(IRepository repository, Guid sessionId)
        {
            // The delegate is copied to a local first so that a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            DisplaySessionEventHandler handler = DisplaySession;
            if (handler != null)
                handler(this, new DisplaySessionEventArgs(repository, sessionId));
        }


        /// <summary>
        /// Called from InteropBuddy when the configuration editor of an add in needs to be displayed and Loupe is active.
        /// </summary>
        /// <param name="addIn">The add in to be edited.</param>
        internal void ConfigurationEdit(GlobalAddIn addIn)
        {
            EditConfigurationEventHandler handler = EditConfiguration;
            // The event is not raised for an invalid add-in or one that declares no configuration
            // editor, so handlers can assume an editor exists.
            if ((handler != null) && (addIn.IsValid) && (addIn.AddInAttribute.ConfigurationEditor != null))
                handler(this, new EditConfigurationEventArgs(addIn));
        }


        /// <summary>
        /// An add-in missing from the settings file counts as disabled. Add-ins therefore stay off
        /// until explicitly enabled.
        /// </summary>
        internal bool IsAddInEnabled(GlobalAddIn addIn)
        {
            lock (m_Lock)
            {
                GlobalAddInConfiguration config;
                if (m_GlobalAddInConfiguration.TryGetValue(addIn.Name, out config))
                    return config.Enabled;

                return false;
            }
        }

        #endregion Internal Methods and Properties


        #region Private Methods

        /// <summary>
        /// Gets the latest configurations from the server.
        /// </summary>
        private void AsyncHubConfigurationGet(object state)
        {
            GlobalAddIn[] addInsToRefresh;
            lock (m_Lock)
            {
                // The loaded add-ins are copied under the lock. The slow server calls below then
                // run without holding it, so the UI and other callers are not blocked.
                addInsToRefresh = new GlobalAddIn[m_LoadedAddIns.Count];
                m_LoadedAddIns.Values.CopyTo(addInsToRefresh, 0);
            }

            if (addInsToRefresh.Length > 0)
            {
                Log.Write(LogMessageSeverity.Information, AddInCategory, "Background addin configuration refresh started",
                                    "There are {0} loaded addins to refresh.", addInsToRefresh.Length);

                //we pass the connection around rather than resetting it each time to minimize the risk of a simultaneous change
                //to the underlying subscription while we're running.
                HubConnection connection = GetServerConnection();
                foreach (GlobalAddIn addIn in addInsToRefresh)
                {
                    //reduce response time when termination is requested during configuration refresh
                    if (!m_BackgroundConfigRefreshRequested)
                    {
                        Log.Write(LogMessageSeverity.Information, AddInCategory, "Background addin configuration refresh from hub cancelled", null); 
                        break;
                    }

                    addIn.RefreshHubConfiguration(ref connection);
                }
            }
        }


        /// <summary>
        /// Test the availability of the server.
        /// </summary>
        /// <param name="connectionState">An indication of the connection state.  Only valid if the method returns true.</param>
        /// <returns>True if the repository is configured to connect to a server.</returns>
        private bool GetServerAvailability(out ChannelConnectionState connectionState)
        {
            // The out value stays Disconnected on every false return. Callers such as
            // IsServerAvailable can therefore read it without checking the result.
            connectionState = ChannelConnectionState.Disconnected;

            Garvatec.Data.Repository repository = m_Repository as Garvatec.Data.Repository;
            if (repository == null)
                return false;

            //this would be really bad, but it can be reset after disposal completes and sometimes that takes a while.
            //in that case just treat the server as unavailable.
            if (repository.SubscriptionEngine == null)
                return false;

            if (!repository.SubscriptionEngine.HasSubscription)
                return false;

            //otherwise this routine belongs to the SubscriptionEngine
            connectionState = repository.SubscriptionEngine.ConnectionState;
            return true;
        }


        /// <summary>
        /// If we haven't yet scanned for add-ins, do so now.
        /// </summary>
        private void EnsureLoaded()
        {
            lock (m_Lock)
            {
                // Scanning happens once, on first use, not in the constructor. Monitor locks are
                // re-entrant, so the nested locks in LoadAddIns are taken again by the same
                // thread.
                if (!m_IsLoaded)
                {
                    LoadAddIns();
                }
            }
        }


        /// <summary>
        /// Loads a given add in and its contained Managers and Extensions.
        /// </summary>
        /// <param name="addIn">The add in to load and add to the loaded list (and extension lists as needed).</param>
        /// <remarks>This method assumes it's being called inside a lock.</remarks>
        private void LoadAddIn(GlobalAddIn addIn)
        {
            lock (m_Lock)
            {
                bool loaded = true;
                try
                {
                    // Each add-in gets its own configuration object, rooted at the shared
                    // configuration path.
                    addIn.Initialize(new AddInConfiguration(this, m_ConfigurationPath, addIn));

                    // The add-in is added to the loaded list only after Initialize succeeds. One
                    // that throws is never listed as loaded and none of its commands are
                    // registered.
                    m_LoadedAddIns.Add(addIn.Name, addIn);
                }
                catch (Exception loadException)
                {
                    loaded = false;
                    Log.Write(LogMessageSeverity.Error, AddInCategory, "Unable to load addin",
                        "While starting an addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}",
                        addIn.AddInType.FullName, loadException.Message);
                }

                if (loaded)
                {
                    //load the global commands of the addin
                    foreach (RegisteredExtensionType<IAddInCommand> commandType in addIn.RegisteredCommands)
                    {
                        try
                        {
                            // A command that fails to construct is logged and skipped. The add-in
                            // and its other commands stay loaded.
                            m_GlobalCommandExtensions.Add(new GlobalCommandExtension(commandType, addIn));
                        }
                        catch (Exception loadException)
                        {
                            Log.Write(LogMessageSeverity.Error, AddInCategory, "Unable to load part of an addin",
                                "While starting part of a {2} addin it threw an exception and will not be used.\r\nType: {0}\r\nException: {1}",
                                commandType.AddInType.FullName, loadException.Message, "Global Command");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Scans all known AddIn Paths and loads AddIns into the list of registered managers and extensions.
        /// </summary>
        /// <remarks>This method assumes it's being called inside a lock.</remarks>
        private void LoadAddIns()
        {
            Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Initializing Add In Manager", null);

            lock (m_Lock)
            {
                // The background server refresh is set up only if at least one enabled add-in
                // declares hub or common configuration. Otherwise no state-change handler is
                // attached.
                bool addInRequestsBackgroundTask = false; //there's no reason to check the hub configuration if there aren't any addins that want it

                if (m_AddInPaths != null)
                {
                    foreach (string path in m_AddInPaths)
                    {
                        LoadAddIns(path);
                    }
                }

                // Only add-ins that have an entry in the settings file with Enabled true are
                // loaded. Registered add-ins with no entry are silently left unloaded.
                foreach (GlobalAddIn addIn in m_RegisteredAddIns.Values)
                {
                    GlobalAddInConfiguration config;
                    if (m_GlobalAddInConfiguration.TryGetValue(addIn.Name, out config))
                    {
                        if (config.Enabled)
                        {
                            LoadAddIn(addIn);
                            if (!addInRequestsBackgroundTask && ((addIn.AddInAttribute.HubConfiguration != null) || (addIn.AddInAttribute.CommonConfiguration != null)))
                                addInRequestsBackgroundTask = true;
                        }
                        else
                        {
                            Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Skipping Add In",
                                                "The add in {0} is not enabled so it will not be loaded.", addIn.Name);
                        }
                    }
                    //else our configuration doesn't include it so we don't load it.
                }

                // PowerShell never subscribes to connection changes, so it never refreshes add-in
                // settings from the server.
                if (addInRequestsBackgroundTask && (m_Environment != GarvatecEnvironment.PowerShell))
                {
                    Garvatec.Data.Repository repository = m_Repository as Garvatec.Data.Repository;
                    if (repository != null && repository.SubscriptionEngine != null)
                    {
                        // The handler is attached before checking availability, so a connection
                        // that comes up after the check still triggers a refresh.
                        repository.SubscriptionEngine.StateChanged += SubscriptionEngine_StateChanged;

                        //if we have a valid connection we can just queue it right up
                        if (IsServerAvailable)
                        {
                            QueueHubConfigurationRefresh();
                        }
                    }
                }

                Log.Write(LogMessageSeverity.Information, AddInCategory, "Add In Manager Initialization Complete",
                                    "There are {0} add ins loaded and {1} registered.", m_LoadedAddIns.Count, m_RegisteredAddIns.Count);
                // The flag is set only at the end, after all paths are scanned. It is set even if
                // nothing was found, so a failed or empty scan is not retried.
                m_IsLoaded = true;
            }
        }


        /// <summary>
        /// Scans one directory path for AddIns and loads them one at a time.
        /// </summary>
        /// <param name="addInPath">The full path to scan for AddIns.</param>
        /// <remarks>This method assumes it's being called inside a lock.</remarks>
        private void LoadAddIns(string addInPath)
        {
            Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Scanning path for Add Ins",
                "Loading all addins from assemblies in {0}", addInPath);

            lock (m_Lock)
            {
                // A missing folder is skipped quietly. Either search path may be absent.
                if (Directory.Exists(addInPath))
                {
                    //for each DLL in the folder
                    foreach (string assemblyFile in Directory.GetFiles(addInPath, "*.dll"))
                    {
                        try
                        {
                            Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Loading assembly to check for addins",
                                        "Assembly file: {0}", assemblyFile);
                            // Every .dll in the folder is loaded into the process, including ones
                            // that turn out to contain no add-ins.
                            Assembly assembly = Assembly.LoadFrom(assemblyFile);

                            if (assembly != null)
                            {
                                foreach (Type entityType in assembly.GetTypes())
                                {
                                    // Only public, concrete classes can be add-ins. Nested,
                                    // abstract or internal types are ignored.
                                    if (entityType.IsClass && (entityType.IsAbstract == false) && (entityType.IsPublic))
                                    {
                                        // Inherited attributes count too, so a subclass of an
                                        // attributed class is also picked up.
                                        object[] attributes = entityType.GetCustomAttributes(typeof(GarvatecAddInAttribute), true);
                                        if ((attributes != null) && (attributes.Length > 0))
                                        {
                                            Type[] interfaces = entityType.GetInterfaces();

                                            bool validInterface = false;
                                            foreach (Type interfaceType in interfaces)
                                            {
                                                // An exact match on the interface type is required.
                                                // A similarly named interface from a different
                                                // assembly does not qualify.
                                                if (interfaceType == typeof(IAddInController))
                                                {
                                                    validInterface = true;
                                                    break;
                                                }
                                            }

                                            if (!validInterface)
                                            {
                                                Log.Write(LogMessageSeverity.Error, AddInCategory, "Addin can't be loaded because it doesn't implement the correct interface",
                                                    "Assembly: {0}\r\nType: {1}\r\nThe type can't be loaded as an addin because it doesn't implement the {2} interface.",
                                                        assemblyFile, entityType.FullName, typeof(IAddInController).Name);
                                            }
                                            else
                                            {
                                                GlobalAddIn addIn = new GlobalAddIn(this, entityType, (GarvatecAddInAttribute)attributes[0]);
                                                // The first add-in registered under a name wins.
                                                // Later ones, including those from the second search
                                                // path, are logged and ignored.
                                                if (m_RegisteredAddIns.ContainsKey(addIn.Name))
                                                {
                                                    Log.Write(LogMessageSeverity.Warning, AddInCategory, "Skipping duplicate addin",
                                                        "There is already an addin with the name {0} loaded so the new one will be skipped.\r\nNew Assembly: {1}\r\nNew Type: {2}\r\n",
                                                        addIn.Name, assemblyFile, entityType.FullName);

                                                    //next type, don't actually load it, because it'll stomp the registered one.
                                                    continue;
                                                }

                                                m_RegisteredAddIns.Add(addIn.Name, addIn);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception loadException)
                        {
                            // One bad assembly, for example one whose types cannot all be loaded,
                            // is logged and skipped without stopping the scan of the remaining
                            // files.
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, loadException, AddInCategory, "Unable to load assembly in addin folder",
                                             "Assembly: {0}\r\nException: {1}", assemblyFile, loadException.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Unloads a given AddIn, removing all of its extensions and disposing its resources.
        /// </summary>
        /// <param name="addIn">The add in to unload.</param>
        /// <remarks>This method assumes it's being called inside a lock.</remarks>
        private void UnloadAddIn(GlobalAddIn addIn)
        {
            try
            {
                // Disposal failures are recorded but do not stop removal, so an add-in that throws
                // is still dropped from the loaded list.
                addIn.Dispose();
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, AddInCategory, true);
            }

            m_LoadedAddIns.Remove(addIn.Name);
        }


        /// <summary>
        /// Load configuration data from persistent storage.
        /// </summary>
        private void LoadConfiguration()
        {
            lock (m_Lock)
            {
                //get the public key if we can
                try
                {
                    // The public key is optional. If it cannot be read it stays null and loading
                    // continues, but remote credentials cannot be retrieved.
                    StoredCredentialCollection credentialCollection = new StoredCredentialCollection(StoredCredentialScope.Remote);
                    m_PublicKey = credentialCollection.PublicKey;
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, AddInCategory, "Unable to establish public key for remote credential encryption",
                        "While attempting to get the local computer's public key for remote credential encryption an exception was thrown.  It won't be possible to retrieve credentails from a hub conneced to this computer.\r\nException: {0}",
                        ex.Message);
                }

                // With no file, every add-in starts disabled, since none has an entry.
                if (!File.Exists(m_ConfigurationFileNamePath))
                {
                    Log.Write(LogMessageSeverity.Verbose, AddInCategory, "No global addin configuration file to load",
                                    m_ConfigurationFileNamePath);
                }
                else
                {
                    try
                    {
                        GlobalAddInConfiguration[] items;
                        using (TextReader reader = new StreamReader(m_ConfigurationFileNamePath))
                        {
                            XmlSerializer deserializer = new XmlSerializer(typeof(GlobalAddInConfiguration[]));
                            items = (GlobalAddInConfiguration[])deserializer.Deserialize(reader);
                        }

                        if ((items != null) && (items.Length > 0))
                        {
                            Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Loading global addin configuration file from disk",
                                            "There are {0} addins in the file being restored.\r\nFile: {1}", items.Length, m_ConfigurationFileNamePath);
                            foreach (GlobalAddInConfiguration config in items)
                            {
                                // When the file lists a name more than once, the first entry is
                                // kept and the rest are ignored. The next save writes only the
                                // kept entry.
                                if (m_GlobalAddInConfiguration.ContainsKey(config.TypeName))
                                {
                                    Log.Write(LogMessageSeverity.Warning, AddInCategory, "Duplicate global add in configuration being skipped",
                                                    "There is more than one addin with the type {0} specified on the configuration file, only the first will be loaded.\r\nFile: {1}",
                                                    config.TypeName, m_ConfigurationFileNamePath);
                                    continue;
                                }

                                m_GlobalAddInConfiguration.Add(config.TypeName, config);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A corrupt or unreadable file leaves any entries already added and does
                        // not throw. Add-ins without entries stay disabled.
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, AddInCategory, "Unable to load global add in configuration from disk",
                            "While attempting to load the global add in configuration from disk we got an exception.  Some or all addins will be disabled.\r\nException: {0}",
                                        ex.Message);
                    }
                }
                // Wakes any thread waiting on m_Lock so it can see the newly loaded settings.
                System.Threading.Monitor.PulseAll(m_Lock);
            }
        }


        /// <summary>
        /// Save all configuration information to persistent storage.
        /// </summary>
        private void SaveConfiguration()
        {
            lock (m_Lock)
            {
                Log.Write(LogMessageSeverity.Verbose, AddInCategory, "Saving global addin configuration to file", m_ConfigurationFileNamePath);

                // The whole settings set is rewritten each time, not just the changed entry.
                GlobalAddInConfiguration[] items = (new List<GlobalAddInConfiguration>(m_GlobalAddInConfiguration.Values)).ToArray();
                // Passing false overwrites the file rather than appending to it.
                using (TextWriter writer = new StreamWriter(m_ConfigurationFileNamePath, false))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(GlobalAddInConfiguration[]));
                    serializer.Serialize(writer, items);
                }
                System.Threading.Monitor.PulseAll(m_Lock);
            }
        }


        /// <summary>
        /// Queues a request to refresh the server configuration, if  one hasn't already been requested.  Must be called inside a lock.
        /// </summary>
        private void QueueHubConfigurationRefresh()
        {
            lock (m_Lock)
            {
                // The flag makes sure only one refresh is queued at a time. It stays set after the
                // work item finishes, so a further refresh is queued only after a disconnect
                // clears it.
                if (!m_BackgroundConfigRefreshRequested)
                {
                    ThreadPool.QueueUserWorkItem(AsyncHubConfigurationGet);
                    m_BackgroundConfigRefreshRequested = true;
                }
            }
        }


        #endregion Private Methods


        #region Private Event Handlers

        /// <summary>
        /// Handles subscription state changes so we can detect when the server is first connected.  If this is not our first 
        /// connection we can also stop any background server configuration task that is actively running since it's now 
        /// stale (and will also be duplicative since the subscription configuration task will also be running).
        /// </summary>
        private void SubscriptionEngine_StateChanged(object sender, Garvatec.Data.RepositorySubscriptionStateChangedEventArgs e)
        {
            // Tracks the previous state so a refresh is queued only on a move from not connected
            // to connected. A switch between Connected and Authenticated changes nothing.
            if (m_LastConnectionState == ChannelConnectionState.Connected || m_LastConnectionState == ChannelConnectionState.Authenticated)
            {
                //if we *were* connected
                if (e.ConnectionState == ChannelConnectionState.Disconnected || e.ConnectionState == ChannelConnectionState.Disconnecting)
                {
                    //and we *aren't* anymore...
                    m_BackgroundConfigRefreshRequested = false; //so halt the background configuration request routine (if it's running) so it doesn't repeatedly fail after we've lost the hub again.
                }
                //else we're bouncing between connected states so there's no change.
            }
            else
            {
                //if we *weren't* connected
                if (e.ConnectionState == ChannelConnectionState.Connected || e.ConnectionState == ChannelConnectionState.Authenticated)
                {
                    //but we *are* now...
                    QueueHubConfigurationRefresh();
                }
            }

            // The state is updated last, so the checks above compare against the previous event's
            // state.
            m_LastConnectionState = e.ConnectionState;
        }


        /// <summary>
        /// Volatile because the thread-pool refresh reads this flag while the state-change handler
        /// writes it without taking the lock.
        /// </summary>
        private volatile bool m_BackgroundConfigRefreshRequested = false;

        private volatile ChannelConnectionState m_LastConnectionState = ChannelConnectionState.Disconnected;

        #endregion Private Event Handlers
    }

    /// <summary>
    /// Event arguments for session display requests from an add in.  WILL BE RAISED FROM SOME OTHER THREAD, HANDLER MUST USE INVOKE!
    /// </summary>
    public class DisplaySessionEventArgs : EventArgs
    {
        /// <summary />
        public DisplaySessionEventArgs(IRepository repository, Guid sessionId)
        {
            Repository = repository;
            SessionId = sessionId;
        }

        /// <summary>
        /// The repository that owns the session, generally the common repository.
        /// </summary>
        public IRepository Repository { get; private set; }

        /// <summary>
        /// The ID of the session being requested.
        /// </summary>
        public Guid SessionId { get; private set; }
    }


    /// <summary>
    /// Event arguments for configuration edit requests for an add in.  WILL BE RAISED FROM A NON-UI THREAD, HANDLER MUST USE INVOKE!
    /// </summary>
    public class EditConfigurationEventArgs : EventArgs
    {
        /// <summary />
        public EditConfigurationEventArgs(GlobalAddIn addIn)
        {
            AddIn = addIn;
        }

        /// <summary>
        /// The add-in to be edited.
        /// </summary>
        public GlobalAddIn AddIn { get; private set; }
    }


    /// <summary>
    /// All local Loupe extension commands should extend this.
    /// </summary>
    [DebuggerDisplay("FullName: {FullName} Enabled: {Enabled}")]
    public abstract class ExtensionCommand
    {
        /// <summary>
        /// Base class constructor for extension commands.  Must be called by all derived classes.
        /// </summary>
        internal ExtensionCommand(GlobalAddIn addIn, string fullName, string name, bool isUserInteractive, string label, string toolTip, string group, System.Drawing.Icon icon)
        {
            if (addIn == null)
                throw new ArgumentNullException("addIn");
            if (String.IsNullOrEmpty(fullName))
                throw new ArgumentNullException("fullName");
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (String.IsNullOrEmpty(label))
                throw new ArgumentNullException("label");

            AddIn = addIn;
            Name = name;
            IsUserInteractive = isUserInteractive;
            FullName = fullName;
            Label = label;
            ToolTip = toolTip;
            Group = group;
            Icon = icon;

            // Example: add-in "Export" with group "Files" gives "Export~Files". An empty group
            // gives an empty string, so groups from different add-ins never merge.
            this.GroupFullName = (String.IsNullOrEmpty(Group)) ? String.Empty : (this.AddIn.Name + "~" + Group);
            // New commands always start enabled.
            this.Enabled = true;
        }

        /// <summary>
        /// The owner of the extension
        /// </summary>
        public GlobalAddIn AddIn { get; private set; }

        /// <summary>
        /// Get the fully qualified name.
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// Get the short name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// True if the command is user interactive, false if it's assumed to be headless (no required keyboard or mouse interaction).
        /// </summary>
        public bool IsUserInteractive { get; private set; }

        /// <summary>
        /// The label that should display on UI elements for this command
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// A more descriptive tooltip for this command.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// The fully qualified name of the group of commands.
        /// </summary>
        public string GroupFullName { get; private set; }

        /// <summary>
        /// The group name
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// The icon to be displayed with this command.
        /// </summary>
        public System.Drawing.Icon Icon { get; set; }

        /// <summary>
        /// True if the command should be enabled for use, false if it's disabled.
        /// </summary>
        public bool Enabled { get; set; }
    }
}
