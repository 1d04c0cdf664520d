using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

#pragma warning disable 1591

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents a single Log Message Repository
    /// </summary>
    public class UILocalRepositoryTreeNode : UITreeNode
    {
        #region Private Fields

        /// <summary>
        /// Category under which this node's error, exception and cancellation messages are written
        /// to the log.
        /// </summary>
        private const string LogCategory = "Garvatec.User Interface.Repository Viewer";

        protected const string MenuKeyExportPackage = "ftnExportPackage";
        protected const string MenuKeyRefresh = "ftnRefresh";
        protected const string ViewProperties = "properties";
        protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";
        protected const string MenuKeyOpenFolderInExplorer = "ftnOpenFolderInExplorer";
        protected const string MenuKeyDeleteFolder = "ftnDelete";

        /// <summary>
        /// Every session operation, export and delete on this node goes through this one
        /// repository, fixed at construction.
        /// </summary>
        private readonly CollectionRepository m_Repository;
        private readonly RepositoryAddInManager m_RepositoryAddInManager;
        /// <summary>
        /// The two context menu managers are created lazily on first use and then reused for the
        /// life of the node.
        /// </summary>
        private ContextMenuSessionCommandManager m_ContextMenuCommandManager;
        private ContextMenuSessionSummaryViewManager m_ContextMenuViewManager;
        private UIStartTreeNode m_StartNode;
        private readonly object m_Lock = new object();
        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of UIRepositoryTreeNode.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="repository"></param>
        public UILocalRepositoryTreeNode(IUIContainer container, CollectionRepository repository)
            : base(container, true)
        {
            m_Repository = repository;

            // Display reads m_Repository, so the repository must be assigned before this call.
            Display();

            //and setup the context menu manager so we can quickly display its context menu later.
            m_RepositoryAddInManager = UIContext.AddInManager.GetRepositoryManager(m_Repository);

            // Any node that subscribes here must unsubscribe in OnClosed, or the application-level
            // event keeps the node alive and it keeps answering requests after closing.
            UIContext.DisplaySession += UIContext_DisplaySession;
        }

        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// Exports this repository to a new package file.
        /// </summary>
        public void Export()
        {
            ActionFileExport();
        }

        /// <summary>
        /// The repository this node refers to.
        /// </summary>
        public IAnalystRepository Repository
        {
            get
            {
                return m_Repository;
            }
        }

        /// <summary>
        /// Display the selected session to the user
        /// </summary>
        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            // Errors are logged with the session and repository names and then rethrown, so
            // callers still see the failure.
            try
            {
                //use the sessionId as the child node name
                //and include our full screen value
                var viewName = sessionId + "~" + fullScreenView;
                // The view name is the session id and the full screen flag joined by '~', for
                // example "0f8c...~True"; OnOpenView splits on '~' to recover both, so the two
                // formats must change together.
                return OpenView(viewName);
            }
            catch (Exception ex)
            {
                Log.Write(LogMessageSeverity.Error, LogWriteMode.Queued, ex, LogCategory, "Unable to open session due to an exception",
                                                        "Unable to open the session '{0}' in repository '{1}' due to an exception ({2}): {3}",
                                                        sessionId, m_Repository.Name, ex.GetType().FullName, ex.Message);

                throw;
            }
        }

        /// <summary>
        /// Deletes the Garvatec repository sessions in the list from storage and then refreshes the view.
        /// </summary>
        public bool RemoveSessions(IList<Guid> sessionIds)
        {
            using (RemoveSessionConfirmDialog dialog = new RemoveSessionConfirmDialog())
            {
                bool deleted = false;
                // Nothing is deleted and false is returned unless the user confirms the dialog.
                if (dialog.ConfirmRemove(sessionIds) == DialogResult.OK)
                {
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        //perform a delete
                        progressDialog.Execute(AsyncPerformDelete, new AsyncTaskArguments("Deleting Sessions...", sessionIds));

                        //refresh the view
                        Refresh(true);
                        // The result is true once the delete task has run and the view has been
                        // refreshed.
                        deleted = true;
                    }
                }
                return deleted;
            }
        }

        public bool MarkSessionsRead(IList<Guid> sessionIds)
        {
            using (UIProgressDialog progressDialog = new UIProgressDialog())
            {
                //perform a mark as read
                progressDialog.Execute(AsyncPerformSetSessionsNew, new AsyncTaskArguments("Updating Sessions...", new object[] { sessionIds, false }), false);

                // The view is refreshed after the update so the read state shown matches storage.
                Refresh(true);
            }

            // Always returns true, whatever the update did.
            return true;
        }

        public bool MarkSessionsUnread(IList<Guid> sessionIds)
        {
            using (UIProgressDialog progressDialog = new UIProgressDialog())
            {
                //perform a mark as unread
                progressDialog.Execute(AsyncPerformSetSessionsNew, new AsyncTaskArguments("Updating Sessions...", new object[] { sessionIds, true }), true);

                Refresh(true);
            }

            return true;
        }

        /// <summary>
        /// The collection of sessions contained in this repository
        /// </summary>
        public SessionSummaryCollection Sessions
        {
            get
            {
                return m_Repository.Sessions;
            }
        }

        internal RepositoryAddInManager AddInManager
        {
            get
            {
                return m_RepositoryAddInManager;
            }
        }

        /// <summary>
        /// Provides a command manager for the context menu so you can 
        /// add all the currently loaded command add-ins 
        /// </summary>
        internal ContextMenuSessionCommandManager ContextMenuCommandManager
        {
            get
            {
                if (m_ContextMenuCommandManager == null)
                {
                    m_ContextMenuCommandManager = new ContextMenuSessionCommandManager(m_RepositoryAddInManager.SessionCommands);
                }
                return m_ContextMenuCommandManager;
            }
        }

        /// <summary>
        /// Provides a view manager for the context menu so you can 
        /// add all the currently loaded view add-ins 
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
        /// The tree node for the packages list
        /// </summary>
        internal UIPackagesTreeNode PackagesNode
        {
            get
            {
                // Valid only after OnLoad has set m_StartNode; before that this throws a
                // NullReferenceException.
                return m_StartNode.PackagesNode;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// This method is called once this container (the node) has been closed either by the user closing the tab 
        /// interface or our container closing and we're now asking sub content (node) to also close.
        /// </summary>
        /// <param name="closeReason"></param>
        /// <param name="cancel">Set to true to abort the close process.</param>
        protected override void OnClosing(CloseReason closeReason, ref bool cancel)
        {
            //nothing to do here
        }

        /// <summary>
        /// This method is called once this container (e.g. the node) has been closed either by the user closing the 
        /// tab interface or our container closing. All the sub content (views) should also have been closed by now.
        /// </summary>
        protected override void OnClosed()
        {
            UIContext.DisplaySession -= UIContext_DisplaySession;
        }

        /// <summary>
        /// Called when another object is dragged over this tree node.
        /// </summary>
        /// <param name="serializedData">A DataObject with the serialized data when the drag event was initiated.</param>
        /// <param name="allowedEffects">The specific drag drop effects allowed.</param>
        /// <param name="keyState">Indicates the current state of the mouse buttons (whether the left, right or middle buttons are down) and the CTRL, SHIFT, and ALT keys.</param>
        /// <param name="effect">The resulting drag and drop effect code of drop result.</param>
        protected override void OnDragOver(object serializedData, DragDropEffects allowedEffects, int keyState, ref DragDropEffects effect)
        {
            effect = DragDropEffects.None;
        }

        protected override void OnLoad()
        {
            base.OnLoad();
            // This cast assumes the root of the tree view is always a UIStartTreeNode.
            m_StartNode = (UIStartTreeNode)TreeView.RootNode;
        }

        /// <summary>
        /// Called when the user elects to open one of our children nodes either by double-clicking on it or
        /// selecting it and clicking Open.
        /// </summary>
        /// <param name="viewName">The unique name of the view to be opened.  Null if no name was provided.</param>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView uiView = null;

            if (String.IsNullOrEmpty(viewName))
            {
                //this means the user is opening the repository node
                if (!ChildrenLoaded)
                {
                    // The children are loaded before the repository view is built from this node.
                    Expand();
                }
                //create the session view
                UILocalRepositoryView view = new UILocalRepositoryView(this);
                view.SessionsOpen += UIView_SessionsOpen;
                view.SessionsOpenFullScreen += UIView_SessionsOpenFullScreen;
                view.SessionsRemove += UIView_SessionsRemove;
                view.SessionsMarkRead += UIView_SessionsMarkRead;
                view.SessionsMarkUnread += UIView_SessionsMarkUnread;
                view.BarManager = TreeView.BarManager;

                uiView = view;
            }
            else if (viewName != ViewProperties)
            {
                //else they are opening a session, but what kind of session viewer?
                string[] split = viewName.Split('~');
                Guid sessionId = new Guid(split[0]);
                Boolean fullScreenView = Convert.ToBoolean(split[1]);

                uiView = new SessionViewerContext(Container, m_Repository, m_RepositoryAddInManager, sessionId, fullScreenView, null);
            }


            return uiView;
        }

        /// <summary>
        /// Called when the user initiates a refresh of the control (e.g. F5).
        /// </summary>
        protected override void OnRefresh()
        {
            // Only the caption is refreshed here, which is enough when the repository is renamed.
            Text = Caption;
        }

        /// <summary>
        /// Called when we need to complete the editing of the node label. User pressed Enter while editing the label.
        /// </summary>
        /// <param name="newLabel"></param>
        protected override bool OnEndEdit(string newLabel)
        {
            // Returning false rejects the edit, so the repository node can't be renamed from the
            // tree.
            return false;
        }

        /// <summary>
        /// Called when the user uses our mouse button to drag us around and our node supports DragDrop. My not be called
        /// at all depending on how the UI handles mouse behaviors.
        /// </summary>
        protected override void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref Object serializedItem)
        {
            if (mouseButton == MouseButtons.Left)
            {
                allowedEffects = DragDropEffects.Copy;
            }
            else if (mouseButton == MouseButtons.Right)
            {
                allowedEffects = DragDropEffects.Copy;
            }

            if (allowedEffects != DragDropEffects.None)
            {
                // The drag carries a copy link to the repository, not the sessions themselves.
                serializedItem = Repository.CreateCopyLink();
            }
        }
        /// <summary>
        /// Called when we need to create the context menu for this node.  Please setup your menu as desired.
        /// </summary>
        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            contextMenu.AddCommand("Delete", MenuKeyDeleteFolder, true).Item.ItemClick += uicDeleteFolder_Click;
            contextMenu.AddCommand("Open Folder in Windows Explorer", MenuKeyOpenFolderInExplorer, true).Item.ItemClick += uicOpenInExplorer_Click;

            contextMenu.AddCommand("Export", MenuKeyExportPackage, true).Item.ItemClick += uicExportPackage_Click;

            contextMenu.AddCommand("Mark all as Read", MenuKeyMarkSessionRead, true).Item.ItemClick += uicMarkSessionRead_Click;
            contextMenu.AddCommand("Refresh", MenuKeyRefresh, true).Item.ItemClick += uicRefresh_Click;
            contextMenu.AddCommand("Properties", MenuKeyRefresh, true).Item.ItemClick += uicProperties_Click;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Performs the actual package export process on an asynchronous thread.
        /// </summary>
        /// <param name="state"></param>
        private void AsyncPackageExport(Object state)
        {
            //get our parameters from our container object.
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;
            string fileName = (string)arguments.State;

            // The current setting is saved so the finally block restores it even when the export
            // throws.
            bool previousAutoDisplay = PackagesNode.SuppressAutoDisplay;
            try
            {
                //suppress the auto display of the package we're making so we don't get warnings about the locked file.
                PackagesNode.SuppressAutoDisplay = true;

                // The monitor has three steps; the copy reports step 1 and the save reports step
                // 2.
                using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Exporting Package", 3))
                {
                    //and setup the package we want to export to
                    Package package = new Package();
                    //copy the repository into the package
                    RepositoryCopyLink link = m_Repository.CreateCopyLink();

                    monitor.Update("Copying Repository", 1);
                    package.PerformCopy(arguments.ProgressMonitors, link);

                    //and then save it to its designated file.
                    monitor.Update("Saving Package", 2);
                    package.Save(arguments.ProgressMonitors, fileName);
                }
            }
            finally
            {
                //reset back to previous setting.
                PackagesNode.SuppressAutoDisplay = previousAutoDisplay;
            }
        }

        private void AsyncPerformDelete(Object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            //get our parameters from our container object.
            IList<Guid> sessionIds = (IList<Guid>)arguments.State;
            // A null list means nothing is deleted; the ids are copied into an array because
            // Remove takes an array.
            if (sessionIds == null)
            {
                return;
            }

            Guid[] idArray = new Guid[sessionIds.Count];
            sessionIds.CopyTo(idArray, 0);

            using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Deleting Sessions", 1))
            {
                //and perform the delete!
                Repository.Remove(arguments.ProgressMonitors, idArray);
            }
        }

        private void AsyncPerformSetSessionsNew(Object state)
        {
            AsyncTaskArguments arguments = (AsyncTaskArguments)state;

            //get our parameters from our container object.
            object[] args = (object[])arguments.State;

            // The arguments are positional: index 0 is the session id list and index 1 is the
            // new-session flag.
            IList<Guid> sessionIds = (IList<Guid>)args[0];
            var isNew = (bool)args[1];

            if (sessionIds == null)
            {
                return;
            }

            Guid[] idArray = new Guid[sessionIds.Count];
            sessionIds.CopyTo(idArray, 0);

            using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Updating Sessions", 1))
            {
                //and perform the operation!
                m_Repository.SetSessionsNew(arguments.ProgressMonitors, idArray, isNew);
            }
        }

        private string Caption
        {
            get
            {
                return m_Repository.Caption;
            }
        }

        private void Display()
        {
            Text = Caption;
            ToolTipText = m_Repository.Description;
            ImageKey = "folder_dynamic";
            SelectedImageKey = ImageKey;
            ExpandedImageKey = ImageKey;
        }

        private void ActionDelete()
        {
            try
            {
                m_Repository.Delete();
            }
            catch (IOException ex)
            {
                // Disk errors are shown to the user; any other exception is reported through the
                // log instead.
                XtraMessageBox.Show("Unable to delete the repository directory on disk:\r\n" + ex.Message, "Unable to Delete Repository", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Log.ReportException(LogMessageSeverity.None, ex, null, "Garvatec.User Interface.Repository View", true, false);
            }
        }

        private void ActionFileExport()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            // The node text is offered as the default file name.
            dialog.FileName = this.Text;

            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                using (CommandMetric performanceTracker = new CommandMetric("ActionPackageExport", "Exporting current node and its children as a new package.",
                                                                            "Completed exporting package"))
                {
                    //we are going to need to export the package - lets show the progress dialog
                    using (UIProgressDialog progressDialog = new UIProgressDialog())
                    {
                        progressDialog.Execute(AsyncPackageExport, new AsyncTaskArguments("Exporting sessions into package", dialog.FileName));
                    }
                }
            }
            else
            {
                Log.Write(LogMessageSeverity.Information, LogCategory, "Export operation not performed", "Cancelled because user clicked {0}", result.ToString());
            }
        }

        private void ActionOpenInExplorer()
        {
            try
            {
                // The repository name is passed to Explorer as the folder to open.
                Process.Start("explorer.exe", m_Repository.Name);
            }
            catch (Exception ex)
            {
                Log.RecordException(LogMessageSeverity.None, ex, null, "Garvatec.User Interface.Repository View", true);
            }
        }

        private List<Guid> GetSessionIds()
        {
            return m_Repository.Sessions.Select(s => s.Id).ToList();
        }

        /// <summary>
        /// Handles the notification that the user has issued a DisplaySession command at the application level.
        /// Our job is to decide if the request is for us and if so, display the session as directed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIContext_DisplaySession(object sender, DisplaySessionEventArgs e)
        {
            //are we the right repository?
            if (e.Repository == m_Repository)
            {
                //yes, display this repository and session specified
                DisplaySession(e.SessionId, false);
            }
        }

        private void Repository_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //we only care about property changes that may impact what the user sees,
            //everything else goes on behind the scenes.

            if (TreeView.InvokeRequired)
            {
                var d = new PropertyChangedEventHandler(Repository_PropertyChanged);
                TreeView.BeginInvoke(d, new object[] { sender, e });
                return;
            }

            // Only a caption change affects what is shown, so every other property is ignored.
            switch (e.PropertyName)
            {
                case "Caption":
                    //be sure to refresh our repository node.
                    Refresh(false);
                    break;
            }
        }

        /// <summary>
        /// Handler for when we need to open one or more sessions in the UIView. Display individual sessions but optimize
        /// for operations that are probably better done together.
        /// </summary>
        private void UIView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                DisplaySession(id, false);
            }
        }

        /// <summary>
        /// Handler for when we need to open one or more sessions in the UIView fullscreen.
        /// </summary>
        private void UIView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                DisplaySession(id, true);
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

        private void uicExportPackage_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionFileExport();
        }

        private void uicRefresh_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            Refresh(true);
        }

        private void uicProperties_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            OpenView(ViewProperties);
        }

        private void uicMarkSessionRead_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            var sessions = GetSessionIds();
            // An empty repository skips the progress dialog entirely.
            if (sessions.Count > 0)
            {
                MarkSessionsRead(sessions);
            }
        }

        private void uicOpenInExplorer_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionOpenInExplorer();
        }

        private void uicDeleteFolder_Click(Object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionDelete();
        }

        #endregion
    }
}
