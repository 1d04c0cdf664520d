using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Monitor.Windows.UI.TreeNodes;

using Janus.Windows.GridEX;

using Garvatec.Windows.UI;
using Janus.Windows.UI.CommandBars;
using DevExpress.XtraEditors;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A user control which provides a tree view to Log Message Tree nodes.
    /// </summary>
    [SuppressMessage("MetricsMaintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("MetricsMaintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("MetricsDesign", "CA1653:TypesShouldNotExtendCertainBaseTypes", Justification = "This is a common usage agreed upon.")]
    public class UILogMessageTreeView : XtraUserControl
    {
        private readonly IUIContainer m_Container;
        private LogMessageTree m_MessageTree;
        private readonly SortedList<string, TreeNode> m_CheckInflectionNodes = new SortedList<string, TreeNode>();
        private UILogMessageGroupRootTreeNode m_RootNode;
        private bool m_SuppressFilterUpdate;
        private VisualStyle m_VisualStyle;

        private IContainer components;
        private UITreeView messageTreeView;
        private ImageList imagesTreeNode;
        private UICommandManager mainCommandManager;
        private UIRebar BottomRebar1;
        private ImageList imagesCommandManager;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private UIRebar TopRebar1;
        private UICommandBar uiCommandBar1;
        private UICommand cmdViewExpandAll;
        private UICommand cmdViewExpandAll1;
        private UICommand Separator1;
        private UICommand cmdFilterCheckAll1;
        private UICommand cmdFilterCheckAll;
        private UICommand cmdFilterUncheckAll;
        private UICommand cmdFilterUncheckAll1;
        private HelpProvider garvatecHelpProvider;

        /// <summary>
        /// Event raised after the user clicks on a Tree Node.
        /// </summary>
        public event TreeNodeMouseClickEventHandler NodeMouseClick;

        /// <summary>
        /// Event raised after the user double clicks a Tree Node.
        /// </summary>
        public event TreeNodeMouseClickEventHandler NodeMouseDoubleClick;

        /// <summary>
        /// Event raised after the selected node is changed and the selection condition has been updated.
        /// </summary>
        public event EventHandler SelectionConditionChanged;

        /// <summary>
        /// Event raised after the filter condition changes.
        /// </summary>
        public event EventHandler FilterConditionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="UILogMessageTreeView"/> class.
        /// </summary>
        public UILogMessageTreeView(IUIContainer container)
        {
            InitializeComponent();

            // Make the menu icons the right size
            mainCommandManager.SmallImageSize = SystemInformation.SmallIconSize;

            //Apply the correct font for this edition of Windows
            FormTools.ApplyOSFont(this);

            //Set our help provider to have the correct executable path, but preserve the relative path.
            FormTools.FixHelpProviderPath(garvatecHelpProvider);

            m_Container = container;

            // Nodes are closed on disposal so their UI resources are freed even when Close was
            // never called.
            Disposed += UIClassTreeView_Disposed;
        }

        /// <summary>
        /// Closes the nodes in the tree, which ensures UI resources are freed.
        /// </summary>
        /// <remarks>Call this before disposing the bound Message Tree.</remarks>
        public bool Close()
        {
            // This returns true when nothing was bound. m_RootNode is kept when the root refuses
            // to close, so a later Close can try again.
            bool closed = true;
            Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Session Viewer", "Closing existing nodes.", null);

            if (m_RootNode != null)
            {
                // The root node decides whether it can close. A false result leaves the nodes in
                // place.
                closed = m_RootNode.Close(CloseReason.UserClosing);
                if (closed)
                    m_RootNode = null;
            }
            Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Session Viewer", "Closing existing nodes complete.", null);

            return closed;
        }

        /// <summary>
        /// Expands all nodes in the tree.
        /// </summary>
        /// <remarks>This is called automatically by binding a node tree, but can be called at other times</remarks>
        public void ExpandAll()
        {
            ActionExpandAll();
        }

        /// <summary>
        /// Checks all nodes in the tree, which will disable filtering.
        /// </summary>
        public void CheckAll()
        {
            ActionCheckAll();
        }

        /// <summary>
        /// Unchecks all nodes in the tree, which will cause filtering to exclude everything.
        /// </summary>
        public void UncheckAll()
        {
            ActionUncheckAll();
        }

        /// <summary>
        /// Refreshes all node data in the tree from the bound data source.
        /// </summary>
        /// <remarks>This can be a long-running operation.</remarks>        
        public void RefreshData()
        {
            Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Session Viewer", "Refreshing Data.", null);

            if (m_RootNode != null)
                m_RootNode.Refresh(true);
            
            Log.Write(LogMessageSeverity.Information, "Garvatec.User Interface.Session Viewer", "Data Refresh Complete.", null);
        }

        /// <summary>
        /// Gets or sets the LogMessageTree to display in this control, bound by the tree view.
        /// </summary>
        /// <remarks>Multiple UILogMessageTreeViews can bind to the same LogMessageTree.</remarks>
        public LogMessageTree MessageTree
        {
            get{ return m_MessageTree;}
            set { SetDisplayMessageTree(value); }
        }

        /// <summary>
        /// Gets or sets a display image to use for leaf nodes in this tree.
        /// </summary>
        /// <value>The string that composes the display image used for leaf levels.</value>
        public string LeafNodeImageKey { get; set; }

        /// <summary>
        /// Gets or sets a display image to use for non-leaf nodes in this tree.
        /// </summary>
        /// <value>The string that composes the display image used for non-leaf levels.</value>
        public string NodeImageKey { get; set; }

        /// <summary>
        /// Gets the current full filter condition for the associated grid, based on which nodes of the tree are checked.
        /// </summary>
        public GridEXFilterCondition FilterCondition { get; private set; }
        
        /// <summary>
        /// Gets or sets the grid column that will be filtered based on the status of this tree.
        /// </summary>
        /// <remarks>The column type should be String or some variant.  The display format is not checked, just raw data type right now.</remarks>
        public GridEXColumn GridColumn { get; set; }

        /// <summary>
        ///  Gets the current filter condition appropriate for selecting a single item (the full path to the selected node).
        /// </summary>
        public GridEXFilterCondition SelectionCondition { get; private set; }

        /// <summary>
        /// Gets the current selected group.
        /// </summary>
        public LogMessageGroup SelectedGroup { get; private set; }

        /// <summary>
        /// Gets or sets the visual style the gird is drawn in.
        /// </summary>
        /// <value>The grid visual style.  The default is <see cref="VisualStyle.Office2007"/>.</value>
        [DefaultValue(VisualStyle.Office2007)]
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                m_VisualStyle = value;
                // The command bars are restyled to match the chosen style.
                mainCommandManager.VisualStyle = value.ToUI();
            }
        }

        /// <summary>
        /// Raises the <see cref="NodeMouseClick"/> event
        /// </summary>
        protected virtual void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The handler is raised with this control as the sender, not the inner tree view.
            TreeNodeMouseClickEventHandler handler = NodeMouseClick;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="NodeMouseDoubleClick"/> event
        /// </summary>
        protected virtual void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNodeMouseClickEventHandler handler = NodeMouseDoubleClick;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="FilterConditionChanged"/> event.
        /// </summary>
        protected virtual void OnFilterConditionChanged()
        {
            //wait cursor.
            using (new WaitCursorManager(this))
            {
                // Copying the delegate to a local keeps a handler removed on another thread from
                // causing a null call between the check and the invoke.
                EventHandler handler = FilterConditionChanged;
                if (handler != null)
                    handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectionConditionChanged"/> event.
        /// </summary>
        protected virtual void OnSelectionConditionChanged()
        {
            //wait cursor.
            using (new WaitCursorManager(this))
            {
                EventHandler handler = SelectionConditionChanged;
                if (handler != null)
                    handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Performs the action of checking all nodes in the tree for the UI.
        /// </summary>
        private void ActionCheckAll()
        {
            // The finally block clears the suppress flag even if checking all nodes throws, so
            // later filter updates are not blocked.
            try
            {
                messageTreeView.CheckAll();
            }
            finally
            {
                m_SuppressFilterUpdate = false;
            }

            //now update the filter.
            UpdateFilter(messageTreeView.RootNode);
        }

        /// <summary>
        /// Performs the action of unchecking all nodes in the tree for the UI.
        /// </summary>
        private void ActionUncheckAll()
        {
            try
            {
                messageTreeView.UncheckAll();
            }
            finally
            {
                m_SuppressFilterUpdate = false;
            }

            //now update the filter.
            UpdateFilter(messageTreeView.RootNode);
        }

        /// <summary>
        /// Performs the action of expanding all nodes in the tree for the UI.
        /// </summary>
        private void ActionExpandAll()
        {
            // Expanding all nodes scrolls the view, so the top node is restored and the selected
            // node is brought back into view afterwards.
            TreeNode initialTopNode = messageTreeView.TopNode;
            TreeNode initialSelectedNode = messageTreeView.SelectedNode;

            // Layout is suspended so the control does not re-lay out for each node as it expands.
            SuspendLayout();
            messageTreeView.ExpandAll();
            messageTreeView.TopNode = initialTopNode;
            if (initialSelectedNode != null)
                initialSelectedNode.EnsureVisible();
            ResumeLayout();
        }

        /// <summary>
        /// Updates the tree view filter based on the state of the checks in the tree.
        /// </summary>
        private void UpdateFilter(TreeNode changedNode)
        {
            if (m_SuppressFilterUpdate)
                return;

            UILogMessageGroupRootTreeNode rootNode = changedNode as UILogMessageGroupRootTreeNode;

            // The root node is keyed by an empty name, so it sorts ahead of every other key and
            // its descendant prefix matches every key.
            string changedNodeName = rootNode == null ? changedNode.Name : String.Empty;

            //add our node to the list of inflection points.
            if(!m_CheckInflectionNodes.ContainsKey(changedNodeName))
                m_CheckInflectionNodes.Add(changedNodeName, changedNode);

            //now evaluate the list of inflection points to simplify it - remove any descendant inflection points
            //  from the GUI list, since those will evaluate based on their parent's status.
            int changedNodeIndex = m_CheckInflectionNodes.IndexOfKey(changedNodeName);
            int descendants = 0;
            string changedNodePrefix = DescendantPrefix(changedNodeName);

            for (int loop = changedNodeIndex + 1; loop < m_CheckInflectionNodes.Count; loop++)
            {
                string candidateNodeName = m_CheckInflectionNodes.Keys[loop];

                if (!candidateNodeName.StartsWith(changedNodePrefix, StringComparison.OrdinalIgnoreCase))
                    break;  //our descendents are all consecutive - we won't find more.

                descendants++;
            }

            // Entries are removed at the same index each time because the list closes up after
            // each RemoveAt, and the counted descendants all follow the changed node.
            for (int loop = 0; loop < descendants; loop++)
            {
                m_CheckInflectionNodes.RemoveAt(changedNodeIndex + 1);
            }

            //if the changed node's status is the same as it's parent, it's actually not an inflection point and the
            //  change in status it probably due to a grandparent.
            bool parentIsChecked = changedNode.Parent == null || changedNode.Parent.Checked;
            
            // The removal must come after the descendant cleanup, because changedNodeIndex is only
            // valid while the changed node's entry is still in the list.
            if (parentIsChecked == changedNode.Checked)
                m_CheckInflectionNodes.RemoveAt(changedNodeIndex);

            // Without a grid column no condition can be built, so FilterCondition keeps its old
            // value and no event is raised.
            if (GridColumn != null)
            {
                GridEXFilterCondition condition = null;
                // An empty inflection list yields a null condition, which means no filtering.
                condition = MatchByInflectionNodes(m_CheckInflectionNodes);
                
                FilterCondition = condition;
                OnFilterConditionChanged();
            }
        }

        /// <summary>
        /// Updates the selection condition based on the selected node.
        /// </summary>
        private void UpdateSelectionCondition(TreeNode node)
        {
            if (GridColumn != null)
            {
                UILogMessageGroupTreeNode groupNode = node as UILogMessageGroupTreeNode;
                UILogMessageGroupRootTreeNode rootNode = node as UILogMessageGroupRootTreeNode;

                //build our list of nodes to check
                GridEXFilterCondition condition = null;
                // The root represents everything, so selecting it, or any node that is not a group
                // node, gives a null condition, which means no selection filter.
                if (rootNode == null && groupNode != null)
                    condition = new GridEXFilterCondition(GridColumn, ConditionOperator.BeginsWith, groupNode.Group.FullName);

                SelectionCondition = condition;
                OnSelectionConditionChanged();
            }
        }

        /// <summary>
        /// Given a sorted set of nodes, builds a filter condition to match the items specified in the inflection nodes
        /// </summary>
        private GridEXFilterCondition MatchByInflectionNodes(SortedList<string, TreeNode> inflectionList)
        {
            if (inflectionList == null || inflectionList.Count == 0)
                return null;

            // The two stacks move together. Every entry pushed on parentNodeStack has a matching
            // descendant condition on grandparentConditionStack, sitting above the root-level
            // condition.
            Stack<KeyValuePair<String, TreeNode>> parentNodeStack = new Stack<KeyValuePair<String, TreeNode>>();
            Stack<GridEXFilterCondition> grandparentConditionStack = new Stack<GridEXFilterCondition>();

            //Create a stack of grandparent conditions, so we can build most specific childeren and add it to it's parent.
            // Eventually, once all items are checked, we pop the stack until we get back to the original grandparent condition.
            //  this gives us the node on which we need to start the filter condition.()
            GridEXFilterCondition rootLevelCondition = new GridEXFilterCondition();
            // The root-level condition stays at the bottom of the stack and is what is returned,
            // once every open group has been folded into it.
            grandparentConditionStack.Push(rootLevelCondition);

            foreach (KeyValuePair<String, TreeNode> inflectionNode in inflectionList)
            {
                // This unwinds open groups until the top parent is an ancestor of the current key.
                // The input is sorted, so once a key falls outside a parent's prefix, no later key
                // can fall inside it.
                while (parentNodeStack.Count > 0)
                {
                    string descendantPrefix = DescendantPrefix(parentNodeStack.Peek().Key);
                    if (inflectionNode.Key.StartsWith(descendantPrefix,StringComparison.OrdinalIgnoreCase))
                        break;

                    // We're backing up, so close the most recent condition and add it to the next most recent condition.
                    parentNodeStack.Pop();
                    GridEXFilterCondition backupParentCondition = grandparentConditionStack.Pop();
                    //invert the negation because we are inverting the logic of the not contains condition
                    backupParentCondition.Negation = !backupParentCondition.Negation;
                    grandparentConditionStack.Peek().AddCondition(LogicalOperator.And, backupParentCondition);
                }

                //add myself
                GridEXFilterCondition nodeCondition = new GridEXFilterCondition(GridColumn, ConditionOperator.Equal, inflectionNode.Key);
                //invert the negation because we are inverting the logic of the not contains condition
                nodeCondition.Negation = !nodeCondition.Negation;
                grandparentConditionStack.Peek().AddCondition(LogicalOperator.And, nodeCondition);

                // Only nodes with children open a group. A leaf has no descendants that could
                // carry further inflections.
                if (inflectionNode.Value.Nodes.Count > 0)
                {
                    //descendants of this node are a nuance, so push this node on the stack and process it's children after totally bottoming out.
                    string descendantPrefix = DescendantPrefix(inflectionNode.Key);
                    
                    GridEXFilterCondition descendantCondition = new GridEXFilterCondition(GridColumn, ConditionOperator.BeginsWith, descendantPrefix );
                    grandparentConditionStack.Push(descendantCondition);
                    parentNodeStack.Push(inflectionNode);                    
                }
            }

            // Groups still open after the last key are closed the same way, innermost first, so
            // nested exclusions end up inside their ancestors' groups.
            while (parentNodeStack.Count > 0)
            {
                parentNodeStack.Pop();
                GridEXFilterCondition backupParentCondition = grandparentConditionStack.Pop();

                //invert the negation because we are inverting the logic of the not contains condition
                backupParentCondition.Negation = !backupParentCondition.Negation;
                grandparentConditionStack.Peek().AddCondition(LogicalOperator.And, backupParentCondition);
            }

            // This is a consistency check: after unwinding, only the root-level condition should
            // remain. When it does not, execution breaks into an attached debugger, and the top of
            // the stack is returned anyway.
            if (!ReferenceEquals(rootLevelCondition, grandparentConditionStack.Peek())
                || grandparentConditionStack.Count != 1)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            return grandparentConditionStack.Pop();
        }

        /// <summary>
        /// Returns the prefix that every descendant's full name starts with. Names are
        /// dot-separated, so "A" gives "A.", which matches "A.B" but not "AB". A null or empty name
        /// gives an empty prefix, which matches every name.
        /// </summary>
        private static string DescendantPrefix(string nodeFullName)
        {
            //handle first child. Everything in the root item's FullName is it's decendent, whatever it is.
            string descendenPrefix;

            if (String.IsNullOrEmpty(nodeFullName))
                descendenPrefix = string.Empty;
            else
                descendenPrefix = nodeFullName + ".";

            return descendenPrefix;
           
        }

        /// <summary>
        /// Computes a filter string for this node and all peers and children of this node (i.e. for everything at the same
        /// or a deeper level of the tree as well as peers of this node).
        /// </summary>
        /// <param name="groupNode">The group on which to base the filter.  Null returns no filter condition.</param>
        /// <param name="exclusions">Zero or more nodes to include along with the children, but to otherwise exclude.  The nodes should be typed with the same
        /// column as the selection column and should generally be in the form of "Equal to 'XYZ'".  Negation will be altered automatically after passing in the collection.</param>
        private GridEXFilterCondition MatchNodeAndChildren(LogMessageGroup groupNode, ICollection<GridEXFilterCondition> exclusions)
        {
            if (groupNode == null)
                return null;

            //find the FullName of the selected node.
            string filterText = groupNode.FullName;
            // The trailing dot keeps sibling names that share a leading substring, such as "AB"
            // for "A", out of the descendant match.
            string descendentPrefix = filterText + ".";

            GridEXFilterCondition condition = new GridEXFilterCondition(GridColumn, ConditionOperator.Equal, filterText);

            if (groupNode.IsLeaf == false)
            {
                GridEXFilterCondition childCondition = new GridEXFilterCondition(GridColumn, ConditionOperator.BeginsWith, descendentPrefix);

                if (exclusions != null && exclusions.Count > 0)
                {
                    //add the exclusions in, but altering the negation so that they still restrict.
                    foreach (GridEXFilterCondition exclusion in exclusions)
                    {
                        if (exclusion != null)
                        {
                            // Each exclusion passed in has its Negation flipped in place, so the
                            // caller's condition objects are modified.
                            exclusion.Negation = !exclusion.Negation;
                            childCondition.AddCondition(LogicalOperator.And, exclusion);
                        }
                    }
                }

                // The node itself OR any of its descendants, with the descendants limited by the
                // exclusions.
                condition.AddCondition(LogicalOperator.Or, childCondition);
            }
            else if (exclusions != null && exclusions.Count > 0)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            return condition;
        }

        /// <summary>
        /// Sets the LogMessageTree that is displayed in this control due to binding.
        /// </summary>
        /// <param name="value">The tree to display.</param>
        private void SetDisplayMessageTree(LogMessageTree value)
        {
            // Rebinding the same tree would otherwise close and rebuild all nodes.
            if (ReferenceEquals(m_MessageTree, value))
                return; //no work to do.

            // The old nodes are closed before the new tree is bound, as Close requires, so their
            // UI resources are freed first.
            if (m_MessageTree != null)
            {
                Close();
                m_CheckInflectionNodes.Clear();
                m_MessageTree = null;
            }

            m_MessageTree = value;

            if (value != null)
            {
                // The root node receives this control and the shared container, and builds the
                // node hierarchy from the bound tree.
                m_RootNode = new UILogMessageGroupRootTreeNode(m_Container, this, m_MessageTree);

                messageTreeView.Nodes.Add(m_RootNode);
                m_RootNode.Expand();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Event that we add our own explicit handling to
        /// </summary>
        private void UIClassTreeView_Disposed(object sender, System.EventArgs e)
        {
            Close();
        }

        private void classTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeMouseClick(this, e);
        }

        private void classTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeMouseDoubleClick(this, e);
        }

        /// <summary>
        /// Processes the message node check updates for performance enhacement.
        /// </summary>
        private void messageTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Programmatic check changes, including those the tree view makes when propagating a
            // check to child nodes, arrive with Unknown as the action and are skipped. Only user
            // actions rebuild the filter, and CheckAll and UncheckAll rebuild it themselves.
            if (e.Action == TreeViewAction.Unknown)
                return; //this isn't a user initiated action

            //Should call this for both Garvatec.Root and children.
            UpdateFilter(e.Node);
        }

        /// <summary>
        /// Processes the message node selection updates for performance enhacement.
        /// </summary>
        private void messageTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting other node types leaves SelectedGroup and SelectionCondition unchanged.
            if (e.Node is UILogMessageGroupTreeNode || e.Node is UILogMessageGroupRootTreeNode)
            {
                UILogMessageGroupTreeNode groupNode = e.Node as UILogMessageGroupTreeNode;
                UILogMessageGroupRootTreeNode rootNode = e.Node as UILogMessageGroupRootTreeNode;

                if(groupNode != null)
                    SelectedGroup = groupNode.Group;

                if(rootNode != null)
                    SelectedGroup = null;

                //Should call this for both Garvatec.Root and children.
                UpdateSelectionCondition(e.Node);
            }
        }

        #region Command Event Handlers

        /// <summary>
        /// Handles checking all the nodes in the child tree view when the Check All command is invoked.
        /// </summary>
        /// <param name="sender">The command that was invoked to trigger this event.</param>
        /// <param name="e">The details about what event triggered this</param>
        private void cmdFilterCheckAll_Click(object sender, CommandEventArgs e)
        {
            ActionCheckAll();
        }

        /// <summary>
        /// Handles unchecking all the nodes in the child tree view when the Uncheck All command is invoked.
        /// </summary>
        /// <param name="sender">The command that was invoked to trigger this event.</param>
        /// <param name="e">The details about what event triggered this</param>
        private void cmdFilterUncheckAll_Click(object sender, CommandEventArgs e)
        {
            ActionUncheckAll();
        }

        /// <summary>
        /// Handles expanding all the nodes in the child tree view when the Expand All command is invoked.
        /// </summary>
        /// <param name="sender">The command that was invoked to trigger this event.</param>
        /// <param name="e">The details about what event triggered this</param>
        private void cmdViewExpandAll_Click(object sender, CommandEventArgs e)
        {
            ActionExpandAll();
        }

        #endregion //Command Event Handlers

        #endregion //Event Handlers

        #region Protected Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UILogMessageTreeView));
            UICommandCategory viewCategory = new UICommandCategory();
            UICommandCategory filterCategory = new UICommandCategory();
            messageTreeView = new UITreeView();
            imagesTreeNode = new ImageList(components);
            mainCommandManager = new UICommandManager(components);
            BottomRebar1 = new UIRebar();
            uiCommandBar1 = new UICommandBar();
            cmdViewExpandAll1 = new UICommand("cmdViewExpandAll");
            Separator1 = new UICommand("Separator");
            cmdFilterCheckAll1 = new UICommand("cmdFilterCheckAll");
            cmdFilterUncheckAll1 = new UICommand("cmdFilterUncheckAll");
            cmdViewExpandAll = new UICommand("cmdViewExpandAll");
            cmdFilterCheckAll = new UICommand("cmdFilterCheckAll");
            cmdFilterUncheckAll = new UICommand("cmdFilterUncheckAll");
            imagesCommandManager = new ImageList(components);
            LeftRebar1 = new UIRebar();
            RightRebar1 = new UIRebar();
            TopRebar1 = new UIRebar();
            garvatecHelpProvider = new HelpProvider();
            ((ISupportInitialize)mainCommandManager).BeginInit();
            ((ISupportInitialize)BottomRebar1).BeginInit();
            ((ISupportInitialize)uiCommandBar1).BeginInit();
            ((ISupportInitialize)LeftRebar1).BeginInit();
            ((ISupportInitialize)RightRebar1).BeginInit();
            ((ISupportInitialize)TopRebar1).BeginInit();
            TopRebar1.SuspendLayout();
            SuspendLayout();
            // 
            // messageTreeView
            // 
            messageTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            messageTreeView.CheckBoxes = true;
            messageTreeView.Dock = DockStyle.Fill;
            messageTreeView.HotTracking = true;
            messageTreeView.ImageIndex = 0;
            messageTreeView.ImageList = imagesTreeNode;
            messageTreeView.Location = new Point(0, 28);
            messageTreeView.Name = "messageTreeView";
            messageTreeView.SelectedImageIndex = 0;
            messageTreeView.ShowRootLines = false;
            messageTreeView.Size = new Size(205, 306);
            messageTreeView.TabIndex = 0;
            messageTreeView.AfterCheck += messageTreeView_AfterCheck;
            messageTreeView.AfterSelect += messageTreeView_AfterSelect;
            messageTreeView.NodeMouseClick += classTreeView_NodeMouseClick;
            messageTreeView.NodeMouseDoubleClick += classTreeView_NodeMouseDoubleClick;
            // 
            // imagesTreeNode
            // 
            imagesTreeNode.ImageStream = (ImageListStreamer)resources.GetObject("imagesTreeNode.ImageStream");
            imagesTreeNode.TransparentColor = Color.Magenta;
            imagesTreeNode.Images.SetKeyName(0, "folder_closed");
            imagesTreeNode.Images.SetKeyName(1, "folder_open");
            imagesTreeNode.Images.SetKeyName(2, "critical");
            imagesTreeNode.Images.SetKeyName(3, "information");
            imagesTreeNode.Images.SetKeyName(4, "verbose");
            imagesTreeNode.Images.SetKeyName(5, "warning");
            imagesTreeNode.Images.SetKeyName(6, "error");
            imagesTreeNode.Images.SetKeyName(7, "class");
            imagesTreeNode.Images.SetKeyName(8, "namespace");
            // 
            // mainCommandManager
            // 
            mainCommandManager.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            mainCommandManager.AlwaysShowFullMenus = true;
            mainCommandManager.BottomRebar = BottomRebar1;
            viewCategory.CategoryName = "View";
            filterCategory.CategoryName = "Filter";
            mainCommandManager.Categories.AddRange(new UICommandCategory[] { viewCategory, filterCategory });
            mainCommandManager.CommandBars.AddRange(new UICommandBar[] { uiCommandBar1 });
            mainCommandManager.Commands.AddRange(new UICommand[] { cmdViewExpandAll, cmdFilterCheckAll, cmdFilterUncheckAll });
            mainCommandManager.ContainerControl = this;
            mainCommandManager.Id = new Guid("61d1d15d-d035-4226-9653-655eac1d341d");
            mainCommandManager.ImageList = imagesCommandManager;
            mainCommandManager.LeftRebar = LeftRebar1;
            mainCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
            mainCommandManager.RightRebar = RightRebar1;
            mainCommandManager.TopRebar = TopRebar1;
            // 
            // BottomRebar1
            // 
            BottomRebar1.CommandManager = mainCommandManager;
            BottomRebar1.Dock = DockStyle.Bottom;
            BottomRebar1.Location = new Point(0, 0);
            BottomRebar1.Name = "BottomRebar1";
            BottomRebar1.Size = new Size(0, 0);
            // 
            // uiCommandBar1
            // 
            uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            uiCommandBar1.CommandManager = mainCommandManager;
            uiCommandBar1.Commands.AddRange(new UICommand[] { cmdViewExpandAll1, Separator1, cmdFilterCheckAll1, cmdFilterUncheckAll1 });
            uiCommandBar1.CommandsStyle = CommandStyle.Image;
            uiCommandBar1.FullRow = true;
            uiCommandBar1.Key = "logMessagesTreeViewToolbar";
            uiCommandBar1.Location = new Point(0, 0);
            uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            uiCommandBar1.Name = "uiCommandBar1";
            uiCommandBar1.RowIndex = 0;
            uiCommandBar1.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            uiCommandBar1.Size = new Size(205, 28);
            uiCommandBar1.Text = "Tree View Tool Bar";
            // 
            // cmdViewExpandAll1
            // 
            cmdViewExpandAll1.Key = "cmdViewExpandAll";
            cmdViewExpandAll1.Name = "cmdViewExpandAll1";
            // 
            // Separator1
            // 
            Separator1.CommandType = CommandType.Separator;
            Separator1.Key = "Separator";
            Separator1.Name = "Separator1";
            // 
            // cmdFilterCheckAll1
            // 
            cmdFilterCheckAll1.Key = "cmdFilterCheckAll";
            cmdFilterCheckAll1.Name = "cmdFilterCheckAll1";
            // 
            // cmdFilterUncheckAll1
            // 
            cmdFilterUncheckAll1.Key = "cmdFilterUncheckAll";
            cmdFilterUncheckAll1.Name = "cmdFilterUncheckAll1";
            // 
            // cmdViewExpandAll
            // 
            cmdViewExpandAll.CategoryName = "View";
            cmdViewExpandAll.ImageIndex = 5;
            cmdViewExpandAll.Key = "cmdViewExpandAll";
            cmdViewExpandAll.Name = "cmdViewExpandAll";
            cmdViewExpandAll.Text = "Expand All";
            cmdViewExpandAll.ToolTipText = "Expand the entire tree";
            cmdViewExpandAll.Click += cmdViewExpandAll_Click;
            // 
            // cmdFilterCheckAll
            // 
            cmdFilterCheckAll.CategoryName = "Filter";
            cmdFilterCheckAll.ImageKey = "CheckAll";
            cmdFilterCheckAll.Key = "cmdFilterCheckAll";
            cmdFilterCheckAll.Name = "cmdFilterCheckAll";
            cmdFilterCheckAll.Text = "Check All";
            cmdFilterCheckAll.ToolTipText = "Check all items in the tree";
            cmdFilterCheckAll.Click += cmdFilterCheckAll_Click;
            // 
            // cmdFilterUncheckAll
            // 
            cmdFilterUncheckAll.CategoryName = "Filter";
            cmdFilterUncheckAll.ImageKey = "UncheckAll";
            cmdFilterUncheckAll.Key = "cmdFilterUncheckAll";
            cmdFilterUncheckAll.Name = "cmdFilterUncheckAll";
            cmdFilterUncheckAll.Text = "Uncheck All";
            cmdFilterUncheckAll.ToolTipText = "Clear the check marks for all items in the tree";
            cmdFilterUncheckAll.Click += cmdFilterUncheckAll_Click;
            // 
            // imagesCommandManager
            // 
            imagesCommandManager.ImageStream = (ImageListStreamer)resources.GetObject("imagesCommandManager.ImageStream");
            imagesCommandManager.TransparentColor = Color.Magenta;
            imagesCommandManager.Images.SetKeyName(0, "folder_closed");
            imagesCommandManager.Images.SetKeyName(1, "folder_open");
            imagesCommandManager.Images.SetKeyName(2, "sampledmetric");
            imagesCommandManager.Images.SetKeyName(3, "eventmetric");
            imagesCommandManager.Images.SetKeyName(4, "metricdefinition");
            imagesCommandManager.Images.SetKeyName(5, "expandall");
            imagesCommandManager.Images.SetKeyName(6, "CheckAll");
            imagesCommandManager.Images.SetKeyName(7, "UncheckAll");
            // 
            // LeftRebar1
            // 
            LeftRebar1.CommandManager = mainCommandManager;
            LeftRebar1.Dock = DockStyle.Left;
            LeftRebar1.Location = new Point(0, 0);
            LeftRebar1.Name = "LeftRebar1";
            LeftRebar1.Size = new Size(0, 0);
            // 
            // RightRebar1
            // 
            RightRebar1.CommandManager = mainCommandManager;
            RightRebar1.Dock = DockStyle.Right;
            RightRebar1.Location = new Point(0, 0);
            RightRebar1.Name = "RightRebar1";
            RightRebar1.Size = new Size(0, 0);
            // 
            // TopRebar1
            // 
            TopRebar1.CommandBars.AddRange(new UICommandBar[] { uiCommandBar1 });
            TopRebar1.CommandManager = mainCommandManager;
            TopRebar1.Controls.Add(uiCommandBar1);
            TopRebar1.Dock = DockStyle.Top;
            TopRebar1.Location = new Point(0, 0);
            TopRebar1.Name = "TopRebar1";
            TopRebar1.Size = new Size(205, 28);
            // 
            // garvatecHelpProvider
            // 
            garvatecHelpProvider.HelpNamespace = "Garvatec.chm";
            // 
            // UILogMessageTreeView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(messageTreeView);
            Controls.Add(TopRebar1);
            garvatecHelpProvider.SetHelpKeyword(this, "Viewer_Session_LogMessages_Introduction.html");
            garvatecHelpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            Name = "UILogMessageTreeView";
            garvatecHelpProvider.SetShowHelp(this, true);
            Size = new Size(205, 334);
            ((ISupportInitialize)mainCommandManager).EndInit();
            ((ISupportInitialize)BottomRebar1).EndInit();
            ((ISupportInitialize)uiCommandBar1).EndInit();
            ((ISupportInitialize)LeftRebar1).EndInit();
            ((ISupportInitialize)RightRebar1).EndInit();
            ((ISupportInitialize)TopRebar1).EndInit();
            TopRebar1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
