using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using VisualStyle = Janus.Windows.GridEX.VisualStyle;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Implements a basic tree view control (sometimes called a 'window' by other frameworks) that is a part of the
    /// Garvatec UI Container framework.  This class serves mostly to support UITreeNode subclasses and translate
    /// events between the standard WinForms TreeView control and the Garvatec.UI.UITreeNode class hierarchy
    /// </summary>
    public class UITreeView : TreeView
    {
        //our cache of all tree nodes
        private readonly List<UITreeNode> m_TreeNodes = new List<UITreeNode>();
        /// <summary>
        /// Shared settings object that is only written for plain TreeNodes. UITreeNodes supply
        /// their own settings.
        /// </summary>
        private readonly SuperTipSettings m_ToolTipSettings;
        private readonly JanusSuperTip m_SuperTip;

        private bool            m_TrackSelection;
        private UITreeNode      m_CurrentNode;
        private VisualStyle     m_VisualStyle;
        private BarManager      m_BarManager;
        private IContainer      components;

        /// <summary>
        /// Creates a new instance of the treeview control used for hosting UI tree nodes
        /// </summary>
        public UITreeView()
        {
            m_VisualStyle = VisualStyle.Office2003;
            
            InitializeComponent();

            m_ToolTipSettings = new SuperTipSettings();
            m_ToolTipSettings.WordWrap = true;

            m_SuperTip = new JanusSuperTip();
            // The tip shows at once and has no auto-hide timer. OnMouseMove hides it when the
            // pointer leaves the node.
            m_SuperTip.ShowAlways = true;
            m_SuperTip.InitialDelay = 0;
            m_SuperTip.AutoPopDelay = 0;
            m_SuperTip.ToolTipPopUp += this.SuperTip_ToolTipPopUp;
        }

        #region Public Members
        /// <summary>
        /// Returns the tree's root node.
        /// </summary>
        public TreeNode RootNode
        {
            // Only the first top-level node counts as the root. Null when the tree is empty.
            get
            {
                if (Nodes.Count > 0)
                    return Nodes[0];
                else
                    return null;
            }
        }
        
        /// <summary>
        /// Indicates if node1 contains node2, node1 and node2 are unique nodes, and both are children of the tree view.
        /// </summary>
        /// <param name="node1">The node to search</param>
        /// <param name="node2">The node to search for</param>
        /// <returns>True if node1 contains node2 and both are unique nodes.</returns>
        public bool ContainsNode(TreeNode node1, TreeNode node2)
        {
            if (node2.Parent == null)
                return false;

            // node1 itself is never contained in itself. OnDragDrop checks that case separately
            // with Equals.
            if (node2.Parent.Equals(node1))
                return true;

            return ContainsNode(node1, node2.Parent);
        }

        /// <summary>
        /// Adds a node into the cache of loaded tree nodes.  Uses defered loading to make this fast.
        /// </summary>
        /// <param name="newNode">The new node to cache.</param>
        public void RegisterNode(UITreeNode newNode)
        {
            // No duplicate check is made. A node registered twice stays in the list until it is
            // removed twice.
            m_TreeNodes.Add(newNode);
        }

        /// <summary>
        /// Removes the specified node if it exists in the tree and the object allows it to close.
        /// </summary>
        /// <param name="victimNode">The node to remove.</param>
        /// <returns>False if the node refused to close, true otherwise.</returns>
        public bool RemoveNode(UITreeNode victimNode)
        {
            bool closed = true;

            // Check if we have a reference to it - if not, do nothing. This may not be super fast, but it's safe
            if (m_TreeNodes.Contains(victimNode))
            {
                //execute any close process for the node and all children
                closed = victimNode.Close(CloseReason.UserClosing);
                // The node is removed only if every child and view agreed to close, or was forced.
                if (closed)
                {
                    // Remove from our list
                    m_TreeNodes.Remove(victimNode);

                    // Remove from the tree
                    victimNode.Remove();

                    //make sure we don't keep an objectref to this guy
                    if (ReferenceEquals(m_CurrentNode, victimNode))
                    {
                        // Cleared so the tooltip tracking in OnMouseMove and OnNodeMouseHover does
                        // not hold or test a removed node.
                        m_CurrentNode = null;
                    }
                }
            }
            return closed;
        }

        /// <summary>
        /// When set to true mouse movement that causes selection changes sets focus to selected tree node
        /// </summary>
        [DefaultValue(false)]
        public bool TrackSelection
        {
            get
            {
                return m_TrackSelection;
            }
            set
            {
                m_TrackSelection = value;
            }
        }

        /// <summary>
        /// The Janus control mode to apply to context menus.
        /// </summary>
        [DefaultValue(VisualStyle.Office2003)]
        public VisualStyle VisualStyle
        {
            get
            {
                return m_VisualStyle;
            }
            set
            {
                m_VisualStyle = value;
            }
        }

        /// <summary>
        /// The DevExpress bar manager to use for context menus.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Description("The bar manager to use for context menus in the tree view")]
        public BarManager BarManager
        {
            get
            {
                return m_BarManager;
            }
            set
            {
                m_BarManager = value;
            }
        }

        /// <summary>
        /// Checks all nodes in the tree from the root on down
        /// </summary>
        public void CheckAll()
        {
            // Does nothing on an empty tree, because RootNode is then null.
            TreeNode rootNode = RootNode;
            if (rootNode == null)
                return;
            rootNode.Checked = true;
            CheckAllChildNodes(rootNode, rootNode.Checked);
        }

        /// <summary>
        /// Unchecks all nodes in the tree from the root on down
        /// </summary>
        public void UncheckAll()
        {
            TreeNode rootNode = RootNode;
            if (rootNode == null)
                return;
            rootNode.Checked = false;
            CheckAllChildNodes(rootNode, rootNode.Checked);
        }

        private static void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                // Setting Checked from code raises OnAfterCheck with Action Unknown, which does
                // not recurse again.
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildsNodes method recursively.
                    CheckAllChildNodes(node, nodeChecked);
                }
            }
        }

        /// <summary>
        /// Called by UITreeNode.Close so that a closed node leaves the cache even when RemoveNode
        /// was not used.
        /// </summary>
        internal void RemoveCachedNode(UITreeNode node)
        {
            m_TreeNodes.Remove(node);
        }
        #endregion

        #region Component Designer generated code and resource cleanup
        private void ReleaseManagedResources()
        {
            //make sure we disconnect our node resources properly
            m_CurrentNode = null;
            // Disposed before the nodes close, so no tooltip can appear over nodes that are being
            // torn down.
            if (m_SuperTip != null)
                m_SuperTip.Dispose();

            //enumerate through the cached nodes and tell each to remove itself.  This gives it a chance
            //to unhook anything it has set up in the derived objects.
            try
            {
                //to aid in debugging, break the closing up into chunks
                SuspendLayout();

                // Each pass should shrink the list through Close and RemoveCachedNode. If a node
                // refuses to close with CloseReason.UserClosing, it is dropped from the cache so
                // the loop can end.
                while (m_TreeNodes.Count > 0)
                {
                    UITreeNode node = m_TreeNodes[0];
                    if (!RemoveNode(node))
                        m_TreeNodes.Remove(node);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Unable to release all nodes from the tree\r\nWhile disposing the tree view we ran into an exception removing a tree node:\r\n{0}", ex.Message, ex);
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void SuperTip_ToolTipPopUp(object sender, ToolTipPopUpEventArgs e)
        {
            JanusSuperTip tip = (JanusSuperTip)sender;
            // The tip body is widened to match the tree view each time a tip appears.
            tip.BodyWidth = Width;
        }

        private IContainer InternalComponents
        {
            get
            {
                if (components == null)
                {
                    components = new System.ComponentModel.Container();
                }

                return components;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Notifies the node to save its label changes, then allows the tree view to judge if the node was really renamed
        /// </summary>
        /// <param name="e">The label event arguments</param>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            UITreeNode node = e.Node as UITreeNode;
            if (node != null)
            {
                // The node may set CancelEdit before the base raises AfterLabelEdit, so event
                // subscribers see the node's verdict.
                node.LabelEndEdit(e);
            }

            base.OnAfterLabelEdit(e);
        }

        /// <summary>
        /// Notifies the node that label editing is going to start and gives it the opportunity to decline to do so
        /// </summary>
        /// <param name="e">The label event arguments</param>
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            UITreeNode node = e.Node as UITreeNode;
            if (node != null)
            {
                node.LabelBeginEdit(e);
            }
            base.OnBeforeLabelEdit(e);
        }

        /// <summary>
        /// Called when a node is picked up for dragging to serialize context sensitive info if the node wants to participate
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            UITreeNode treeItem = e.Item as UITreeNode;
            if (treeItem != null)
            {
                //the node returns an effect that describes which operations it supports
                //it can also return an object with serialized data.
                DragDropEffects allowedEffects = DragDropEffects.None;
                object serializedItem = null;
                // Load runs inside ItemDrag. The node fills allowedEffects and serializedItem, and
                // None means it cannot be dragged.
                treeItem.ItemDrag(e.Button, ref allowedEffects, ref serializedItem);

                //if the effect is NONE, we hang up, we're done.
                //else, we need to serialize our node and the helper data.
                if (allowedEffects != DragDropEffects.None)
                {
                    DataObject data = new DataObject();
                    // The TreeNode itself is stored under typeof(TreeNode) so that OnDragDrop can
                    // reject drops onto itself or its descendants.
                    data.SetData(typeof(TreeNode), e.Item);
                    // Passing a null serializedItem to SetData throws. A node that allows effects
                    // must return data.
                    data.SetData(serializedItem);

                    DoDragDrop(data, allowedEffects);
                }

            }
            
            base.OnItemDrag(e);
        }

        /// <summary>
        /// Called when someone is dragging into the tree view.  We need to tell them if they can drop because we allow anyone to drag in here.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            //simple case where we just tell DragDrop that we will allow any dragging into us.
            drgevent.Effect = drgevent.AllowedEffect;
            base.OnDragEnter(drgevent);
        }

        /// <summary>
        /// Called when someone is dragging into the tree view over some part of it.  This should tell them what we will do when they drop.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Drag event coordinates are in screen space, so they are converted before hit
            // testing.
            Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            UITreeNode node = this.GetNodeAt(p) as UITreeNode;
            if (node != null)
            {
                // The effect starts at None, so a node that does not override OnDragOver refuses
                // drops. Over plain nodes, the effect from OnDragEnter is left unchanged.
                DragDropEffects effect = DragDropEffects.None;
                node.DragOver(drgevent.Data, drgevent.AllowedEffect, drgevent.KeyState, ref effect);
                drgevent.Effect = effect;
            }

            base.OnDragOver (drgevent);
        }

        /// <summary>
        /// Called when someone is dropping something over a node in the tree view.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
            TreeNode dropNode = this.GetNodeAt(p);

            if (dropNode != null)
            {
                TreeNode dragNode = (TreeNode)drgevent.Data.GetData(typeof(TreeNode));
                // Dropping a node onto itself or into its own subtree is ignored. Data from
                // outside the tree has no TreeNode entry and is always passed on.
                if ((dragNode == null) || (!dragNode.Equals(dropNode) && !ContainsNode(dragNode, dropNode)))
                {
                    UITreeNode target = dropNode as UITreeNode;
                    if (target != null)
                    {
                        target.DragDrop(drgevent.Data, drgevent.AllowedEffect, drgevent.KeyState, drgevent.Effect);
                    }
                }
            }

            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// superclass just passes through the event, then we hide the active tool tip when the mouse leaves the current node
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            TreeNode hitNode = HitTest(e.Location).Node;
            // The tip is hidden when the pointer leaves the last hovered UITreeNode. m_CurrentNode
            // is left unchanged, so hovering the same node again does not show the tip again.
            if ((!ReferenceEquals(hitNode, m_CurrentNode)) && (m_CurrentNode != null) && m_SuperTip.Active)
            {
                m_SuperTip.HideActiveToolTip();
            }
        }

        /// <summary>
        /// Applies a user initiated check state change to all child nodes
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            // Only user-driven check changes cascade. The programmatic changes made while
            // cascading report Unknown and stop the recursion.
            if ((e.Action == TreeViewAction.ByKeyboard) || (e.Action == TreeViewAction.ByMouse))
            {
                // Check to see if the node at the mouse is the node that had it's Checked property changed.
                if (e.Node.Nodes.Count > 0)
                {
                    // Calls the CheckAllchildNodes method if they exist.
                    CheckAllChildNodes(e.Node, e.Node.Checked);
                }
            }
            base.OnAfterCheck(e);
        }

        /// <summary>
        /// Updates the display as a result of a node selection change.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);

            if (!e.Cancel && e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;
                using(new WaitCursorManager(this))
                {  
                    // Load runs before OpenView so the view sees the node's children. Both run
                    // before the selection changes, and only when no handler cancelled it in the
                    // base.
                    node.Load();
                    node.OpenView();
                }
            }
        }

        /// <summary>
        /// On right click display a context menu for the clicked node
        /// </summary>
        /// <remarks>
        /// This will check to see if the click is over a node.  Since we aren't using checkboxes
        /// we assume any node that can be clicked is a valid node to show a context menu for.
        /// </remarks>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);

            if (e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;

                if (e.Button == MouseButtons.Right)
                {
                    // e.X and e.Y are tree-view client coordinates. ShowContextMenu converts them
                    // to screen coordinates.
                    node.ShowContextMenu(e.X, e.Y);
                }
            }
        }

        /// <summary>
        /// On double click show the node detail view
        /// </summary>
        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);

            if (e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;

                using(new WaitCursorManager(this))
                {  
                    node.OpenView();
                }
            }
        }

        /// <summary>
        /// Displays a tool tip if the user hovers on a node with an active tool tip present.
        /// The base class method causes the tool tip to be closed if it had been displayed.
        /// </summary>
        protected override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e)
        {
            base.OnNodeMouseHover(e);

            if (e.Node is UITreeNode)
            {
                // The tip is recalculated and shown only when the hover moves to a different
                // UITreeNode.
                if (!ReferenceEquals(m_CurrentNode, e.Node))
                {
                    m_CurrentNode = e.Node as UITreeNode;

                    SuperTipSettings settings = m_CurrentNode.ToolTipSettings;
                    if ((settings != null) && !settings.IsEmpty)
                    {
                        // IsEmpty lets a node suppress its tip by leaving all text empty.
                        m_SuperTip.Show(settings, this);
                    }
                }
            }
            else
            {
                //we also accept non-UI nodes and if they have tooltips we will use them, but we won't
                //customize them
                m_ToolTipSettings.Text = e.Node.ToolTipText;
            }
        }

        /// <summary>
        /// Open the node by loading its children
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);

            if (e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;

                using(new WaitCursorManager(this))
                {  
                    //First, make sure the node children are loaaded.
                    node.Load();
                }
            }
        }

        /// <summary>
        /// Called after a node has been expanded
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);

            if (e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;
                node.ExpandedChanged();

                // Expanding the only child cascades through chains of single children. This runs
                // before the loaded check, so a lone placeholder child is also expanded.
                if (node.Nodes.Count == 1)
                {
                    //expand the child node if it is the only node
                    node.Nodes[0].Expand();
                }
            }
        }

        /// <summary>
        /// Called after a node has been collapsed
        /// </summary>
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);

            if (e.Node is UITreeNode)
            {
                UITreeNode node = (UITreeNode)e.Node;
                node.ExpandedChanged();
            }
        }

        #endregion
    }
}
