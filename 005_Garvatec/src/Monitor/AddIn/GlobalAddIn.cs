using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Garvatec.Analyst.AddIn;
using Garvatec.Analyst.Data;
using Garvatec.Monitor.AddIn.Internal;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.AddIn
{
    /// <summary>
    /// Global dashboard addin for Garvatec (a WinAnalyst UDV)
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class GlobalAddIn : IAddInContext, IAddInControllerContext, IDisposable
    {
        /// <summary>
        /// Used for the enabled check, environment and server state, the shared repository and the
        /// configuration path.
        /// </summary>
        private readonly AddInManager m_AddInManager;
        private readonly Type m_AddInType;
        private readonly GarvatecAddInAttribute m_AddInAttribute;

        //Registered extensions
        private readonly RegisteredExtensionTypeCollection<IAddInCommand> m_RegisteredCommands;
        private readonly RegisteredExtensionTypeCollection<ISessionAnalyzer> m_RegisteredSessionAnalyzers;
        private readonly RegisteredExtensionViewTypeCollection<IRepositorySummaryView> m_RegisteredRepositorySummaryViews;
        private readonly RegisteredExtensionViewTypeCollection<ISessionSummaryView> m_RegisteredSessionSummaryViews;
        private readonly RegisteredExtensionTypeCollection<ISessionCommand> m_RegisteredSessionCommands;
        private readonly RegisteredExtensionTypeCollection<ISessionController> m_RegisteredSessionControllers;
        private readonly RegisteredExtensionTypeCollection<ILogMessageCommand> m_RegisteredLogMessageCommands;
        private readonly RegisteredExtensionViewTypeCollection<ISessionView> m_RegisteredSessionViews;

        /// <summary>
        /// Replaced wholesale on each reload or save rather than edited in place; stays null until
        /// Initialize is called.
        /// </summary>
        AddInConfiguration m_RunningConfiguration;
        /// <summary>
        /// Null until the controller is created and initialized successfully; it is also null again
        /// after a failed creation or after Dispose, and IsValid depends on this.
        /// </summary>
        IAddInController m_RepositoryController;
        bool m_IsDisposed;

        private readonly object m_Lock = new object();

        /// <summary>
        /// Add-ins write through this wrapper rather than straight to the host's Log class.
        /// </summary>
        private readonly WrappedLog m_Log = new WrappedLog();

        /// <summary>
        /// A new instance of the configuration management class.
        /// </summary>
        public GlobalAddIn(AddInManager addInManager, Type addIn, GarvatecAddInAttribute addInAttribute)
        {
            m_AddInManager = addInManager;
            m_AddInType = addIn;
            m_AddInAttribute = addInAttribute;

            m_RegisteredCommands = new RegisteredExtensionTypeCollection<IAddInCommand>(this);
            m_RegisteredSessionAnalyzers = new RegisteredExtensionTypeCollection<ISessionAnalyzer>(this);
            m_RegisteredRepositorySummaryViews = new RegisteredExtensionViewTypeCollection<IRepositorySummaryView>(this);
            m_RegisteredSessionSummaryViews = new RegisteredExtensionViewTypeCollection<ISessionSummaryView>(this);
            m_RegisteredSessionCommands = new RegisteredExtensionTypeCollection<ISessionCommand>(this);
            m_RegisteredSessionControllers = new RegisteredExtensionTypeCollection<ISessionController>(this);
            m_RegisteredLogMessageCommands = new RegisteredExtensionTypeCollection<ILogMessageCommand>(this);
            m_RegisteredSessionViews = new RegisteredExtensionViewTypeCollection<ISessionView>(this);
        }


        #region Extensibility Framework Methods

        /// <summary>
        /// Raised after the running configuration of the add-in has changed.
        /// </summary>
        /// <remarks>WARNING:  This event may be raised on arbitrary, background thread and may occur even if your controller isn't initialized.  Your handler of this event should never assume that it's executing in the context of your controller or user interface.</remarks>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// The attribute the attached to the UDV.
        /// </summary>
        public GarvatecAddInAttribute AddInAttribute
        {
            get { return m_AddInAttribute; }
        }

        /// <summary>
        /// The type of the definition interface that is loaded.
        /// </summary>
        public Type AddInType
        {
            get
            {
                return m_AddInType;
            }
        }

        /// <summary>
        /// The name of the add-in.
        /// </summary>
        public string Name
        {
            get { return m_AddInType.FullName; }
        }

        /// <summary>
        /// True if the add-in is enabled, false if not.
        /// </summary>
        public bool Enabled
        {
            // Enabled state is held by the manager, not by this object.
            get { return m_AddInManager.IsAddInEnabled(this); }
        }

        /// <summary>
        /// True if this add-in has already been successfully loaded and found valid the add-in manager.
        /// </summary>
        /// <remarks>Loading only involves instantiation and certifying the type and doesn't ensure that the remainder of the object is instantiable.  So, when this property returns true the add-in should be instantiable but isn't guaranteed to be.</remarks>
        public bool IsValid
        {
            get
            {
                lock (m_Lock)
                {
                    // Valid only while a controller exists and Dispose has not run; a failed
                    // controller creation leaves this false for good unless Initialize is called
                    // again.
                    return ((m_RepositoryController != null) && (m_IsDisposed == false));
                }
            }
        }

        /// <summary>
        /// True if Dispose has been previously called.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                lock (m_Lock)
                {
                    return m_IsDisposed;
                }
            }
        }

        #endregion Extensibility Framework Methods


        #region IAddInContext methods

        /// <summary>
        /// Get the execution environment
        /// </summary>
        GarvatecEnvironment IAddInContext.Environment
        {
            get { return m_AddInManager.Environment; }
        }

        /// <summary>
        /// True if running in a context where a user is present, false if running in a headless context like server.
        /// </summary>
        bool IAddInContext.IsUserInterfaceSupported
        {
            get { return m_AddInManager.IsUserInterfaceSupported; }
        }

        /// <summary>
        /// True if the central Garvatec server (Hub) is configured to be used, whether or not it's currently available.
        /// </summary>
        bool IAddInContext.IsServerConfigured
        {
            get { return m_AddInManager.IsServerConfigured; }
        }

        /// <summary>
        /// True if the central Garvatec server (Hub) is configured to be used and it's currently available.
        /// </summary>
        bool IAddInContext.IsServerAvailable
        {
            get { return m_AddInManager.IsServerAvailable; }
        }

        /// <summary>
        /// The log that all add-in operations should be recorded with.
        /// </summary>
        ILog IAddInContext.Log
        {
            get { return m_Log; }
        }

        /// <summary>
        /// The common repository for the execution environment.
        /// </summary>
        IRepository IAddInContext.CommonRepository
        {
            get { return m_AddInManager.CommonRepository; }
        }

        /// <summary>
        /// The configuration instance for use by this add-in controller.  Changes to this instance affect how the module is executed on this windows user account.
        /// </summary>
        IAddInConfiguration IAddInContext.Configuration
        {
            // Null until Initialize is called; later saves or reloads swap in a new instance, so
            // do not hold on to the value.
            get { return m_RunningConfiguration; }
        }

        /// <summary>
        /// The main repository controller.  May be null if the repository is an initial configuration where no controller has been selected yet, or if the configuration couldn't load for any other reason.
        /// </summary>
        IAddInController IAddInContext.Controller
        {
            get { return m_RepositoryController; }
        }


        /// <summary>
        /// Instructs the add-in framework to display the built-in repository summary view.
        /// </summary>
        /// <param name="state">Optional state to pass to the newly created view.</param>
        void IAddInContext.DisplayRepositorySummary(object state)
        {
            // Always throws in this host, whatever state is passed.
            throw new NotSupportedException("Displaying the repository summary is not supported in this context.");
        }


        /// <summary>
        /// Instructs the add-in framework to display a session view window for the specified sesison ID from any repository.
        /// </summary>
        /// <param name="repository">The repository containing the session to view.</param>
        /// <param name="sessionId">The GUID identifying the session to view.</param>
        /// <param name="state"></param>
        void IAddInContext.DisplaySession(IRepository repository, Guid sessionId, object state)
        {
            // The state argument is not passed on to the manager.
            m_AddInManager.SessionDisplay(repository, sessionId);
        }


        /// <summary>
        /// Called to request that the user interface display its configuration editor.
        /// </summary>
        void IAddInContext.EditConfiguration()
        {
            m_AddInManager.ConfigurationEdit(this);
        }
        #endregion IAddInContext methods


        #region Configuration management

        /// <summary>
        /// Notifies the loaded extensions that the add-in configuration has changed
        /// </summary>
        private void OnConfigurationChanged()
        {
            // Copying the delegate to a local keeps a handler that unsubscribes on another thread
            // from causing a null invocation between the check and the call.
            EventHandler handlers = ConfigurationChanged;
            if (handlers != null)
            {
                try
                {
                    handlers(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // A throwing handler stops the delegates after it from running, which is why
                    // the message says some extensions may have missed the notice.
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin extensions that configuration has changed",
                        "Some or all of the loaded extensions for this addin may not have received the change notification.\r\nAdd In: {0}\r\nException: {1}", Name, ex.Message);
                }
            }
        }


        /// <summary>
        /// Load the configuration. Does nothing if already loaded, invalidates and re-loads if Flushed.
        /// </summary>
        public void Initialize(AddInConfiguration configuration)
        {
            // The configuration is stored before the controller is created so Initialize on the
            // controller can already read it through IAddInContext.Configuration.
            m_RunningConfiguration = configuration;
            EnsureControllerInitialized();
        }

        /// <summary>
        /// Invoke the configuration editor for the extension
        /// </summary>
        public DialogResult Configure(bool initialConfiguration)
        {
            Type editorType = m_AddInAttribute.ConfigurationEditor;
            if (editorType == null)
            {
                // Abort means the add-in has no editor, as opposed to the user cancelling it.
                return DialogResult.Abort;  //no editor available
            }

            using (IConfigurationEditor editor = (IConfigurationEditor)Activator.CreateInstance(editorType))
            {
                // The editor works on a fresh copy loaded from storage, so the running
                // configuration is untouched if the user cancels.
                AddInConfiguration configuration = GetConfiguration();
                configuration.Load();

                DialogResult result = editor.EditConfiguration(this, configuration, initialConfiguration);

                if (result == DialogResult.OK)
                {
                    using (UIProgressDialog progress = new UIProgressDialog())
                    {
                        AsyncTaskArguments taskArguments = new AsyncTaskArguments("Saving Configuration", configuration);
                        // The save runs through the progress dialog and reports back through
                        // taskArguments; failures are rethrown here on the calling thread so the
                        // user sees them.
                        progress.Execute(AsyncSaveConfiguration, taskArguments, false);

                        //now check the result - did it work?
                        if ((taskArguments.TaskResult != null) && (taskArguments.TaskResult.Result == AsyncTaskResult.Failed))
                        {
                            if (taskArguments.TaskResult.Exception != null)
                            {
                                //throw it so it will display to the user.
                                throw taskArguments.TaskResult.Exception;
                            }
                            else if (string.IsNullOrEmpty(taskArguments.TaskResult.Message))
                            {
                                // A failure with neither an exception nor a message still gets a
                                // generic message, so the user is never given an empty error.
                                throw new GarvatecAddinException(this.AddInType, "Unable to save configuration", null);
                            }
                            else
                            {
                                throw new GarvatecAddinException(this.AddInType, taskArguments.TaskResult.Message, null);
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Asynchronously updates the configuration on disk.
        /// </summary>
        /// <param name="state"></param>
        private void AsyncSaveConfiguration(object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            try
            {
                AddInConfiguration configuration = (AddInConfiguration)arguments.State;

                // The zero passed here is the monitor's third argument; the progress dialog needs
                // a monitor for this task.
                using (arguments.ProgressMonitors.NewMonitor(this, "Saving configuration..", 0))
                {
                    // Saved before being applied, so the running configuration only changes after
                    // the write has worked.
                    configuration.Save();

                    SetRunningConfiguration(configuration);

                    AsyncTaskResultEventArgs taskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Succeeded, null);
                    arguments.TaskResult = taskResult;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught and returned through the arguments, not left to escape the
                // worker.
                arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, null, ex);
            }
        }


        /// <summary>
        /// Reload the configuration from storage and apply it AND raise the configuration event to notify anyone who's listening that there's a new configuration.
        /// </summary>
        public void ReloadConfiguration()
        {
            //load the configuration to a side bar
            AddInConfiguration configuration = GetConfiguration();
            configuration.Load();

            //apply it
            SetRunningConfiguration(configuration);
        }


        /// <summary>
        /// Update the configuration with a new configuration instance after saving it.  This overload assumes that you already had a configuration instance, performed what you wanted to update on it, and now want to commit those changes and notify everyone.
        /// </summary>
        /// <param name="newConfiguration">The new configuration.</param>
        public void UpdateConfiguration(AddInConfiguration newConfiguration)
        {
            //get it ready to use
            newConfiguration.Save();

            //and apply it
            SetRunningConfiguration(newConfiguration);
        }


        /// <summary>
        /// Request configuration information to connect to an upgraded hub that may now be using SSL and FullAccess instead of our older setup.
        /// </summary>
        /// <param name="connection">The old connection object we're updating in-place.</param>
        /// <remarks>This method is only called during an essential upgrade operation to allow client to transparently update to use the newer client certificate based authorization.</remarks>
        public void RefreshHubConfiguration(ref HubConnection connection)
        {
            AddInConfiguration configuration = GetConfiguration();
            // Only applied when the configuration reports that it changed the connection;
            // otherwise the running configuration is left alone.
            if (configuration.RefreshHubConfiguration(ref connection))
            {
                SetRunningConfiguration(configuration);
            }
        }
        #endregion Configuration management


        #region Extensibility Framework Methods

        #region Command Registration

        /// <summary>
        /// Allows for registration of session commands.
        /// </summary>
        public RegisteredExtensionTypeCollection<IAddInCommand> RegisteredCommands
        {
            get { return m_RegisteredCommands; }
        }

        /// <summary>
        /// Allows for registration of session analyzers.
        /// </summary>
        public RegisteredExtensionTypeCollection<ISessionAnalyzer> RegisteredSessionAnalyzers
        {
            get { return m_RegisteredSessionAnalyzers; }
        }

        /// <summary>
        /// Allows for registration of session list replacements.
        /// </summary>
        public RegisteredExtensionViewTypeCollection<IRepositorySummaryView> RegisteredRepositorySummaryViews
        {
            get { return m_RegisteredRepositorySummaryViews; }
        }

        /// <summary>
        /// Allows for registration of session summary replacements.
        /// </summary>
        public RegisteredExtensionViewTypeCollection<ISessionSummaryView> RegisteredSessionSummaryViews
        {
            get { return m_RegisteredSessionSummaryViews; }
        }

        /// <summary>
        /// Allows for registration of session commands.
        /// </summary>
        public RegisteredExtensionTypeCollection<ISessionCommand> RegisteredSessionCommands
        {
            get { return m_RegisteredSessionCommands; }
        }

        /// <summary>
        /// Allows for registration of session commands.
        /// </summary>
        public RegisteredExtensionTypeCollection<ISessionController> RegisteredSessionControllers
        {
            get { return m_RegisteredSessionControllers; }
        }

        /// <summary>
        /// Allows for registration of session commands.
        /// </summary>
        public RegisteredExtensionTypeCollection<ILogMessageCommand> RegisteredLogMessageCommands
        {
            get { return m_RegisteredLogMessageCommands; }
        }

        /// <summary>
        /// Allows for registration of session analyzers.
        /// </summary>
        public RegisteredExtensionViewTypeCollection<ISessionView> RegisteredSessionViews
        {
            get { return m_RegisteredSessionViews; }
        }

        #endregion Command Registration

        /// <summary>
        /// Get this UDV's configuration (current settings)
        /// </summary>
        public AddInConfiguration GetConfiguration()
        {
            // A new object on each call, pointing at the manager's configuration path; it does not
            // return the running configuration.
            return new AddInConfiguration(m_AddInManager, m_AddInManager.ConfigurationPath, this);
        }

        /// <summary>
        /// Dispose any owned objects
        /// </summary>
        public void Dispose()
        {
            // Dispose is idempotent; a repeat call returns at once.
            lock (m_Lock)
            {
                if (m_IsDisposed)
                {
                    return;  //already disposed
                }

                try
                {
                    if (m_RepositoryController != null)
                    {
                        // Any exception from the controller's Dispose is swallowed; the catch lets
                        // the finally still mark this object disposed.
                        m_RepositoryController.Dispose();
                        m_RepositoryController = null;
                    }

                    GC.SuppressFinalize(this);  //no need for finalize, we've already disposed of it all
                }
                catch
                {
                }
                finally
                {
                    m_IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Registers a command on behalf of the controller.
        /// </summary>
        /// <param name="command">The command to register with the framework.</param>
        public void RegisterCommand(Type command)
        {
            m_RegisteredCommands.Add(command);
        }

        /// <summary>
        /// Registers a log message command on behalf of the controller.
        /// </summary>
        /// <param name="command">The command to register with the framework.</param>
        public void RegisterLogMessageCommand(Type command)
        {
            m_RegisteredLogMessageCommands.Add(command);
        }

        /// <summary>
        /// Registers a session analyzer on behalf of the controller.
        /// </summary>
        /// <param name="analyzer">The analyzer to register with the framework.</param>
        public void RegisterSessionAnalyzer(Type analyzer)
        {
            m_RegisteredSessionAnalyzers.Add(analyzer);
        }

        /// <summary>
        /// Registers a session command with the framework for use with a session.
        /// </summary>
        /// <param name="command">The command to register with the framework.</param>
        public void RegisterSessionCommand(Type command)
        {
            m_RegisteredSessionCommands.Add(command);
        }

        /// <summary>
        /// Registers a session controller with the framework.
        /// </summary>
        /// <param name="controller">The controller to register with the framework.</param>
        public void RegisterSessionController(Type controller)
        {
            // Only one session controller per add-in; a second registration throws rather than
            // replacing the first.
            if (m_RegisteredSessionControllers.Count > 0)
            {
                throw new InvalidOperationException("Only one session controller can be registered per add-in");
            }

            m_RegisteredSessionControllers.Add(controller);
        }

        /// <summary>
        /// Registers a view to appear in the session view's Summary tab with the framework.
        /// </summary>
        /// <param name="view">The view to register with the framework.  This instance must support transparent re-hosting.</param>
        /// <param name="label">The title for the session view.</param>
        /// <param name="description">The description for the summary view that is visible when the view is selected.</param>
        /// <param name="toolTip">The tooltip for the summary view that is visible when the view is selected.</param>
        public void RegisterSessionSummaryView(Type view, string label, string description, string toolTip)
        {
            m_RegisteredSessionSummaryViews.Add(view, label, description, toolTip);
        }

        /// <summary>
        /// Registers a view to be displayed with a session.
        /// </summary>
        /// <param name="view">The view to register with the framework.  This instance must support transparent re-hosting.</param>
        /// <param name="label">The title for the view.</param>
        /// <param name="description">The description for the summary view that is visible when the view is selected.</param>
        /// <param name="toolTip">The tooltip for the summary view that is visible when the view is selected.</param>
        public void RegisterSessionView(Type view, string label, string description, string toolTip)
        {
            m_RegisteredSessionViews.Add(view, label, description, toolTip);
        }

        /// <summary>
        /// Registers a view to be displayed with a session, with a specific icon.
        /// </summary>
        /// <param name="view">The view to register with the framework.  This instance must support transparent re-hosting.</param>
        /// <param name="label">The title for the view.</param>
        /// <param name="description">The description for the summary view that is visible when the view is selected.</param>
        /// <param name="toolTip">The tooltip for the summary view that is visible when the view is selected.</param>
        /// <param name="icon">The icon for the view.</param>
        public void RegisterSessionView(Type view, string label, string description, string toolTip, Icon icon)
        {
            m_RegisteredSessionViews.Add(view, label, description, toolTip, icon);
        }

        #region Internal/Implicit IAddInControllerContext Implementation
        void IAddInControllerContext.RegisterRepositorySummaryView(Type view, string label, string description, string toolTip, Icon icon)
        {
            // Only one repository summary view per add-in, enforced the same way as session
            // controllers.
            if (m_RegisteredRepositorySummaryViews.Count > 0)
            {
                throw new InvalidOperationException("Only one repository summary view can be registered per add-in");
            }

            m_RegisteredRepositorySummaryViews.Add(view, label, description, toolTip, icon);
        }

        /// <summary>
        /// Registers a view to appear in the session view's Summary tab with the framework.
        /// </summary>
        /// <param name="view">The view to register with the framework.  This instance must support transparent re-hosting.</param>
        /// <param name="label">The title for the session view.</param>
        /// <param name="description">The description for the summary view that is visible when the view is selected.</param>
        /// <param name="toolTip">The tooltip for the summary view that is visible when the view is selected.</param>
        /// <param name="icon">The icon for the summary view that is visible when the view is selected.</param>
        public void RegisterSessionSummaryView(Type view, string label, string description, string toolTip, Icon icon)
        {
            m_RegisteredSessionSummaryViews.Add(view, label, description, toolTip, icon);
        }

        #endregion Internal/Implicit IAddInControllerContext Implementation


        #endregion Extensibility Framework Methods


        #region Private methods

        /// <summary>
        /// Ensures that the controller was created and initialized properly.
        /// </summary>
        private void EnsureControllerInitialized()
        {
            // Held across controller creation so two threads cannot both create a controller.
            lock (m_Lock)
            {
                if (m_RepositoryController == null)
                {
                    Log.Write(LogMessageSeverity.Verbose, "Loupe.Add Ins", "Initializing addin", "AddIn: {0}", Name);

                    //we need to create it for the first time
                    try
                    {
                        IAddInController newController = (IAddInController)Activator.CreateInstance(m_AddInType);
                        // This object is passed as both the add-in context and the controller
                        // context, so the controller can read its configuration and register
                        // extensions from inside Initialize.
                        newController.Initialize(this, this);
                        // Assigned only after Initialize returns, so a controller that throws
                        // halfway never becomes visible and IsValid stays false.
                        m_RepositoryController = newController;
                        Log.Write(LogMessageSeverity.Information, "Loupe.Add Ins", "Addin initialized",
                            "AddIn: {0}\r\nRepository Commands: {1}\r\nSession Analyzers: {2}\r\nSession Summary Views: {3}\r\nSession Commands: {4}\r\nSession Controllers: {5}\r\nSession Views: {6}",
                            Name, m_RegisteredCommands.Count, m_RegisteredSessionAnalyzers.Count, m_RegisteredSessionSummaryViews.Count, m_RegisteredSessionCommands.Count, m_RegisteredSessionControllers.Count, m_RegisteredSessionViews.Count);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to create and initialize addin",
                            "While initializing the addin a new object couldn't be safely created and initialized.  The addin will not be processed.\r\nAdd In: {0}\r\nException: {1}\r\n", Name, ex.Message);

                        // Failures are logged and swallowed, not rethrown; the add-in just stays
                        // invalid.
                        m_RepositoryController = null;
                    }
                }
            }
        }


        /// <summary>
        /// Applies a configuration that has been loaded within this context.
        /// </summary>
        /// <param name="configuration">The configuration to apply.</param>
        private void SetRunningConfiguration(AddInConfiguration configuration)
        {
            // The new configuration is stored even when no controller is loaded.
            m_RunningConfiguration = configuration;

            //tell the controller that the configuration has been updated
            if (m_RepositoryController != null)
            {
                try
                {
                    m_RepositoryController.ConfigurationChanged();
                }
                catch (Exception ex)
                {
                    Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying addin of configuration update",
                        "While notifying the {0} for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Add In Controller", Name, ex.Message);
                }
            }
            else
            {
                // Without a controller the ConfigurationChanged event is not raised either, so
                // loaded extensions are not notified.
                Log.Write(LogMessageSeverity.Information, "Loupe.Add Ins", "Skipping notifying addin of configuration update because addin is not loaded.",
                    "Add in: {1}\r\nExtension Type: {0}", "Add In Controller", Name);
                return;
            }

            //now raise the repository update event
            try
            {
                // The controller is always told before the extensions that listen on the event.
                OnConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Error notifying subscribers of configuration update",
                    "While notifying event subscribers for add in {1} that the configuration has changed an exception was thrown.  The addin may be in an inconsistent state.\r\nException: {2}", "Add In Controller", Name, ex.Message);
            }
        }

        #endregion Private methods
    }
}
