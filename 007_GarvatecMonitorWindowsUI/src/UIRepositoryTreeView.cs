using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Data;
using Garvatec.Messaging;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Server.Client;
using Garvatec.Server.Client.TcpSocket;
using Garvatec.Windows.UI;
using Garvatec.Analyst.Data;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    public class UIRepositoryTreeView : XtraUserControl
    {
        private readonly IRepositoryContainer m_Container;

        UIStartTreeNode m_StartNode;
        UILocalRepositoriesTreeNode m_LocalRepositoriesNode;
        UIRepositoryTreeNode m_UserRepositoryNode;
        UIPackagesTreeNode m_PackagesNode;

        private LiveSessionsClient m_LocalLiveSessionsClient;
        private bool m_OnLoadProcessed;


        public UIRepositoryTreeView(IRepositoryContainer container)
        {
            InitializeComponent();

            FormTools.ApplyOSFont(this);
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            m_Container = container;

            // Closing on Disposed makes the nodes close even when the container never calls Close
            // itself.
            Disposed += UISolutionTreeView_Disposed;
        }

        #region Functions Exposed to the Container
        /// <summary>
        /// Closes the selected package, if any is selected, or the package containing the selected node, if any.
        /// </summary>
        public void ClosePackage()
        {
            // Only a selected node that is a UIRepositoryTreeNode is closed. Any other selection,
            // or no selection, does nothing.
            var selectedNode = repositoryTreeView.SelectedNode as UIRepositoryTreeNode;

            if (selectedNode != null)
            {
                selectedNode.Close(CloseReason.UserClosing);
            }
        }

        /// <summary>
        /// Give the packages node a chance to check if the user needs to
        /// be prompted about registration or not (and if so, to display the dialog)
        /// </summary>
        public void ShowRegistrationIfRequired()
        {
            Log.Write(LogMessageSeverity.Verbose, "Registration", "Checking to see if we should should show the registration dialog", null);

            try
            {
                //get our current registration and updated collection attempt dates
                UserRegistration registration = m_LocalRepositoriesNode.LocalRepositoryManager.Registration;

                // Once either flag is set this method never shows the dialog again.
                if (registration.OptedOut || registration.IsRegistered)
                {
                    //user has either opted out or registered, so there's nothing to do.
                    Log.Write(LogMessageSeverity.Verbose, "Registration", "User has already registered or opted out, skipping dialog", "Registration:\r\n{0}", registration);
                    return;
                }

                //see if the user has a subscription
                Repository user = RepositoryManager.User;

                // The subscription stays null when there is no user repository or it has no
                // subscription engine. In that case the date check below decides.
                RepositorySubscription subscription = null;
                if ((user != null) && (user.SubscriptionEngine != null))
                {
                    subscription = user.SubscriptionEngine.GetSubscription();
                }

                // A connected subscription counts as licensed, so a permanent opt-out is stored
                // and the registration dates are never checked again.
                if ((subscription != null) && (subscription.IsConnected))
                {
                    //user has a subscription, so record their opt-out and return
                    Log.Write(LogMessageSeverity.Verbose, "Registration", "User has a subscription so we'll record an opt out on their behalf",
                                     "Since there's no reason to ask them to register, they're licensed (or were at one point)");

                    registration.OptedOut = true;
                    registration.OptOutVersion = Log.SessionSummary.ApplicationVersion;

                    m_LocalRepositoriesNode.LocalRepositoryManager.Registration = registration;
                    return;
                }

                //see if we should show registration.  Either its never been done, or is has since 7 days have past
                //and we haven't shown it today.
                bool showRegistration = false;
                // The dialog is due the first time it is ever checked, and again only once more
                // than seven days have passed since that first check, at most once per calendar
                // day. For example, if the first check was on day 0, the dialog shows that day,
                // not on days 1 to 7, and then on the first check of each later day from day 8 on.
                if (registration.FirstCollectAttempt == null)
                {
                    showRegistration = true;
                    // This date is only written back together with LastCollectAttempt in the block
                    // below, which always runs when this branch is taken.
                    registration.FirstCollectAttempt = DateTime.Today.Date;
                }
                else if (registration.FirstCollectAttempt < DateTime.Today.Date.AddDays(-7.0))
                {
                    if ((registration.LastCollectAttempt == null) ||
                        (registration.LastCollectAttempt.Value.Date < DateTime.Today.Date))
                    {
                        showRegistration = true;
                    }
                }

                if (showRegistration)
                {
                    Log.Write(LogMessageSeverity.Information, "Registration", "User is due to have the registration dialog displayed",
                                     "First Collection Attempt: {0}\r\nLast Collection Attempt: {1}", registration.FirstCollectAttempt, registration.LastCollectAttempt);

                    // The attempt is stored before the dialog opens, so a dialog that fails or is
                    // dismissed still counts as today's showing and will not come back until the
                    // next day.
                    registration.LastCollectAttempt = DateTime.Today.Date;
                    m_LocalRepositoriesNode.LocalRepositoryManager.Registration = registration;

                    using (RegistrationWizard registerDialog = new RegistrationWizard())
                    {
                        registerDialog.Initialize(m_LocalRepositoriesNode.LocalRepositoryManager);
                        registerDialog.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the dialog itself, is logged and then
                // treated as if the dialog was not needed, so startup goes on.
                Log.WriteMessage(LogMessageSeverity.Error, LogWriteMode.Queued, 0, ex, true, null, "Unable to determine if registration should be shown & show registration form", "While attempting to determine if we should show the registration form and subsequently display it an exception was thrown.\r\nWe will continue as if it didn't need to be displayed.\r\n\r\nException:\r\n {0}", ex.Message);
            }
        }

        /// <summary>
        /// Unloads all packages, without verifying with the user that it is okay.
        /// </summary>
        /// <returns>The dialog result indicating if the user chose OK or Cancelled</returns>
        public DialogResult CloseAllPackages()
        {
            // With no packages node there is nothing to close, so OK is returned and the caller
            // goes on.
            if (m_PackagesNode != null)
            {
                return m_PackagesNode.CloseAllPackages();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Placeholder to cut the selected node to the clipboard
        /// </summary>
        public void Cut()
        {
            //placeholder for standard functionality
        }

        /// <summary>
        /// Placeholder to copy the selected node to the clipboard
        /// </summary>
        public void Copy()
        {
            //placeholder for standard functionality
        }

        /// <summary>
        /// Placeholder to paste the selected node from the clipboard to the selected location
        /// </summary>
        public void Paste()
        {
            //placeholder for standard functionality
        }

        /// <summary>
        /// Prompts the user for the GLP file to open, then mounts it, ignoring elements that are already opened.
        /// </summary>
        public void Open()
        {
            if (m_PackagesNode == null)
            {
                Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to Open Package with no Packages Node", "An attempt was made to open a package but there is no packages node, which means we're not in a valid state.");
                return;
            }

            m_PackagesNode.OpenPackage();
        }

        /// <summary>
        /// Imports the sessions from the specified file or files into the proper repository
        /// </summary>
        /// <remarks>If the sessions are GLP files then a single new package will be created to contain them.  If
        /// the sessions are GLA files then the sessions will be imported into the user repository.</remarks>
        public void OpenFiles(IList<string> fileNamePaths)
        {
            // An empty list is accepted; it opens nothing and selects nothing.
            if(fileNamePaths == null)
                throw new ArgumentNullException("fileNamePaths");

            using (CommandMetric metric = new CommandMetric("Opening Files", "Opening {0} files into the current user session", "Finished opening {0} files into the current user session", fileNamePaths.Count))
            {
                if (m_PackagesNode == null)
                {
                    Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to Open Files with no Packages Node", "An attempt was made to open a set of files but there is no packages node, which means we're not in a valid state.");
                    return;
                }

                string loadedNewPackage = null;
                Package mergedPackage = null;
                bool openedInPackage = false;

                ProgressMonitorStack monitor = null;
                ProgressMonitor monitorSingle = null;
                foreach (string fileNamePath in fileNamePaths)
                {
                    // Null or empty entries are skipped one at a time, so the rest of the list is
                    // still processed.
                    if (String.IsNullOrEmpty(fileNamePath))
                    {
                        Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository View", "Skipping file because it is null or empty", "An element of the file name array is present, but null or empty so we'll skip it.");
                        continue;
                    }

                    if (Package.IsPackage(fileNamePath))
                    {
                        //if it's a GLP we just open it as a package
                        m_PackagesNode.OpenPackage(fileNamePath);

                        // Only the first package path is kept, and only while no merged file
                        // package has been mounted. This path is later used as the key to find the
                        // package to select.
                        if (!openedInPackage && String.IsNullOrEmpty(loadedNewPackage))
                        {
                            loadedNewPackage = fileNamePath;
                        }
                    }
                    else if (GLFReader.IsGLF(fileNamePath))
                    {
                        if (mergedPackage == null)
                        {
                            //first file we see, create our merged package to hold the new data
                            mergedPackage = new Package();
                            // The progress monitors are created only when the first file needs
                            // merging. They live for the whole loop and are disposed after it.
                            monitor = new ProgressMonitorStack("OpenFiles Operation");
                            monitorSingle = monitor.NewMonitor(this, "Merging GLF Files");
                        }

                        //it's not a package, just merge it
                        mergedPackage.MergeFile(monitor, fileNamePath);

                        //and determine if the merged package has actual sessions
                        if (openedInPackage == false)
                        {
                            //haven't found sessions yet, so check
                            int sessions;
                            int logs;
                            int pages;
                            long size;
                            mergedPackage.GetStats(out sessions, out logs, out pages, out size);
                            // The merged package is added to the repositories once, as soon as it
                            // holds at least one session. After that openedInPackage stays true,
                            // so later files are merged into the package that is already mounted
                            // and it is not added again.
                            if (sessions > 0)
                            {
                                //found sessions, so ok to mount for real.
                                RepositoryManager.Repositories.Add(mergedPackage);
                                openedInPackage = true;
                            }
                        }
                    }
                    else
                    {
                        //we can't import this, but let's ignore it rather than killing everything
                    }
                }

                // A merged package that never got a session was never added to the repositories,
                // so it is disposed here. Setting it to null also keeps it from being selected
                // below.
                if ((mergedPackage != null) && (openedInPackage == false))
                {
                    //dispose of our merged package repository, since it won't be used
                    mergedPackage.Dispose();
                    mergedPackage = null;
                }

                if (monitorSingle != null)
                {
                    monitorSingle.Dispose();
                    monitorSingle = null;
                }

                if (monitor != null)
                {
                    monitor.Dispose();
                    monitor = null;
                }

                //now if we imported a GLP we open the last GLP because that one is likely the most interesting (and for simplicity since we
                //only support viewing a single package repository at a time as opposed to multiple packages)
                Package loadedPackage = null;
                // An opened package file takes precedence over the merged package when choosing
                // what to select.
                if (!String.IsNullOrEmpty(loadedNewPackage))
                {
                    IAnalystRepository repository;
                    // The package is looked up by its file path. If the lookup fails, nothing is
                    // selected.
                    if (RepositoryManager.Repositories.TryGetValue(loadedNewPackage, out repository))
                    {
                        loadedPackage = repository as Package;
                    }
                }
                else if (mergedPackage != null)
                {
                    loadedPackage = mergedPackage;
                }

                //select the package tree node we opened (since that will open the main view of it and focus
                //on it since it is a substantial change to our data)
                if (loadedPackage != null)
                {
                    // A null node means the package is mounted but cannot be shown, so the method
                    // stops before changing the selection.
                    UIRepositoryTreeNode packageNode = m_PackagesNode.NavigateToPackage(loadedPackage);

                    if (packageNode == null)
                    {
                        Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository View", "Unable to find mounted package node for new package", "We loaded the package, but couldn't navigate to it in the tree. We won't be able to display the new sessions to the user.");
                        return;
                    }

                    //if the package only has a single session clicking on it should open the session view
                    SessionSummaryCollection loadedSessions = loadedPackage.Sessions;
                    // With exactly one session, that session is shown directly instead of leaving
                    // the user on a package with a single entry.
                    if (loadedSessions.Count == 1)
                    {
                        packageNode.DisplaySession(loadedSessions[0].Id, false);
                    }

                    // Selecting the node runs AfterSelect, which rebuilds the available commands
                    // for the new package.
                    repositoryTreeView.SelectedNode = packageNode;

                    //and make sure we jump straight to the package view
                    packageNode.OpenView();
                }
            }
        }
        
        /// <summary>
        /// Creates a new, empty Glacial packagename.  Does nothing if you try to create one but there are no Packages open yet (which
        /// indicates a failure in our startup sequence).
        /// </summary>
        public void New()
        {
            if (m_PackagesNode == null)
            {
                Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to Create New Package with no Packages Node", "An attempt was made to create a new package but there is no packages node, which means we're not in a valid state.");
                return;
            }

            m_PackagesNode.NewPackage();
        }

        /// <summary>
        /// Imports the selected sessions into the selected package or repository
        /// </summary>
        /// <remarks>If the selected node is a package then it imports all selected sessions into that package.  If the selected
        /// node is a repository or the open any sessions into the active repository.</remarks>
        public void ImportFiles()
        {
            IRepositoryFileOperations repositoryNode = GetFileOperationForCurrentNode();
            if (repositoryNode != null)
                repositoryNode.ImportFiles();

        }

        /// <summary>
        /// Imports the contents of a selected folder into the selected repository
        /// </summary>
        public void ImportFolder()
        {
            IRepositoryFileOperations repositoryNode = GetFileOperationForCurrentNode();
            if (repositoryNode != null)
                repositoryNode.ImportFolder();

        }

        /// <summary>
        /// Saves the current package, if there is one, or opens the save package as dialog if there is none.
        /// </summary>
        public void Save()
        {
            var selectedRepository = repositoryTreeView.SelectedNode as UIRepositoryTreeNode;
            if(selectedRepository != null)
            {
                selectedRepository.Save();
            }
        }

        /// <summary>
        /// Saves the current package with a new name
        /// </summary>
        public void SaveAs()
        {
            var selectedRepository = repositoryTreeView.SelectedNode as UIRepositoryTreeNode;
            if (selectedRepository != null)
            {
                selectedRepository.SaveAs();
            }
        }

        /// <summary>
        /// Saves all open protable files.
        /// </summary>
        public void SaveAll()
        {
            if (m_PackagesNode == null)
            {
                Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to Save All with no Packages Node", "An attempt was made to save all packages but there is no packages node, which means we're not in a valid state.");
                return;
            }

            m_PackagesNode.SaveAllPackages();
        }

        public static void ShowAgentConfigWizard()
        {
            using (CommandMetric metric = new CommandMetric("ActionAddEditAgentConfig", "Add / Edit Agent Configuration Requested", "Add / Edit Agent Configuration Completed"))
            {
                // RepositoryManager.User is dereferenced without a check, so a user repository
                // must exist before this is called.
                RepositorySubscriptionEngine subscriptionEngine = RepositoryManager.User.SubscriptionEngine;

                RepositorySubscription existingSubscription = null;
                // With no existing subscription the dialog starts from a default
                // ServerConfiguration.
                ServerConfiguration connectionProperties = new ServerConfiguration();
                if (subscriptionEngine != null)
                {
                    existingSubscription = subscriptionEngine.GetSubscription();
                }

                if (existingSubscription != null)
                {
                    connectionProperties.UseGarvatecService = existingSubscription.UseGarvatecSds;
                    connectionProperties.CustomerName = existingSubscription.CustomerName;
                    connectionProperties.Server = existingSubscription.HostName;
                    connectionProperties.Port = existingSubscription.Port;
                    connectionProperties.UseSsl = existingSubscription.UseSsl;
                    connectionProperties.ApplicationBaseDirectory = existingSubscription.ApplicationBaseDirectory;
                }

                using (AgentConfigurationDialog dialog = new AgentConfigurationDialog())
                {
                    dialog.ConfigureApplication(connectionProperties);
                }
            }
        }

        /// <summary>
        /// Causes the UIRepositoryTreeView to navigate to the new sessions node of the user repository and open its view.
        /// </summary>
        public void ShowNewSessions()
        {
            if (m_UserRepositoryNode == null)
            {
                Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to show new sessions with no User Repository Node", "We received a request to navigate to the new sessions node for the user repository, but there is no user repository tree node which means we're not in a valid state.");
                return;
            }

            // NewSessionsNode is selected before its view is opened, so the tree highlight matches
            // the view on screen.
            repositoryTreeView.SelectedNode = m_UserRepositoryNode.NewSessionsNode;
            m_UserRepositoryNode.NewSessionsNode.OpenView();
        }

        /// <summary>
        /// Attempts to close the views for all packages, prompting the user if not all can be closed without prompting
        /// </summary>
        /// <returns>True if the user doesn't cancel the close operation, False if they do.</returns>
        public bool Close()
        {
            bool result = true;

            // Nodes close in a fixed order: packages, then local repositories, then the user
            // repository. The first node that refuses to close stops the rest. A field is cleared
            // only after its node has closed, so calling Close again retries only the nodes that
            // are still open.
            if (m_PackagesNode != null)
            {
                result = m_PackagesNode.Close(CloseReason.UserClosing);

                if (result)
                {
                    m_PackagesNode = null;
                }
            }

            if (m_LocalRepositoriesNode != null)
            {
                if (result)
                {
                    result = m_LocalRepositoriesNode.Close(CloseReason.UserClosing);

                    if (result)
                    {
                        m_LocalRepositoriesNode = null;
                    }
                }
            }

            if (m_UserRepositoryNode != null)
            {
                if (result)
                {
                    result = m_UserRepositoryNode.Close(CloseReason.UserClosing);

                    if (result)
                    {
                        m_UserRepositoryNode = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Causes the tree view to switch to the start page.
        /// </summary>
        public void DisplayStartPage()
        {
            // The nodes do not exist until the first Load has built the tree, so earlier calls are
            // ignored.
            if (!m_OnLoadProcessed)
            {
                Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository View", "DisplayStartPage called before OnLoad has been processed on the UIRepositoryTreeView", "We will have to ignore the call and return");
                return;
            }

            using (new CommandMetric("DisplayStartPage", "Displaying start page.", "Completed displaying start page."))
            {
                //find the start node and navigate down to it again.
                //   Since it's at the top this will be a fast method to find that node.
                if (m_StartNode == null)
                {
                    Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Attempted to display Start Page with no Start Node", "An attempt was made to save all packages but there is no packages node, which means we're not in a valid state.");
                    return;
                }

                repositoryTreeView.SelectedNode = m_StartNode;
                m_StartNode.OpenView();
            }
        }

        /// <summary>
        /// Opens the session specified in the local user session repository
        /// </summary>
        /// <param name="sessionId">The unique identifier (guid) for the session to display</param>
        public void DisplaySession(Guid sessionId)
        {
            // m_UserRepositoryNode is only set once the first Load has run, so this guard must
            // come before it is used.
            if (!m_OnLoadProcessed)
            {
                Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository View", "DisplayStartPage called before OnLoad has been processed on the UIRepositoryTreeView", "We will have to ignore the call and return");
                return;
            }

            m_UserRepositoryNode.DisplaySession(sessionId, false);
        }

        /// <summary>
        /// Causes the solution to refresh the view of all its data
        /// </summary>
        public void RefreshData()
        {
            // Each branch is refreshed only while its node exists. Close sets these fields to
            // null, and the first Load sets them again.
            if (m_PackagesNode != null)
            {
                m_PackagesNode.Refresh(true);
            }

            if (m_LocalRepositoriesNode != null)
            {
                m_LocalRepositoriesNode.Refresh(true);
            }

            if (m_UserRepositoryNode != null)
            {
                m_UserRepositoryNode.Refresh(true);
            }
        }

        /// <summary>
        /// Control the visual appearance of the tree view.
        /// </summary>
        [DefaultValue(VisualStyle.Standard)]
        public VisualStyle VisualStyle
        {
            get { return repositoryTreeView.VisualStyle; }
            set { repositoryTreeView.VisualStyle = value; }
        }

        /// <summary>
        /// The BarManager that should be specified for context menus, if any.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("The bar manager to use for context menus in the tree view")]
        public BarManager BarManager
        {
            get { return repositoryTreeView.BarManager; }
            set { repositoryTreeView.BarManager = value; }
        }

        /// <summary>
        /// A reference to the server client that is providing local sessions and live messages.
        /// </summary>
        public LiveSessionsClient LocalLiveSessionsClient
        {
            get { return m_LocalLiveSessionsClient; }
            set
            {
                // The client is kept in a field even when the tree is not built yet, so
                // DisplayRepositories can hand it to the local repositories node later.
                m_LocalLiveSessionsClient = value;

                if (m_LocalRepositoriesNode != null)
                {
                    m_LocalRepositoriesNode.LiveClient = value;
                }
            }
        }

        /// <summary>
        /// Prompts the user to determine if they want to use a repository that is too new or not
        /// </summary>
        /// <param name="repositoryCaption">The [caption/name] of the repository</param>
        /// <returns></returns>
        public static DialogResult PromptRepositoryTooNew(string repositoryCaption)
        {
            string message = String.Format(CultureInfo.CurrentCulture, "The {0} is for a newer version of Loupe Desktop.  If you continue, the application will attempt to use it but may run into unexpected problems.\r\n\r\nClick Cancel to exit this application and OK to continue and attempt to use this repository.", repositoryCaption);

            // Button2 makes Cancel the default, so pressing Enter exits rather than opening a
            // repository that is too new.
            DialogResult result = XtraMessageBox.Show(message, "Newer Repository Version", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            // Only the choice to continue is logged. Acting on Cancel is left to the caller.
            if (result == DialogResult.OK)
            {
                Log.Write(LogMessageSeverity.Warning, "Garvatec.User Interface.Repository View", "User Elected to Use Incompatible Repository", "The {0} is for a newer version of Loupe Desktop but the user has elected to continue to use it anyway.", repositoryCaption);
            }

            return result;
        }
        #endregion Functions Exposed to the Container

        #region Setup code

        /// <summary>
        /// Processes the Load event (specifically covering the first onLoad event)
        /// </summary>
        /// <param name="e">The System.EventArgs related to this event</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //we can't init in the Load event - too early (for dev express).  Init when we've otherwise
            // completed loading the control.
            //but we have to init it only once!  Hence this thing with the flag.
            if (!m_OnLoadProcessed)
            {
                m_OnLoadProcessed = true;
                DisplayRepositories();
            }
        }

        /// <summary>
        /// Redisplays all repositories, without verifying anything with the user
        /// </summary>
        private void DisplayRepositories()
        {
            //we always clear the tree first, so this working gets done in other places!
            repositoryTreeView.Nodes.Clear();

            // Application.Exit returns to this method, so the tree below is still built even when
            // the user repository is too old.
            InitializeRepositories();

            //now that we can assume the repositories exist, build the tree
            //insert the actual package elements into the tree
            //   note the parent/child combinations here (this sets the hierarchy)
            m_StartNode = new UIStartTreeNode(m_Container);
            // Each node is added to its parent before Register is called, and the hierarchy below
            // follows that rule: start, then local repositories, user repository and packages as
            // its children.
            repositoryTreeView.Nodes.Add(m_StartNode);
            m_StartNode.Register();

            m_LocalRepositoriesNode = new UILocalRepositoriesTreeNode(m_Container);
            m_StartNode.Nodes.Add(m_LocalRepositoriesNode);
            m_LocalRepositoriesNode.Register();
            // This carries over a client that was assigned before the tree existed.
            m_LocalRepositoriesNode.LiveClient = m_LocalLiveSessionsClient;
            m_LocalRepositoriesNode.Expand();

            m_UserRepositoryNode = new UIRepositoryTreeNode(m_Container, RepositoryManager.User);
            m_StartNode.Nodes.Add(m_UserRepositoryNode);
            m_UserRepositoryNode.Register();
            m_UserRepositoryNode.Expand();

            m_PackagesNode = new UIPackagesTreeNode(m_Container);
            m_StartNode.Nodes.Add(m_PackagesNode);
            m_PackagesNode.Register();
            m_StartNode.Expand();

            //select the user session node
            DisplayStartPage();
        }

        /// <summary>
        /// Gets the first UIRepositoryTreeNode that we can import to for the currently selected node (this is typically the select node IF it is
        /// an IUIRepositoryTreeNode, or the closest parent that is). Returns null otherwise.
        /// </summary>
        /// <returns></returns>
        private IRepositoryFileOperations GetFileOperationForCurrentNode()
        {
            // Starting at the selected node, the walk goes up through its parents to the first
            // node that supports file operations. It returns null when nothing is selected or when
            // no node on the path qualifies.
            var repositoryNode = repositoryTreeView.SelectedNode as IRepositoryFileOperations;

            var selectedNode = repositoryTreeView.SelectedNode;
            while ((repositoryNode == null) && (selectedNode != null) && (selectedNode.Parent != null))
            {
                selectedNode = selectedNode.Parent;
                repositoryNode = selectedNode as IRepositoryFileOperations;
            }
            return repositoryNode;
        }

        /// <summary>
	    /// Check the initial repositories to insure they are current
	    /// </summary>
        private void InitializeRepositories()
        {
            Repository userSessions = RepositoryManager.User;
            if (userSessions.IsOlderVersion)
            {
                Log.Write(LogMessageSeverity.Error, "Garvatec.User Interface.Repository View", "Exiting Application due to Incompatible Repository", "The {0} repository is not the correct version and couldn't be upgraded.", "User");
                Application.Exit();
            }
        }

        /// <summary>
        /// Set the available repository commands based on the selected nodes and packages
        /// </summary>
        private void SetRepositoryCommands()
        {
            // A new command set is built each time, so nothing carries over from the previous
            // selection. The selected node may then turn on more commands.
            RepositoryUiCommands commands = new RepositoryUiCommands();

            commands.NewPackageEnabled = true;
            commands.OpenPackageEnabled = true;

            if (m_PackagesNode != null)
            {
                // Close All and Save All are enabled only while at least one package node exists.
                if (m_PackagesNode.Nodes.Count > 0)
                {
                    commands.CloseAllPackagesEnabled = true;
                    commands.SaveAllPackagesEnabled = true;
                }
            }

            // Selections that are not IUIRepositoryTreeNode keep only the base commands set above.
            IUIRepositoryTreeNode currentNode = repositoryTreeView.SelectedNode as IUIRepositoryTreeNode;
            if (currentNode != null)
            {
                currentNode.UpdateAvailableCommands(commands);
            }

            m_Container.AvailableCommands = commands;
        }

        private void UISolutionTreeView_Disposed(object sender, EventArgs e)
        {
            // The result is ignored here, because a prompt cancelled during disposal cannot keep
            // the control alive.
            Close();
        }

        private void repositoryTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SetRepositoryCommands();
        }
        #endregion Setup code

        #region UI Boilerplate

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIRepositoryTreeView));
            this.imagesTreeNode = new System.Windows.Forms.ImageList();
            this.repositoryTreeView = new Garvatec.Windows.UI.UITreeView();
            this.garvatecHelpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // imagesTreeNode
            // 
            this.imagesTreeNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesTreeNode.ImageStream")));
            this.imagesTreeNode.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesTreeNode.Images.SetKeyName(0, "folder_closed");
            this.imagesTreeNode.Images.SetKeyName(1, "folder_open");
            this.imagesTreeNode.Images.SetKeyName(2, "folder_search");
            this.imagesTreeNode.Images.SetKeyName(3, "folder_dynamic");
            this.imagesTreeNode.Images.SetKeyName(4, "repository");
            this.imagesTreeNode.Images.SetKeyName(5, "repository_readonly");
            this.imagesTreeNode.Images.SetKeyName(6, "packages");
            this.imagesTreeNode.Images.SetKeyName(7, "package");
            this.imagesTreeNode.Images.SetKeyName(8, "start");
            this.imagesTreeNode.Images.SetKeyName(9, "live_sessions");
            this.imagesTreeNode.Images.SetKeyName(10, "analysis");
            this.imagesTreeNode.Images.SetKeyName(11, "report");
            // 
            // repositoryTreeView
            // 
            this.repositoryTreeView.AllowDrop = true;
            this.repositoryTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.repositoryTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.repositoryTreeView.FullRowSelect = true;
            this.garvatecHelpProvider.SetHelpKeyword(this.repositoryTreeView, "Viewer_Repository_Folders.html");
            this.garvatecHelpProvider.SetHelpNavigator(this.repositoryTreeView, System.Windows.Forms.HelpNavigator.Topic);
            this.repositoryTreeView.HideSelection = false;
            this.repositoryTreeView.HotTracking = true;
            this.repositoryTreeView.ImageIndex = 0;
            this.repositoryTreeView.ImageList = this.imagesTreeNode;
            this.repositoryTreeView.LabelEdit = true;
            this.repositoryTreeView.Location = new System.Drawing.Point(0, 0);
            this.repositoryTreeView.Name = "repositoryTreeView";
            this.repositoryTreeView.SelectedImageIndex = 0;
            this.garvatecHelpProvider.SetShowHelp(this.repositoryTreeView, true);
            this.repositoryTreeView.ShowRootLines = false;
            this.repositoryTreeView.Size = new System.Drawing.Size(207, 502);
            this.repositoryTreeView.TabIndex = 0;
            this.repositoryTreeView.TrackSelection = true;
            this.repositoryTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.repositoryTreeView_AfterSelect);
            // 
            // garvatecHelpProvider
            // 
            this.garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UIRepositoryTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repositoryTreeView);
            this.Name = "UIRepositoryTreeView";
            this.Size = new System.Drawing.Size(207, 502);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        private Garvatec.Windows.UI.UITreeView repositoryTreeView;
        private System.Windows.Forms.ImageList imagesTreeNode;
        private System.Windows.Forms.HelpProvider garvatecHelpProvider;

        #endregion UI Boilerplate

    }
}
