using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Skins;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows;
using Garvatec.Windows.UI;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Monitor.Windows.UI.Association.BOL;
using Repository = Garvatec.Data.Repository;
using SessionAnalysisEngine = Garvatec.Monitor.SessionAnalysisEngine;

namespace Garvatec.Monitor.Windows.Viewer
{
    /// <summary>
    /// Contextual information about the current application.  The current instance of this class defined the TYPE of application
    /// </summary>
    public class AnalystContext : ApplicationContext
    {
        /// <summary>
        /// The mutex is held for the life of the context and disposed in Dispose; while any process
        /// holds it, later copies see m_IsFirstInstance false and forward their arguments instead
        /// of starting up.
        /// </summary>
        private Mutex m_SingleInstanceMutex;
        private IChannel m_IpcChannel;

        private readonly object m_Lock = new object();
        private readonly bool m_IsFirstInstance;
        private readonly string[] m_Args;
        private readonly Arguments m_CommandArgs;

        /// <summary>
        /// Only the first AnalystContext built in the process is stored here; later constructions
        /// leave it unchanged.
        /// </summary>
        private static AnalystContext g_CurrentContext;

        private AddInManager m_AddInManager;
        private AnalystTrayManager m_TrayManager;
        private LocalSessionsManager m_LocalSessionsManager;
        private UserPreferencesManager m_UserPreferencesManager;

        private Form m_MainForm;
        private bool m_OpenMinimized;
        private bool m_FinalizationRequested;
        private bool m_MinimizedNotificationDisplayed;

        private StartupDialog m_StartupDialog;
        private readonly object m_StartupDialogLock = new object();
        private bool m_StartupDialogCloseRequested;

        /// <summary>
        /// Initializes a new instance of the AnalystContext class.
        /// </summary>
        public AnalystContext(string[] rawArgs, Arguments startupArguments)
        {
            //see which instance we are
            if (g_CurrentContext == null)
            {
                g_CurrentContext = this; //my first bad static creation!
            }

            m_Args = rawArgs;
            m_CommandArgs = startupArguments;

            //do common application startup
            //But minimize ourselves and trigger things that will start us in the system tray
            //http://xtreemtechnologies.com/codevault/forums/default.aspx?g=posts&m=5216#post5216
            //http://www.codeguru.com/Csharp/Csharp/cs_syntax/delegates/article.php/c9797

            //See if we're already running
            m_SingleInstanceMutex = new Mutex(false, "Local\\GarvatecAnalyst", out m_IsFirstInstance);
            // Named mutexes stay inside one process on Mono, so the claim on a lock file decides there.
            m_IsFirstInstance = m_IsFirstInstance && SingleInstanceIpc.ClaimFirstInstance("GarvatecAnalyst");
            //note if the mutex is locked, all we know is that SOMEONE is running this; the original or another running exe - we DON'T
            //know who it actually belongs to.

            if (m_IsFirstInstance)
            {
                //we're the first instance so allow access to additional instances.
                try
                {
                    m_IpcChannel = new IpcServerChannel("GarvatecAnalyst");
                    ChannelServices.RegisterChannel(m_IpcChannel, false);

                    // The marshaled instance carries the callback, so remote calls run
                    // SecondaryInstanceStarted on a remoting thread, not the UI thread.
                    SingleInstanceIpc proxy = new SingleInstanceIpc(SecondaryInstanceStarted);
                    RemotingServices.Marshal(proxy, "SingleInstanceProxy");
                }
                catch (Exception ex)
                {
                    // A failure here is logged but startup continues; later copies will still see
                    // the mutex and try to connect, and their calls will fail.
                    Log.Write(LogMessageSeverity.Critical, LogWriteMode.WaitForCommit, ex, "Loupe.User Interface",
                        "Unable to create the first instance single instance tracker for applcation",
                        "We won't be able to separate out instances. Exception:\r\n{0}", ex.Message);
                }
            }

            // Real startup waits for the first Idle, so it runs inside the message loop once
            // Application.Run has started with this context.
            Application.Idle += Application_Startup;
        }

