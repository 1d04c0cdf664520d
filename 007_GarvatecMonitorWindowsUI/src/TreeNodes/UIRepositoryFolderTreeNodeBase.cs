using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// Base for repository folder tree nodes. It holds the repository node it was built from and
    /// sends session, download, removal and read-state operations there unless a subclass overrides
    /// the matching On method.
    /// </summary>
    public abstract class UIRepositoryFolderTreeNodeBase : UITreeNode, IRepositoryFileOperations
    {
        private const string LogCategory = "Garvatec.User Interface.Repository Viewer";
        protected const string MenuKeyCreateNewFolder = "ftnNewFolder";
        protected const string MenuKeyAddFavoriteFolder = "ftnAddFavoriteFolder";
        protected const string MenuKeyImportFile = "ftnImportFile";
        protected const string MenuKeyImportFolder = "ftnImpotFolder";
        protected const string MenuKeyExportPackage = "ftnExportPackage";
        protected const string MenuKeyFolderRename = "ftnFolderRename";
        protected const string MenuKeyFolderDelete = "ftnFolderDelete";
        protected const string MenuKeyRefresh = "ftnRefresh";
        protected const string MenuKeyProperties = "ftnProperties";
        protected const string ViewProperties = "properties";
        protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";

        private readonly UIRepositoryTreeNode m_BaseTreeNode;
        private RepositoryFileOperations m_FileOperations;

        private bool m_Initialized;
        private SessionSummaryCollection m_Sessions;

        protected abstract string Caption { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        
        protected UIRepositoryFolderTreeNodeBase(IUIContainer container, UIRepositoryTreeNode baseNode, bool allowDeferredExpand)
            : base(container, true)
        {
            if (baseNode == null)
            { throw new ArgumentNullException("baseNode"); }

            m_BaseTreeNode = baseNode;

            ImageKey = "folder_closed";
            ExpandedImageKey = "folder_open";

            if (allowDeferredExpand)
            {
                // The expand placeholder is only created when asked for, because making one for
                // each of hundreds of nodes causes a noticeable delay.
                CreateExpandNode(); //okay, if we need the expand node then we must create it and this takes some time. It's not all that much time but its noticeable when there's hundreds of nodes. So we better have a reason for needing this
            }
        }

        private void SendPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// Internal method threads invoke to create a folder (if supported)
        /// </summary>
        /// <returns></returns>
        private RepositoryFolder ActionNewFolder()
        {
            return OnNewFolder();
        }

        /// <summary>
        /// Internal method threads invoke to delete a folder (if supported)
        /// </summary>
        /// <returns></returns>
        private bool ActionDeleteFolder()
        {
            // Deleting does nothing in this class (OnDeleteFolder returns false) unless a subclass
            // overrides it; the metric wraps whichever implementation runs.
            using(new CommandMetric("ActionDeleteFolder", "Deleting the current folder.", "Completed deleting folder."))
            {
                return OnDeleteFolder();
            }
        }

        /// <summary>
        /// Internal method threads invoke to export a package
        /// </summary>
        private void ActionPackageExport(string fileName)
        {
            using (CommandMetric command = new CommandMetric("ActionPackageExport", "Exporting current node and its children as a new package.", "Completed exporting package"))
            {
                using (UIProgressDialog progressDialog = new UIProgressDialog())
                {
                    // The export runs through the progress dialog, which passes the file name to
                    // OnPackageExport as AsyncTaskArguments.State.
                    progressDialog.Execute(OnPackageExport, new AsyncTaskArguments("Exporting sessions into package", fileName));
                }
            }
        }

        public RepositoryFolder AddFolder()
        {
            return ActionNewFolder();
        }

        public IPersistentRepository Repository
        {
            get
            {
                return m_BaseTreeNode.Repository;
            }
        }

        public UIRepositoryTreeNode RepositoryNode
        {
            get
            {
                return m_BaseTreeNode;
            }
        }

        public bool DeleteFolder()
        {
            return ActionDeleteFolder();
        }

        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            return m_BaseTreeNode.DisplaySession(sessionId, fullScreenView);
        }

        public void ExportPackage()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            dialog.FileName = Text;

            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                ActionPackageExport(dialog.FileName);
            }
            else
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Export operation not performed", "Cancelled because user clicked {0}", result.ToString());
            }
        }

        public void ImportFiles()
        {
            EnsureFileOperationsAvailable();

            m_FileOperations.ImportFiles();
        }

        public void ImportFolder()
        {
            EnsureFileOperationsAvailable();

            m_FileOperations.ImportFolder();
        }

        public void ImportFiles(string[] fileNames)
        {
            EnsureFileOperationsAvailable();

            m_FileOperations.ImportFiles(fileNames);
        }

        public void ImportFolder(string folderName)
        {
            EnsureFileOperationsAvailable();

            m_FileOperations.ImportFolder(folderName);
        }

        /// <summary>
        /// Finds a subfolder in the current folder with the given ID
        /// </summary>
        /// <param name="folderId"></param>
        /// <returns></returns>
        public UIRepositoryFolderTreeNodeBase NavigateToSubFolder(Guid folderId)
        {
            if (folderId == Guid.Empty)
            { throw new ArgumentNullException("folderId", "No folder Id was provided."); }

            // Child folder nodes may only exist once the node is expanded, so the search expands
            // first before walking Nodes.
            if (IsExpanded == false)
            {
                Expand();
            }

            UIRepositoryFolderTreeNodeBase match = null;
            // Only direct children are searched, and the first folder or search folder with a
            // matching Id wins. Null means nothing matched.
            foreach (TreeNode node in Nodes)
            {
                UIRepositoryFolderTreeNode folderNode = node as UIRepositoryFolderTreeNode;
                UIRepositorySearchFolderTreeNode searchNode = node as UIRepositorySearchFolderTreeNode;

                if (folderNode != null && folderNode.Id == folderId)
                {
                    match = folderNode;
                    break;
                }

                if (searchNode != null && searchNode.Id == folderId)
                {
                    match = searchNode;
                    break;
                }
            }

            return match;
        }

        /// <summary>
        /// Downloads the specified sessions
        /// </summary>
        /// <param name="sessionIds">A list of the sessions to download</param>
        /// <returns>True if successfully completed, False if cancelled</returns>
        public bool DownloadSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return OnDownloadSessions(sessionIds);
        }

        /// <summary>
        /// Exports the specified sessions
        /// </summary>
        /// <param name="sessionIds">A list of the sessions to export</param>
        public void ExportSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            OnExportSessions(sessionIds);
        }

        /// <summary>
        /// Remove the specified sessions
        /// </summary>
        /// <param name="sessionIds">The list of sessions to remove</param>
        /// <returns>True if successfully completed, False if cancelled</returns>
        public bool RemoveSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return OnRemoveSessions(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as having been read
        /// </summary>
        /// <param name="sessionIds">The list of sessions to mark as read</param>
        /// <returns>True if successfully completed, False if cancelled</returns>
        public bool MarkSessionsRead(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return OnMarkSessionsRead(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as having been unread
        /// </summary>
        /// <param name="sessionIds">The list of sessions to mark as unread</param>
        /// <returns>True if successfully completed, False if cancelled</returns>
        public bool MarkSessionsUnread(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return OnMarkSessionsUnread(sessionIds);
        }

        /// <summary>
        /// Specifies the sessions that can be displayed in the current folder and its sub-folders
        /// </summary>
        /// <remarks>This is the master list of available sessions. Sub-folders have their own collections that are specific to them, normally inheriting from us</remarks>
        public SessionSummaryCollection Sessions
        {
            get
            {
                // The collection is built lazily on first access, so the parent chain must already
                // be in place when this is first read.
                EnsureInitialized();

                return m_Sessions;
            }
        }

        /// <summary>
        /// Gets the packages node from the folder.
        /// The tree's packages node does not follow the normal convention for getting the
        /// packages node, but only returns that node itself when it is not the root node.
        /// </summary>
        internal UIPackagesTreeNode PackagesNode { get { return m_BaseTreeNode.PackagesNode; } }

        protected override void OnClosed()
        {
            base.OnClosed();

            // Dispose the session collection when the node closes. EnsureInitialized will
            // rebuild it on next use, because m_Initialized is cleared.
            if (m_Sessions != null)
            { 
                m_Sessions.Dispose();
                m_Sessions = null;
            }
            m_Initialized = false;
        }
        
        protected override void OnRegistered()
        {
            base.OnRegistered();
        }

        protected virtual RepositoryFolder OnNewFolder()
        {
            return null;
        }

        protected virtual bool OnDownloadSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.DownloadSessions(sessionIds);
        }

        protected virtual void OnExportSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            m_BaseTreeNode.Export(null, sessionIds);
        }

        protected virtual bool OnRemoveSessions(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.RemoveSessions(sessionIds);
        }

        protected virtual bool OnMarkSessionsRead(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.MarkSessionsRead(sessionIds);
        }

        protected virtual bool OnMarkSessionsUnread(System.Collections.Generic.IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.MarkSessionsUnread(sessionIds);
        }

        protected virtual bool OnDeleteFolder()
        {
            return false;
        }

        protected override IUIView OnOpenView(string viewName)
        {
            UIRepositoryFolderView folderView = null;

            if (string.IsNullOrEmpty(viewName))
            {
                folderView = new UIRepositoryFolderView(this);

                folderView.BarManager = TreeView.BarManager;

                folderView.SessionsDownload += UIView_SessionsDownload;
                folderView.SessionsExport += UIView_SessionsExport;
                folderView.SessionsOpen += UIView_SessionsOpen;
                folderView.SessionsOpenFullScreen += UIView_SessionsOpenFullScreen;
                folderView.SessionsRemove += UIView_SessionsRemove;
                folderView.SessionsMarkRead += UIView_SessionsMarkRead;
                folderView.SessionsMarkUnread += UIView_SessionsMarkUnread;
            }

            return folderView;
        }

        protected virtual void OnPackageExport(object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            string fileName = (string)arguments.State;

            // Remember the caller's setting so the finally block can restore it even when the
            // export fails or finds no sessions.
            bool suppressAutoDisplay = PackagesNode.SuppressAutoDisplay;

            try
            {
                //disable the automatic display of a loaded package
                PackagesNode.SuppressAutoDisplay = true;

                using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Exporting Package", 3))
                {
                    //first off, let's figure out what sessions we'll export, it's all the sessions in the current and nested sub folders
                    Guid[] sessionIds = Sessions.Select(s => s.Id).ToArray();

                    // An empty folder shows a message instead of writing an empty package file.
                    if (sessionIds.Length == 0)
                    {
                        XtraMessageBox.Show("There are no sessions in the selected folder eligible for export",
                                            "No Sessions to Export", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        //Create the new package and get the link for the current folder structure
                        Package export = new Package();
                        // A null folder list means the copy link carries only the chosen session
                        // ids.
                        RepositoryCopyLink copyLink = m_BaseTreeNode.Repository.CreateCopyLink(null, sessionIds);

                        // The monitor was created with 3 steps: copying is step 1 and saving is
                        // step 2.
                        monitor.Update("Copying Repository", 1);

                        //do the actual copying
                        export.PerformCopy(arguments.ProgressMonitors, copyLink);

                        monitor.Update("Saving Package", 2);

                        //now we can actually save it...
                        export.Save(arguments.ProgressMonitors, fileName);
                    }
                }
            }
            finally
            {
                PackagesNode.SuppressAutoDisplay = suppressAutoDisplay;
            }
        }
        
        protected override void OnRefresh()
        {
            Text = Caption;
        }

        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            contextMenu.AddCommand("New", MenuKeyCreateNewFolder, true).Item.ItemClick += uicNewFolder_Click;
            contextMenu.AddCommand("Rename", MenuKeyFolderRename).Item.ItemClick += uicRenameFolder_Click;
            contextMenu.AddCommand("Delete", MenuKeyFolderDelete).Item.ItemClick += uicDeleteFolder_Click;

            contextMenu.AddCommand("Merge Files", MenuKeyImportFile, true).Item.ItemClick += (sender, args) => ImportFiles();
            contextMenu.AddCommand("Merge Folder", MenuKeyImportFolder).Item.ItemClick += (sender, args) => ImportFolder();
            contextMenu.AddCommand("Export", MenuKeyExportPackage).Item.ItemClick += (sender, args) => ExportPackage();
            contextMenu.AddCommand("Mark all as Read", MenuKeyMarkSessionRead, true).Item.ItemClick +=uicMarkSessionRead_Click; ;

            // Add-in session commands are only merged into the menu when some add-in supplies
            // them. Their position between Mark all as Read and Refresh comes from this call
            // order.
            if (m_BaseTreeNode.AddInManager.HaveSessionCommands)
            {
                m_BaseTreeNode.ContextMenuCommandManager.ContextMenuConfigure(new ContextMenuEventArgs(contextMenu), ContextMenu_CommandClick);
            }

            contextMenu.AddCommand("Refresh", MenuKeyRefresh, true).Item.ItemClick += uicRefresh_Click;
            contextMenu.AddCommand("Properties", MenuKeyProperties, true).Item.ItemClick += uicProperties_Click;
        }

        protected override void OnContextMenuShow(PopupMenu contextMenu)
        {
            if (m_BaseTreeNode.AddInManager.HaveSessionCommands)
            {
                // Add-in commands are given every session in this folder, which forces the
                // collection to initialize when the menu opens.
                m_BaseTreeNode.ContextMenuCommandManager.ContextMenuDisplay(Sessions, new ContextMenuEventArgs(contextMenu));
            }
        }

        protected void DisplayFolder(RepositoryFolder folder)
        {
            m_BaseTreeNode.CreateFolderNode(this, folder);
        }

        protected System.Collections.Generic.List<Guid> GetSessionIds()
        {
            return Sessions.Select(s => s.Id).ToList();
        }

        private void EnsureFileOperationsAvailable()
        {
            if (m_FileOperations == null)
            {
                m_FileOperations = OnFileOperationsCreate();
            }
        }

        private void EnsureInitialized()
        {
            //Nothing to do if we're already initialized...
            if (m_Initialized)
            {
                return;
            }

            // The flag is set before OnInitialize runs, so a throw or re-entry will not initialize
            // again; a failed initialization is never retried.
            m_Initialized = true;

            OnInitialize(ref m_Sessions);

            // Subclasses must assign the collection in OnInitialize; a null result is treated as a
            // fatal error.
            if (m_Sessions == null)
            {
                throw new GarvatecException("No sessions collection is avaialble after initialization was completed.");
            }
        }

        protected abstract void OnInitialize(ref SessionSummaryCollection sessions);
        protected abstract RepositoryFileOperations OnFileOperationsCreate();

        private void ContextMenu_CommandClick(object sender, ItemClickEventArgs e)
        {
            Monitor.AddIn.SessionCommand command = e.Item.Tag as Monitor.AddIn.SessionCommand;

            if (command != null)
            {
                //Timing issue, there's a brief period where the data sources on the grid are being zeroed out, and if our file operations window
                //tried to access them then it errors. This is the interim fix - don't click until the other is done.
                using (new WaitCursorManager(TreeView))
                {
                    try
                    {
                        m_BaseTreeNode.ContextMenuCommandManager.ContextMenuProcess(Sessions, command);
                    }
                    catch (Exception exception)
                    {
                        // Failures in an add-in are reported instead of rethrown, so a faulty
                        // add-in cannot bring down the tree view.
                        Log.ReportException(0, exception, null, "Loupe.Add Ins", true, true);
                    }
                }
            }
        }

        private void UIView_SessionsDownload(object sender, SelectedItemsEventArgs<Guid> e)
        {
            DownloadSessions(e.SelectedItems);
        }

        private void UIView_SessionsExport(object sender, SelectedItemsEventArgs<Guid> e)
        {
            ExportSessions(e.SelectedItems);
        }

        private void UIView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                DisplaySession(id, false);
            }
        }

        private void UIView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                DisplaySession(id, true); //full screen = true.
            }
        }

        private void UIView_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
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

        private void uicDeleteFolder_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            DeleteFolder();
        }

        private void uicNewFolder_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            AddFolder();
        }

        private void uicRenameFolder_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            BeginEdit();
        }

        private void uicRefresh_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Refresh(true);
        }

        private void uicProperties_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            OpenView(ViewProperties);
        }
        
        private void uicMarkSessionUnread_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            System.Collections.Generic.List<Guid> sessionIds = GetSessionIds();

            // An empty folder is skipped so no repository call is made for zero sessions.
            if (sessionIds.Count > 0)
            {
                MarkSessionsUnread(sessionIds);
            }
        }

        private void uicMarkSessionRead_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            System.Collections.Generic.List<Guid> sessionIds = GetSessionIds();

            if (sessionIds.Count > 0)
            {
                MarkSessionsRead(sessionIds);
            }
        }
    }
}
