using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using Garvatec.Analyst.Data;
using Garvatec.Data;
using Garvatec.Monitor.Windows.UI.Data;
using Garvatec.Server.Client;
using Garvatec.Windows.UI;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.IO;


namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A node on the navigation tree that displays local Session Repositories.
    /// </summary>
    public class UILocalRepositoriesTreeNode : UITreeNode
    {
        #region Private Fields and Constructor

        /// <summary>
        /// The manager that maintains a list of local repository folders out of the options.
        /// </summary>
        private LocalRepositoryManager m_LocalRepositoryManager;

        private UILiveSessionsTreeNode m_LiveSessionsNode;
        private LiveSessionsClient m_LiveClient;

        //a list of the repositories to select when they are loaded/added
        private readonly Dictionary<string, string> m_SelectOnLoadList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        /// <param name="container">the container that this node lives within</param>
        public UILocalRepositoriesTreeNode(IUIContainer container)
            : base(container, true)
        {
            m_LocalRepositoryManager = new LocalRepositoryManager(container);

            Display();
        }

        #endregion

        #region Protected Fields

        /// <summary>
        /// Menu key used to open log files. If you add new menu items for this class they
        /// must have a unique key.
        /// </summary>
        protected const string MenuKeyImportFile = "ftnImportFile";

        #endregion

        #region Navigation Methods

        /// <summary>
        /// Ensure that the view is expanded to make the indicated repository visible
        /// </summary>
        /// <param name="repository">The reposiory to navigate to is visible.</param>
        /// <param name="setFocus"></param>
        /// <returns>The repository node or null if it could not be found.</returns>
        public UILocalRepositoryTreeNode NavigateToRepository(CollectionRepository repository, bool setFocus=false)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository", "No repository was provided.");
            }

            //make sure the repository is expanded directly (even if it's not visible directly underneath this node)
            if (!IsExpanded)
                Expand();


            UILocalRepositoryTreeNode repositoryNode = FindRepositoryNode(repository);
            if (setFocus && repositoryNode != null)
            {
                // Selecting and opening the view only happen when focus is requested and a node
                // for the repository exists; otherwise the node is just returned.
                TreeView.SelectedNode = repositoryNode;
                repositoryNode.OpenView();
            }

            return repositoryNode;
        }

        #endregion

        #region Action Methods

        /// <summary>
        /// Open a repository by browsing to a folder
        /// </summary>
        public void OpenRepository()
        {
            ActionRepositoryOpen();
        }

        /// <summary>
        /// Open the repository in the specified folder
        /// </summary>
        public void OpenRepository(string repositoryPath)
        {
            ActionRepositoryOpen(repositoryPath);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the Local Repository Manager that manages all of the Local Session Repositories that are open over all instances of this application.
        /// </summary>
        public LocalRepositoryManager LocalRepositoryManager
        {
            get { return m_LocalRepositoryManager; }
        }

        /// <summary>
        /// Returns the collection of local repositories tracked by the Local Repository Manager.
        /// </summary>
        public LocalRepositoryTrackingCollection LocalRepositoryTracking
        {
            get { return m_LocalRepositoryManager.Repositories; }
        }

        public void Save()
        {
            m_LocalRepositoryManager.Save();
        }

        /// <summary>
        /// Gets and sets the current Live Session Client associated with this node
        /// </summary>
        public LiveSessionsClient LiveClient
        {
            get { return m_LiveClient; }
            set
            {
                m_LiveClient = value;
                // The live sessions node may not exist until OnLoad; CreateLiveSessionsNode copies
                // the stored client into it then.
                if (m_LiveSessionsNode != null)
                    m_LiveSessionsNode.LiveClient = value;
            }
        }

        /// <summary>
        /// Gets the node that displays live sessions
        /// </summary>
        public UILiveSessionsTreeNode LiveSessionsNode
        {
            get { return m_LiveSessionsNode; }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Allows a tree node to populate the context menu prior to it's display, adding context-sensitive
        /// commands for the current control or node state.
        /// </summary>
        /// <param name="contextMenu">The menu that will be displayed and which commands can be added.</param>
        protected override void OnContextMenuCreate(PopupMenu contextMenu)
        {
            contextMenu.AddCommand("Open", MenuKeyImportFile).Item.ItemClick += uicOpenRepository_Click;                  
        }

        /// <summary>
        /// Stop tracking repository changes and release the repository manager.
        /// </summary>
        protected override void OnClosed()
        {
            // Detaches the handlers added in DisplayInitialNodes so a closed node is no longer
            // updated by repository or idle events.
            RepositoryManager.Repositories.CollectionChanged -= Repositories_CollectionChanged;

            Application.Idle -= Application_Idle;

            // The manager is disposed and cleared once; later calls that reach it through the
            // LocalRepositoryManager property get null.
            if (m_LocalRepositoryManager != null)
            {
                m_LocalRepositoryManager.Dispose();
                m_LocalRepositoryManager = null;
            }
        }

        /// <summary>
        /// Load the child nodes, showing them.
        /// </summary>
        protected override void OnLoad()
        {
            // The placeholder expand node is removed before children are added, so the live
            // sessions node lands at index 0, ahead of any repository node.
            RemoveExpandNode();

            // The live sessions node is created on the UI thread and always sits at index 0;
            // InsertInOrder starts scanning at index 1 because of this.
            CreateLiveSessionsNode();

            // The folder scan runs on a worker thread so loading does not block the UI;
            // DisplayInitialNodes marshals itself back to the tree's thread before touching nodes.
            Task.Factory.StartNew(() =>
                {
                    LocalRepositoryManager.Refresh(false, true);
                    DisplayInitialNodes();
                });

            // The base load runs right away, without waiting for the background refresh, so
            // repository nodes appear later than this call returns.
            base.OnLoad();
        }


        /// <summary>
        /// Create and open a new View with a UI control appropriate for this node. 
        /// </summary>
        protected override IUIView OnOpenView(string viewName)
        {
            IUIView result = null;

            //right now we only have one kind of view so viewName doesn't matter
            if (string.IsNullOrEmpty(viewName))
            {
                //create if we need to
                var view = new UILocalRepositoriesView(this) { BarManager = TreeView.BarManager};                
                view.ShowAgentConfigWizard += NewRepositoriesViewOnShowAgentConfigWizard;
                result = view;
            }

            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Get a new repository by browsing to a folder.
        /// </summary>
        private void ActionRepositoryOpen()
        {
            //Present the browser dialog for browsing files
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            dialog.ShowNewFolderButton = false;

            // Set the initial selected folder
            dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            dialog.Description = "Browse to the log folder you want to add";

            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                ActionRepositoryOpen(dialog.SelectedPath);
            }
        }

        /// <summary>
        /// Open a new repository by opening the specific folder path.
        /// </summary>
        private void ActionRepositoryOpen(string path)
        {            
            // First check if this repository is already loaded
            IAnalystRepository existingRepository;

            using (CommandMetric metric = new CommandMetric("ActionRepositoryOpen", "Collection Repository Open requested", "Collection Repository Open Completed"))
            {
                // An already loaded folder is only navigated to; nothing is added to the manager
                // or the select list.
                if (RepositoryManager.Repositories.TryGetValue(path, out existingRepository))
                {
                    if (existingRepository is CollectionRepository)
                    {
                        NavigateToRepository((CollectionRepository)existingRepository);
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            "There is an existing repository with the specified path that is not a local session repository, indicating an internal consistency problem");
                    }
                    return;
                }

                //Otherwise load and view the new repository
                //Create a new repository with the file's name as the title
                var folderInfo = new DirectoryInfo(path);
                string repositoryName = folderInfo.Name;

                //Queue it up to be selected when we create the node
                m_SelectOnLoadList.Add(path, path);

                // Nodes are not created here; they appear through the ListChanged and
                // CollectionChanged handlers.
                m_LocalRepositoryManager.Add(path, repositoryName);
            }
        }

        #endregion

        #region Display/Refresh
        /// <summary>
        /// Performs the display/refresh over this node and it's children
        /// </summary>
        private void Display()
        {
            // set the node text and image
            Text = "Local Sessions";

            //the display data for this node will never change, so go ahead and set
            //them up here
            ImageKey = @"repository_readonly";
            SelectedImageKey = ImageKey;

            CreateExpandNode();
        }

        /// <summary>
        /// Insert a new repository in the sorted order in the collection of repository nodes...
        /// </summary>
        private UILocalRepositoryTreeNode InsertInOrder(CollectionRepository newRepository)
        {
            // Walks the repository nodes, which are kept sorted by caption with an ordinal
            // comparison, and inserts the new node before the first greater caption or appends it
            // at the end.
            UILocalRepositoryTreeNode result = null;
            // Index 0 holds the live sessions node, so comparison starts at 1; with no repository
            // nodes yet, Count is 1 and the node is appended on the first pass.
            int repositoryNodeIndex = 1;
            bool newNodeInserted = false;

            //This would be much easier if the nodes were kept sorted, but this is actually fairly infrequent.
            do
            {
                // Reaching Count means every existing caption was smaller, so the new node goes
                // last.
                if (repositoryNodeIndex == Nodes.Count)
                {
                    //end of the collection - add the new node AFTER the last node,
                    result = new UILocalRepositoryTreeNode(Container, newRepository);
                    result.Tag = newRepository;
                    Nodes.Add(result);
                    result.Register();
                    newNodeInserted = true;
                }
                else
                {
                    // Every node from index 1 on is assumed to be a repository node whose Tag
                    // holds its CollectionRepository; any other node type there makes this cast
                    // throw.
                    UILocalRepositoryTreeNode candidateTreeNode = (UILocalRepositoryTreeNode)Nodes[repositoryNodeIndex];
                    CollectionRepository candidateRepository = (CollectionRepository)candidateTreeNode.Tag;

                    int compareResult = string.CompareOrdinal(newRepository.Caption, candidateRepository.Caption);
                    // An equal caption returns the existing node rather than adding a duplicate,
                    // even when it belongs to a different repository instance.
                    if (compareResult == 0)
                    {
                        //We found our value, just return it
                        newNodeInserted = true;
                        result = candidateTreeNode;
                    }
                    else if (compareResult < 0)
                    {
                        //our candidate is greater than our result
                        result = new UILocalRepositoryTreeNode(Container, newRepository);
                        result.Tag = newRepository;
                        Nodes.Insert(repositoryNodeIndex, result);
                        result.Register();
                        newNodeInserted = true;
                    }
                }
                repositoryNodeIndex++;
            }
            while (!newNodeInserted);

            return result;
        }

        /// <summary>
        /// Create the node for live repositories
        /// </summary>
        private void CreateLiveSessionsNode()
        {
            m_LiveSessionsNode = new UILiveSessionsTreeNode(Container);
            Nodes.Add(m_LiveSessionsNode);
            m_LiveSessionsNode.LiveClient = m_LiveClient;
            m_LiveSessionsNode.Register();
        }

        /// <summary>
        /// Display our subnodes for the currently loaded repositories
        /// </summary>
        private void DisplayInitialNodes()
        {
            // This is reached from the background task in OnLoad; the call is re-posted
            // asynchronously to the tree's thread, and this invocation returns without doing
            // anything else.
            if (TreeView.InvokeRequired)
            {
                MethodInvoker initDisplay = DisplayInitialNodes;
                TreeView.BeginInvoke(initDisplay);
                return;
            }            

            //create nodes for the repositories we're tracking
            foreach (LocalRepositoryTracking repositoryInfo in m_LocalRepositoryManager.Repositories)
            {
                //Don't create nodes for hidden orphaned repositories. There could be new data added later that is different...
                if(repositoryInfo.Suppressed)
                    continue;

                CreateRepositoryNode(repositoryInfo.Path, false);
            }

            //set the repository options to tracking future additions and to detect removals, but don't need to look for orphans
            m_LocalRepositoryManager.Repositories.ListChanged += RepositoryOptions_ListChanged;

            //Get notified when a repository is discovered or when we decide we don't really want it anymore but are already tracking it...
            RepositoryManager.Repositories.CollectionChanged += Repositories_CollectionChanged;

            //Add an idle processor to periodically check for changes on the session log repositories
            Application.Idle += Application_Idle;
        }

        /// <summary>
        /// Create a new repository node and select it if requested.
        /// </summary>
        private void CreateRepositoryNode(string path, bool select)
        {
            IAnalystRepository newRepository;
            if (RepositoryManager.Repositories.TryGetValue(path, out newRepository))
            {
                if (newRepository is CollectionRepository)
                {
                    CreateRepositoryNode((CollectionRepository)newRepository, select);
                }
            }
        }

        /// <summary>
        /// Create a new repository node and select it if requested.
        /// </summary>
        private void CreateRepositoryNode(CollectionRepository newRepository, bool select)
        {
            // Looked up by instance, so a repository already shown is not added twice whether it
            // arrives from startup, the tracking list or the collection event.
            UILocalRepositoryTreeNode newNode = FindRepositoryNode(newRepository);
            if (newNode == null)
            {
                //create the new node in the proper order...
                newNode = InsertInOrder(newRepository);
            }

            //select the node and make it visible
            if (select)
            {
                TreeView.SelectedNode = newNode;
                newNode.EnsureVisible();

                // Clears the pending selection so a later event for the same repository does not
                // select it again; the key removed is the repository Name while
                // ActionRepositoryOpen adds the path.
                m_SelectOnLoadList.Remove(newRepository.Name);
            }
        }

        /// <summary>
        /// Find the node that references the given repository instance. Returns null if no such node has been created in the tree.
        /// </summary>
        private UILocalRepositoryTreeNode FindRepositoryNode(CollectionRepository repository)
        {
            UILocalRepositoryTreeNode result = null;

            // Non-repository nodes, such as the live sessions node, are skipped.
            foreach (TreeNode node in Nodes)
            {
                UILocalRepositoryTreeNode repositoryNode = node as UILocalRepositoryTreeNode;
                if (repositoryNode == null)
                    continue;

                //We can directly compare the repository instances
                if (ReferenceEquals(repositoryNode.Repository, repository))
                {                    
                    result = repositoryNode;
                    break;
                }
            }

            return result;
        }

        private void RemoveRepository(string path)
        {            
            IAnalystRepository targetRepository;
            if (RepositoryManager.Repositories.TryGetValue(path, out targetRepository) && (targetRepository is CollectionRepository))
            {
                RemoveRepository((CollectionRepository)targetRepository);
            }
        }
       
         /// <summary>
        /// Removes the specific repository from the treenode list
        /// </summary>
        private void RemoveRepository(CollectionRepository oldRepository)
        {
            UILocalRepositoryTreeNode repositoryNode = FindRepositoryNode(oldRepository);
            if (repositoryNode != null)
            {
                TreeView.RemoveNode(repositoryNode);
            }
        }

        #endregion

        #region Event Handlers

        private void Application_Idle(object sender, EventArgs e)
        {
            // Check for changes to the local log files and create new reposiories if needed
            LocalRepositoryManager.Refresh(true, false);
        }

        /// <summary>
        /// A repository has been added or removed, link it and add a tree node.
        /// </summary>
        private void Repositories_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> e)
        {
            // Collection events can be raised off the UI thread; Invoke waits synchronously so the
            // handling finishes before the raiser continues.
            if(TreeView.InvokeRequired)
            {
                EventHandler<CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>> method = Repositories_CollectionChanged;
                TreeView.Invoke(method, new object[]{sender, e});
                return;
            }

            switch (e.Action)
            {
                case CollectionAction.Added:
                    //Only add nodes for session repositories
                    var localRepository = e.Subject as CollectionRepository;
                    if (localRepository == null)
                        return;

                    //Only add nodes for repositories we're actually tracking. This normally won't come up but we might miss some updates during startup
                    LocalRepositoryTracking tracker;
                    // A tracked but suppressed repository gets no node; an untracked repository
                    // still gets one.
                    if(m_LocalRepositoryManager.Repositories.TryGetValue(localRepository.Name, out tracker) && tracker.Suppressed)
                        return;

                    CreateRepositoryNode(localRepository, m_SelectOnLoadList.ContainsKey(localRepository.Name));
                    break;
                case CollectionAction.Removed:
                    CollectionRepository targetRepository = e.Subject as CollectionRepository;
                    if (targetRepository == null)
                        return;

                    RemoveRepository(targetRepository);
                    break;
                case CollectionAction.Cleared:
                    //Go through and remove everything that's not a LiveSessionsNode (since we want that to stay around)
                    List<TreeNode> deleteList = new List<TreeNode>();

                    // Matching by type leaves the live sessions node in place; nodes are collected
                    // first because removing during enumeration of Nodes would invalidate it.
                    foreach (TreeNode node in Nodes)
                    {
                        if (node is UILocalRepositoryTreeNode)
                            deleteList.Add(node);
                    }

                    foreach (TreeNode nodeToDelete in deleteList)
                    {
                        Nodes.Remove(nodeToDelete);
                    }
                    break;
                case CollectionAction.NoChange:
                case CollectionAction.Updated:
                    break;
                default:
                    // Any action value not listed above is treated as unexpected and throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Updates the repository nodes when the list of tracked repositories changes
        /// </summary>
        private void RepositoryOptions_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        // NewIndex indexes the tracking list, not the tree nodes.
                        LocalRepositoryTracking newItem = m_LocalRepositoryManager.Repositories[e.NewIndex];

                        CreateRepositoryNode(newItem.Path, m_SelectOnLoadList.ContainsKey(newItem.Path));
                        break;
                    }
                case ListChangedType.ItemMoved:
                    //we don't do anything on this event type...
                    break;
                case ListChangedType.ItemDeleted:
                    {
                        //removing an item from the collection doesn't really REMOVE a repository,
                        //it just changes the behavior of what we do when we see a repository again in the future.
                        //The ListChangedEventArgsItemDeleted<T> arguments carry the deleted item
                        //which allows us to remove it from the existing list of repositories...
                        ListChangedEventArgsItemDeleted<LocalRepositoryTracking> deleteArgs = e as ListChangedEventArgsItemDeleted<LocalRepositoryTracking>;
                        // Only deletion args that carry the removed item allow the matching
                        // repository to be found; plain deletion args are ignored.
                        if (deleteArgs == null)
                            break;

                        RemoveRepository(deleteArgs.Item.Path);
                        break;
                    }                    
                case ListChangedType.ItemChanged:
                    {
                        LocalRepositoryTracking changedItem = m_LocalRepositoryManager.Repositories[e.NewIndex];

                        // Toggling Suppressed hides or shows the node without removing the
                        // repository itself.
                        if (changedItem.Suppressed)                        
                            RemoveRepository(changedItem.Path);
                        else
                            CreateRepositoryNode(changedItem.Path, false);
                        break;
                    }
            }
        }

        private void uicOpenRepository_Click(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            ActionRepositoryOpen();
        }

        //Requested by the view
        private void NewRepositoriesViewOnShowAgentConfigWizard(object sender, EventArgs eventArgs)
        {
            UIRepositoryTreeView.ShowAgentConfigWizard();
        }
        
        #endregion
    }
}
