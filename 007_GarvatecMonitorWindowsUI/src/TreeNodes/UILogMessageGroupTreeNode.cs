using Garvatec.Analyst.Data;
using Garvatec.Monitor;
using Garvatec.Monitor.Windows.UI;
using Garvatec.Windows.UI;
using System;
using System.Windows.Forms;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents the described LogMessageGroup.
    /// </summary>
    public class UILogMessageGroupTreeNode : UITreeNode
    {
        private readonly UILogMessageTreeView m_MessageTreeView;
        private readonly LogMessageGroup m_MessageGroup;

        /// <summary>
        /// Create a new instance of UILogMessageRootTreeNode.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="messageTreeView"></param>
        /// <param name="messageGroup"></param>
        public UILogMessageGroupTreeNode(IUIContainer container, UILogMessageTreeView messageTreeView, LogMessageGroup messageGroup)
            : base(container)
        {
            if (messageTreeView == null)
            {
                throw new ArgumentNullException("messageTreeView");
            }

            if (messageGroup == null)
            {
                throw new ArgumentNullException("messageGroup");
            }

            m_MessageTreeView = messageTreeView;
            m_MessageGroup = messageGroup;

            Display();
        }

        /// <summary>
        /// The LogMessageGroup this node is representing.
        /// </summary>
        public LogMessageGroup Group
        {
            get
            {
                return m_MessageGroup;
            }
        }

        /// <summary>
        /// Called when we need to load our child nodes.
        /// </summary>
        protected override void OnLoad()
        {
            base.OnLoad();

            //add all our child nodes. We only need to support one level.
            foreach (LogMessageGroup group in m_MessageGroup.Groups)
            {
                UILogMessageGroupTreeNode node = new UILogMessageGroupTreeNode(Container, m_MessageTreeView, group);
                node.Checked = Checked;
                Nodes.Add(node);
                node.Register();
                // A group that opened itself before it joined the tree has not been asked for its children.
                if (node.IsExpanded)
                    node.Load();
            }
        }

        private void Display()
        {
            Name = m_MessageGroup.FullName;
            Text = m_MessageGroup.Name;

            //we determine our image key behavior by our max severity with children.
            //this gives us the opportunity to show the highest severity image on the leaf.
            ImageKey = GetImageKey(m_MessageGroup.MaxSeverityWithChildren);

            SelectedImageKey = ImageKey;
            //only the expanded image key behavior gives us access to the group's actual exposed severity image.
            ExpandedImageKey = GetImageKey(m_MessageGroup.MaxSeverity);

            // Non-leaf groups get an expand placeholder even without stored children, so the user
            // can still expand them.
            if (!m_MessageGroup.IsLeaf)
            {
                //we expect to have children if our group isn't marked as a leaf
                //even if we don't have children stored in the tree directly we
                //put in place this construct so the user can see they can expand
                //the tree to view other collapsed entries that will result.
                CreateExpandNode();
            }

            //special case - if our max severity with children is more severe than a warning, expand our node by default
            if (m_MessageGroup.MaxSeverityWithChildren < LogMessageSeverity.Warning)
            {
                Expand();
            }
        }

        private string GetImageKey(LogMessageSeverity maxSeverity)
        {
            string imageKey = null;

            // Icons are chosen in order: a severity icon, then the leaf icon for leaf groups, then
            // the general node icon. When none applies, the key is null.
            if (maxSeverity < LogMessageSeverity.Information) //anything more severe than information gets a severity image.
            {
                //the image key for the severity is the same as the name of the enum value
                imageKey = maxSeverity.ToString();
            }
            else if ((m_MessageGroup.IsLeaf) && (String.IsNullOrEmpty(m_MessageTreeView.LeafNodeImageKey) == false))
            {
                imageKey = m_MessageTreeView.LeafNodeImageKey;
            }
            else if (String.IsNullOrEmpty(m_MessageTreeView.NodeImageKey) == false)
            {
                imageKey = m_MessageTreeView.NodeImageKey;
            }

            return imageKey;
        }
    }
}