        /// <summary>
        /// The current application context
        /// </summary>
        public static AnalystContext Current
        {
            get
            {
                return g_CurrentContext;
            }
        }

        /// <summary>
        /// The add-in manager for the application
        /// </summary>
        public AddInManager AddInManager
        {
            get
            {
                // Created lazily under m_Lock so concurrent first callers share one AddInManager.
                lock (m_Lock)
                {
                    if (m_AddInManager == null)
                    {
                        m_AddInManager = new AddInManager(Garvatec.Analyst.AddIn.GarvatecEnvironment.Analyst,
                            (Garvatec.Analyst.AddIn.IRepository)RepositoryManager.User, null);
                    }

                    return m_AddInManager;
                }
            }
        }

        /// <summary>
        /// The manager of local sessions
        /// </summary>
        public LocalSessionsManager LocalSessionsManager
        {
            get
            {
                lock (m_Lock)
                {
                    return m_LocalSessionsManager;
                }
            }
        }

        /// <summary>
        /// The system tray manager
        /// </summary>
        public AnalystTrayManager TrayManager
        {
            get
            {
                return m_TrayManager;
            }
        }

        /// <summary>
        /// Display the about dialog
        /// </summary>
        public void ShowAboutForm()
        {
            using (AboutDialog aboutDialog = new AboutDialog())
            {
                if (m_MainForm != null)
                {
                    aboutDialog.ShowDialog(m_MainForm);
                }
                else
                {
                    aboutDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The user preferences manager
        /// </summary>
        public UserPreferencesManager UserPreferencesManager
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_UserPreferencesManager == null)
                    {
                        m_UserPreferencesManager = new UserPreferencesManager();
                    }

                    return m_UserPreferencesManager;
                }
            }
        }

        /// <summary>
        /// Release the single instance tracking
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The mutex is released only after the base context has disposed, so a new copy cannot
            // claim first-instance status while this one is still tearing down its main form.
            base.Dispose(disposing);

