using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using DevExpress.XtraBars;
using Garvatec.Analyst;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// Tree node for a static repository folder: shows its subfolders as child nodes, its sessions
    /// as content, and keeps both in step with the folder's change events.
    /// </summary>
    public class UIRepositoryFolderTreeNode 
        : UIRepositoryFolderTreeNodeBase, IUIRepositoryTreeNode
    {
        private const string LogCategory = "Garvatec.User Interface.Repository Viewer";
        private readonly RepositoryFolder m_Folder;

        /// <summary>
        /// The base is passed true here, where the search folder node passes false.
        /// </summary>
        public UIRepositoryFolderTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, RepositoryFolder folder)
            : base(container, baseNode, true)
        {
            // Label editing is on so a folder can be renamed in place; OnEndEdit commits the new
            // name.
            AllowLabelEdit = true;

            m_Folder = folder;
            Text = Caption;

            //if we have no subfolders expand immediately to display the sessions.
            if (m_Folder.SubFolders.Count == 0)
                Expand();

            // These subscriptions hold this node alive through the folder's events, so OnClosed
            // must detach both or a closed node will keep reacting to folder changes.
            m_Folder.SubFolders.CollectionChanged += SubFolders_CollectionChanged;
            m_Folder.PropertyChanged += m_Folder_PropertyChanged;
        }

        #region IUIRepositoryTreeNode Members

        /// <summary>
        /// Updates the specified available commands.
        /// </summary>
        /// <param name="availableCommands">The available commands.</param>
        public void UpdateAvailableCommands(RepositoryUiCommands availableCommands)
        {
            //we always enable import for folders
            availableCommands.ImportFilesEnabled = true;
            availableCommands.ImportFolderEnabled = true;

            //and if we are in a package we enable package commands
            if (Repository is Package)
            {
                availableCommands.ClosePackageEnabled = true;
                availableCommands.SavePackageEnabled = true;
                availableCommands.SavePackageAsEnabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Returns the resource identifier of the folder this node represents
        /// </summary>
        public Guid Id
        {
            get
            {
                return m_Folder.Id;
            }
        }

        /// <summary>
        /// Gets the caption, which is also the requested name for this folder
        /// </summary>
        protected override String Caption
        {
            get
            {
                return m_Folder.Name;
            }
        }

        /// <summary>
        /// Called when the node is closed, releases the folder event subscriptions.
        /// </summary>
        protected override void OnClosed()
        {
            // The guard keeps closing safe on a node whose folder was never assigned.
            if (m_Folder != null)
            {
                m_Folder.SubFolders.CollectionChanged -= SubFolders_CollectionChanged;
                m_Folder.PropertyChanged -= m_Folder_PropertyChanged;
            }
        }

        /// <summary>
        /// Called when this folder should be deleted.
        /// </summary>
        protected override bool OnDeleteFolder()
        {
            // Removal goes through the folder; the node itself is taken out of the tree when the
            // parent's SubFolders collection raises Removed.
            m_Folder.Remove();
            return true;
        }

        /// <summary>
        /// Called to initialize this node as having no children.
        /// </summary>
        /// <remarks>If this child is a directory, it should just load a list of subdirectories.  If this child is a
        /// session, it should just load a list of the log files.  Any desired work to get actual the child nodes should
        /// be handled in LoadChildren.  This initialization should focus almost entirely on preparing the node to support
        /// a view being opened for the node.  For example, parent nodes don't need to know about their children but
        /// session  nodes do need to know about the log files so that views of the sessions don't have to request the log
        /// file detail immediately.  Also, many directories will not end up needing to know what their
        /// children are and so won't need any initialization beyond that which it receives when it's constructed.</remarks>
        protected override void OnInitialize(ref SessionSummaryCollection sessions)
        {
            // Sessions are read from the folder directly, with no query, so a static folder shows
            // exactly its own membership.
            sessions = m_Folder.Sessions;
        }

        /// <summary>
        /// Removes the specified sessions from this folder
        /// </summary>
        /// <returns>True if the folder was changed, otherwise false</returns>
        protected override bool OnRemoveSessions(IList<Guid> sessionIds)
        {
            bool changed = false;
            bool isOrphaned;

            DialogResult dialogResult;

            // The dialog reports both whether to proceed and whether the sessions would be left in
            // no folder at all, which decides delete versus remove.
            using (RemoveSessionConfirmDialog confirmDialog = new RemoveSessionConfirmDialog())
            {
                dialogResult = confirmDialog.ConfirmRemove(sessionIds, out isOrphaned);
            }

            if (dialogResult == DialogResult.OK)
            {
                //Delete those sessions that need to be deleted, remove those that need to be removed
                if (isOrphaned)
                {
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPerformDelete, new AsyncTaskArguments("Deleting Sessions...", sessionIds));
                    }
                }
                else
                {
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPerformRemove, new AsyncTaskArguments("Removing Sessions...", sessionIds));
                    }
                }

                // Runs only after the progress dialog has finished, so the refresh sees the
                // completed removal; session counts in parent folders change too, so the whole
                // chain up to the root is refreshed.
                InvalidateDataToRoot();

                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Invokes the view with the matching viewName.
        /// </summary>
        protected override IUIView OnOpenView(String viewName)
        {
            IUIView newView = base.OnOpenView(viewName);

            if (newView == null)
            {
                if (viewName == ViewProperties)
                    newView = new RepositoryFolderPropertiesDialog(m_Folder);
            }

            return newView;
        }

        /// <summary>
        /// Called asynchronously when doing a package export.
        /// </summary>
        protected override void OnPackageExport(object state)
        {
            // Runs on a worker thread: args.State carries the target package file path set by the
            // caller.
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            String packageFile = (String)args.State;

            bool oldSuppress = PackagesNode.SuppressAutoDisplay;
            try
            {
                //when we create the package to copy our folder into, its path changes and it would try to tell
                //the Packages Node to display it, which we don't want - if this is an existing package we want it
                //to remain closed, or if it's a saveas operation we don't want the old package reopening
                PackagesNode.SuppressAutoDisplay = true;

                // The monitor is sized to 3 steps; the two Update calls move it to 1 and 2 of 3.
                using (ProgressMonitor monitor = args.ProgressMonitors.NewMonitor(this, "Exporting Folder to Package", 3))
                {
                    Package package = new Package();
                    RepositoryCopyLink copyLink = Repository.CreateCopyLink(m_Folder);

                    monitor.Update("Copying Folder to Package", 1);
                    package.PerformCopy(args.ProgressMonitors, copyLink);

                    monitor.Update("Saving Package", 2);
                    package.Save(args.ProgressMonitors, packageFile);
                }
            }
            finally
            {
                // Restored in finally so a failed copy or save cannot leave the Packages node
                // suppressing display for later, unrelated packages.
                PackagesNode.SuppressAutoDisplay = oldSuppress;
            }
        }

        /// <summary>
        /// Called when we need to create a new folder.  
        /// </summary>
        protected override RepositoryFolder OnNewFolder()
        {
            RepositoryFolder newFolder = null;
            // Defaults handed to the dialog by ref; it overwrites them only when the user
            // confirms.
            RepositoryFolderType folderType = RepositoryFolderType.Static;

            String folderName = String.Empty;
            String folderFilter = String.Empty;

            using (NewFolderDialog newFolderDialog = new NewFolderDialog())
            {
                // The sibling collection is passed so the dialog can check the new name against
                // existing subfolders.
                if (newFolderDialog.NewFolder(Repository, m_Folder.SubFolders, ref folderName, ref folderType, ref folderFilter))
                {
                    // Adding to SubFolders raises CollectionChanged, which is what puts the new
                    // node in the tree, so nothing is displayed here.
                    newFolder = m_Folder.SubFolders.Add(folderName, folderType, folderFilter);
                }
            }

            return newFolder;
        }

        /// <summary>
        /// Called once a node has finished loading.
        /// </summary>
        protected override void OnLoad()
        {
            // Base loading first, then one child node per existing subfolder; later additions
            // arrive through SubFolders_CollectionChanged.
            base.OnLoad();

            foreach (RepositoryFolder folder in m_Folder.SubFolders)
            {
                DisplayFolder(folder);
            }
        }

        /// <summary>
        /// Attempts to commit a name change on the folder.
        /// </summary>
        protected override bool OnEndEdit(string newLabel)
        {
            // Returning true means this method has dealt with the edit, so an invalid name is
            // rejected and the old label stays.
            if (m_Folder.IsValidName(newLabel) == false)
                return true;

            //all that we need to do is update our name accordingly and then the rest basically takes care of itself.
            try
            {
                // Assigning Name raises PropertyChanged, which updates Text through
                // m_Folder_PropertyChanged.
                m_Folder.Name = newLabel;
                m_Folder.Save();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to commit name change", "Unable to commit the name change to {0} for folder {1} due to database error ({2}): {3}", newLabel, m_Folder.Id, ex.GetType().FullName, ex.Message);
                // Text still holds the old label here, so this restores the folder's in-memory
                // name after the save failed.
                m_Folder.Name = Text;
                return true; //we're taking responsibility for the change
            }

            // False lets the tree view accept the edited label as typed.
            return false;
        }

        /// <summary>
        /// Creates and returns an IUIFileOperations object for this folder
        /// </summary>
        /// <returns>Returns the created IUIFileOperations</returns>
        protected override RepositoryFileOperations OnFileOperationsCreate()
        {
            return new RepositoryFileOperations(Repository, PackagesNode, m_Folder);
        }

        /// <summary>
        /// Sets the allowed Drag-and-drop effects for a drag event on this node.  This node is a valid
        /// drag-and-drop target when moving or copying sessions from one folder to another so mouse-down indicates
        /// enabling those drag-and-drop features, but right-button drag drop is also enabled for linking sessions
        /// when so much session data has been collected already that it would be ridiculous to copy it and keeping
        /// them tightly linked is more desirable and kinder to disk resources
        /// </summary>
        protected override void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            // Left drag offers copy or move; right drag offers every effect, link included. Other
            // buttons leave the caller's value.
            if (mouseButton == MouseButtons.Left)
                allowedEffects = DragDropEffects.Copy | DragDropEffects.Move;
            else if (mouseButton == MouseButtons.Right)
                allowedEffects = DragDropEffects.All;

            // Only build the copy link when some effect is allowed, since creating it is wasted
            // work for a refused drag.
            if (allowedEffects != DragDropEffects.None)
                serializedItem = Repository.CreateCopyLink(m_Folder);
        }

        /// <summary>
        /// Handles the drag over logic for this node, implementing whatever domain logic is reasonable
        /// given the items being dragged over the node, the key state, and the effect.
        /// </summary>
        protected override void OnDragOver(object serializedData, DragDropEffects allowedEffects, int keyState, ref DragDropEffects effect)
        {
            // A read-only repository accepts no drop of any kind.
            if (Repository.IsReadOnly)
            {
                effect = DragDropEffects.None;
                return;
            }

            DataObject dataObject = (DataObject) serializedData;

            RepositoryCopyLink copyLink = dataObject.GetData(typeof(RepositoryCopyLink)) as RepositoryCopyLink;

            // No copy link means this is not a repository drag; only dropped files are accepted,
            // and only as a copy (import).
            if (copyLink == null)
            {
                if (dataObject.GetDataPresent(DataFormats.FileDrop))
                    effect = allowedEffects & DragDropEffects.Copy;
                else
                    effect = DragDropEffects.None;
            }
            else if (copyLink.RepositoryName == Repository.Name)
            {
                effect = allowedEffects & (DragDropEffects.Copy | DragDropEffects.Move);
            }
            else
            {
                // Across repositories only a copy is offered, so a drag can never remove sessions
                // from another repository.
                effect = allowedEffects & DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Implements the requested domain logic on the drag drop event.  In this case, the event is enabled and will be performed 
        /// either as a copy or a move.  Copy will occur when we are dragging the sessions into our folder from some
        /// other repository, move will occur when they originated in this repository and in that case Effect specifies Move and
        /// we perform some additional actions after the move.
        /// </summary>
        protected override void OnDragDrop(object serializedData, DragDropEffects allowedEffects, int keyState, DragDropEffects effect)
        {
            DataObject dataObject = (DataObject) serializedData;

            RepositoryCopyLink copyLink = dataObject.GetData(typeof(RepositoryCopyLink)) as RepositoryCopyLink;

            if (copyLink == null)
            {
                //assume we're receiving a list of files but make sure the type checks out just to be sure
                String[] fileList = (String[])dataObject.GetData(DataFormats.FileDrop);

                if (fileList != null)
                {
                    ImportFiles(fileList);
                }
            }
            else if ((effect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                using (UIProgressDialog progressDialog = new UIProgressDialog())
                {
                    progressDialog.Execute(AsyncPerformMove, new AsyncTaskArguments("Moving Sessions...", copyLink));

                    InvalidateDataToRoot();
                }
            }
            else if ((effect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                using (UIProgressDialog progressDialog = new UIProgressDialog())
                {
                    progressDialog.Execute(AsyncPerformCopy, new AsyncTaskArguments("Copying Sessions...", copyLink));

                    InvalidateDataToRoot();
                }
            }
        }

        #region Child Node Commands

        /// <summary>
        /// Progress-dialog worker that deletes sessions from the whole repository; args.State holds
        /// the session id list.
        /// </summary>
        private void AsyncPerformDelete(Object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            IList<Guid> sessionIds = (IList<Guid>)args.State;

            // A single id uses the single-session overload, so no array copy is made.
            if (sessionIds.Count == 1)
            {
                Repository.Remove(args.ProgressMonitors, sessionIds[0]);
            }
            else
            {
                //we have to craft a new list because the original is owned by the tree view which will be cleared
                //while we're working
                Guid[] sessionIdsCopy = new Guid[sessionIds.Count];
                sessionIds.CopyTo(sessionIdsCopy, 0);

                Repository.Remove(args.ProgressMonitors, sessionIdsCopy);
            }
        }

        /// <summary>
        /// Progress-dialog worker that takes the sessions out of this folder only, by passing
        /// m_Folder.Id.
        /// </summary>
        private void AsyncPerformRemove(Object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            IList<Guid> sessionIds = (IList<Guid>)args.State;

            if (sessionIds.Count == 1)
            {
                Repository.Remove(args.ProgressMonitors, sessionIds[0], m_Folder.Id);
            }
            else
            {
                //we have to craft a new list because the original is owned by the tree view which will be cleared
                //while we're working
                Guid[] sessionIdsCopy = new Guid[sessionIds.Count];
                sessionIds.CopyTo(sessionIdsCopy, 0);

                Repository.Remove(args.ProgressMonitors, sessionIdsCopy, m_Folder.Id);
            }
        }

        private void AsyncPerformCopy(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            RepositoryCopyLink copyLink = (RepositoryCopyLink)args.State;

            m_Folder.PerformCopy(args.ProgressMonitors, copyLink);
        }

        private void AsyncPerformMove(object state)
        {
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            RepositoryCopyLink copyLink = (RepositoryCopyLink)args.State;

            m_Folder.PerformMove(args.ProgressMonitors, copyLink);
        }

        #endregion

        /// <summary>
        /// Refreshes this node and then each ancestor folder node in turn, stopping at the first
        /// parent that is not a folder node such as the repository node.
        /// </summary>
        private void InvalidateDataToRoot()
        {
            OnRefresh();

            UIRepositoryFolderTreeNode parentNode = Parent as UIRepositoryFolderTreeNode;
            
            if (parentNode != null)
                parentNode.InvalidateDataToRoot();
        }

        private void m_Folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Folder events can be raised off the UI thread; the handler re-runs itself on the
            // tree view's thread before touching any nodes.
            if (TreeView.InvokeRequired)
            {
                PropertyChangedEventHandler simpleHandler = m_Folder_PropertyChanged;
                TreeView.Invoke(simpleHandler, new[] { sender, e });
                return;
            }

            switch (e.PropertyName)
            {
                case "ParentFolder":
                    //handle a change of our parent folder by removing ourselves from our current parent and adding ourselves to
                    //the corresponding RepositoryNode
                    TreeNode parentNode;
                    
                    // A null parent id means the folder now sits at the repository root.
                    if (m_Folder.ParentFolderId == null)
                        parentNode = RepositoryNode;
                    else
                        parentNode = RepositoryNode.GetFolder(m_Folder.ParentFolderId.Value);

                    // Remove must come before Add, since a tree node cannot belong to two parents
                    // at once.
                    Remove();
                    parentNode.Nodes.Add(this);
                    break;

                case "Name":
                    Text = m_Folder.Name;
                    break;
            }
        }

        private void SubFolders_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder> e)
        {
            if (TreeView.InvokeRequired)
            {
                EventHandler<CollectionChangedEventArgs<RepositoryFolderCollection, RepositoryFolder>> simpleHandler = SubFolders_CollectionChanged;
                TreeView.Invoke(simpleHandler, new[] { sender, e });
                return;
            }

            //if we haven't loaded children we will ignore events because our collection doesn't be represented in our tree view and
            //this might not work anyway.  If we do get unloaded later we  will be reconstructed anyway
            if ((ChildrenLoaded == false))
                return;

            switch (e.Action)
            {
                case CollectionAction.NoChange:
                case CollectionAction.Updated:
                    break;

                case CollectionAction.Added:
                    DisplayFolder(e.Subject);
                    break;

                case CollectionAction.Removed:
                    UIRepositoryFolderTreeNodeBase removeNode = null;
                    
                    Guid nodeId = e.Subject.Id;
                    // Only the first node whose folder id matches is removed; session nodes and
                    // other node types are passed over.
                    foreach (TreeNode node in Nodes)
                    {
                        UIRepositoryFolderTreeNode nodeFolder = node as UIRepositoryFolderTreeNode;
                        if (nodeFolder != null)
                        {
                            if (nodeFolder.Id == nodeId)
                            {
                                removeNode = nodeFolder;
                                break;
                            }

                            continue;
                        }

                        UIRepositorySearchFolderTreeNode nodeSearchFolder = node as UIRepositorySearchFolderTreeNode;
                        if ((nodeSearchFolder != null) && (nodeSearchFolder.Id == nodeId))
                        {
                            removeNode = nodeSearchFolder;
                            break;
                        }
                    }

                    if (removeNode != null)
                    {
                        TreeView.RemoveNode(removeNode);
                        InvalidateDataToRoot(); //only invalidate if we actually did something
                    }
                    break;

                case CollectionAction.Cleared:
                    // Only folder and search folder children are removed; session nodes are left
                    // in place.
                    TreeNode[] childNodes = new TreeNode[Nodes.Count];
                    Nodes.CopyTo(childNodes, 0);
                    foreach (TreeNode node in childNodes)
                    {
                        if ((node is UIRepositoryFolderTreeNode) || (node is UIRepositorySearchFolderTreeNode))
                        {
                            TreeView.RemoveNode((UITreeNode)node);
                        }
                    }
                    InvalidateDataToRoot();
                    break;

                default:
                    // Any action not listed above is rejected so a new collection action cannot be
                    // silently ignored.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
