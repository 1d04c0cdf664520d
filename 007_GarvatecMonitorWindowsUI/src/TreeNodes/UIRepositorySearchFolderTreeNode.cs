using System;
using System.ComponentModel;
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
    /// Tree node for a search folder: its content comes from the folder's select criteria rather
    /// than a fixed list, and it has no subfolders of its own.
    /// </summary>
    public class UIRepositorySearchFolderTreeNode 
        : UIRepositoryFolderTreeNodeBase, IUIRepositoryTreeNode
    {
        private const string LogCategory = "Garvatec.User Interface.Repository Viewer";
        private readonly RepositoryFolder m_Folder;

        public UIRepositorySearchFolderTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, RepositoryFolder folder)
            : base(container, baseNode, false)
        {
            // The null check comes first because every member of the node reads m_Folder.
            if (folder == null)
                throw new ArgumentNullException("folder");

            // The same icon is used in every state so a search folder looks the same whether
            // selected or expanded.
            ImageKey = "folder_search";
            SelectedImageKey = ImageKey;
            ExpandedImageKey = ImageKey;
            AllowLabelEdit = true;

            m_Folder = folder;
            Text = Caption;

            // Only PropertyChanged is subscribed because this node shows no subfolder collection;
            // OnClosed detaches it.
            m_Folder.PropertyChanged += m_Folder_PropertyChanged;
            // Logs the caption, filter clause and repository caption at Verbose level on creation.
            Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "New Search Folder created", "Caption: {0}\r\nFilter Clause:{1}\r\nRepository:{2}", Text, folder.SelectCriteria, baseNode.Repository.Caption);
        }

        #region IUIRepositoryTreeNode Members

        /// <summary>
        /// Updates the specified available commands.
        /// </summary>
        /// <param name="availableCommands">The available commands.</param>
        public void UpdateAvailableCommands(RepositoryUiCommands availableCommands)
        {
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
            base.OnClosed();

            if (m_Folder != null)
            {
                m_Folder.PropertyChanged -= m_Folder_PropertyChanged;
            }

        }

        /// <summary>
        /// Called when we are starting a drag/drop process so that it can validate the operation and provide data for it.
        /// </summary>
        /// <remarks>Generally implements link-only operations</remarks>
        protected override void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            // The same drag rules as a static folder: left drag allows copy or move, right drag
            // allows every effect.
            if (mouseButton == MouseButtons.Left)
                allowedEffects = DragDropEffects.Copy | DragDropEffects.Move;
            else if (mouseButton == MouseButtons.Right)
                allowedEffects = DragDropEffects.All;

            if (allowedEffects != DragDropEffects.None)
                serializedItem = Repository.CreateCopyLink(m_Folder);
        }

        /// <summary>
        /// Called once a node has finished loading.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            // Content is refreshed as soon as loading finishes so the search results show without
            // a manual refresh.
            OnRefresh();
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
            // Throws if this initialization path is ever reached.
            throw new NotImplementedException("search folders aren't implemented");
        }

        /// <summary>
        /// Called when this folder should be deleted.
        /// </summary>
        /// <returns>True if the folder was deleted, otherwise false.</returns>
        protected override bool OnDeleteFolder()
        {
            // Unlike the static folder, a failed remove is caught and logged, and false tells the
            // caller nothing was deleted.
            bool deleted = false;
            try
            {
                m_Folder.Remove();
                deleted = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, LogCategory, "Exception removing folder.", null);
            }

            return deleted;
        }

        /// <summary>
        /// Creates and returns an IUIFileOperations object for this folder
        /// </summary>
        /// <returns>Returns the created IUIFileOperations</returns>
        protected override RepositoryFileOperations OnFileOperationsCreate()
        {
            // Null is passed for the folder, so file operations are not tied to this search
            // folder.
            return new RepositoryFileOperations(Repository, PackagesNode, null);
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
            // Runs on a worker thread; args.State carries the package file path. Auto-display of
            // the package is not suppressed here, unlike the static folder export.
            AsyncTaskArguments args = (AsyncTaskArguments)state;
            String packageFile = (String)args.State;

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

        /// <summary>
        /// Called on context menu created
        /// </summary>
        protected override void OnContextMenuCreate(DevExpress.XtraBars.PopupMenu contextMenu)
        {
            base.OnContextMenuCreate(contextMenu);

            // The lookup assumes the base menu always contains the new-folder command; a null
            // result would throw on the next line.
            BarItem newFolderCommand = contextMenu.FindCommandByName(MenuKeyCreateNewFolder);

            //Override visibility to hidden - child files and folders can't create new folders, current behavior would infinitely recurse if this folder contained filter logic that captured the new folder
            newFolderCommand.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        /// <summary>
        /// Attempts to commit a name change on the folder.
        /// </summary>
        protected override bool OnEndEdit(string newLabel)
        {
            // Same rename rules as the static folder: an invalid name is refused, and a failed
            // save puts back the old name from Text.
            if (m_Folder.IsValidName(newLabel) == false)
                return true;

            //all that we need to do is update our name accordingly and then the rest basically takes care of itself.
            try
            {
                m_Folder.Name = newLabel;
                m_Folder.Save();
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to commit name change", "Unable to commit the name change to {0} for folder {1} due to database error ({2}): {3}", newLabel, m_Folder.Id, ex.GetType().FullName, ex.Message);
                m_Folder.Name = Text;
                return true; //we're taking responsibility for the change
            }

            return false;
        }

        private void m_Folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marshals to the UI thread before the node is moved or its text changed.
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
    }
}
