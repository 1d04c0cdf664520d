/*
 * Builds the root "Start" node of the repository tree, gives it a dashboard view, and forwards
 * session, package and live-session requests from that view and from callers to its child nodes.
 * Child nodes are found lazily: the public session methods, the node properties and most dashboard
 * handlers first call EnsureRepositoryNodes, which expands this node and caches the user
 * repository, local collector, packages and live sessions nodes. Dashboard events are subscribed
 * when the default view opens and unsubscribed in OnClosing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Garvatec.Analyst;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Internal;
using DevExpress.XtraBars;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    public class UIStartTreeNode
        : UITreeNode
    {
        /// <summary>
        /// Command name of the context menu's Refresh item, added in OnContextMenuCreate.
        /// </summary>
        protected const String MenuKeyRefresh = "ftnRefresh";

        /// <summary>
        /// Cached child nodes, null until EnsureRepositoryNodes locates them; this one holds the
        /// child whose repository has PathType.Monitor.
        /// </summary>
        private UIRepositoryTreeNode m_UserRepositoryNode;
        private UILocalRepositoriesTreeNode m_LocalCollectorNode;
        private UILiveSessionsTreeNode m_LocalLiveSessionsNode;
        /// <summary>
        /// Assigned from the child node of type UIPackagesTreeNode; the live sessions node above is
        /// taken from the collector node instead.
        /// </summary>
        private UIPackagesTreeNode m_PackagesNode;

        public UIStartTreeNode(IUIContainer container)
            : base(container, true)
        {
            // Sets caption and image and expands the node as soon as it is constructed.
            Display();
        }

        /// <summary>
        /// Displays the specified session, relies on the main visible repository being the current user repository
        /// </summary>
        /// <returns>Returns the IUIView object for the requested session</returns>
        public IUIView DisplaySession(Guid sessionId, bool fullScreenView)
        {
            // Must run first so m_UserRepositoryNode has been looked up before it is dereferenced.
            EnsureRepositoryNodes();

            IUIView view = null;
            // The request is forwarded only when the repository reports the session exists;
            // otherwise the method returns null.
            if (m_UserRepositoryNode.Repository.SessionExists(sessionId))
                view = m_UserRepositoryNode.DisplaySession(sessionId, fullScreenView);

            return view;
        }

        /// <summary>
        /// Marks specified sessions as read.  Returns true if successful, otherwise returns false.
        /// </summary>
        public bool MarkSessionsRead(IList<Guid> sessionIds)
        {
            EnsureRepositoryNodes();

            bool returnVal = false;
            // The result simply mirrors what the user repository node reports.
            if (m_UserRepositoryNode.MarkSessionsRead(sessionIds))
                returnVal = true;

            return returnVal;
        }

        /// <summary>
        /// Marks specified sessions as unread.  Returns true if successful, otherwise returns false.
        /// </summary>
        public bool MarkSessionsUnread(IList<Guid> sessionIds)
        {
            EnsureRepositoryNodes();

            bool returnVal = false;
            if (m_UserRepositoryNode.MarkSessionsUnread(sessionIds))
                returnVal = true;

            return returnVal;
        }

        public UIPackagesTreeNode PackagesNode
        {
            get
            {
                // Reading this property can expand the node and populate the cache on first
                // access.
                EnsureRepositoryNodes();

                return m_PackagesNode;
            }
        }

        public UILiveSessionsTreeNode LocalLiveSessionsNode
        {
            get
            {
                EnsureRepositoryNodes();

                return m_LocalLiveSessionsNode;
            }
        }

        /// <summary>
        /// Called when the node is about to close, gives the node an opportunity to cancel the closure.
        /// </summary>
        protected override void OnClosing(CloseReason closeReason, ref bool cancel)
        {
            base.OnClosing(closeReason, ref cancel);

            IUIView view;
            // The dashboard is stored under the empty view name, the same name OnOpenView answers,
            // so its handlers are detached here and the view's events stop calling back into this
            // node.
            if (Views.TryGetValue(String.Empty, out view))
            {
                UIStartDashboardView newStartView = view as UIStartDashboardView;
                if (newStartView != null)
                {
                    newStartView.PackageNew -= newStartView_PackageNew;
                    newStartView.PackageOpen -= newStartView_PackageOpen;
                    newStartView.LiveSessionsOpen -= NewStartViewOnLiveSessionsOpen;
                    newStartView.LiveSessionsOpenFullScreen -= NewStartViewOnLiveSessionsOpenFullScreen;
                    newStartView.ShowAgentConfigWizard -= NewStarViewOnShowAgentConfigWizard;
                }
            }
        }

        /// <summary>
        /// Invokes the view with the matching viewName.
        /// </summary>
        protected override IUIView OnOpenView(String viewName)
        {
            IUIView newView = null;

            // Only the empty view name produces a view; any other name returns null.
            if (viewName.Length == 0)
            {
                UIStartDashboardView startView = new UIStartDashboardView(this);
                newView = startView;

                // The dashboard uses the tree view's bar manager rather than creating its own.
                startView.BarManager = TreeView.BarManager;
                startView.PackageNew += newStartView_PackageNew;
                startView.PackageOpen += newStartView_PackageOpen;
                startView.LiveSessionsOpen += NewStartViewOnLiveSessionsOpen;
                startView.LiveSessionsOpenFullScreen += NewStartViewOnLiveSessionsOpenFullScreen;
                startView.ShowAgentConfigWizard += NewStarViewOnShowAgentConfigWizard;

                startView.Text = Text;
            }

            return newView;
        }

        /// <summary>
        /// Called on context menu created
        /// </summary>
        protected override void OnContextMenuCreate(DevExpress.XtraBars.PopupMenu contextMenu)
        {
            contextMenu.AddCommand("Refresh", MenuKeyRefresh).Item.ItemClick += uicRefresh_Click;
        }


        protected override void OnClosed()
        {
        }

        private void Display()
        {
            Text = "Start";
            ImageKey = "start";
            SelectedImageKey = ImageKey;
            Expand();
        }

        private void EnsureRepositoryNodes()
        {
            // Expanding and walking Nodes must happen on the tree view's thread; Invoke waits for
            // completion, so the cached fields are set when a caller on another thread continues.
            if (TreeView.InvokeRequired)
            {
                MethodInvoker simpleDelegate = EnsureRepositoryNodes;
                TreeView.Invoke(simpleDelegate);
                return;
            }

            // The search runs only while all three caches are null, so after any one is found it
            // is skipped on later calls; if none is found it runs again on every call.
            if ((m_LocalCollectorNode == null) && (m_UserRepositoryNode == null) && (m_PackagesNode == null))
            {
                // Expanding before the loop is what lets the loop see children; without it Nodes
                // could be empty and every cache would stay null.
                Expand(); //causes our children to be created

                foreach (TreeNode childNode in Nodes)
                {
                    UIRepositoryTreeNode userRepoNode = childNode as UIRepositoryTreeNode;
                    UILocalRepositoriesTreeNode collectorNode = childNode as UILocalRepositoriesTreeNode;

                    if (userRepoNode != null)
                    {
                        // A repository node is cached only if its repository is a Repository with
                        // PathType.Monitor; if several match, the last one in Nodes wins.
                        Repository childRepository = userRepoNode.Repository as Repository;
                        if (childRepository != null)
                        {
                            if (childRepository.PathType == PathType.Monitor)
                                m_UserRepositoryNode = userRepoNode;
                        }
                    }
                    else if (collectorNode != null)
                    {
                        m_LocalCollectorNode = collectorNode;
                    }
                    else
                    {
                        UIPackagesTreeNode repositoriesNode = childNode as UIPackagesTreeNode;
                        if (repositoriesNode != null)
                        {
                            m_PackagesNode = repositoriesNode;
                        }
                    }
                }

                // Without a collector node the live sessions node stays null.
                if (m_LocalCollectorNode != null) //we might not have a local collector if for some reason they don't allow local monitoring
                {
                    m_LocalLiveSessionsNode = m_LocalCollectorNode.LiveSessionsNode;
                }
            }
        }

        private void newStartView_PackageOpen(object sender, EventArgs e)
        {
            EnsureRepositoryNodes();
            m_PackagesNode.OpenPackage();
        }

        private void newStartView_PackageNew(object sender, EventArgs e)
        {
            EnsureRepositoryNodes();
            m_PackagesNode.NewPackage();
        }

        private void NewStarViewOnShowAgentConfigWizard(object sender, EventArgs e)
        {
            // Static call, so no child node lookup is needed here.
            UIRepositoryTreeView.ShowAgentConfigWizard();
        }

        private void NewStartViewOnLiveSessionsOpen(object sender, SelectedItemsEventArgs<Guid> selectedItemsEventArgs)
        {
            EnsureRepositoryNodes();
            // Only the first selected session is shown, in a normal view.
            m_LocalLiveSessionsNode.DisplaySession(selectedItemsEventArgs.SelectedItems[0], false);
        }

        private void NewStartViewOnLiveSessionsOpenFullScreen(object sender, SelectedItemsEventArgs<Guid> selectedItemsEventArgs)
        {
            EnsureRepositoryNodes();
            // Same as above but requests a full screen view.
            m_LocalLiveSessionsNode.DisplaySession(selectedItemsEventArgs.SelectedItems[0], true);
        }

        private void uicRefresh_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs itemClickEventArgs)
        {
            Refresh(true);
        }
    }
}
