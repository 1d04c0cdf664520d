using System;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A folder whose sessions are a filtered clone of its parent's collection, recomputed from the
    /// parent and not stored.
    /// </summary>
    public class UIRepositoryDynamicFolderTreeNode : UIRepositoryFolderTreeNodeBase, IUIRepositoryTreeNode
    {
        private readonly string m_Caption;
        private readonly SessionFilter m_Filter;
        private readonly bool m_AllowRemove;

        public UIRepositoryDynamicFolderTreeNode(IUIContainer container, UIRepositoryTreeNode baseNode, string caption, SessionFilter filter = null, bool allowDeferredExpand = false, bool allowRemove = true)
            : base(container, baseNode, allowDeferredExpand)
        {
            if (String.IsNullOrEmpty(caption))
            { throw new ArgumentNullException("caption"); }

            m_Caption = caption;
            m_Filter = filter;
            m_AllowRemove = allowRemove;

            Text = m_Caption;
            ImageKey = "folder_dynamic";
            SelectedImageKey = ImageKey;
            ExpandedImageKey = ImageKey;

            // The filter is logged through its string form; a null filter logs as empty.
            Log.Write(LogMessageSeverity.Verbose, "Garvatec.User Interface.Repository View", "New Dynamic Folder created", "Caption: {0}\r\nFilter Clause:{1}\r\nRepository:{2}", caption, m_Filter, baseNode.Repository.Caption);
        }

        public void UpdateAvailableCommands(RepositoryUiCommands availableCommands)
        {
            //there are father command here for searchfolders right now
            if (Repository is Package)
            {
                // Package commands are only enabled when this folder's repository is a Package;
                // other repositories leave the flags as they are.
                availableCommands.ClosePackageEnabled = true;
                availableCommands.SavePackageEnabled = true;
                availableCommands.SavePackageAsEnabled = true;
            }
        }

        protected override void OnLoad()
        {
            base.OnLoad();

            //In case our children have changed, we should refresh now
            OnRefresh();
        }

        protected override void OnInitialize(ref SessionSummaryCollection sessions)
        {
            //NOTE: This filter node has no memory, and will get wiped out whenever we reindex the parent folder's collection.
            UIRepositoryFolderTreeNodeBase parentFolderNode = Parent as UIRepositoryFolderTreeNodeBase;
            UIRepositoryTreeNode parentRepoNode = Parent as UIRepositoryTreeNode;

            // A null filter passes a null predicate to Clone.
            Predicate<ISessionSummary> clientFilter = (m_Filter == null ? null : new Predicate<ISessionSummary>(m_Filter.SessionMatchPredicate));

            // A parent folder is checked before the repository node, so a nested dynamic folder
            // filters its parent's already filtered set rather than the whole repository.
            if (parentFolderNode != null)
            {
                sessions = parentFolderNode.Sessions.Clone(clientFilter);
            }
            else if (parentRepoNode != null)
            {
                // The repository is assumed to implement IAnalystRepository here; any other type
                // throws InvalidCastException.
                sessions = ((IAnalystRepository)parentRepoNode.Repository).Sessions.Clone(clientFilter);
            }
            else
            {
                throw new InvalidOperationException("Unable to determine the parent folder type of the current folder and can't load session data");
            }
        }

        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            // The base builds the full menu first; these lookups need those keys to exist, so base
            // must run first.
            base.OnContextMenuCreate(contextMenu);

            //Then hide the options we don't support
            contextMenu.FindCommandByName(MenuKeyCreateNewFolder).Visibility = BarItemVisibility.Never;
            contextMenu.FindCommandByName(MenuKeyFolderRename).Visibility = BarItemVisibility.Never;
            if (m_AllowRemove == false)
            {
                contextMenu.FindCommandByName(MenuKeyFolderDelete).Visibility = BarItemVisibility.Never;
            }
            contextMenu.FindCommandByName(MenuKeyProperties).Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Deleting a dynamic folder removes the sessions it currently shows, not a stored folder.
        /// It returns false when the filter matches nothing.
        /// </summary>
        protected override bool OnDeleteFolder()
        {
            System.Collections.Generic.IList<Guid> sessionIds = GetSessionIds();

            if (sessionIds.Count > 0)
            {
                RemoveSessions(sessionIds);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Creates the right type of file operations handler for the underlying repository
        /// </summary>
        protected override RepositoryFileOperations OnFileOperationsCreate()
        {
            //we use the package list from the underlying repository of this tree.
            return (new RepositoryFileOperations(Repository, PackagesNode, null));
        }

        protected override void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            //For a drag the effect is a KIND of copy - we're going to get the data in another GUI and we're not changing this one
            allowedEffects = DragDropEffects.Copy;

            Guid[] sessionIds = GetSessionIds().ToArray();

            // The empty folder array sends only sessions in the drag, with no folder structure.
            serializedItem = Repository.CreateCopyLink(new Guid[0], sessionIds); // empty folder ID
        }

        protected override string Caption
        {
            get { return m_Caption; }
        }
    }
}