            if (m_SingleInstanceMutex != null)
            {
                ((IDisposable)m_SingleInstanceMutex).Dispose();
                m_SingleInstanceMutex = null;
            }
        }

        /// <summary>
        /// Clean up the first instance before the thread exits
        /// </summary>
        protected override void ExitThreadCore()
        {
            // Only the first instance created the main form, tray and sessions manager; a
            // secondary instance has nothing of its own to clean up here.
            if (m_IsFirstInstance)
            {
                ExitFirstInstance();
            }

            base.ExitThreadCore();
        }

        private bool OpenMinimized
        {
            get
            {
                return m_OpenMinimized;
            }
        }

        private void AsyncSecondaryInstanceStarted(object state)
        {
            // Args arrive as object state from SynchronizationContext.Post; a null array is passed
            // on unchanged.
            string[] args = state as string[];

            MainWindow mainForm = null;

            //we need to inform the previous instance which may be either minimized, hidden, or behind other windows, and then shut ourselves down
            lock (m_Lock)
            {
                // ShowMainForm either creates a new main window or restores the existing one, so
                // the forwarded command line always has a visible window to act on.
                ShowMainForm(null);
                mainForm = m_MainForm as MainWindow;
            }

            if (mainForm != null)
            {
                // Called outside m_Lock so command processing, which may pump messages or show
                // dialogs, does not hold the lock.
                mainForm.ProcessCommandLine(args);
            }
        }

        private void ExitFirstInstance()
        {
            try
            {
                Form mainForm = null;

                //lock our internal shared state.
                lock (m_Lock)
                {
                    // The field is cleared under the lock first so Closed handlers and other
                    // callers no longer see a form that is being torn down.
                    mainForm = m_MainForm;
                    m_MainForm = null;
                }

                //if we have an active main form, we need to make sure it is closed so it can finalize properly before we're totally closed.
                //we do this right away so we can destroy the other forms in the application without causing the main form to turn into
                //a zombie.
                if (mainForm != null)
                {
                    if (!mainForm.IsDisposed)
                    {
                        mainForm.Close();
                    }

                    // Close may already dispose the form through MainForm_Closed; the second check
                    // avoids disposing it twice.
                    if (!mainForm.IsDisposed)
                    {
                        mainForm.Dispose();
                    }
                }


                lock (m_Lock)
                {

                    // Handlers are detached before disposal so a tray click during shutdown cannot
                    // reopen the main form or call ExitThread again.
                    if (m_TrayManager != null)
                    {
                        m_TrayManager.DisplayAboutForm -= TrayManager_DisplayAboutForm;
                        m_TrayManager.DisplayMainForm -= TrayManager_DisplayMainForm;
                        m_TrayManager.ExitApplication -= TrayManager_ExitApplication;
                        m_TrayManager.Dispose();
                        m_TrayManager = null;
                    }

                    if (m_LocalSessionsManager != null)
                    {
                        // Stopped before Dispose so background session processing ends before its
                        // resources are released.
                        m_LocalSessionsManager.Stop();
                        m_LocalSessionsManager.Dispose();
                        m_LocalSessionsManager = null;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.User Interface",
                    "Exception while exiting application and cleaning up",
                    "We will continue to exit regardless.\r\n{0}", ex.Message);
            }
        }

        private void InitializeSecondaryInstance()
        {
            //we're a secondary instance, tell the first instance to do something and then exit
            try
            {
                m_IpcChannel = new IpcClientChannel();
                ChannelServices.RegisterChannel(m_IpcChannel, false);

                // GetObject only builds a proxy; the connection to the first instance is made by
                // SignalNewInstance, so failures surface there and are caught below.
                SingleInstanceIpc obj = Activator.GetObject(typeof(SingleInstanceIpc), "ipc://GarvatecAnalyst/SingleInstanceProxy") as SingleInstanceIpc;

                obj.SignalNewInstance(m_Args);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, ex, "Loupe.User Interface",
                    "Unable to send command line from secondary instance to primary",
                    "We've detected a primary instance exists, but we failed to send our arguments to it.  The user will believe nothing happened...\r\nException: {0}",
                    ex.Message);
            }

            //End our session
            Log.EndSession(SessionStatus.Normal, 0, "Exiting because another instance of Analyst is already running");

            // The secondary instance always exits, even if forwarding failed.
            ExitThread();
        }

        private void InitializeFirstInstance()
        {
            //check for an auto-run command line argument
            m_OpenMinimized = false;
            // Any non-empty autoRun value starts the app in the tray with no splash and no main
            // window.
            string autorun = m_CommandArgs["autoRun"];
            if (!String.IsNullOrEmpty(autorun))
            {
                m_OpenMinimized = true;
            }

            SkinManager.EnableFormSkins();

            m_TrayManager = new AnalystTrayManager();

            MainWindow mainForm = null;

            // This stays true unless initialization is shown to have completed, so tray events are
            // wired only after a successful startup.
            bool initializationCanceled = true;

            try
            {
                // The monitor has 3 steps, matching the Update calls with progress 0 to 3 below.
                using (var monitorStack = new ProgressMonitorStack("Loading Garvatec Loupe Desktop"))
                using (ProgressMonitor monitor = monitorStack.NewMonitor(this, "Loading Garvatec Loupe Desktop..", 3))
                {
                    // Show Startup "wait" dialog before any heavy initialization
                    if (!m_OpenMinimized)
                    {
                        ShowStartupDialog(monitorStack);
                    }

                    // The sessions manager takes the lazily created preferences manager, so
                    // preferences are built here if they do not already exist.
                    m_LocalSessionsManager = new LocalSessionsManager(UserPreferencesManager);

                    m_LocalSessionsManager.Initialize();

                    // When minimized, repositories are started here; otherwise the main window
                    // starts them through ShowMainForm with the monitor stack.
                    if (OpenMinimized)
                    {
                        monitor.Update("Opening & Verifying Local Data...", 0);
                        InitializeRepositories(monitorStack);
                        monitor.Update("Setting up display...", 1);
                        m_TrayManager.DisplayNotifications = true;
                        initializationCanceled = false;
                    }
                    else
                    {
                        monitor.Update("Setting up display...", 1);
                        ShowMainForm(monitorStack);
                        monitor.Update("Setting up display...", 2);

                        mainForm = m_MainForm as MainWindow;

                        if (mainForm != null)
                        {
                            // Wait until the UI is fully initialized or canceled
                            while (!mainForm.IsDisposed && !mainForm.Disposing && !mainForm.IsInitialized)
                                Application.DoEvents();

                            // Tray handlers are attached below only if the window did not cancel
                            // its own initialization.
                            initializationCanceled = mainForm.InitializationCanceled;
                        }
                        monitor.Update("Starting services..", 3);
                    }

                    // When started minimized, repository or tray errors are logged and startup
                    // still counts as not canceled.
                    if (!initializationCanceled)
                    {
                        RepositoryManager.Repositories.CollectionChanged += Repositories_CollectionChanged;

                        m_TrayManager.DisplayAboutForm += TrayManager_DisplayAboutForm;
                        m_TrayManager.DisplayMainForm += TrayManager_DisplayMainForm;
                        m_TrayManager.ExitApplication += TrayManager_ExitApplication;
                        m_TrayManager.Initialize();
                    }

                    monitor.Complete = true;
                }
            }
            finally
            {
                // Don't leave the wait dialog up if we fault
                CloseStartupDialog();
            }

            //See if we were given command line arguments
            if (mainForm != null && !initializationCanceled && m_Args != null && m_Args.Length > 0)
            {
                mainForm.ProcessCommandLine(m_Args);
            }
        }

        private void ShowStartupDialog(ProgressMonitorStack monitorStack)
        {
            // The thread sets m_StartupDialog itself, so a second call made right after the first
            // may still find it null and start another thread.
            // Mono's X11 forms share one display connection among the threads' message loops, so
            // the splash thread's loop can take events the main thread waits for; there it is left out.
            if (m_StartupDialog == null && Type.GetType("Mono.Runtime") == null)
            {
                lock (m_StartupDialogLock)
                {
                    m_StartupDialogCloseRequested = false;
                }

                Thread showStartDialogThread = new Thread(AsyncShowStartupDialog);
                // As a background STA thread, the splash cannot keep the process alive and can
                // host its own message loop.
                showStartDialogThread.IsBackground = true;

                showStartDialogThread.TrySetApartmentState(ApartmentState.STA);
                showStartDialogThread.Name = "Splash Screen";
                showStartDialogThread.Start(monitorStack);
            }
        }

        private void AsyncShowStartupDialog(object state)
        {
            StartupDialog dialog = null;
            try
            {
                dialog = new StartupDialog();
                dialog.ProgressMonitor = (ProgressMonitorStack)state;
                // Create the handle on this thread so a close request can be marshaled to it.
                IntPtr dialogHandle = dialog.Handle;
                lock (m_StartupDialogLock)
                {
                    if (m_StartupDialogCloseRequested)
                    {
                        return;
                    }

                    m_StartupDialog = dialog;
                }
                // Runs a separate message loop on the splash thread until the dialog is closed.
                Application.Run(dialog);
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Loupe.User Interface", true);
            }
            finally
            {
                // The finally clears the field whatever happened in the loop, so
                // CloseStartupDialog sees null once the splash thread is done.
                lock (m_StartupDialogLock)
                {
                    m_StartupDialog = null;
                }

                if (dialog != null)
                {
                    dialog.Dispose();
                }
            }
        }

        private void CloseStartupDialog()
        {
            lock (m_StartupDialogLock)
            {
                m_StartupDialogCloseRequested = true;
                StartupDialog dialog = m_StartupDialog;

                if (dialog != null)
                {
                    // The dialog belongs to the splash thread, so closing from the UI thread is
                    // marshaled with BeginInvoke without waiting for it.
                    if (dialog.InvokeRequired)
                    {
                        MethodInvoker closeDialog = dialog.Close;
                        dialog.BeginInvoke(closeDialog);
                    }
                    else
                    {
                        dialog.Close();
                    }
                }
            }
        }

        private void InitializeRepositories(ProgressMonitorStack monitorStack)
        {
            // Start up the app level repository
            try
            {
                Repository repository = RepositoryManager.User;

                // With no user repository, nothing is started and minimized startup continues
                // without analysis.
                if (repository != null)
                {
                    ((RepositoryBase)repository).Initialize();

                    // The analysis engine needs the add-in repository manager, which makes
                    // AddInManager create itself on first use.
                    repository.AnalysisEngine = new SessionAnalysisEngine(repository, AddInManager.GetRepositoryManager(repository));
                    repository.AnalysisEngine.Start();
                    if (repository.SubscriptionEngine != null)
                        repository.SubscriptionEngine.Start();
                }
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Loupe.User Interface", false);
            }
        }

        private void ShowMainForm(ProgressMonitorStack monitorStack)
        {
            //display the form
            lock (m_Lock)
            {
                // The tray is told the form is shown before it is created or restored, on both
                // paths.
                m_TrayManager.MainFormDisplayed();

                if (m_MainForm == null)
                {
                    m_MainForm = new MainWindow();

                    // The Closed handler clears m_MainForm, so the next request builds a new
                    // window instead of reusing a disposed one.
                    m_MainForm.Closed += MainForm_Closed;

                    // A monitor stack is passed only during initial startup; reopening from the
                    // tray or a secondary instance skips repository initialization.
                    if (monitorStack != null)
                    {
                        MainWindow window = m_MainForm as MainWindow;

                        if (window != null)
                        {
                            window.InitializeRepositories(monitorStack);
                        }
                    }

                    if (m_MainForm != null)
                    {
                        m_MainForm.Show();
                    }

                    if (m_MainForm != null)
                    {
                        m_MainForm.Activated += MainForm_Activated;
                        m_MainForm.Deactivate += MainForm_Deactivate;
                    }
                }
                else
                {
                    MainWindow window = m_MainForm as MainWindow;

                    if (window != null)
                    {
                        //start the display after the processing idles and gets out of the context of the incoming remote call
                        //this causes the resuming of the application to pause the incoming instance until our startup of the
                        //resume chain is complete, so it is definitely better this way.
                        window.Restore();
                    }
                    else
                    {
                        if (m_MainForm.WindowState == FormWindowState.Minimized)
                        {
                            m_MainForm.WindowState = FormWindowState.Normal;
                        }

                        m_MainForm.Activate();
                    }
                }
            }
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Tray notifications are suppressed while the main window has focus and resumed when
            // it loses focus or closes.
            m_TrayManager.DisplayNotifications = false;
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            m_TrayManager.DisplayNotifications = true;
        }

        private void MainForm_Closed(object sender, EventArgs e)
        {
            try
            {
                // Full GC is deferred to the next Idle event instead of running inside the Closed
                // event.
                m_FinalizationRequested = true;

                Form form = (Form)sender;
                // Handlers are detached before Dispose so the context holds no reference to the
                // closed form.
                form.Closed -= MainForm_Closed;
                form.Activated -= MainForm_Activated;
                form.Deactivate -= MainForm_Deactivate;
                form.Dispose();

                //the form is closed, set it so that we create a new form next time the user clicks
                lock (m_Lock)
                {
                    m_MainForm = null;
                }

                m_TrayManager.DisplayNotifications = true;

                // The "still running" balloon shows at most once per process, and never when
                // started minimized via autoRun.
                if (!m_OpenMinimized && !m_MinimizedNotificationDisplayed)
                {
                    m_MinimizedNotificationDisplayed = true;
                    m_TrayManager.DisplayNotification("Loupe is Still Running", "Sessions are still being processed in the background.",
                                                      TrayManager_DisplayMainForm);
                }

            }
            catch //silent failure
            {
            }
        }

        private void ForceFinalization()
        {
            m_FinalizationRequested = false;

            using (new CommandMetric("ForceFinalization"))
            {
                //We can't let the GC do finalization when it wants. Whenever the GC decides to check its jobs it's going to pause us for AT LEAST 35ms and
                //because the work all happens on the same thread as UI stuff, that means we introduce a hitch right on the UI frequently.  Using
                //Ants Profiler locates it up in release code which is all related to disposing XtraGrid and the layouts.  There are ways to avoid this
                //GC collection problem, but for us this is the best we can do, so we just eliminate it by forcing GC collection at a designated time
                //that the user won't perceive as annoying.  We generally do this when Idle or from a timer.
                
                //Forcing GC a couple times because what most often happens is that the first collection detects we can clean up a bunch more memory because
                //something somewhere changed and that allows it to reclaim a bunch more.
                System.GC.Collect();
                // Waiting for finalizers lets the second Collect reclaim objects that finalizers
                // released.
                System.GC.WaitForPendingFinalizers();

                System.GC.Collect();

                StringReference.Pack();
            }
        }
        #region Private Event Handlers

        private void Application_Startup(object sender, EventArgs e)
        {
            //do the below un-blocking
            lock (m_Lock)
            {
                // Unsubscribed first so this one-time startup cannot run again on later Idle
                // events, including those raised by DoEvents during startup.
                Application.Idle -= Application_Startup;

                if (m_IsFirstInstance)
                {
                    InitializeFirstInstance();
                }
                else
                {
                    InitializeSecondaryInstance();
                }

                // Later Idle events only run the GC requested when the main form closes.
                Application.Idle += Application_Idle;
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            lock (m_Lock)
            {
                if (m_FinalizationRequested)
                {
                    ForceFinalization();
                }
            }
        }

        /// <summary>
        /// Static handler: it is never detached, so it keeps running for repositories removed at
        /// any point.
        /// </summary>
        private static void Repositories_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> e)
        {
            try
            {
                if (e.Action == CollectionAction.ItemRemoved)
                {
                    //We need to be watching for repositories to be disposed no matter what to make sure we dispose the associated local data manager.
                    UIContext.AddInManager.DisposeRepositoryManager((Garvatec.Analyst.AddIn.IRepository)e.Subject);                    
                }
            }
            catch (Exception ex)
            {
                Log.RecordException(0, ex, null, "Loupe.User Interface", false);
            }
        }

        #endregion Private Event Handlers

        #region Tray Manager Events

        private void TrayManager_ExitApplication(object sender, EventArgs e)
        {
            ExitThread();
        }

        private void TrayManager_DisplayAboutForm(object sender, EventArgs e)
        {
            ShowAboutForm();
        }

        private void TrayManager_DisplayMainForm(object sender, EventArgs e)
        {
            ShowMainForm(null);
        }

        #endregion Tray Manager Events

        /// <summary>
        /// Invoked by remoting on a worker thread; posting to the tray's synchronization context
        /// moves the work to the UI thread without blocking the caller.
        /// </summary>
        private void SecondaryInstanceStarted(string[] args)//called by a different thread
        {
            //invoke to our synchronization context so we don't process this on a random thread
            m_TrayManager.SynchronizationContext.Post(AsyncSecondaryInstanceStarted, args);
        }
    }
}
