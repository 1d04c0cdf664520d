using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Garvatec;
using Janus.Windows.Common;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Implements a basic tree node in a Garvatec tree view UI container
    /// </summary>
    public class UITreeNode : TreeNode
    {
        /// <summary>
        /// Key of the placeholder child added by CreateExpandNode so that the node shows an expand
        /// glyph before its real children are loaded. RemoveExpandNode looks it up by this key.
        /// </summary>
        private const string _kstrEmptyNodeKey = "PlaceholderNode";

        /// <summary>
        /// Set once in the constructor and never null. Views opened by this node are displayed,
        /// activated and closed through it.
        /// </summary>
        private readonly IUIContainer m_Container;
        /// <summary>
        /// Open views keyed by view name. The unnamed primary view uses the empty-string key.
        /// Entries are removed when a view raises ViewClosed or when Close shuts the view down.
        /// </summary>
        private readonly Dictionary<string, IUIView> m_Views;
        private readonly SuperTipSettings m_ToolTipSettings;

        /// <summary>
        /// Becomes true once Register has added the node to the tree view's cache. EnsureRegistered
        /// relies on it so that registration happens at most once through that path.
        /// </summary>
        private bool m_Registered;
        /// <summary>
        /// Set under Mono when the node is expanded before it joins a tree; Register expands it then.
        /// </summary>
        private bool m_ExpandOnJoin;
        /// <summary>
        /// Once true, Close returns true at once, and OpenView, EnsureExpanded and Refresh do
        /// nothing.
        /// </summary>
        private bool m_Closed;
        /// <summary>
        /// The expanded image replaces the base image only when the matching setter has been
        /// called. Otherwise ExpandedChanged leaves the node's images alone, even for the default
        /// value 0.
        /// </summary>
        private bool m_ExpandedImageIndexSet;
        private bool m_ExpandedImageKeySet;
        private int m_BaseImageIndex;
        private string m_BaseImageKey;
        private int m_BaseSelectedImageIndex;
        private string m_BaseSelectedImageKey;
        private int m_ExpandedImageIndex;
        private string m_ExpandedImageKey;
        private bool m_CreateContextMenu;
        private PopupMenu m_ContextMenu;
        /// <summary>
        /// The base images are captured on the first expand or collapse and never again. Changing
        /// ImageIndex or ImageKey after that point is overwritten on the next collapse.
        /// </summary>
        private bool m_BaseImagesSet;

        /// <summary>
        /// Creates a new instance of the UITreeNode class without a context menu.
        /// </summary>
        /// <param name="container">The container that hosts views for this node (required)</param>
        public UITreeNode(IUIContainer container)
            : this(container, false)
        {
        }

        /// <summary>
        /// Creates a new instance of the UITreeNode class with an optional context menu from 
        /// which to perform node operations
        /// </summary>
        /// <param name="container"></param>
        /// <param name="hasContextMenu"></param>
        public UITreeNode(IUIContainer container, bool hasContextMenu)
        {
            // Every node needs a container because views are displayed, activated and closed
            // through it.
            if (container == null)
                throw new ArgumentNullException("container", "A container object is required and none was provided");

            m_Container = container;
            m_Views = new Dictionary<string, IUIView>();
            m_ToolTipSettings = new SuperTipSettings();
            // Start each SuperTip field as empty rather than null. The ToolTipSettings getter
            // restores this after the node recalculates the tip.
            m_ToolTipSettings.HeaderText = string.Empty;
            m_ToolTipSettings.Text = string.Empty;
            m_ToolTipSettings.FooterText = string.Empty;

            // The menu is built lazily on the first right click. This flag is cleared after that
            // first build, so OnContextMenuCreate runs at most once per node.
            m_CreateContextMenu = hasContextMenu;
        }

        #region Public Members
        /// <summary>
        /// When set to true, node supports label editing
        /// </summary>
        public bool AllowLabelEdit
        {
            get; set; // node specific edit policy
        }

        /// <summary>
        /// Method that we need to get control to whenever one of our derived classes is
        /// accessed by a user.  Used to initialize some of our views and context menus 
        /// in a just in time manner so our UI will be responsive.
        /// </summary>
        private void EnsureRegistered()
        {
            //if the node isn't registered, then it didn't have all of it's information set up yet.
            if (m_Registered == false)
            {
                // Register throws if the node has not yet been added to a UITreeView. Callers must
                // attach the node to a tree before touching Views, OpenView or Load.
                Register();
            }
        }

        /// <summary>
        /// Indicates a server initiated close event (such as logout)
        /// </summary>
        /// <param name="closeReason">Indicates the reason that the node is being closed</param>
        /// <returns>True if the node closed successfully, false if we cancel the close</returns>
        public bool Close(CloseReason closeReason)
        {
            // Repeat calls are harmless. They also keep a recursive or disposal-driven close from
            // running OnClosed twice.
            if (m_Closed)
                return true;

            // Validate that we can close any child nodes
            bool cancel = false;

            // The node itself gets the first veto. If it cancels, no child and no view is asked.
            OnClosing(closeReason, ref cancel);

            if (!cancel)
            {
                foreach (TreeNode node in Nodes)
                {
                    UITreeNode treeNode = node as UITreeNode;
                    if (treeNode != null)
                    {
                        // Perform node close
                        bool closed = treeNode.Close(closeReason);
                        // A child's refusal cancels the whole close, except during a Windows
                        // shutdown or a Task Manager kill, which cannot be refused. In those two
                        // cases the loop carries on.
                        if (!(closed || (closeReason == CloseReason.WindowsShutDown) || (closeReason == CloseReason.TaskManagerClosing)))
                        {
                            // Children already closed before the refusing one stay closed. The
                            // close is not rolled back.
                            cancel = true;
                            break;
                        }
                    }
                }
            }
            
            // If we're OK, now we ask any open views, the same question
            if (!cancel)
            {
                // Iterate over a copy of the collection rather than the original
                // because closing the view will cause it to be removed from the collection.
                foreach (KeyValuePair<string, IUIView> pair in new Dictionary<string, IUIView>(m_Views))
                {
                    // A view that refuses, outside a forced shutdown, stops the loop. Views closed
                    // before it stay removed.
                    bool closed = pair.Value.Close(closeReason);
                    if (!(closed || (closeReason == CloseReason.WindowsShutDown) || (closeReason == CloseReason.TaskManagerClosing))) // closed is false if the view refused to close...
                    {
                        cancel = true;
                        break;
                    }
                    else
                    {
                        // The view is closed through the container and then dropped here
                        // explicitly. If the view also raises ViewClosed, View_Closed finds no
                        // entry and simply detaches.
                        m_Container.CloseView(pair.Value);
                        m_Views.Remove(pair.Key);
                    }
                }
            }

            if (!cancel)
            {
                if (TreeView != null)
                {
                    // Dropped from the tree view's cache before OnClosed. Disposal-time RemoveNode
                    // therefore will not visit this node again.
                    TreeView.RemoveCachedNode(this);
                }

                //ask the derived class if it wants to free anything
                try
                {
                    // An exception from a derived class's OnClosed is traced and swallowed, so the
                    // node is still marked closed.
                    OnClosed();
                }
                catch (Exception ex)
                {
                    //if the derived class barfed, we won't let that stop us from closing
                    Trace.TraceError("Error while removing tree node\r\nWhile notifying a node that it has been closed an exception was thrown.  The node was still removed.\r\nException: {0}", ex.Message, ex);
                }

                //mark the node as having been removed.
                m_Closed = true;
            }
            // True means the node and all of its children and views closed, or were forced closed.
            return !cancel;
        }

        /// <summary>
        /// Method to force a UITreeNode to load its dependent data and views.  Can only be called after the
        /// UITreeView is fully loaded.  Loads the sub-nodes of the node and opens any predefined views under 
        /// the node.
        /// </summary>
        public void Load()
        {
            //ensure we are on the correct thread
            if (TreeView.InvokeRequired)
            {
                // Marshal to the tree view's UI thread, because child nodes can only be added
                // there. The call throws if the node has no TreeView yet.
                MethodInvoker method = Load;
                TreeView.Invoke(method);
                return;
            }

            EnsureRegistered();

            //If we haven't already loaded this node, invoke that.
            if (ChildrenLoaded == false)
            {
                OnLoad();
                // Set only after OnLoad returns. If OnLoad throws, the next Load tries again.
                ChildrenLoaded = true;
            }
        }

        /// <summary>
        /// Opens the node if it is collapsed
        /// </summary>
        public void EnsureExpanded()
        {
            // Checked before TreeView is touched, since a closed node may no longer belong to a
            // tree.
            if (m_Closed)
                return; //don't go affecting things after we've been closed.

            if (TreeView.InvokeRequired)
            {
                MethodInvoker method = EnsureExpanded;
                TreeView.Invoke(method);
                return;
            }

            if (IsExpanded == false)
            {
                // Expanding fires the tree's OnBeforeExpand, which calls Load to populate children
                // first.
                Expand();
            }
        }

        /// <summary>
        /// Expands the node; the tree loads its children first.
        /// </summary>
        public new void Expand()
        {
            // Mono marks a node outside a tree expanded without raising BeforeExpand, so the tree would never
            // load it; there the expansion waits for Register or a later Expand, as Windows keeps it until the node
            // joins a tree.
            m_ExpandOnJoin = (base.TreeView == null) && (Type.GetType("Mono.Runtime") != null);
            if (m_ExpandOnJoin == false)
            {
                base.Expand();
            }
        }

        /// <summary>
        /// Activates the view that is already active in this node, or loads the node's primary view and displays it.
        /// This method ensures the node is registered, creates a wait cursor, and calls the OnOpenView method.
        /// </summary>
        public IUIView OpenView()
        {
            // The empty name selects the node's primary view, keyed by "" in Views.
            return OpenView(string.Empty);
        }

        /// <summary>
        /// Activates the view with the specified name name.  If the node is not loaded or it does not support the
        /// specified view, it creates a new one then activates it.  This method ensures the node is registered, 
        /// creates a wait cursor, and calls the OnOpenView method.
        /// </summary>
        /// <param name="viewName">The name of the view to open.</param>
        public IUIView OpenView(string viewName)
        {
            if (m_Closed)
                return null;

            EnsureRegistered();

            // First we do something about the wait cursor because we may be about to invoke the UI container and it does
            // some stuff while we're doing this that takes a few moments.
            IUIView resultView;
            using (new WaitCursorManager(TreeView))
            {
                // An already open view with this name is only brought to the front, so each name
                // has at most one live view per node.
                if (m_Views.TryGetValue(viewName, out resultView))
                {
                    m_Container.ActivateView(resultView);
                }
                else
                {
                    // A null result means the node has no such view. Nothing is displayed or
                    // recorded, and null is returned.
                    resultView = OnOpenView(viewName);
                    if (resultView != null)
                    {
                        m_Container.DisplayView(resultView);
                        Views.Add(viewName, resultView);
                        // Without these handlers, a view closed by the user would stay in Views
                        // and be reopened on the next OpenView.
                        AttachView(resultView); //so we'll know when the view is closed and remove the reference.
                    }
                }
            }

            return resultView;
        }

        /// <summary>
        /// Causes the node to re-read its data asynchronously and update.  Refreshes the node and
        /// each of its open child views.
        /// </summary>
        public void Refresh(bool recursive)
        {
            // Refresh can be triggered while the tree is being torn down. Bail out before creating
            // a wait cursor on a dead control.
            if ((TreeView == null) || (TreeView.Disposing) || (TreeView.IsDisposed))
                return;

            if (m_Closed)
                return; //if we've been closed, refreshing is meaningless...
            
            WaitCursorManager cursor = new WaitCursorManager(TreeView);
            try
            {
                OnRefresh();
                // Enumerates m_Views directly. A view that closes itself during RefreshData would
                // change the collection while it is being enumerated.
                foreach (IUIView view in m_Views.Values)
                {
                    view.RefreshData();
                }

                // Nodes whose children were never loaded are skipped. Their only child may be the
                // placeholder, and they will read fresh data when first expanded anyway.
                if (recursive && ChildrenLoaded)
                {
                    foreach (TreeNode node in Nodes)
                    {
                        UITreeNode treeNode = node as UITreeNode;
                        if (treeNode != null)
                            treeNode.Refresh(true);
                    }
                }
            }
            finally
            {
                // The finally block restores the cursor even when OnRefresh or a view's
                // RefreshData throws.
                if (cursor != null)
                    cursor.Dispose();
            }
        }

        /// <summary>
        /// This is called internally when the UI container is able to support the node.
        /// This method can (and typically is) called a few moments after the node is created.  Node creation is 
        /// expected to be a very fast operation, which means that expensive operations such as creating custom views
        /// that have to load data before displaying, and custom context menus that need to compute the availability of
        /// operations should be deferred until after Register is called (at which time you're required to make the call).
        /// </summary>
        public void Register()
        {
            // Read once, because base.TreeView is null until the node is added to a tree.
            var treeView = TreeView;
            if (treeView == null)
                throw new GarvatecException("The current node is not associated with a tree view, therefore it can't be registered.");

            // Each call adds another cache entry. Calling Register directly on a node that is
            // already registered leaves a duplicate in the tree's list.
            treeView.RegisterNode(this);

            m_Registered = true;

            // Called after the flag is set, so derived code in OnRegistered may use Views without
            // calling Register again.
            OnRegistered();

            if (m_ExpandOnJoin)
            {
                m_ExpandOnJoin = false;
                base.Expand();
            }
        }

        /// <summary>
        /// The node's owning UITreeView.
        /// </summary>
        public new UITreeView TreeView
        {
            get
            {
                // Direct cast. It throws InvalidCastException if the node is placed in a plain
                // TreeView rather than a UITreeView.
                return (UITreeView)base.TreeView;
            }
        }

        /// <summary>
        /// The node's UI Container.
        /// </summary>
        public IUIContainer Container
        {
            get
            {
                return m_Container;
            }
        }

        /// <summary>
        /// Indicates if this node is a descendant of, or is the specified node.
        /// </summary>
        /// <param name="item">The node to check for containment below this node.</param>
        /// <returns>True indicates the specified node is contained by this one (direct or indirect).</returns>
        public bool ContainsNode(TreeNode item)
        {
            // A root node, or one not yet in a tree, has no ancestors and is never contained. The
            // node itself is also reported as not contained, despite the summary.
            if (item.Parent == null)
                return false;

            if (object.ReferenceEquals(this, item.Parent))
                return true; // We contain it as a direct child

            // Now we check if any of our children contain it
            return ContainsNode(item.Parent);
        }
        
        /// <summary>
        /// Gets the open views associated with this node, if any.  The dictionary is contains a string key 
        /// which is the view name and the view as the value.  Not all views need to have a name, some nodes
        /// may only have one view, which will be the sole member of this collection with a blank key string.
        /// </summary>
        public Dictionary<string, IUIView> Views
        {
            get
            {
                // Reading Views registers the node. It therefore throws if the node is not
                // attached to a tree.
                EnsureRegistered();

                return m_Views;
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed when the node is in the expanded state.
        /// </summary>
        public int ExpandedImageIndex
        {
            get
            {
                return m_ExpandedImageIndex;
            }
            set
            {
                // Any explicit assignment, including 0, enables image swapping on expand.
                m_ExpandedImageIndexSet = true;
                m_ExpandedImageIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image to display when the node is in the expanded state.
        /// </summary>
        public string ExpandedImageKey
        {
            get
            {
                return m_ExpandedImageKey;
            }
            set
            {
                m_ExpandedImageKeySet = true;
                m_ExpandedImageKey = value;
            }
        }

        /// <summary>
        /// Gets the node's tooltip settings (Janus SuperTip).  
        /// </summary>
        /// <remarks>
        /// Note: If the SuperTip is null or an empty string, no tooltip is displayed
        /// </remarks>
        public SuperTipSettings ToolTipSettings
        {
            get
            {
                //API allows the node to compute the tool tip on the fly, if it wants to
                OnToolTipCalculate(m_ToolTipSettings);
                if (m_ToolTipSettings.HeaderText == null)
                {
                    m_ToolTipSettings.HeaderText = string.Empty;
                }
                if (m_ToolTipSettings.Text == null)
                {
                    m_ToolTipSettings.Text = string.Empty;
                }
                if (m_ToolTipSettings.FooterText == null)
                {
                    m_ToolTipSettings.FooterText = string.Empty;
                }

                return m_ToolTipSettings;
            }
        }
        #endregion

        #region Internal Members
        /// <summary>
        /// Creates the context menu on first use, lets the node adjust it, and displays it at the specified tree view location.
        /// </summary>
        internal void ShowContextMenu(int x, int y)
        {
            if (m_CreateContextMenu)
            {
                // Requires TreeView.BarManager to be set before the first right click.
                m_ContextMenu = new PopupMenu(TreeView.BarManager);
                OnContextMenuCreate(m_ContextMenu);
                m_CreateContextMenu = false;
            }

            if (m_ContextMenu != null)
            {
                OnContextMenuShow(m_ContextMenu);
                // A node can hide every item in OnContextMenuShow. An empty menu is then not shown
                // at all.
                if (m_ContextMenu.ItemLinks.Count > 0)
                {
                    // x and y are tree-view client coordinates, as passed from OnNodeMouseClick.
                    m_ContextMenu.ShowPopup(TreeView.PointToScreen(new Point(x, y)));
                }
            }
        }

        /// <summary>
        /// Swaps the node images between the base and expanded images when the node is expanded or collapsed.
        /// </summary>
        internal void ExpandedChanged()
        {
            //capture the original images the first time through so we can restore them
            if (m_BaseImagesSet == false)
            {
                m_BaseImageIndex = ImageIndex;
                m_BaseSelectedImageIndex = SelectedImageIndex;
                m_BaseImageKey = ImageKey;
                m_BaseSelectedImageKey = SelectedImageKey;
                m_BaseImagesSet = true;
            }

            // Called from the tree's after-expand and after-collapse handlers, so IsExpanded
            // already holds the new state.
            if (IsExpanded)
            {
                if (m_ExpandedImageIndexSet)
                {
                    ImageIndex = m_ExpandedImageIndex;
                    // When expanded, the selected image uses the expanded image as well. The
                    // separate base selected image is used only when collapsed.
                    SelectedImageIndex = m_ExpandedImageIndex;
                }

                if (m_ExpandedImageKeySet)
                {
                    ImageKey = m_ExpandedImageKey;
                    SelectedImageKey = m_ExpandedImageKey;
                }
            }
            else
            {
                if (m_ExpandedImageIndexSet)
                {
                    ImageIndex = m_BaseImageIndex;
                    SelectedImageIndex = m_BaseSelectedImageIndex;
                }

                if (m_ExpandedImageKeySet)
                {
                    ImageKey = m_BaseImageKey;
                    SelectedImageKey = m_BaseSelectedImageKey;
                }
            }
        }

        /// <summary>
        /// Cancel is true when the node refuses to let its label be edited.
        /// </summary>
        internal void LabelBeginEdit(NodeLabelEditEventArgs e)
        {
            e.CancelEdit = OnBeginEdit();
        }

        internal void LabelEndEdit(NodeLabelEditEventArgs e)
        {
            //an empty label is never acceptable
            if (string.IsNullOrEmpty(e.Label))
            {
                // A null Label means the user left the text unchanged or pressed Escape, so the
                // node is not asked in that case.
                e.CancelEdit = true;
            }

            if (e.CancelEdit)
                return;

            // A true result discards the new text and restores the old label.
            e.CancelEdit = OnEndEdit(e.Label);
        }

        internal void DragDrop(object serializedData, DragDropEffects allowedEffects, int keyState, DragDropEffects effect)
        {
            // Children are loaded first so that the drop handler sees real child nodes, not the
            // placeholder.
            Load();
            OnDragDrop(serializedData, allowedEffects, keyState, effect);
        }

        internal void DragOver(object serializedData, DragDropEffects allowedEffects, int keyState, ref DragDropEffects effect)
        {
            OnDragOver(serializedData, allowedEffects, keyState, ref effect);
        }

        internal void ItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            // The node is loaded before it serialises itself for dragging, so its data is
            // complete.
            Load();
            OnItemDrag(mouseButton, ref allowedEffects, ref serializedItem);
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Gets a value indicating if the node's children have been loaded
        /// </summary>
        protected bool ChildrenLoaded { get; private set;}

        /// <summary>
        /// Called before a tool tip is displayed for a node.  Allows the parent node to insert the tool tip ahead of the
        /// actual display to account for data changes.  It is a good place to throw a Log.Write() to do something when 
        /// the user is clicking on a node.
        /// </summary>
        /// <param name="currentToolTipSettings">A SuperTip to optionally fill with custom content</param>
        protected virtual void OnToolTipCalculate(SuperTipSettings currentToolTipSettings)
        {
            //default implementations do nothing
        }

        /// <summary>
        /// Called to when the node is closed.
        /// </summary>
        /// <remarks>Default implementation does nothing.</remarks>
        protected virtual void OnClosed()
        {
            //nothing to do by default
        }

        /// <summary>
        /// Called when  a node is closing and allows the node to reject the closing request or perform other directed actions.
        /// </summary>
        /// <remarks>Default implementation does nothing.</remarks>
        /// <param name="closeReason">Reason why a node is being closed.</param>
        /// <param name="cancel">True if you wish to cancel the closing of the node</param>
        protected virtual void OnClosing(CloseReason closeReason, ref bool cancel)
        {
            //default implementations do nothing
        }

        /// <summary>
        /// Called when a view is closing and allows the node to reject the closing request
        /// </summary>
        /// <remarks>Default implementation does nothing.</remarks>
        /// <param name="view">The view that is closing</param>
        /// <param name="closeReason">Reason why a node is being closed.</param>
        /// <param name="cancel">True if you wish to cancel the closing of the node</param>
        protected virtual void OnViewClosing(IUIView view, CloseReason closeReason, ref bool cancel)
        {
            //default implementations do nothing
        }

        /// <summary>
        /// Called when the context menu is being created.
        /// Put your subclassed context menus in here.
        /// </summary>
        /// <param name="contextMenu">The PopupMenu object for a node.  Override this to set it to your custom
        /// PopupMenu subclasses.</param>
        protected virtual void OnContextMenuCreate(PopupMenu contextMenu)
        {
            //subclasses should override this to hook events that want to be invoked when a context
            //menu is popping up (e.g., Change this item to show the right plugins) or being closed
            //(e.g., Restore a selection and disable some stuff).
        }

        /// <summary>
        /// Called just before the context menu is displayed and allows the node to perform any final modifications
        /// to the context menu based on the state of the node and the view
        /// </summary>
        /// <param name="contextMenu">A PopupMenu object for a node.</param>
        protected virtual void OnContextMenuShow(PopupMenu contextMenu)
        {
            //subclasses should override this to enable/disable and show/hide context menu items as required.
        }

        /// <summary>
        /// Called when one or more objects are dropped into a tree node.
        /// </summary>
        /// <param name="serializedData">The serialized data attached to the object (Data).</param>
        /// <param name="allowedEffects">What operations are allowed (AllowedEffect).</param>
        /// <param name="keyState">A bit mask of keyboard/mouse key state at the time of the drop (e.g., GDR_DESIRED_CTRL == true means the user was holding down the Control key during the drop). (KeyState).</param>
        /// <param name="effect">The effect that was determined based on the AllowedEffect and KeyState.</param>
        protected virtual void OnDragDrop(object serializedData, DragDropEffects allowedEffects, int keyState, DragDropEffects effect)
        {
            //subclasses should override this to process the dropped object when someone drops into this node
        }

        /// <summary>
        /// Called when one or more objects are dragged over a node.
        /// </summary>
        /// <param name="serializedData">The serialized data attached to the object(s) (Data).</param>
        /// <param name="allowedEffects">What operations are allowed (AllowedEffect).</param>
        /// <param name="keyState">A bit mask of keyboard/mouse key state at the time of the drop (e.g., GDR_DESIRED_CTRL == true means the user was holding down the Control key during the drag) (KeyState).</param>
        /// <param name="effect">Returns the effect to apply upon dropping (based on the data and key state at the node over which mouse is dragging) (Effect).</param>
        protected virtual void OnDragOver(object serializedData, DragDropEffects allowedEffects, int keyState, ref DragDropEffects effect)
        {
            //subclasses should override this to be able to process a dropped object.
            //you can also validate the dropping capability later in OnDragDrop()
        }

        /// <summary>
        /// Called when the node is dragged.  The node is responsible for serializing its data and specifying what operations
        /// can be effected on that node
        /// </summary>
        /// <param name="mouseButton">The mouse button pushed to drag the item.</param>
        /// <param name="allowedEffects">Returns the effects that will be supported for the dragged item.</param>
        /// <param name="serializedItem">Returns the data attached to the item being dragged.</param>
        protected virtual void OnItemDrag(MouseButtons mouseButton, ref DragDropEffects allowedEffects, ref object serializedItem)
        {
            //subclasses should override this to pack themselves up for dragging
        }

        /// <summary>
        /// Called when a node is loaded (made displayable from a collapsed state for the first time).  Since this indicates the 
        /// user may be interested in looking at the node's data, it's usually a reasonable time to initialize child nodes.
        /// </summary>
        /// <remarks>
        /// Default implementation removes any placeholder/emtpy nodes that had been created.
        /// </remarks>
        protected virtual void OnLoad()
        {
            // Remove the "Expand now" place holder node. This node is added when the node is to serve as a folder for other nodes.
            RemoveExpandNode();
        }

        /// <summary>
        /// Called when the user indicates they have edited the node's label and the node needs to determine if the edit is valid and can be accepted.
        /// </summary>
        /// <remarks>Default implementation is based on the node's AllowLabelEdit property.</remarks>
        /// <param name="newLabel">The new label string.</param>
        /// <returns>True to cancel the label edit and restore the old value, false to accept the edit and display the new value.</returns>
        protected virtual bool OnEndEdit(string newLabel)
        {
            // With the default AllowLabelEdit of false, every edit is rejected. Derived nodes opt
            // in.
            return !AllowLabelEdit;
        }

        /// <summary>
        /// Called when the user indicates they are going to edit the node's text allowing the node to restrict the edit for read-only nodes.
        /// </summary>
        /// <remarks>Default implementation is based on the node's AllowLabelEdit property.</remarks>
        /// <returns>True to reject attempts to change the label.</returns>
        protected virtual bool OnBeginEdit()
        {
            return !AllowLabelEdit;
        }

        /// <summary>
        /// Called when the node needs to refresh its data (shown/seen when the user clicks Refresh in the View menu).  
        /// This is your opportunity to close views that are now invalid because data they were showing no longer exists.
        /// Note that this method is also invoked on any child nodes as well (not open sub-nodes -- they will be expanded).
        /// </summary>
        protected virtual void OnRefresh()
        {
            //subclasses may override this if they know they have out of date content and wish to close or update open views
        }

        /// <summary>
        /// Called when the node has been registered with the tree view and is now in a position to perform lengthy or 
        /// expensive operations.
        /// </summary>
        protected virtual void OnRegistered()
        {
            //subclasses may override this in order to cache information about the object being displayed or data that will
            //be accessed frequently.
        }

        /// <summary>
        /// Called when the node needs to open a particular view (indicated by view name).  The subclass should return a
        /// UserControl that will be added to the node/view paradigm.
        /// </summary>
        /// <remarks>Default implementation returns null.</remarks>
        /// <param name="viewName">The name of the view to open.</param>
        /// <returns>The UserControl to use as the view.</returns>
        protected virtual IUIView OnOpenView(string viewName)
        {
            //subclasses may override this to implement new views that are separate from the node object and expect
            //to be created anew each time they are needed.
            return null;
        }


        /// <summary>
        /// Creates a place holder node for node types that will show up in the tree, but that need to load child nodes
        /// the first time the node is expanded.  The placeholder will cause the node to expand even if we don't have
        /// any children, thereby allowing collapsing.
        /// </summary>
        protected void CreateExpandNode()
        {
            // The placeholder has empty text. It only exists to give the node an expand glyph.
            Nodes.Add(_kstrEmptyNodeKey, string.Empty);
        }

        /// <summary>
        /// Removes the expand node if it is present and the list of nodes contains only the expand node
        /// </summary>
        protected void RemoveExpandNode()
        {
            // Removed only when it is the sole child. If real children were added while it
            // remained, it stays in place.
            if ((Nodes.Count == 1) && Nodes.ContainsKey(_kstrEmptyNodeKey))
                Nodes.RemoveByKey(_kstrEmptyNodeKey);
        }
        #endregion

        #region Private Methods
        private void AttachView(IUIView view)
        {
            view.ViewClosed += View_Closed;
            view.ViewClosing += View_Closing;
        }

        private void DetachView(IUIView view)
        {
            view.ViewClosed -= View_Closed;
            view.ViewClosing -= View_Closing;
        }

        private void View_Closing(object sender, FormClosingEventArgs e)
        {
            // The current Cancel value is passed in so the node can see an earlier veto and keep
            // or override it.
            bool cancel = e.Cancel;
            OnViewClosing((IUIView)sender, e.CloseReason, ref cancel);
            e.Cancel = cancel;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            IUIView view = (IUIView)sender;

            // Search for the view in the dictionary and remove it
            string removeViewKey = string.Empty;
            bool foundView = false;
            // The key is looked up by reference because the view does not report the name it was
            // opened under.
            foreach (KeyValuePair<string, IUIView> pair in m_Views)
            {
                if (ReferenceEquals(pair.Value, view))
                {
                    removeViewKey = pair.Key;
                    foundView = true;
                    break;
                }
            }
            if (foundView)
            {
                m_Views.Remove(removeViewKey);
            }

            // Runs even when the entry was already removed by Close, so the handlers are always
            // unhooked.
            DetachView(view);
        }
        #endregion
    }
}
