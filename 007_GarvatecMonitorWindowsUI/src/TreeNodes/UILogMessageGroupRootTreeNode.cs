using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;
using System;
using System.Windows.Forms;


namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents the described LogMessageTree.
    /// </summary>
    public class UILogMessageGroupRootTreeNode : UITreeNode
    {
        private readonly UILogMessageTreeView m_MessageTreeView;
        private readonly LogMessageTree m_MessageTree;

        /// <summary>
        /// Create a new instance of UILogMessageRootTreeNode.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="messageTreeView"></param>
        /// <param name="messageTree"></param>
        public UILogMessageGroupRootTreeNode(IUIContainer container, UILogMessageTreeView messageTreeView, LogMessageTree messageTree)
            : base(container)
        {
            if (messageTreeView == null)
            {
                throw new ArgumentNullException("messageTreeView");
            }

            if (messageTree == null)
            {
                throw new ArgumentNullException("messageTree");
            }

            m_MessageTreeView = messageTreeView;
            m_MessageTree = messageTree;
            // The root starts checked, and OnLoad copies this state to each child group.
            Checked = true;

            Display();
        }

        /// <summary>
        /// The LogMessageTree this node is representing.
        /// </summary>
        public LogMessageTree MessageTree
        {
            get
            {
                return m_MessageTree;
            }
        }

        /// <summary>
        /// Called when we need to load our child nodes.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            //add all our child nodes. We only need to support one level.
            foreach (LogMessageGroup group in m_MessageTree.Groups)
            {
                UILogMessageGroupTreeNode node = new UILogMessageGroupTreeNode(Container, m_MessageTreeView, group);
                // Each child takes its parent's checked state at load time; later changes to the
                // parent are not pushed down.
                node.Checked = Checked;
                Nodes.Add(node);
                // The node is added to Nodes before Register is called.
                node.Register();
                // A group that opened itself before it joined the tree has not been asked for its children.
                if (node.IsExpanded)
                    node.Load();
            }
        }

        private void Display()
        {
            Name = m_MessageTree.Name;
            Text = m_MessageTree.Caption;

            //let's determsine our images. Essentially we want to look like an entry in our traditional log message tree.
            if (m_MessageTree.MaxSeverity < LogMessageSeverity.Information) //anything more severe than information gets a severity image.
            {
                //the image key for the severity is the same as the name of the enum value
                ImageKey = m_MessageTree.MaxSeverity.ToString();
                SelectedImageKey = ImageKey;
                ExpandedImageKey = "folder_open";
            }
            else
            {
                ImageKey = "folder_closed";
                SelectedImageKey = ImageKey;
                ExpandedImageKey = "folder_open";
            }

            //determine if we have expand nodes or not. For layered groups we assume that somewhere along the
            //line there will be a child message woth children
            CreateExpandNode();
        }
    }
}
