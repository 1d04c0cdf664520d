using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows;
using Garvatec.Windows.UI;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// This is the tree node that wraps around the add-in ala the UIRepositoryNode and UISessionTreeNode
    /// </summary>
    public class UIRepositoryAddInNode : UITreeNode
    {
        private const string LogCategory = @"Loupe.Add Ins.Repository Viewer";

        private IList<ISessionSummary> m_CachedSummaries;

        private readonly UIRepositoryTreeNode m_BaseTreeNode;
        private readonly RepositorySummaryViewExtension m_Extension;

        #region keys for menu items present in all themes
        /// <summary>The key for the import package menu item</summary>
        protected const string MenuKeyImportFile = "ftnImportFile";
        /// <summary>The key for the export package menu item</summary>
        protected const string MenuKeyExportPackage = "ftnExportPackage";
        /// <summary>The key for the refresh menu item</summary>
        protected const string MenuKeyRefresh = "ftnRefresh";
        /// <summary>The key for the mark session read menu item</summary>
        protected const string MenuKeyMarkSessionRead = "ftnMarkSessionRead";
        #endregion

        #region Construction and initialization

        /// <summary>Create an instance of the UIRepositoryAddInNode</summary>
        public UIRepositoryAddInNode(IUIContainer container, UIRepositoryTreeNode baseNode, RepositorySummaryViewExtension extension)
            : base(container, true)
        {
            if (baseNode == null)
                throw new ArgumentNullException("baseNode");

            m_BaseTreeNode = baseNode;
            m_Extension = extension;
            
            //Add in the icon if it exists:
            Icon addInIcon = extension.Icon;
            if (addInIcon == null)
            {
                //if there's no icon, use the default add in icon.
                ImageKey = "addin";
            }
            else
            {
                try
                {
                    //Add the add in icon ot the icon collection...
                    ImageList imageList = baseNode.TreeView.ImageList;
                    string key = extension.Name.ToLowerInvariant();
                    if (!imageList.Images.ContainsKey(key))
                    {
                        Image iconImage = FormTools.ScaleIcon(addInIcon, imageList.ImageSize);
                        imageList.Images.Add(key, iconImage);
                    }

                    ImageKey = key;
                }
                catch (Exception ex)
                {
                    //This would indicate a bug in our tree node, so we log it and fall back to the default icon.
                    Log.Write(LogMessageSeverity.Warning, LogWriteMode.Queued, ex, "Loupe.Add Ins", "Unable to render icon to image for tree node",
                        "While creating a repository add in node for an extension we weren't able to resize and format the image.\r\nException: {0}", ex.Message);
                    ImageKey = "addin";
                }
            }

            //Use the same thing for both...
            SelectedImageKey = ImageKey;
            Text = this.Caption;
        }
        #endregion

        #region Actions
        /// <summary>
        /// This is the internal action function that handles the user requesting that we export a
        /// pcakage.  Normally we invoke via the toolbar or the context menu and we pop up a modal dialog
        /// (from whcih we get the file name) before calling this function.
        /// </summary>
        /// <param name="fileName">The file that we will export to as a GLP.</param>
        private void ActionPackageExport(string fileName)
        {
            //ensure that we time the command
            using (CommandMetric command = new CommandMetric("ActionPackageExport",@"Exporting current node and its children as a new package.", "Completed exporting package"))
            {
                using (UIProgressDialog progressDialog = new UIProgressDialog())
                {
                    progressDialog.Execute(OnPackageExport,
                        new AsyncTaskArguments("Exporting sessions into package", fileName));
                }
            }
        }

        /// <summary>
        /// This is the internal action function that handles the user requesting an import.  Normally
        /// its called from the toolbar or the context menu after the user has picked the files in a modal dialog.
        /// </summary>
        /// <param name="fileNames">The array of files to be imported or merged into databases.</param>
        protected void ActionFileImport(string[] fileNames)
        {
            //ensure that we time the command
            using (CommandMetric command = new CommandMetric("ActionFileImport", @"Importing a file into the current node.", "Completed importing file"))
            {
                using (UIProgressDialog progressDialog = new UIProgressDialog())
                {
                    progressDialog.Execute(OnPackageImport,
                        new AsyncTaskArguments("Importing sessions into repository", fileNames));
                }
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The add in extension wrapped by this node.
        /// </summary>
        public RepositorySummaryViewExtension Extension
        {
            get
            {
                return m_Extension;
            }
        }

        /// <summary>
        /// The repository of the underlying repository node.
        /// </summary>
        public IPersistentRepository Repository
        {
            get
            {
                return m_BaseTreeNode.Repository;
            }
        }

        /// <summary>
        /// The repository node this add in node is attached to.
        /// </summary>
        public UIRepositoryTreeNode RepositoryNode
        {
            get
            {
                return m_BaseTreeNode;
            }
        }

        #endregion

        #region Overridable methods for a derived node

        /// <summary>
        /// Remove the specified sessions from the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to remove.</param>
        /// <returns>True if all sessions could be removed from the repository, false otherwise.</returns>
        /// <remarks>Note that all session may not be removeable.  For instance, currently open sessions
        /// or sessions already en route to the trash cannot be removed.</remarks>
        public bool RemoveSessions(IList<Guid> sessionIds)
        {
            return OnRemoveSessions(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as read in the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to remove.</param>
        /// <returns>True if all sessions could be read in the repository, false otherwise.</returns>
        /// <remarks>Mainly used for activity on an Express cache.</remarks>
        public bool MarkSessionsRead(IList<Guid> sessionIds)
        {
            return OnMarkSessionsRead(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as unread in the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to mark unread.</param>
        /// <returns>True if all sessions could be marked unread in the repository, false otherwise.</returns>
        /// <remarks>Mainly used for activity on an Express cache.</remarks>
        public bool MarkSessionsUnread(IList<Guid> sessionIds)
        {
            return OnMarkSessionsUnread(sessionIds);
        }

        /// <summary>
        /// Get the regular sessions folder.
        /// </summary>
        /// <returns>The list of regular sessions in the repository.</returns>
        public DataSet GetSessions()
        {
            return m_BaseTreeNode.Repository.GetSessions();
        }

        /// <summary>
        /// Get the regular sessions folder.
        /// </summary>
        /// <returns>The list of regular sessions in the repository.</returns>
        public SessionSummaryCollection Sessions
        {
            get
            {
                return ((IAnalystRepository)m_BaseTreeNode.Repository).Sessions;
            }
        }
        #endregion

        internal UIPackagesTreeNode PackagesNode
        {
            get
            {
                return m_BaseTreeNode.PackagesNode;
            }
        }

        /// <summary>
        /// Get the display caption for this repository.
        /// </summary>
        /// <returns>The type as text.</returns>
        protected string Caption
        {
            get
            {
                return m_Extension.Label;
            }
        }
        #region Mostly overridable methods for derived nodes

        /// <summary>
        /// Remove the specified sessions from the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to remove.</param>
        /// <returns>True if all sessions could be removed from the repository, false otherwise.</returns>
        /// <remarks>Note that all session may not be removeable.  For instance, currently open sessions
        /// or sessions already en route to the trash cannot be removed.</remarks>
        protected virtual bool OnRemoveSessions(IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.RemoveSessions(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as read in the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to remove.</param>
        /// <returns>True if all sessions could be read in the repository, false otherwise.</returns>
        /// <remarks>Mainly used for activity on an Express cache.</remarks>
        protected virtual bool OnMarkSessionsRead(IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.MarkSessionsRead(sessionIds);
        }

        /// <summary>
        /// Mark the specified sessions as unread in the cache.
        /// </summary>
        /// <param name="sessionIds">List of session ids to mark unread.</param>
        /// <returns>True if all sessions could be marked unread in the repository, false otherwise.</returns>
        /// <remarks>Mainly used for activity on an Express cache.</remarks>
        protected virtual bool OnMarkSessionsUnread(IList<Guid> sessionIds)
        {
            return m_BaseTreeNode.MarkSessionsUnread(sessionIds);
        }
        #endregion

        #region Events and Event Handling
        /// <summary>
        /// Display the specified session.
        /// </summary>
        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            return m_BaseTreeNode.DisplaySession(sessionId, fullScreenView);
        }

        /// <summary>
        /// Export the selected node (and any child nodes) as a package.
        /// </summary>
        public void ExportPackage()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            dialog.FileName = this.Text;

            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.ActionPackageExport(dialog.FileName);
            }
            else
            {
                //Just cancelled the operation...
                Log.Write(LogMessageSeverity.Information, LogCategory, "Export operation not performed",
                    "Cancelled because user clicked {0}", result.ToString());
            }
            
        }

        /// <summary>
        /// Import supported files into this repository.
        /// </summary>
        /// <remarks>pops up the open file dialog to select something</remarks>
        public void ImportFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
            dialog.DefaultExt = "glp";
            dialog.Multiselect = true;

            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.ActionFileImport(dialog.FileNames);
            }
            else
            {
                //Just cancelled the operation...
                Log.Write(LogMessageSeverity.Information, LogCategory, "Import operation not performed", 
                    "Cancelled because user clicked {0}", result.ToString());
            }
        }

        /// <summary>
        /// Open the default view for this node, wiring up its session events.
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            UIAddInRepositoryView view = null;
            if (string.IsNullOrEmpty(viewName))
            {
                view = new UIAddInRepositoryView(this);
                view.SessionsOpen += UIView_SessionsOpen;
                view.SessionsOpenFullScreen += UIView_SessionsOpenFullScreen;
                view.SessionsRemove += UIView_SessionsRemove;
                view.SessionsMarkRead += UIView_SessionsMarkRead;
                view.SessionsMarkUnread += UIView_SessionsMarkUnread;
            }

            return view;
        }
        
        protected virtual void OnPackageImport(object state)
        {
            var arguments = (AsyncTaskArguments)state;

            var fileNames = (string[])arguments.State;

            //We really don't want to do any persistence on the tree node while we're importing session data...
            bool suppressAutoDisplay = this.PackagesNode.SuppressAutoDisplay;
            try
            {
                this.PackagesNode.SuppressAutoDisplay = true;

                int workSize = fileNames.Length; //in files for now...just need some reference...
                using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Importing Files", workSize))
                {
                    int fileNum = 1;
                    foreach (string fileName in fileNames)
                    {
                        monitor.Update(
                            String.Format(CultureInfo.CurrentCulture, "Importing file {0} of {1}", fileNum, fileNames.Length),
                            workSize);
                        workSize += 1;
                        fileNum++;

                        try
                        {
                            //ok, go do the merge...
                            this.Repository.MergeFile(arguments.ProgressMonitors, fileName, null);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogMessageSeverity.Error, LogWriteMode.WaitForCommit, ex, LogCategory, "Exception merging file",
                                "File name: {0}", fileName);
                        }
                    }
                }
            }
            finally
            {
                this.PackagesNode.SuppressAutoDisplay = suppressAutoDisplay;
            }
        }


        protected virtual void OnPackageExport(object state)
        {
            var arguments = (AsyncTaskArguments)state;

            var fileName = (string)arguments.State;

            //We really don't want to do any persistence on the tree node while we're importing session data...
            bool suppressAutoDisplay = this.PackagesNode.SuppressAutoDisplay;
            try
            {
                this.PackagesNode.SuppressAutoDisplay = true;

                using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Exporting Package", 3))
                {
                    //do our copy with the progress display (and only copy the sessions if the selected object is a store:

                    Guid[] sessionIds = Sessions.Select(s => s.Id).ToArray();

                    //Quickly check if there are sessions... there could be emtpy folders...
                    if (sessionIds.Length == 0)
                    {
                        XtraMessageBox.Show("There are no sessions in the selected folder eligible for export",
                            "No Sessions to Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    //Create a package...
                    Package package = new Package();

                    //Add everything from the database to the new package...
                    RepositoryCopyLink copyLink;
                    copyLink = m_BaseTreeNode.Repository.CreateCopyLink(null, sessionIds);
                    monitor.Update("Copying Repository", 1);
                    package.PerformCopy(arguments.ProgressMonitors, copyLink);

                    monitor.Update("Saving Package", 2);
                    //and save the new database...
                    package.Save(arguments.ProgressMonitors, fileName);
                }
            }
            finally
            {
                this.PackagesNode.SuppressAutoDisplay = suppressAutoDisplay;
            }
        }

        /// <summary>
        /// Refresh the information in this node
        /// </summary>
        protected override void OnRefresh()
        {
            //Refresh our text:
            Text = this.Caption;

            //Throw away our cached summaries...
            m_CachedSummaries = null;
        }

        /// <summary>
        /// Create or refresh the context menu for this node before it is displayed
        /// </summary>
        /// <param name="contextMenu">The CommandCollection where we should add our commands</param>
        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            //Add in the available actions:
            // Add in the static commands:
            contextMenu.AddCommand("Import Package...", MenuKeyImportFile, true, null).Item.ItemClick += uicImportPackage_Click;
            contextMenu.AddCommand("Export as Package...", MenuKeyExportPackage, false, null).Item.ItemClick += uicExportPackage_Click;
            contextMenu.AddCommand("Mark all as Read", MenuKeyMarkSessionRead, true, null).Item.ItemClick += uicMarkSessionRead_Click;
            contextMenu.AddCommand("Refresh", MenuKeyRefresh, true, null).Item.ItemClick += uicRefresh_Click;
        }

        /// <summary>
        /// update your context menu here - mostly used for managing localized command sets or other post-placement
        /// sensitivity.
        /// </summary>
        /// <param name="contextMenu">The CommandCollection where we should add our commands</param>
        protected override void OnContextMenuShow(PopupMenu contextMenu)
        {
            return; // Nothing currently to do here...
        }

        /// <summary>
        /// Gets the list of session ids as a generic list.
        /// </summary>
        /// <returns></returns>
        protected List<Guid> GetSessionIds()
        {
            return Sessions.Select(s => s.Id).ToList();
        }

        private void ContextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            //Things we handle:
            if (e.Command == null)
                return;

            if (e.Command.Tag == null)
                return;

            //We're only interested in context menu commands added from our collection
            SessionCommand command = e.Command.Tag as SessionCommand;
            if (command == null)
                return;

            using (new WaitCursorManager(TreeView))
            {
                //Run the menu command, but ensure we don't blow up...
                if (m_CachedSummaries != null)
                {
                    try
                    {
                        m_BaseTreeNode.ContextMenuCommandManager.ContextMenuProcess(m_CachedSummaries, command);
                    }
                    catch (Exception ex)
                    {
                        Monitor.Log.ReportException(0, ex, null, "Loupe.Add Ins", true, true);
                    }
                    finally
                    {
                        //Throw away our cache of session summaries - re-request when necessary...
                        m_CachedSummaries = null;
                    }
                }
            }
        }

        private void UIView_SessionsOpen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                this.DisplaySession(id, false);
            }
        }

        private void UIView_SessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> e)
        {
            foreach (Guid id in e.SelectedItems)
            {
                this.DisplaySession(id, true);
            }
        }

        private void UIView_SessionsRemove(object sender, SelectedItemsEventArgs<Guid> e)
        {
            this.RemoveSessions(e.SelectedItems);
        }

        private void UIView_SessionsMarkUnread(object sender, SelectedItemsEventArgs<Guid> e)
        {
            this.MarkSessionsUnread(e.SelectedItems);
        }

        private void UIView_SessionsMarkRead(object sender, SelectedItemsEventArgs<Guid> e)
        {
            this.MarkSessionsRead(e.SelectedItems);
        }

        private void uicImportPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            this.ImportFile();
        }

        private void uicExportPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            this.ExportPackage();
        }

        private void uicRefresh_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            this.Refresh(true);
        }

        private void uicMarkSessionRead_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            List<Guid> sessionIds = GetSessionIds();

            if (sessionIds.Count > 0)
            {
                MarkSessionsRead(sessionIds);
            }
        }
        #endregion
    }
}
