using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Garvatec.Data;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
  public class UIPackagesTreeNode : UITreeNode, IUIRepositoryTreeNode
  {
    protected const string MenuKeyOpenPackage = "ftnOpenPackage";
    protected const string MenuKeyCloseAllPackages = "ftnCloseAllPackages";
    protected const string MenuKeyNewPackage = "ftnNewPackage";

    private bool m_SuppressAutoDisplay;

    public UIPackagesTreeNode(IUIContainer container)
      : base(container, true)
    {
      Display();

      // Subscribes after Display, so the initial tree setup is not disturbed by collection events.
      RepositoryManager.Repositories.CollectionChanged += Repositories_CollectionChanged;
    }

    /// <summary>
    /// Finds the specified package in the tree
    /// </summary>
    /// <param name="package"></param>
    /// <returns>The tree node.  Null results if the selected package isn't displayed as a child repository in the tree.</returns>
    public UIRepositoryTreeNode NavigateToPackage(Package package)
    {
      if (package == null)
        throw new ArgumentNullException("package", "No package was provided.");

      // Expands first so the children are shown before they are searched; this method has side
      // effects even when no node matches.
      if (!IsExpanded)
        Expand();

      UIRepositoryTreeNode returnValue = null;

      foreach (TreeNode node in Nodes)
      {
        UIRepositoryTreeNode repositoryNode = node as UIRepositoryTreeNode;
        if (repositoryNode != null && ReferenceEquals(repositoryNode.Repository, package))
        {
          returnValue = repositoryNode;
          break;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Tell the TreeNode to open a package
    /// </summary>
    public void OpenPackage()
    {
      ActionPackageOpen();
    }

    /// <summary>
    /// Tell the TreeNode to open a package
    /// </summary>
    public void OpenPackage(string fileNamePath)
    {
      ActionPackageOpen(fileNamePath);
    }

    /// <summary>
    /// Tell the TreeNode to add a new, unnamed package.
    /// </summary>
    public void NewPackage()
    {
      ActionFileNew();
    }

    /// <summary>
    /// Request all packages be closed.
    /// </summary>
    /// <returns>DialogResult.Cancel if the user canceled, or DialogResult.OK if all packages were normally closed.</returns>
    public DialogResult CloseAllPackages()
    {
      return ActionFileCloseAll();
    }

    /// <summary>
    /// Request all packages be saved.
    /// </summary>
    public void SaveAllPackages()
    {
      ActionFileSaveAll();
    }

    /// <summary>
    /// Indicates if the automatic display of new repositories in the tree should be suppressed
    /// </summary>
    public bool SuppressAutoDisplay
    {
      get { return m_SuppressAutoDisplay; }
      // Setting this to false also resyncs the tree with RepositoryManager.Repositories.
      set { SetSuppressAutoDisplay(value); }
    }

    /// <summary>
    /// Tells the UI to update the toolbars with the current repository's available commands.
    /// </summary>
    public void UpdateAvailableCommands(RepositoryUiCommands availableCommands)
    {
    }

    #region Event Handlers

    /// <summary>
    /// Lets the implementor handle his context menu creation
    /// </summary>
    /// <param name="contextMenu"></param>
    protected override void OnContextMenuCreate(PopupMenu contextMenu)
    {
      //new repository is always available
      contextMenu.AddCommand("New", MenuKeyNewPackage, true, null).Item.ItemClick += uicNewPackage_Click;

      //open repository is always available
      contextMenu.AddCommand("Open", MenuKeyOpenPackage, false, null).Item.ItemClick += uicOpenPackage_Click;

      //close all repositories is always available
      contextMenu.AddCommand("Close All", MenuKeyCloseAllPackages, true, null).Item.ItemClick += uicCloseAllPackages_Click;
    }

    protected override void OnClosed()
    {
      // Unsubscribes from the shared collection. Otherwise the static-lifetime list keeps this
      // node alive and keeps calling into a closed tree.
      RepositoryManager.Repositories.CollectionChanged -= Repositories_CollectionChanged;
    } 

    #endregion

    /// <summary>
    /// Add a new package.
    /// </summary>
    private void ActionFileNew()
    {
      //Track command usage in analytics
      using (CommandMetric metric = new CommandMetric("ActionFileNew", "File New (for packages) Requested", "File New Completed"))
      {
        Package newPackage = new Package();
        // Adding raises CollectionChanged, which normally adds the node synchronously on the UI
        // thread. When auto display is suppressed no node appears, NavigateToPackage returns null,
        // and the edit is skipped.
        RepositoryManager.Repositories.Add(newPackage);

        //and then select it
        UIRepositoryTreeNode newNode = NavigateToPackage(newPackage);

        //and make it editable...
        if (newNode != null)
        {
          TreeView.SelectedNode = newNode;
          newNode.BeginEdit();
        }
      }
    }

    /// <summary>
    /// Close all packages.  This will automatically prompt the user if packages changed need to be saved.
    /// </summary>
    /// <returns>DialogResult.Cancel if the user canceled the command, or DialogResult.OK to indicate successful close.</returns>
    private DialogResult ActionFileCloseAll()
    {
      DialogResult returnValue = DialogResult.OK;

      //Track command usage in analytics
      using (CommandMetric metric = new CommandMetric("ActionFileCloseAll", "Close All (for packages) Requested", "Close All Completed"))
      {
        // Nodes are copied before the async close, since closing removes entries from Nodes while
        // the task walks the list.
        List<UIRepositoryTreeNode> treeNodes = new List<UIRepositoryTreeNode>();

        foreach (TreeNode treeNode in Nodes)
        {
          UIRepositoryTreeNode repositoryNode = treeNode as UIRepositoryTreeNode;
          if (repositoryNode != null)
            treeNodes.Add(repositoryNode);
        }

        // With no package nodes the dialog is skipped and OK is returned.
        if (treeNodes.Count > 0)
        {
          using (UIProgressDialog progress = new UIProgressDialog())
          {
            AsyncTaskArguments arguments = new AsyncTaskArguments("Closing packages", treeNodes);
            // Cancellation is reported in two ways: the dialog's own cancel, or a node's Close
            // returning Cancel, which AsyncFileCloseAll records in TaskResult. Either one yields
            // DialogResult.Cancel.
            bool cancelled = progress.Execute(AsyncFileCloseAll, arguments);

            if (cancelled)
              returnValue = DialogResult.Cancel;
            else
            {
              if (arguments.TaskResult != null)
              {
                if (arguments.TaskResult.Result == AsyncTaskResult.Cancelled)
                  returnValue = DialogResult.Cancel;
              }
            }
          }
        }          
      }

      return returnValue;
    }

    /// <summary>
    /// Save all packages.
    /// </summary>
    private void ActionFileSaveAll()
    {
      //Track command usage in analytics
      using (CommandMetric metric = new CommandMetric("ActionFileSaveAll", "Save All (for packages) Requested", "Save All Completed"))
      {
        List<UIRepositoryTreeNode> treeNodes = new List<UIRepositoryTreeNode>();

        foreach (TreeNode treeNode in Nodes)
        {
          UIRepositoryTreeNode repositoryNode = treeNode as UIRepositoryTreeNode;
          if (repositoryNode != null)
            treeNodes.Add(repositoryNode);
        }

        if (treeNodes.Count > 0)
        {
          using (UIProgressDialog progress = new UIProgressDialog())
          {
            progress.Execute(AsyncFileSaveAll, new AsyncTaskArguments("Saving packages", treeNodes));
          }
        }          
      }
    }

    /// <summary>
    /// Prompt for a package to open and, if selected, open it.
    /// </summary>
    private void ActionPackageOpen()
    {
      //Track command usage in analytics
      using (CommandMetric metric = new CommandMetric("ActionPackageOpen", "Package File Open requested", "File Open Completed"))
      {
        //user is adding something that by the file open metaphor is from disk...
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = @"Package File(*.glp)|*.glp|Log File (*.glf)|*.glf|All Files (*.*)|*.*";
        // Only one file can be opened per request, which matches the single-path overload below.
        dialog.Multiselect = false;

        //ask the user for what they would like to open
        DialogResult result = dialog.ShowDialog();
        if (result == DialogResult.OK)
        {
          ActionPackageOpen(dialog.FileName);
        }
      }
    }

    /// <summary>
    /// Load the specified file as a Package
    /// </summary>
    /// <param name="fileNamePath"></param>
    private void ActionPackageOpen(string fileNamePath)
    {
      //first see if we already have this package
      IAnalystRepository existingRepository;
      // Repositories is keyed by path here, so a path that is already open is reused instead of
      // loaded twice. A non-package under that path is treated as an internal error and throws.
      if (RepositoryManager.Repositories.TryGetValue(fileNamePath, out existingRepository))
      {
        //if it's a package we're good - just navigate to it - otherwise there's a mess...
        if (existingRepository is Package)
        {
          NavigateToPackage((Package)existingRepository);
        }
        else
        {
          //there's an existing repositry but it's of a different type?!
          throw new InvalidOperationException("There is an existing repository with the specified path that is not a package, indicating an internal consistency problem");
        }
      }
      else
      {
        //we need to load it...
        using (UIProgressDialog progress = new UIProgressDialog())
        {
          progress.Execute(AsyncPackageOpen, new AsyncTaskArguments("Opening File", fileNamePath));
        }
      }
    }

    private void AsyncPackageOpen(object state)
    {
      AsyncTaskArguments arguments = (AsyncTaskArguments)state;

      string fileNamePath = (string)arguments.State;

      Package newPackage = Package.LoadFileAsPackage(fileNamePath);
      // A null result means nothing was loaded, so nothing is added or disposed.
      if (newPackage == null)
        return;

      //we successfully loaded something - notify the repositories collection it's available and it will display.
      DialogResult result = DialogResult.OK;

      //see if this is a newer version, possibly generating warnings
      if (newPackage.IsNewerVersion)
        result = UIRepositoryTreeView.PromptRepositoryTooNew("selected package");

      // A package is added only if it is not newer or the user accepts the warning. Otherwise it
      // is disposed so it never enters the shared collection. Adding it raises CollectionChanged,
      // which displays and selects it.
      if (result == DialogResult.OK)
      {
        RepositoryManager.Repositories.Add(newPackage);
      }
      else
      {
        //close the new repository since we cannot safely use it
        newPackage.Dispose();        
      }
    }

    private void AsyncFileCloseAll(object state)
    {
      AsyncTaskArguments arguments = (AsyncTaskArguments)state;

      List<UIRepositoryTreeNode> treeNodes = (List<UIRepositoryTreeNode>)arguments.State;

      using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Closing Packages", treeNodes.Count))
      {
        //clear it all out...
        int count = 0;
        foreach (UIRepositoryTreeNode treeNode in treeNodes)
        {
          // Reports the index before the node is processed, e.g. 0 of 3 for the first node, so it
          // never reaches the total within the loop.
          monitor.Update("Closing Packages", count++);

          DialogResult result = treeNode.Close(arguments.ProgressMonitors);
          if (result == DialogResult.Cancel)
          {
            // Stops at the first cancelled close. Packages already closed stay closed, and the
            // rest are left open.
            arguments.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Cancelled, "Close All canceled at user request");
            break;
          }
        }
      }
    }

    private void AsyncFileSaveAll(object state)
    {
      AsyncTaskArguments arguments = (AsyncTaskArguments)state;

      List<UIRepositoryTreeNode> treeNodes = (List<UIRepositoryTreeNode>)arguments.State;

      using (ProgressMonitor monitor = arguments.ProgressMonitors.NewMonitor(this, "Saving Packages", treeNodes.Count))
      {
        int count = 0;
        foreach (UIRepositoryTreeNode treeNode in treeNodes)
        {
          monitor.Update("Saving Packages", count++);

          // Save has no cancel path here, so every node is attempted in order.
          treeNode.Save(arguments.ProgressMonitors);
        }
      }
    }

    private void Display()
    {
      Text = "Packages";
      ImageKey = "packages";
      SelectedImageKey = ImageKey;

      Expand();
    }

    /// <summary>
    /// Display the specified package in this tree
    /// </summary>
    /// <param name="newPackage"></param>
    /// <param name="selectPackage">Whether to select the new package and scroll it to visible</param>
    private void DisplayPackage(IPersistentRepository newPackage, bool selectPackage)
    {
      UIRepositoryTreeNode repositoryNode = new UIRepositoryTreeNode(Container, newPackage);

      Nodes.Add(repositoryNode);
      // The node is added to Nodes before Register runs.
      repositoryNode.Register();

      if (selectPackage)
      {
        TreeView.SelectedNode = repositoryNode;
        repositoryNode.EnsureVisible();
      }
    }

    /// <summary>
    /// Update the UI to notice any changes within the name repository collections
    /// </summary>
    /// <param name="newValue"></param>
    private void SetSuppressAutoDisplay(bool newValue)
    {
      // The if only guards the assignment; the reconcile below runs either way.
      if (m_SuppressAutoDisplay != newValue)
        m_SuppressAutoDisplay = newValue;

      // This runs even when the value did not change, so setting false again forces a fresh
      // two-way sync. Missing packages are added without selecting them, and then nodes whose
      // repository has left the collection are removed.
      if (!m_SuppressAutoDisplay)
      {
        //first see if the repositories collections need to be refreshed - at least add missing repositories.

        //note which repositories we display
        foreach (IAnalystRepository repository in RepositoryManager.Repositories)
        {
          Package package = repository as Package;
          if (package != null)
          {
            UIRepositoryTreeNode repositoryNode = null;

            foreach (TreeNode treeNode in Nodes)
            {
              UIRepositoryTreeNode existingNode = treeNode as UIRepositoryTreeNode;
              if (existingNode != null && ReferenceEquals(existingNode.Repository, package))
              {
                repositoryNode = existingNode;
                break;
              }
            }

            if (repositoryNode == null)
              DisplayPackage(package, false);
          }
        }

        //and prune out any repositories that are not displayed.
        {
          // Zombie nodes are collected first and removed in a second loop, because removing from
          // Nodes while enumerating it would break the foreach.
          List<UIRepositoryTreeNode> zombieNodes = new List<UIRepositoryTreeNode>();

          foreach (TreeNode treeNode in Nodes)
          {
            UIRepositoryTreeNode repositoryNode = treeNode as UIRepositoryTreeNode;
            if (repositoryNode != null)
            {
              if (!RepositoryManager.Repositories.Contains(repositoryNode.Repository))
                zombieNodes.Add(repositoryNode);
            }
          }

          foreach (UIRepositoryTreeNode zombieNode in zombieNodes)
          {
            TreeView.RemoveNode(zombieNode);
          }
        }
      }
    }

    /// <summary>
    /// Display repositories added... causes this tree to display newly created and opened repositories
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void Repositories_CollectionChanged(object sender, CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository> e)
    {
      // Changes made while suppressed are dropped, not queued. Turning SuppressAutoDisplay back
      // off runs the full reconcile in SetSuppressAutoDisplay to catch up.
      if (m_SuppressAutoDisplay)
        return; //no need

      //Since packages can be created from a background thread we need to make sure we check here and invoke safely.
      if (TreeView.InvokeRequired)
      {
        EventHandler<CollectionChangedEventArgs<RepositoryCollection, IAnalystRepository>> repositoryChanged;
        repositoryChanged = Repositories_CollectionChanged;
        // Re-posts this same handler to the tree's UI thread with the original arguments and
        // returns at once, so the tree is only touched on the UI thread. BeginInvoke does not
        // wait, so the change is applied after the collection has already moved on.
        TreeView.BeginInvoke(repositoryChanged, sender, e);
        return;
      }

      //Since this happens in the UI thread we can safely manipulate the tree control.

      //right now we just don't care about Move...
      switch (e.Action)
      {
        case CollectionAction.Clear:
          // Nodes are copied to a list before removal for the same reason. Only repository nodes
          // are removed; any other child nodes under this node stay.
          List<TreeNode> rootPackages = new List<TreeNode>();

          //only remove root packages
          foreach (TreeNode node in Nodes)
          {
            if (node is UIRepositoryTreeNode)
              rootPackages.Add(node);
          }

          foreach (TreeNode rootPackage in rootPackages)
          {
            Nodes.Remove(rootPackage);
          }
          break;

        case CollectionAction.Add:
          if (e.Subject is Package)
            DisplayPackage((Package)e.Subject, true);

          break;

        case CollectionAction.NoChange:
        case CollectionAction.Move:
          break;

        case CollectionAction.Remove:
          if (e.Subject is Package)
          {
            //find the tree node
            UIRepositoryTreeNode node = null;

            foreach (TreeNode treeNode in Nodes)
            {
              UIRepositoryTreeNode repositoryNode = treeNode as UIRepositoryTreeNode;
              // Matching is by reference, so a different Package instance with the same path will
              // not be found here.
              if (repositoryNode != null && ReferenceEquals(repositoryNode.Repository, e.Subject))
              {
                node = repositoryNode;
                break;
              }
            }

            if (node != null)
              TreeView.RemoveNode(node);
          }

          break;

        default:
          // Any CollectionAction value not listed above throws here, so a new action must get its
          // own case.
          throw new ArgumentOutOfRangeException();
      }
    }

    //we handle the events generically and find the current node - so no need to connect this lambda to a
    //specific node's menu.
    private void uicOpenPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ActionPackageOpen();
    }

    private void uicNewPackage_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ActionFileNew();
    }

    private void uicCloseAllPackages_Click(object sender, ItemClickEventArgs itemClickEventArgs)
    {
      ActionFileCloseAll();
    }
  }
}
