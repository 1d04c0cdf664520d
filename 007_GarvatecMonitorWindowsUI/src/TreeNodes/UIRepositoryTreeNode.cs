#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Serialization;
using Garvatec.Windows.UI;

using Garvatec.Analyst.AddIn;

using DevExpress.XtraEditors;

using Janus.Windows.UI.CommandBars;

#endregion

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A base class for any type of repository view in the UI.
    /// </summary>
    public class UIRepositoryTreeNode : UITreeNode, IRepositoryFileOperations, IUIRepositoryTreeNode
    {
        /// <summary>
        /// The log category used by this class.
        /// </summary>
        public const string LogCategory = "Loupe.User Interface.Repository Viewer";
        
        /// <summary>
        /// The key for the Create a New Folder menu item
        /// </summary>
        protected const string MenuKeyCreateNewFolder = "ftnNewFolder";
        /// <summary>
        /// The key for the Import File menu item
        /// </summary>
        protected const string MenuKeyImportFile = "ftnImportFile";
        /// <summary>
        /// The key for the Import Folder menu item
        /// </summary>
        protected const string MenuKeyImportFolder = "ftnImpotFolder";
        /// <summary>
        /// The key for the Export Package menu item
        /// </summary>
        protected const string MenuKeyExportPackage = "ftnExportPackage";
        /// <summary>
        /// The key for the Refresh menu item
        /// </summary>
        protected const string MenuKeyRefresh = "ftnRefresh";
        /// <summary>
        /// The key for the Rename menu item
        /// </summary>
        protected const string MenuKeyRename = "ftnRename";

        /// <summary>
        /// The key for the Properties menu item.
        /// </summary>
        protected const string ViewProperties = "properties";

        /// <summary>
        /// The key for the Mark All Read menu item
        /// </summary>
        protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";

        private readonly Dictionary<string, UIRepositoryAddInNode> m_AddInNodes = new Dictionary<string, UIRepositoryAddInNode>();
        private readonly IPersistentRepository m_Repository;
        private RepositorySubscriptionEngine m_SubscriptionEngine;
        private UILiveSessionsTreeNode m_LiveSessionsNode;
        private UIRepositoryFolderTreeNodeBase m_AllSessionsNode;
        private UIRepositoryDynamicFolderTreeNode m_NewItemsNode;
        private UIRepositoryDynamicFolderTreeNode m_CrashedItemsNode;

        private UIStartTreeNode m_StartNode = null;

        //Environments
        private DistinctValueList<ISessionSummary, string> m_EnvironmentsList;
        private UIRepositoryDynamicFolderTreeNode m_EnvironmentsNode;

        //Promotion Levels
        private DistinctValueList<ISessionSummary, string> m_PromotionLevelsList;
        private UIRepositoryDynamicFolderTreeNode m_PromotionLevelsNode;

        //Products
        private DistinctValueList<ISessionSummary, string> m_ProductsList;
        private UIRepositoryDynamicFolderTreeNode m_ProductsNode;

        private bool m_Closing;
        private bool m_Closed;
        private object m_Lock = new object();
        private bool m_InBatchMode; //1 if we are expecting more changes
        private bool m_PendingRefresh; //true if we finished a batch with changes

        private readonly RepositoryAddInManager m_RepositoryAddInManager;

        private RepositoryFileOperations m_FileOperations;
        private ContextMenuSessionCommandManager m_ContextMenuCommandManager;
        private ContextMenuSessionSummaryViewManager m_ContextMenuViewManager;
        private bool m_AutoRefresh;

        /// <summary>
        /// Creates a working copy of a log repository for analysis.
        /// </summary>
        public UIRepositoryTreeNode(IUIContainer container, IPersistentRepository repository)
            : base(container, true)
        {
            m_Repository = repository;
            m_AutoRefresh = true; //default it true

            // Label editing is turned on only for packages, so OnEndEdit is reached only when
            // renaming a package.
            if (m_Repository is Package)
            {
                //we can rename packages
                AllowLabelEdit = true;
            }

            // Display must run before the handlers are hooked up, because it sets the image keys
            // and the expand placeholder.
            Display();

            m_Repository.PropertyChanged += Repository_PropertyChanged;
            m_Repository.CollectionChanged += Repository_CollectionChanged;
            m_Repository.BatchOperationStart += Repository_BatchOperationStart;
            m_Repository.BatchOperationEnd += Repository_BatchOperationEnd;
            ((RepositoryFolderCollection)m_Repository.Folders).CollectionChanged += Folders_CollectionChanged;
            // DisplaySession requests for this repository reach this node from anywhere through
            // UIContext.
            UIContext.DisplaySession += UIContext_DisplaySession;

            // The add-in manager is fetched last, and the menus and views then depend on it being
            // set.
            m_RepositoryAddInManager = UIContext.AddInManager.GetRepositoryManager(m_Repository);
        }

        /// <summary>
        /// Causes the commands that are not generally available for repositories to light up.
        /// </summary>
        /// <param name="availableCommands">The current command availability</param>
        public void UpdateAvailableCommands(RepositoryUiCommands availableCommands)
        {
            //Repositories can always import files or folders.
            availableCommands.ImportFilesEnabled = true;
            availableCommands.ImportFolderEnabled = true;

            //But only packages can close or save.
            if (Repository is Package)
            {
                availableCommands.ClosePackageEnabled = true;
                availableCommands.SavePackageEnabled = true;
                availableCommands.SavePackageAsEnabled = true;
            }
        }


        /// <summary>
        /// Navigate to a subfolder of this this folder based on the folder ID
        /// </summary>
        public UIRepositoryFolderTreeNodeBase NavigateToSubFolder(Guid folderId)
        {
            // Guid.Empty is rejected because it cannot name a folder.
            if (folderId == Guid.Empty)
            {
                throw new ArgumentNullException("folderId", @"No folder Id was provided.");
            }

            // Child nodes must be loaded before they can be searched; only direct children are
            // checked here.
            EnsureExpanded();

            UIRepositoryFolderTreeNodeBase returnValue = null;

            foreach (TreeNode node in Nodes)
            {
                UIRepositoryFolderTreeNode folderNode = (node as UIRepositoryFolderTreeNode);
                UIRepositorySearchFolderTreeNode searchNode = (node as UIRepositorySearchFolderTreeNode);

                if (folderNode != null && folderId.Equals(folderNode.Id))
                {
                    returnValue = folderNode;
                    break;
                }
                if (searchNode != null && folderId.Equals(searchNode.Id))
                {
                    returnValue = searchNode;
                    break;
                }
            }

            return returnValue;
        }

        /// <overloads>
        /// Create a new folder in this repository.
        /// </overloads>
        /// <summary>
        /// Create a new folder in this repository.
        /// </summary>
        /// <remarks>Default name, display order, and type.</remarks>
        public RepositoryFolder AddFolder()
        {
            return ActionNewFolder();
        }

        /// <summary>
        /// Close this repository, dirty packages are prompted for action.
        /// </summary>
        /// <returns>A Dialog Result of OK if close succeeded or Cancel if user cancelled close</returns>
        public DialogResult Close(ProgressMonitorStack progressMonitors)
        {
            return ActionFileClose(progressMonitors);
        }

        /// <summary>
        /// Export (copy) the entire current repository or selected folders and/or sessions to a new package file.
        /// </summary>
        /// <remarks>If folderIds is NULL then the full repository will be exported, if sessionIds is NULL then all
        /// top-level sessions will be exported.  Sessions in the folders will also be exported when the folders are.</remarks>
        public void Export(IList<Guid> folderIds = null, IList<Guid> sessionIds = null)
        {
            ActionFileExport(folderIds, sessionIds);
        }

        /// <overloads>Gets a folder from this repository.</overloads>
        /// <summary>
        /// Gets a folder from this repository based on the folders unique ID
        /// </summary>
        public UIRepositoryFolderTreeNodeBase GetFolder(Guid folderId)
        {
            //Use the repository to find the folder since that's the fastest/easiest
            DataSet folderPath = Repository.GetFolderPath(folderId);

            UIRepositoryFolderTreeNodeBase retFolder = null; //this will be untouched unless things are very weird.

            // The rows are taken to run from the top-level folder down to the target, so each id
            // is looked up among the children of the folder found before it.
            foreach (DataRow folderNode in folderPath.Tables[0].Rows)
            {
                Guid id = (Guid)folderNode["Folder_ID"];

                retFolder = (retFolder == null) ? NavigateToSubFolder(id) : retFolder.NavigateToSubFolder(id);

                // A missing step in the path means the tree and the repository disagree, which is
                // reported as an exception rather than a null result.
                if (retFolder == null)
                {
                    throw new GarvatecException(String.Format(CultureInfo.CurrentCulture, "No folder could be found in the current repository with id {0}", id));
                }
            }

            return retFolder;
        }

        /// <overloads>
        /// Import the contents of a file or folder into this repository.
        /// </overloads>
        /// <summary>
        /// Import one or more files into this repository.
        /// </summary>
        public void ImportFiles()
        {
            EnsureFileOperationsAvailable();
            m_FileOperations.ImportFiles();
        }

        /// <summary>
        /// Import files or folders into this repository.
        /// </summary>
        public void ImportFolder()
        {
            EnsureFileOperationsAvailable();
            m_FileOperations.ImportFolder();
        }

        /// <summary>
        /// Import one or more files into this repository from the specified list.
        /// </summary>
        public void ImportFiles(string[] fileNames)
        {
            EnsureFileOperationsAvailable();
            m_FileOperations.ImportFiles(fileNames);
        }

        /// <summary>
        /// Import the contents of the specified folder into this repository.
        /// </summary>
        public void ImportFolder(string folderName)
        {
            EnsureFileOperationsAvailable();
            m_FileOperations.ImportFolder(folderName);
        }

        /// <summary>
        /// Gets the actual repository wrapped in this node.
        /// </summary>
        public IPersistentRepository Repository
        {
            get
            {
                return m_Repository;
            }
        }

        /// <summary>
        /// Displays a session that is in this repository using the default view mode.
        /// </summary>
        /// <returns>An IUIView instance for the new session view or NULL if the view couldn't be opened.</returns>
        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            try
            {
                // This name format is parsed again in OnOpenView, so both places must change
                // together.
                string viewName = sessionId + "~" + fullScreenView;

                return OpenView(viewName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory,
                    "Unable to open session due to an exception", "Unable to open the session '{0}' in repository " +
                                                                  "'{1}' due to an exception ({2}): {3}", sessionId,
                    m_Repository.Name, ex.GetType().FullName, ex.Message);

                // The exception is logged and then rethrown, so callers still see the failure.
                throw;
            }
        }

        /// <summary>
        /// Download the specified sessions with a progress indicator
        /// </summary>
        public bool DownloadSessions(IList<Guid> sessionIds)
        {
            ContainerProgressMonitor progressMonitor = new ContainerProgressMonitor(Container);
            AsyncTaskArguments args;

            // Only the progress caption depends on the count; the method always returns true,
            // whatever the task's result.
            if (sessionIds.Count > 1)
            {
                args = new AsyncTaskArguments("Downloading Sessions...", sessionIds);
            }
            else
            {
                args = new AsyncTaskArguments("Downloading Session...", sessionIds);
            }

            // Perform transfer
            progressMonitor.Execute(AsyncPerformSessionsDownload, args);

            return true;
        }

        /// <summary>
        /// Remove this session from the repository after confirmation.
        /// </summary>
        public bool RemoveSessions(IList<Guid> sessionIds)
        {
            using (RemoveSessionConfirmDialog dlg = new RemoveSessionConfirmDialog())
            {
                // Stays false when the user declines, so callers can tell a cancel from a removal.
                bool result = false; //we don't start this way

                if (dlg.ConfirmRemove(sessionIds) == DialogResult.OK)
                {
                    //They responded that it's OK, so remove it

                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPerformDelete, new AsyncTaskArguments("Deleting Sessions...", sessionIds));
                        // The refresh runs after the dialog's Execute returns, so the tree shows
                        // the state after removal.
                        Refresh(true);
                        result = true;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Mark the specified sessions as read in the repository.
        /// </summary>
        public bool MarkSessionsRead(IList<Guid> sessionIds)
        {
            using (UIProgressDialog progressDialog = new UIProgressDialog())
            {
                // The state array holds the ids and the new value of the "new" flag: false marks
                // the sessions read.
                progressDialog.Execute(AsyncPerformSetSessionsNew, new AsyncTaskArguments("Updating Sessions...", new object[] {sessionIds, false}), false);
                Refresh(true);
            }

            return true;
        }

        /// <summary>
        /// Mark the specified sessions as unread in the repository.
        /// </summary>
        public bool MarkSessionsUnread(IList<Guid> sessionIds)
        {
            using (UIProgressDialog progressDialog = new UIProgressDialog())
            {
                progressDialog.Execute(AsyncPerformSetSessionsNew, new AsyncTaskArguments("Updating Sessions...", new object[] { sessionIds, true }), false);
                Refresh(true);
            }

            return true;
        }

        /// <summary>
        /// Saves the current repository with its ExistingFile name (OK if not dirty).
        /// </summary>
        public bool Save()
        {
            return ActionFileSave(false);
        }

        /// <summary>
        /// Save this repository, dirty packages are prompted for action.
        /// </summary>
        /// <returns>A Dialog Result of OK if save succeeded or Cancel if user cancelled save</returns>
        public bool Save(ProgressMonitorStack progressMonitors)
        {
            return ActionFileSave(false, progressMonitors);
        }

        /// <summary>
        /// Saves the current repository with a new filename specified by the user.
        /// </summary>
        public bool SaveAs()
        {
            return ActionFileSave(true);
        }

        /// <summary>
        /// The virtual node that contains all sessions.
        /// </summary>
        public UIRepositoryFolderTreeNodeBase AllSessionsNode
        {
            get
            {
                EnsureExpanded();
                return m_AllSessionsNode;
            }
        }

        /// <summary>
        /// The virtual node that contains all New sessions.
        /// </summary>
        public UIRepositoryDynamicFolderTreeNode NewSessionsNode
        {
            get
            {
                EnsureExpanded();
                return m_NewItemsNode;
            }
        }

        /// <summary>
        /// The virtual node that contains all CRASHED sessions.
        /// </summary>
        public UIRepositoryDynamicFolderTreeNode CrashedSessionsNode
        {
            get
            {
                EnsureExpanded();
                return m_CrashedItemsNode;
            }
        }

        /// <summary>
        /// The add-in manager in charge of managing add-ins for this repository.
        /// </summary>
        internal RepositoryAddInManager AddInManager
        {
            get
            {
                return m_RepositoryAddInManager;
            }
        }

        /// <summary>
        /// Returns the context menu command manager for this repository
        /// </summary>
        internal ContextMenuSessionCommandManager ContextMenuCommandManager
        {
            get
            {
                // Built on first use from the add-in manager's session commands, then reused.
                if (m_ContextMenuCommandManager == null)
                {
                    m_ContextMenuCommandManager = new ContextMenuSessionCommandManager(m_RepositoryAddInManager.SessionCommands);
                }
                return m_ContextMenuCommandManager; //just return it
            }
        }

        /// <summary>
        /// The context menu view manager for this repository.
        /// </summary>
        internal ContextMenuSessionSummaryViewManager ContextMenuViewManager
        {
            get
            {
                if (m_ContextMenuViewManager == null)
                {
                    m_ContextMenuViewManager = new ContextMenuSessionSummaryViewManager(m_RepositoryAddInManager);
                }

                return m_ContextMenuViewManager;
            }
        }

        /// <summary>
        /// Create a full repository folder view.
        /// </summary>
        internal UIRepositoryFolderTreeNodeBase CreateFolderNode(UITreeNode parentNode, RepositoryFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            UIRepositoryFolderTreeNodeBase node;

            switch (folder.FolderType)
            {
                case RepositoryFolderType.Normal:
                    node = new UIRepositoryFolderTreeNode(Container, this, folder);
                    break;
                case RepositoryFolderType.SearchResults:
                    node = new UIRepositorySearchFolderTreeNode(Container, this, folder);
                    break;
                default:
                    // Only Normal and SearchResults folders are shown; any other type throws.
                    throw new ArgumentOutOfRangeException();
            }

            // The node is added to its parent before Register is called.
            parentNode.Nodes.Add(node);
            node.Register();

            return node;
        }

        internal UIPackagesTreeNode PackagesNode
        {
            get
            {
                return m_StartNode.PackagesNode;
            }
        }

        #region Private Methods

        /// <summary>
        /// See OnClosing in UITreeNode for purpose.
        /// </summary>
        protected override void OnClosing(CloseReason closeReason, ref bool cancel)
        {
            DialogResult result = ActionFileClose();

            // A close that ends in Cancel, from the save prompt or a failed save, cancels the node
            // close.
            cancel = result == DialogResult.Cancel; //either we closed successfully or they canceled
        }

        /// <summary>
        /// See OnClosed in UITreeNode for purpose.
        /// </summary>
        protected override void OnClosed()
        {
            // Handlers are unhooked so that a closed node stops receiving repository, list and
            // subscription events.
            if (m_Repository != null)
            {
                //if we are switching repositories we need to clean up event hookup
                m_Repository.PropertyChanged -= Repository_PropertyChanged;
                m_Repository.CollectionChanged -= Repository_CollectionChanged;
                m_Repository.BatchOperationStart -= Repository_BatchOperationStart;
                m_Repository.BatchOperationEnd -= Repository_BatchOperationEnd;
                ((RepositoryFolderCollection)m_Repository.Folders).CollectionChanged -= Folders_CollectionChanged;
            }

            if (m_SubscriptionEngine != null)
            {
                m_SubscriptionEngine.LiveClientChanged -= SubscriptionEngine_LiveClientChanged;
                m_SubscriptionEngine.SubscriptionChanged -= SubscriptionEngine_SubscriptionChanged;
            }

            if (m_EnvironmentsList != null)
            {
                m_EnvironmentsList.ListChanged -= Environments_ListChanged;
                m_EnvironmentsList = null;
            }

            if (m_ProductsList != null)
            {
                m_ProductsList.ListChanged -= Products_ListChanged;
                m_ProductsList = null;
            }

            if (m_PromotionLevelsList != null)
            {
                m_PromotionLevelsList.ListChanged -= PromotionLevels_ListChanged;
                m_PromotionLevelsList = null;
            }

            UIContext.DisplaySession -= UIContext_DisplaySession;

            //we don't do anything when the repository gets disposed
        }

        /// <summary>
        /// OnDragOver method to support drop capability on this node.
        /// </summary>
        /// <param name="serializedData">The parsed serialized data representing the event action</param>
        protected override void OnDragOver(object serializedData, DragDropEffects allowedEffects, int keyState, ref DragDropEffects effect)
        {
            // A read-only repository refuses every drop, and OnDragDrop checks this again.
            if (m_Repository.IsReadOnly)
            {
                //No, really.
                effect = DragDropEffects.None;
                return;
            }

            DataObject dataObj = (DataObject)serializedData;

            //Check for copy/cut of a session
            RepositoryCopyLink copyLink = dataObj.GetData(typeof(RepositoryCopyLink)) as RepositoryCopyLink;

            if (copyLink == null)
            {
                //No copy link, see if this is a file (or is copy allowed and we just don't know otherwise)
                if (dataObj.GetDataPresent(DataFormats.FileDrop))
                {
                    //here we always get copy - move not supported for file drop operations
                    effect = (allowedEffects & DragDropEffects.Copy);
                    return; //no further action, we'll do the import on drop
                }

                //Donno what this is
                effect = DragDropEffects.None;
                return;
            }

            // Repositories are matched by Name, so sessions from the same repository may be moved,
            // but from another one they may only be copied.
            bool sameRepository = ((copyLink.RepositoryName == m_Repository.Name));

            //can always copy or move to a different repository
            if (sameRepository)
            {
                effect = (allowedEffects & (DragDropEffects.Copy | DragDropEffects.Move));
            }
            else
            {
                //can only copy
                effect = (allowedEffects & (DragDropEffects.Copy));
            }
        }

        /// <summary>
        /// OnDragDrop method to support drop capability on this folder node.
        /// </summary>
        /// <param name="serializedData">The object serialized when the drag event type was initialized (usually DataObject)</param>
        protected override void OnDragDrop(object serializedData, DragDropEffects allowedEffects, int keyState, DragDropEffects effect)
        {
            if (m_Repository.IsReadOnly)
            {
                //We're read only, so we can't accept anything.
                return;
            }

            DataObject dataObj = (DataObject)serializedData;

            RepositoryCopyLink copyLink = dataObj.GetData(typeof(RepositoryCopyLink)) as RepositoryCopyLink;
            if (copyLink != null)
            {
                //Dragging of sessions is for either copy or cut, sorry no links (we dno't know which repositories the user might throw away)
                if ((effect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    //perform the cut
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPerformMove, new AsyncTaskArguments("Moving Sessions...", copyLink));
                    }
                    return;
                }
                if ((effect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    //perform the copy
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPerformCopy, new AsyncTaskArguments("Copying Sessions...", copyLink));
                    }
                    return;
                }
            }
            else
            {
                string[] filePaths = (string[])dataObj.GetData(DataFormats.FileDrop);
                if (filePaths != null)
                {
                    //Files supported for copy only - no move, no links.
                    ImportFiles(filePaths);
                }
            }
        }

        /// <summary>
        /// Performs the actual loading from the database AFTER drawing the UI.  Expected that only derived classes
        /// will override this - it's critical to be safe not to call the base method in overridden methods.
        /// </summary>
        protected override void OnLoad()
        {
            // Order matters here: the live node is inserted at index 0, add-in and analysis nodes
            // follow, and the automatic folders come before the user folders.
            base.OnLoad();

            // The root is cast to UIStartTreeNode; PackagesNode and the file operations depend on
            // it.
            m_StartNode = (UIStartTreeNode)TreeView.RootNode;

            //Every there's a live node theres a subscription engine we need.
            CreateLiveSessionsNode();

            CreateAddInNodes(); //these go first now!

            CreatePrimaryViewNodes(); //add in analysis views, etc

            CreateAutomaticFolders();

            LoadFolders();
        }

        /// <summary>
        /// Called when the UI view for this node needs to open.  Each node can specify whether to allow multiple
        /// instances of views related to it.  This node doesn't, so always returns a new view.
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView control = null;

            if (string.IsNullOrEmpty(viewName))
            {
                //We're here expecting the repository view - we offer up a different one at the package level.
                if (m_Repository is Package)
                {
                    // The package view is built on m_AllSessionsNode, which only exists after the
                    // children have loaded.
                    if (!ChildrenLoaded)
                    {
                        Expand();
                    }

                    UIRepositoryFolderView view = new UIRepositoryFolderView(m_AllSessionsNode);

                    view.BarManager = TreeView.BarManager;
                    view.SessionsDownload += UIView_SessionsDownload;
                    view.SessionsExport += UIView_SessionsExport;
                    view.SessionsOpen += UIView_SessionsOpen;
                    view.SessionsOpenFullScreen += UIView_SessionsOpenFullScreen;
                    view.SessionsRemove += UIView_SessionsRemove;
                    view.SessionsMarkRead += UIView_SessionsMarkRead;
                    view.SessionsMarkUnread += UIView_SessionsMarkUnread;
                    control = view; //set it
                }
                else
                {
                    UIRepositoryView view = new UIRepositoryView();

                    view.BarManager = TreeView.BarManager;
                    view.SessionsOpen += UIView_SessionsOpen;
                    view.SessionsOpenFullScreen += UIView_SessionsOpenFullScreen;
                    view.SessionsMarkRead += UIView_SessionsMarkRead;
                    view.SessionsMarkUnread += UIView_SessionsMarkUnread;
                    view.ShowAgentConfigWizard += UIView_ShowAgentConfigWizard;
                    control = view; //set it
                }
            }
            else
            {
                if (viewName == ViewProperties)
                {
                    //We'll show them properties
                    control = new RepositoryPropertiesDialog(m_Repository);
                }
                else
                {
                    //Expecting a session view - the name is "<sessionid>~<fullscreenvalue>"
                    string[] parts = viewName.Split('~');

                    //This must be a session then.
                    Guid sessionId = new Guid(parts[0]);
                    bool fullScreenView = Convert.ToBoolean(parts[1]);

                    //We have to set a wait cursor while we open the session
                    using (new WaitCursorManager((Control)Container))
                    {
                        control = new SessionViewerContext(Container, m_Repository, m_RepositoryAddInManager, sessionId,
                            fullScreenView, null);
                    }
                }
            }

            return control;
        }

        /// <summary>
        /// Called when a refresh is requested for this node.
        /// </summary>
        protected override void OnRefresh()
        {
            Text = Caption;
        }

        /// <summary>
        /// See OnEndEdit in UITreeNode for purpose.
        /// </summary>
        protected override bool OnEndEdit(string newLabel)
        {
            //We are a package and we want label edit
            m_Repository.Caption = newLabel;
            return true;
        }

        /// <summary>
        /// See OnItemDrag in UITreeNode for purpose.
        /// </summary>
        protected override void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            // Any other mouse button leaves allowedEffects unchanged, and a link is made only if
            // that value is not None.
            if (mouseButton == MouseButtons.Left)
            {
                allowedEffects = DragDropEffects.Copy;
            }
            else if (mouseButton == MouseButtons.Right)
            {
                //user was doing a right-drag.  This is rare, but probably okay
                allowedEffects = DragDropEffects.Copy;
            }

            if (allowedEffects != DragDropEffects.None)
            {
                // Dragging this node offers the whole repository as a copy link, and only as a
                // copy.
                serializedItem = m_Repository.CreateCopyLink();
            }
        }

        /// <summary>
        /// For each node to add any relevant menu items for being in the context menu, including
        /// this node.  Implementing node is responsible for ensuring it doesnt' duplicate code by
        /// also been added when this event is called for all parents.
        /// </summary>
        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            ItemClickEventHandler onImportFileClick = null;
            ItemClickEventHandler onImportFolderClick = null;

            // Editing commands are offered only on writable repositories, and rename, close and
            // save only on packages.
            if (m_Repository.IsReadOnly == false)
            {
                //not hidden admin level UI
                contextMenu.AddCommand("New Folder", MenuKeyCreateNewFolder, true).Item.ItemClick += uicNewFolder_Click;

                if (m_Repository is Package)
                {
                    contextMenu.AddCommand("Rename", MenuKeyRename).Item.ItemClick += uicRename_Click;
                    contextMenu.AddCommand("Close", MenuKeyExportPackage).Item.ItemClick += uicClosePackage_Click;
                    contextMenu.AddCommand("Save", MenuKeyExportPackage).Item.ItemClick += uicSavePackage_Click;
                    contextMenu.AddCommand("Save As", MenuKeyExportPackage).Item.ItemClick += uicSaveAsPackage_Click;
                }
            }

            if (m_Repository.IsReadOnly == false)
            {
                onImportFileClick = delegate
                                    {
                                        ImportFiles();
                                    };

                onImportFolderClick = delegate 
                                      {
                                          ImportFolder();
                                      };


                contextMenu.AddCommand("Merge Files", MenuKeyImportFile, true).Item.ItemClick += onImportFileClick;
                contextMenu.AddCommand("Merge Folder", MenuKeyImportFolder).Item.ItemClick += onImportFolderClick;
            }

            if (m_Repository is Garvatec.Data.Repository)
            {
                contextMenu.AddCommand("Export", MenuKeyExportPackage).Item.ItemClick += uicExportPackage_Click;
            }

            // Add the mark as read option.
            contextMenu.AddCommand("Mark all as Read", MenuKeyMarkSessionRead, true).Item.ItemClick += uicMarkSessionRead_Click;

            //Any add-ins that add repository session context menu commands deserve a cut of this action
            if (m_RepositoryAddInManager.HaveSessionCommands)
            {
                ContextMenuCommandManager.ContextMenuConfigure(new ContextMenuEventArgs(contextMenu), ContextMenu_CommandClick);
            }

            //these next all go in the same group
            contextMenu.AddCommand("Refresh", MenuKeyRefresh, true).Item.ItemClick += uicRefresh_Click;
            contextMenu.AddCommand("Properties", MenuKeyRefresh, true).Item.ItemClick += uicProperties_Click;
        }

        /// <summary>
        /// For each node to update any dynamic menu items (like enabling, changing caption, etc)
        /// </summary>
        protected override void OnContextMenuShow(PopupMenu contextMenu)
        {
            if (m_RepositoryAddInManager.HaveSessionCommands)
            {
                ContextMenuCommandManager.ContextMenuDisplay(m_Repository.Sessions, new ContextMenuEventArgs(contextMenu));
            }
        }

        /// <summary>
        /// Automatically responds to the UI when the subscription status changes.
        /// </summary>
        private void ActionSubscriptionChanged()
        {
            // The live node is added when a subscription appears and removed when it ends; the
            // null checks keep repeated events from adding it twice.
            if (m_SubscriptionEngine.HasSubscription && m_LiveSessionsNode == null)
            {
                //we should have been previously deactivated.
                m_LiveSessionsNode = new UILiveSessionsTreeNode(Container);

                // Index 0 keeps the live sessions node first, ahead of the add-in and automatic
                // folders.
                Nodes.Insert(0, m_LiveSessionsNode);
                m_LiveSessionsNode.Register();
                m_LiveSessionsNode.LiveClient = m_SubscriptionEngine.LiveClient;
            }
            else if (!m_SubscriptionEngine.HasSubscription && m_LiveSessionsNode != null)
            {
                //need to turn it off - no longer subscribed
                TreeView.RemoveNode(m_LiveSessionsNode);
                m_LiveSessionsNode = null;
            }
        }

        private void AsyncPerformCopy(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            RepositoryCopyLink copyLink = (RepositoryCopyLink)args.State;
            m_Repository.PerformCopy(args.ProgressMonitors, copyLink);

            EnsureExpanded();
        }

        private void AsyncPerformMove(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            RepositoryCopyLink copyLink = (RepositoryCopyLink)args.State;
            m_Repository.PerformMove(args.ProgressMonitors, copyLink);

            EnsureExpanded();
        }

        private void AsyncPackageExport(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            object[] exportArguments = (object[])args.State;
            string fileName = (string)exportArguments[0];
            IList<Guid> folderIds = (IList<Guid>)exportArguments[1];
            IList<Guid> sessionIds = (IList<Guid>)exportArguments[2];

            // The previous setting is saved and restored in finally, so an export failure cannot
            // leave auto-display suppressed.
            bool wasSuppressAutoDisplay = PackagesNode.SuppressAutoDisplay; //save current setting

            try
            {
                PackagesNode.SuppressAutoDisplay = true; //we want to suppress an automatic UI display with the package

                // Three steps: the monitor advances to 1 after creating the copy link and to 2
                // before saving.
                using (ProgressMonitor progressMonitor = args.ProgressMonitors.NewMonitor(this, "Exporting Package", 3))
                {
                    Package exportPackage = new Package();

                    // A null id list is passed on as null, which the export contract treats as the
                    // whole repository or all top-level sessions.
                    RepositoryCopyLink copyLink = m_Repository.CreateCopyLink(folderIds == null ? null : folderIds.ToArray(), sessionIds == null ? null : sessionIds.ToArray());

                    progressMonitor.Update("Copying Repository", 1);

                    exportPackage.PerformCopy(args.ProgressMonitors, copyLink);

                    progressMonitor.Update("Saving Package", 2);

                    exportPackage.Save(args.ProgressMonitors, fileName);
                }
            }
            finally
            {
                PackagesNode.SuppressAutoDisplay = wasSuppressAutoDisplay; //put it back
            }
        }

        private void AsyncFileSave(object state)
        {
            // Only packages can be saved; for any other repository this task does nothing.
            Package package = m_Repository as Package;
            if (package == null)
            {
                return;
            }

            AsyncTaskArguments args = (AsyncTaskArguments)state;

            string fileNamePath = (string)args.State;
            if (string.IsNullOrEmpty(fileNamePath))
            {
                package.Save(args.ProgressMonitors);
            }
            else
            {
                package.Save(args.ProgressMonitors, fileNamePath);
            }
        }

        private void AsyncPerformDelete(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            IList<Guid> sessionIds = (IList<Guid>)args.State;
            if (sessionIds == null)
            {
                return;
            }

            // The monitor is opened with a single step only so that the operation has a progress
            // entry.
            using (args.ProgressMonitors.NewMonitor(this, args.Title, 1))
            {
                Repository.Remove(args.ProgressMonitors, sessionIds.ToArray());
            }
        }

        private void AsyncPerformSessionsDownload(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            IList<Guid> sessionIds = (IList<Guid>)args.State;
            if (sessionIds == null)
            {
                return;
            }

            // Run the operation
            using (ProgressMonitor progressMonitor = args.ProgressMonitors.NewMonitor(this, args.Title, 1))
            {
                Guid[] unavailableSessions;
                // The cast assumes this node wraps a Repository; download is only wired up from
                // the package view's event.
                bool result = ((Repository)m_Repository).EnsureSessionsDownloaded(args.ProgressMonitors, sessionIds.ToArray(), out unavailableSessions);

                string message;
                if (result)
                {
                    message = sessionIds.Count == 1 ? "Session data downloaded" : "All sessions downloaded";
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Successful, message);
                }
                else
                {
                    // The first placeholder receives the requested count and the second the
                    // unavailable count; for example, 5 requested with 2 missing reads "Unable
                    // find data for 5 of 2 sessions."
                    message = sessionIds.Count == 1 ? "Unable to find session data" : String.Format("Unable find data for {0} of {1} sessions.", sessionIds.Count, unavailableSessions.Length);
                    args.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Failed, message);
                }

                //We are done!
                progressMonitor.Update(message, 1, 1);
            }
        }

        private void AsyncPerformSetSessionsNew(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;

            object[] taskState = (object[]) args.State;

            IList<Guid> sessionIds = (IList<Guid>)taskState[0];
            bool markNew = (bool)taskState[1];
            if (sessionIds == null)
            {
                return;
            }

            using (args.ProgressMonitors.NewMonitor(this, args.Title, 1))
            {
                m_Repository.SetSessionsNew(args.ProgressMonitors, sessionIds.ToArray(), markNew);
            }
        }

        private void LoadFolders()
        {
            foreach (RepositoryFolder folder in m_Repository.Folders)
            {
                CreateFolderNode(this, folder);
            }
        }

        /// <summary>
        /// Returns the caption to use for this tree node
        /// </summary>
        private string Caption
        {
            get
            {
                return m_Repository.Caption;
            }
        }

        /// <summary>
        /// Gets or sets whether automatic refresh is enabled.
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return m_AutoRefresh;
            }
            set
            {
                m_AutoRefresh = value;
            }
        }

        /// <summary>
        /// Displays the visuals for the repository node.
        /// </summary>
        private void Display()
        {
            Text = Caption;

            if (m_Repository is Package)
            {
                ImageKey = "package";
            }
            else
            {
                ImageKey = m_Repository.IsReadOnly ? "repository_readonly" : "repository";
            }

            SelectedImageKey = ImageKey; //use the same
            ExpandedImageKey = ImageKey;
            CreateExpandNode();
        }

        /// <summary>
        /// Create the repository child nodes that match add-in created repository views
        /// </summary>
        private void CreatePrimaryViewNodes()
        {
           
            Repository userRepository = m_Repository as Repository;
            // Analysis, live and add-in nodes are made only for a Repository whose path type is
            // User, and are skipped for packages.
            if (userRepository == null || userRepository.PathType != PathType.User)
            {
                Log.Write(LogMessageSeverity.Verbose, LogCategory, "The repository is not a user repository so we will skip creating add in nodes", "Repository: {0}", m_Repository.Name);
                return; //exit now
            }

            UIRepositoryAnalysisNode analysisNode = new UIRepositoryAnalysisNode(Container, this);
            Nodes.Add(analysisNode);
            analysisNode.Register();
        }

        /// <summary>
        /// Create the subscription node (if active)
        /// </summary>
        private void CreateLiveSessionsNode()
        {

            Repository userRepository = m_Repository as Repository;
            if (userRepository == null || userRepository.PathType != PathType.User)
            {
                Log.Write(LogMessageSeverity.Verbose, LogCategory, "The repository is not a user repository so we will skip creating add in nodes", "Repository: {0}", m_Repository.Name);
                return; //exit now
            }

            // The subscription engine may be null, in which case no live node and no handlers are
            // set up.
            m_SubscriptionEngine = userRepository.SubscriptionEngine;

            if (m_SubscriptionEngine != null)
            {
                m_SubscriptionEngine.SubscriptionChanged += SubscriptionEngine_SubscriptionChanged;
                m_SubscriptionEngine.LiveClientChanged += SubscriptionEngine_LiveClientChanged;
                // Called once here so that a subscription that already exists shows up right away.
                ActionSubscriptionChanged();
            }
        }

        /// <summary>
        /// If the subscription engine changes the live client we need to know.
        /// </summary>
        private void SubscriptionEngine_LiveClientChanged(object sender, EventArgs e)
        {
            if (m_LiveSessionsNode != null)
            {
                // The live node's client is kept in step with the engine's whenever the node
                // exists.
                m_LiveSessionsNode.LiveClient = m_SubscriptionEngine.LiveClient;
            }
        }

        /// <summary>
        /// Create the repository child nodes that match add-in created repository views
        /// </summary>
        private void CreateAddInNodes()
        {

            Repository userRepository = m_Repository as Repository;
            if (userRepository == null || userRepository.PathType != PathType.User)
            {
                Log.Write(LogMessageSeverity.Verbose, LogCategory, "The repository is not a user repository so we will skip creating add in nodes", "Repository: {0}", m_Repository.Name);
                return; //exit now
            }

            if (!m_RepositoryAddInManager.HaveRepositorySummaryViews)
            {
                Log.Write(LogMessageSeverity.Verbose, LogCategory, "There are no add in repository summary views so we will skip creating add in nodes", null, new object[0]);
                return; //exit now
            }

            using (new CommandMetric("CreateAddInNodes", "Starting to create add in nodes for the user repository", "Completed creating add in nodes for the user repository"))
            {
                // Views are sorted by name in descending order (c2 compared to c1). If the sort
                // fails, the log assumes duplicate names and the views stay in whatever order they
                // were.
                List<RepositorySummaryViewExtension> summaryViewList = new List<RepositorySummaryViewExtension>(m_RepositoryAddInManager.GetRepositorySummaryViews());
                try
                {
                    summaryViewList.Sort((RepositorySummaryViewExtension c1, RepositorySummaryViewExtension c2) => c2.Name.CompareTo(c1.Name));
                }
                catch (Exception sortEx)
                {
                    //it is possible that we don't sort
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, sortEx, LogCategory, "Unable to sort summary views, probably because there is a duplicate name.", "The views will be unsorted or partially sorted.\r\nException: {0}", sortEx.Message);
                }

                foreach (RepositorySummaryViewExtension addInSummaryView in summaryViewList)
                {
                    UIRepositoryAddInNode addInNode = new UIRepositoryAddInNode(Container, this, addInSummaryView);

                    // The new node will be added at the end.
                    Nodes.Add(addInNode);
                    addInNode.Register();

                    // Dictionary.Add throws on a duplicate view name, and that happens after the
                    // node has already been added to the tree.
                    m_AddInNodes.Add(addInSummaryView.Name, addInNode);
                }
            }
        }

        /// <summary>
        /// Create New, Environments, Applications and Crashed
        /// </summary>
        private void CreateAutomaticFolders()
        {
            using (new CommandMetric("CreateAutomaticFolders", "Starting to create automatic folders for repository {0}", "Completed creating automatic folders for repository {0}", m_Repository.Name))
            {
                // Create virtual folders for this repository, always do so even if the list is empty (new repository)
                m_AllSessionsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "All Sessions");

                // These three folders are always created, even for an empty repository, and the
                // grouping folders are positioned relative to m_CrashedItemsNode, so it must exist
                // before MonitorEnvironmentFolders runs.
                Nodes.Add(m_AllSessionsNode);
                m_AllSessionsNode.Register();

                SessionFilter newFilter = new SessionFilter {IsNew = true};
                m_NewItemsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "New Sessions", newFilter);

                Nodes.Add(m_NewItemsNode);
                m_NewItemsNode.Register();

                SessionFilter crashFilter = new SessionFilter {Status = SessionStatus.Crashed};
                m_CrashedItemsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "Crashed Sessions", crashFilter);

                Nodes.Add(m_CrashedItemsNode);
                m_CrashedItemsNode.Register();

                MonitorEnvironmentFolders();
                MonitorPromotionLevelFolders();
                MonitorProductFolders();
            }
        }

        private void MonitorEnvironmentFolders()
        {
            // The first sync runs before the ListChanged subscription, so the initial nodes are
            // built exactly once.
            m_EnvironmentsList = m_Repository.Sessions.Environments;
            SynchronizeEnvironmentsList();

            m_EnvironmentsList.ListChanged += Environments_ListChanged;
        }

        private void SynchronizeEnvironmentsList()
        {
            // Null values are dropped before syncing, so an empty list removes the whole View By
            // Environment node rather than leaving an empty one.
            List<NameValuePair<string>> valueList = m_EnvironmentsList.Where(v => v.Value != null).ToList();
            if (valueList.Count == 0)
            {
                //If we don't have any get rid of any node we have
                if (m_EnvironmentsNode == null)
                {
                    return;
                }

                TreeView.RemoveNode(m_EnvironmentsNode);
                m_EnvironmentsNode = null;
                return;
            }

            if (m_EnvironmentsNode == null)
            {
                Log.Write(LogMessageSeverity.Verbose, @"Garvatec.User Interface.Repository View", "Creating View by Environments node", "Found {0} distinct environments in repository {1}.", m_EnvironmentsList.Count, m_Repository.Caption);
                // We've just loaded up the first environment
                // Dynamic Folders are light weight shortcuts to full folders to provide dynamically updated grouping of sessions
                SessionFilter hasEnvironmentFilter = new SessionFilter {HasEnvironment = true};
                m_EnvironmentsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "View By Environment", hasEnvironmentFilter);

                // Grouping nodes are kept in a fixed order after Crashed Sessions: environments,
                // then promotion levels, then applications. Each inserts after the nearest earlier
                // group that exists.
                Nodes.Insert(m_CrashedItemsNode.Index + 1, m_EnvironmentsNode);
                m_EnvironmentsNode.Register();
                m_EnvironmentsNode.Expand();
            }

            SynchronizeList(m_EnvironmentsNode, valueList, value=> new UIRepositoryDynamicFolderTreeNode(Container, this, value, new SessionFilter { Environment = value }, false, true));
        }

        private void MonitorPromotionLevelFolders()
        {
            m_PromotionLevelsList = m_Repository.Sessions.PromotionLevels;
            SynchronizePromotionLevelsList();

            m_PromotionLevelsList.ListChanged += PromotionLevels_ListChanged;
        }

        private void SynchronizePromotionLevelsList()
        {
            //Purge any null entries from the list
            List<NameValuePair<string>> valueList = m_PromotionLevelsList.Where(v => v.Value != null).ToList();

            if (valueList.Count == 0)
            {
                //If we don't have any get rid of any node we have
                if (m_PromotionLevelsNode == null)
                {
                    return;
                }

                TreeView.RemoveNode(m_PromotionLevelsNode);
                m_PromotionLevelsNode = null;
                return;
            }

            if (m_PromotionLevelsNode == null)
            {
                Log.Write(LogMessageSeverity.Verbose, @"Garvatec.User Interface.Repository View", "Creating View by Promotion Level node", "Found {0} distinct promotion levels in repository {1}.", m_PromotionLevelsList.Count, m_Repository.Caption);
                // We've just loaded up the first PromotionLevel.  It's safe to assume we will have others now.
                SessionFilter hasPromotionLevelFilter = new SessionFilter {HasPromotionLevel = true};
                m_PromotionLevelsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "View By Promotion Level", hasPromotionLevelFilter);

                // Placed after Environments if that exists, otherwise right after Crashed
                // Sessions.
                int index = (m_EnvironmentsNode == null ? m_CrashedItemsNode.Index : m_EnvironmentsNode.Index);

                Nodes.Insert(index + 1, m_PromotionLevelsNode);
                m_PromotionLevelsNode.Register();
                m_PromotionLevelsNode.Expand();
            }

            SynchronizeList(m_PromotionLevelsNode, valueList, value => new UIRepositoryDynamicFolderTreeNode(Container, this, value, new SessionFilter { PromotionLevel = value }, false, true));
        }

        private void MonitorProductFolders()
        {
            m_ProductsList = m_Repository.Sessions.Products;
            SynchronizeProductsList();

            m_ProductsList.ListChanged += Products_ListChanged;
        }

        private void SynchronizeProductsList()
        {
            //Purge any null entries from the list
            List<NameValuePair<string>> valueList = m_ProductsList.Where(v => v.Value != null).ToList();

            if (valueList.Count == 0)
            {
                //If we don't have any get rid of any node we have
                if (m_ProductsNode == null)
                {
                    return;
                }

                TreeView.RemoveNode(m_ProductsNode);
                m_ProductsNode = null;
                return;
            }

            if (m_ProductsNode == null)
            {
                Log.Write(LogMessageSeverity.Verbose, @"Garvatec.User Interface.Repository View", "Creating View by Application node", "Found {0} distinct products in repository {1}.", m_ProductsList.Count, m_Repository.Caption);
                // We've just loaded up the first Product.  It's safe to assume we will have others now.
                m_ProductsNode = new UIRepositoryDynamicFolderTreeNode(Container, this, "View by Application");

                //We locate the products node immediately following the next sort
                int index;

                // The insertion index falls back through Promotion Levels, then Environments, then
                // Crashed Sessions to keep the group order.
                if (m_PromotionLevelsNode == null)
                {
                    index = (m_EnvironmentsNode == null ? m_CrashedItemsNode.Index : m_EnvironmentsNode.Index);
                }
                else
                {
                    index = m_PromotionLevelsNode.Index;
                }

                Nodes.Insert(index + 1, m_ProductsNode);

                m_ProductsNode.Register();
                m_ProductsNode.Expand();
            }

            SynchronizeList(m_ProductsNode, valueList, value => new ProductTreeNode(Container, this, value, new SessionFilter { Product = value }));
        }

        /// <summary>
        /// Synchronizes the node according to the current data set.
        /// </summary>
        /// <remarks>The data set is assumed to be NonDisinct.</remarks>
        private void SynchronizeList(UIRepositoryDynamicFolderTreeNode rootNode, IList<NameValuePair<string>> valueList, Func<string, UITreeNode> nodeCreator)
        {
            // Merges a name-sorted value list into rootNode's children in one pass, so both stay
            // in the same case-insensitive order. Each value either matches the child at its
            // index, is inserted before it when it sorts lower, or causes that child to be removed
            // when it sorts higher; removal repeats until a match or insert happens. For example,
            // children [Dev, Prod] with values [Prod, Test] remove Dev, match Prod, then append
            // Test. This only works if valueList is sorted ascending by Name using an ordering
            // compatible with OrdinalIgnoreCase.
            for (int nodeCounter = 0; nodeCounter < valueList.Count; nodeCounter++)
            {
                string testValue = valueList[nodeCounter].Name; //may be first case (ordinal 0) or some other value (ordinal > 0)
                bool match = false;

                do
                {
                    // Past the end of the existing children, so the value is appended and counts
                    // as a match.
                    if (nodeCounter == rootNode.Nodes.Count) //we are beyond what we knew about, just add the environment
                    {
                        UITreeNode newNode = nodeCreator(testValue);
                        rootNode.Nodes.Add(newNode);
                        newNode.Register();

                        match = true;
                        // In a do-while, continue jumps to the loop condition, and since match is
                        // now true the loop ends.
                        continue;
                    }

                    // The child is compared by its Text, so a node creator must set Text to
                    // exactly the value passed in, or the next sync will remove and recreate the
                    // node.
                    string currentText = rootNode.Nodes[nodeCounter].Text;
                    int currentMatch = StringComparer.OrdinalIgnoreCase.Compare(testValue, currentText);

                    if (currentMatch == 0)
                    {
                        match = true; //can't insert because it's already here
                    }
                    else if (currentMatch < 0)
                    {
                        //we have to insert since its before where we are
                        UITreeNode newNode = nodeCreator(testValue);
                        rootNode.Nodes.Insert(nodeCounter, newNode);
                        newNode.Register();

                        match = true;
                    }
                    else //test value > current value so we have to remove it
                    {
                        //Need to remove the UI for the environment since we don't have sessions for it anymore
                        TreeView.RemoveNode((UITreeNode)rootNode.Nodes[nodeCounter]);
                    }
                } while (match == false);
            }

            //Remove any remaining nodes beyond the end of the value list
            while (rootNode.Nodes.Count > valueList.Count)
            {
                TreeView.RemoveNode((UITreeNode)rootNode.Nodes[valueList.Count]);
            }

            //Now, if we have 10 or more environments found, only show first level in the tree
            if (rootNode.Nodes.Count < 10)
            {
                rootNode.Expand();
            }
        }

        /// <summary>
        /// Performs the Action steps for a New Folder creation, returning what it creates.
        /// </summary>
        private RepositoryFolder ActionNewFolder()
        {
            RepositoryFolder newRepositoryFolder = null;
            RepositoryFolderType folderType = RepositoryFolderType.Normal;
            string folderName = string.Empty;
            string searchExpression = string.Empty;

            using (NewFolderDialog dlg = new NewFolderDialog())
            {
                if (dlg.NewFolder(Repository, Repository.Folders, ref folderName, ref folderType, ref searchExpression))
                {
                    newRepositoryFolder = m_Repository.Folders.Add(folderName, folderType, searchExpression);
                }
            }

            return newRepositoryFolder;
        }

        private void ActionFileExport(IList<Guid> folderIds = null, IList<Guid> sessionIds = null)
        {
            SaveFileDialog dialog = new SaveFileDialog();

            // Exports default to a package file, with the node's current text as the suggested
            // name.
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            dialog.FileName = Text;

            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                using (new CommandMetric("ActionPackageExport", "Exporting current node and its children as a new package.", "Completed exporting package"))
                {
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPackageExport, new AsyncTaskArguments("Exporting sessions into package", new object[] { dialog.FileName, folderIds, sessionIds }));
                    }
                }
            }
            else
            {
                Garvatec.Monitor.Log.Write(LogMessageSeverity.Information, LogCategory, "Export operation not performed", "Cancelled because user clicked {0}", result.ToString());
            }
        }

        /// <summary>
        /// Closes this repository.
        /// </summary>
        private DialogResult ActionFileClose()
        {
            return ActionFileClose(null);
        }

        private DialogResult ActionFileClose(ProgressMonitorStack progressMonitors)
        {
            //if it's not a package then we are just done.
            Package package = m_Repository as Package;
            if (package == null)
            {
                return DialogResult.OK;
            }

            // The flags are tested and set under the lock so that a second close request coming in
            // while the save prompt is open does not prompt again.
            lock (m_Lock)
            {
                // A re-entrant call returns the result of the close already under way: OK once it
                // has finished, Cancel while it is still pending.
                if (m_Closing)
                {
                    //we are already doing this.
                    return m_Closed ? DialogResult.OK : DialogResult.Cancel;
                }

                m_Closing = true;

                // Evaluate whether we have the authority to close/remove the item,
                // it could have been updated since the popup selection was open
                bool closeRepository = true;

                //it's a package, check to see if it's dirty and needs an save prior to deciding we're closing,
                if (package.IsDirty)
                {
                    Func<DialogResult> ask = () => XtraMessageBox.Show(string.Format("Do you want to save the changes to \"{0}\"?", package.Caption),
                                                              Application.ProductName,
                                                              MessageBoxButtons.YesNoCancel,
                                                              MessageBoxIcon.Warning,
                                                              MessageBoxDefaultButton.Button1);

                    // Mono's X11 forms give a box shown on a progress task's thread no input while the progress
                    // dialog's loop runs, so there the window's thread shows it.
                    DialogResult result = (Type.GetType("Mono.Runtime") != null) ? (DialogResult)TreeView.Invoke(ask) : ask();

                    switch (result)
                    {
                        case DialogResult.No:
                            //we don't save anything, we ignore the current changes.
                            break;
                        case DialogResult.Yes:
                            // If the save fails or the user cancels the file dialog, the close is
                            // abandoned and the package stays open.
                            bool success = ActionFileSave(false, progressMonitors);
                            if (!success)
                            {
                                closeRepository = false; //cancel our closure
                            }
                            break;
                        case DialogResult.Cancel:
                            closeRepository = false; //cancel our closure
                            break;
                        default:
                            // Only Yes, No and Cancel can come back from a YesNoCancel box, so any
                            // other value is treated as an error.
                            throw new IndexOutOfRangeException(string.Format("Unable to process dialog result {0}",
                                result));
                    }
                }

                if (closeRepository)
                {
                    //were closing
                    m_Closing = true;
                    m_Closed = true; //finished the close
                }
                else
                {
                    //didn't close, go back to open mode
                    m_Closing = false;
                }
            }

            // m_Closed is read outside the lock; once it is set it never goes back to false, so
            // later calls also return OK and call Remove again.
            if (m_Closed)
            {
                RepositoryManager.Repositories.Remove(m_Repository);
            }

            return (m_Closed ? DialogResult.OK : DialogResult.Cancel);
        }

        /// <summary>
        /// Provide an opportunity to rename the node in-place by putting it into edit mode.
        /// </summary>
        private void ActionFileRename()
        {
            BeginEdit();
        }

        /// <summary>
        /// Saves this repository.
        /// </summary>
        private bool ActionFileSave(bool saveAs)
        {
            return ActionFileSave(saveAs, null);
        }

        private bool ActionFileSave(bool saveAs, ProgressMonitorStack progressMonitors)
        {
            //if it's not a package then we are done already.
            Package package = m_Repository as Package;

            if (package == null)
            {
                return true; //done with the save
            }

            string fileNamePath = null;

            // A package with no file yet, or a Save As, must get a name from the user first;
            // otherwise a null fileNamePath means save to the existing file.
            if (string.IsNullOrEmpty(package.FileNamePath) || saveAs)
            {
                // Need to specify a new file name
                string newFileNamePath = package.Caption;

                DialogResult dialogResult = GetFileNamePath(ref newFileNamePath);
                if (dialogResult == DialogResult.OK)
                {
                    fileNamePath = newFileNamePath;
                }
                else
                {
                    Log.Write(LogMessageSeverity.Verbose, @"Garvatec.User Interface.Repository View", "Save operation not performed at user request.", "Dialog Result: {0}", dialogResult.ToString());

                    // Returning false here is what makes a close that asked for a save get
                    // cancelled.
                    return false; //bail - we're done with the save
                }
            }

            //log the action
            using (new CommandMetric("ActionFileSave", "Save package requested for the current node", "Completed saving package"))
            {
                // Perform the file save operation
                if (progressMonitors == null)
                {
                    //No progress context - make our own
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncFileSave, new AsyncTaskArguments("Saving Package", fileNamePath));
                    }
                }
                else
                {
                    //We have a progress context, use it.
                    if (string.IsNullOrEmpty(fileNamePath))
                    {
                        package.Save(progressMonitors);
                    }
                    else
                    {
                        package.Save(progressMonitors, fileNamePath);
                    }
                }
            }

            return true;
        }

        private delegate DialogResult GetFileNamePathDelegate(ref string fileNamePath);

        private DialogResult GetFileNamePath(ref string fileNamePath)
        {
            // This UI must run on the UI thread - switch over if we're not running on it
            DialogResult result;
            // The save dialog may be reached from a progress task on a worker thread, so it is
            // re-invoked on the UI thread. The ref value comes back through the args array, which
            // Invoke passes by reference to the delegate.
            if (TreeView.InvokeRequired)
            {
                GetFileNamePathDelegate getFileNamePath = GetFileNamePath;
                object[] args = new object[] { fileNamePath };
                result = (DialogResult)TreeView.Invoke(getFileNamePath, args);
                if (result == DialogResult.OK)
                {
                    // The chosen path is copied out only on OK, so a cancel leaves the caller's
                    // value as it was.
                    fileNamePath = (string)args[0];
                }
            }
            else
            {
                SaveFileDialog saveDialog = new SaveFileDialog();

                saveDialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
                saveDialog.DefaultExt = "glp";
                saveDialog.FileName = fileNamePath;

                result = saveDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    fileNamePath = saveDialog.FileName;
                }
            }

            return result;
        }

        private List<Guid> GetSessionIds()
        {
            return m_Repository.Sessions.Select(s => s.Id).ToList();
        }

        private void EnsureFileOperationsAvailable()
        {
            if (m_FileOperations == null)
            {
                // Created on first use because it needs PackagesNode, which is only available
                // after OnLoad has set m_StartNode.
                m_FileOperations = new RepositoryFileOperations(Repository, PackagesNode, null);
            }
        }

        private void ContextMenu_CommandClick(object sender, ItemClickEventArgs e)
        {
            SessionCommand command = e.Item.Tag as SessionCommand;

            if (command != null)
            {
                // Add-in command failures are reported and swallowed so that an add-in cannot
                // bring down the tree.
                using (WaitCursorManager waiter = new WaitCursorManager(TreeView))
                {
                    try
                    {
                        ContextMenuCommandManager.ContextMenuProcess(m_Repository.Sessions, command);
                    }
                    catch (Exception ex)
                    {
                        Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
                    }
                }
            }
        }

        private void UIContext_DisplaySession(object sender, DisplaySessionEventArgs e)
        {
            // The event is global, so each repository node checks reference equality and handles
            // only its own sessions.
            if (e.Repository == m_Repository)
            {
                //It's for us, display it.
                DisplaySession(e.SessionId, false);
            }
        }
        #endregion

        /// <summary>
        /// This handler will be called whenever a folder is added or removed from the repository.
        /// </summary>
        private void Folders_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder> e)
        {
            // Folder changes can be raised off the UI thread; Invoke waits so the tree is updated
            // before the event returns.
            if (TreeView.InvokeRequired)
            {
                //Switch to the UI thread
                EventHandler<CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>> invoker = Folders_CollectionChanged;
                TreeView.Invoke(invoker, new object[] { sender, e });
            }
            else
            {
                // Before the children load, no folder nodes exist yet, and LoadFolders will create
                // them from the current collection later.
                if (ChildrenLoaded)
                {
                    //Only trigger on folders if our children have been loaded.
                    switch (e.Action)
                    {
                        case CollectionAction.NoChange:
                        case CollectionAction.Updated:
                            break;
                        case CollectionAction.Added:
                            CreateFolderNode(this, e.Subject);
                            return;
                        case CollectionAction.Removed:
                            UIRepositoryFolderTreeNodeBase folderTreeNode = null;
                            Guid folderId = e.Subject.Id;
                            // Only the top-level children are searched, so a removed folder that
                            // appears lower down is left in place here.
                            foreach (TreeNode node in Nodes)
                            {
                                UIRepositoryFolderTreeNode folderNode = (node as UIRepositoryFolderTreeNode);
                                if (folderNode != null)
                                {
                                    if (folderNode.Id != folderId)
                                    {
                                        continue;
                                    }

                                    folderTreeNode = folderNode;
                                    break;
                                }
                                UIRepositorySearchFolderTreeNode searchNode = (node as UIRepositorySearchFolderTreeNode);
                                if (searchNode != null)
                                {
                                    if (searchNode.Id == folderId)
                                    {
                                        folderTreeNode = searchNode;
                                        break;
                                    }
                                }
                            }

                            if (folderTreeNode != null)
                            {
                                TreeView.RemoveNode(folderTreeNode);
                            }
                            break;

                        case CollectionAction.Cleared:
                            // Nodes are gathered first and then removed, because removing from
                            // Nodes while enumerating it would break the enumerator.
                            List<TreeNode> removeNodes = new List<TreeNode>();

                            foreach (TreeNode node in Nodes)
                            {
                                if (node is UIRepositoryFolderTreeNode || node is UIRepositorySearchFolderTreeNode)
                                {
                                    removeNodes.Add(node);
                                }
                            }

                            foreach (TreeNode node in removeNodes)
                            {
                                Nodes.Remove(node);
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Collection changes raised between batch start and batch end are collapsed into a single
        /// refresh at the end.
        /// </summary>
        private void Repository_BatchOperationStart(object sender, EventArgs e)
        {
            //The beginning of a batch
            m_InBatchMode = true;
        }

        private void Repository_BatchOperationEnd(object sender, EventArgs e)
        {
            //done with a batch, do we need to refresh?
            if (m_InBatchMode)
            {
                m_InBatchMode = false;

                if (m_PendingRefresh)
                {
                    m_PendingRefresh = false;

                    if (TreeView.InvokeRequired)
                    {
                        //Switch to the UI thread
                        RefreshInvoker refresh = Refresh;
                        // BeginInvoke lets the repository thread that raised the event carry on
                        // without waiting for the UI refresh.
                        TreeView.BeginInvoke(refresh, new object[] { true });
                    }
                    else
                    {
                        Refresh(true);
                    }
                }
            }
        }

        private void Repository_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // During a batch the change is only recorded; Repository_BatchOperationEnd does the
            // refresh.
            if (m_InBatchMode)
            {
                m_PendingRefresh = true;
                return;
            }

            if (TreeView.InvokeRequired)
            {
                //Switch to the UI thread

                CollectionChangeEventHandler invoker = Repository_CollectionChanged;
                TreeView.BeginInvoke(invoker, new object[] { sender, e });
            }
            else
            {
                Refresh(true);
            }
        }

        private void Repository_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (TreeView.InvokeRequired)
            {
                //Switch to the UI thread
                PropertyChangedEventHandler invoker = Repository_PropertyChanged;
                TreeView.BeginInvoke(invoker, new object[] { sender, e });
            }
            else
            {
                switch (e.PropertyName)
                {
                    // Only a caption change triggers a refresh, and it is not recursive.
                    case "Caption":
                        Refresh(false);
                        break;
                    //Nothing changes for item status/subscription from a UI perspective since it just has an event trigger, not behavior
                }
            }
        }

        private delegate void RefreshInvoker(bool recursive);

        private void UIView_SessionsDownload(object sender, SelectedItemsEventArgs<Guid> e)
        {
            DownloadSessions(e.SelectedItems);
        }

        private void UIView_SessionsExport(object sender, SelectedItemsEventArgs<Guid> e)
        {
            Export(null, e.SelectedItems);
        }

        private void UIView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid sessionId in e.SelectedItems)
            {
                DisplaySession(sessionId, false);
            }
        }

        private void UIView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid sessionId in e.SelectedItems)
            {
                DisplaySession(sessionId, true);
            }
        }

        private void UIView_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
            //just call the action
            RemoveSessions(e.SelectedItems);
        }

        private void UIView_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
        {
            MarkSessionsUnread(e.SelectedItems);
        }

        private void UIView_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
        {
            MarkSessionsRead(e.SelectedItems);
        }

        private void UIView_ShowAgentConfigWizard(object sender, EventArgs e)
        {
            UIRepositoryTreeView.ShowAgentConfigWizard();
        }

        #region UI

        private void uicNewFolder_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            AddFolder();
        }

        private void uicImportPackage_Click(object sender, CommandEventArgs e)
        {
            ImportFiles();
        }

        private void uicExportPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileExport();
        }

        private void uicRefresh_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Refresh(true);
        }

        private void uicClosePackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileClose();
        }

        private void uicRename_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileRename();
        }

        private void uicSavePackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileSave(false);
        }

        private void uicSaveAsPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileSave(true);
        }

        private void uicProperties_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            OpenView(ViewProperties);
        }

        /// <summary>
        /// Handles the user clicking the mark as read button in our context menu.
        /// </summary>
        private void uicMarkSessionRead_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            // Marks every session in the repository; with no sessions, nothing is done.
            List<Guid> sessionIds = GetSessionIds();

            if (sessionIds.Count > 0)
            {
                MarkSessionsRead(sessionIds);
            }
        }

        #endregion

        #region UI Subscriptions
        private void Environments_ListChanged(object sender, ListChangedEventArgs e)
        {
            SynchronizeEnvironmentsList();
        }

        private void PromotionLevels_ListChanged(object sender, ListChangedEventArgs e)
        {
            SynchronizePromotionLevelsList();
        }

        private void Products_ListChanged(object sender, ListChangedEventArgs e)
        {
            SynchronizeProductsList();
        }

        /// <summary>
        /// If the subscription engine reports a change we need to know.
        /// </summary>
        private void SubscriptionEngine_SubscriptionChanged(object sender, EventArgs e)
        {
            if (TreeView.InvokeRequired)
            {
                //Switch to the UI thread
                EventHandler invoker = SubscriptionEngine_SubscriptionChanged;
                // Invoke waits, so the live node is added or removed before the engine goes on.
                TreeView.Invoke(invoker, new object[] { sender, e });
            }
            else
            {
                ActionSubscriptionChanged();
            }
        }
        #endregion
    }
}
