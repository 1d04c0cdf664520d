using System.Collections.Generic;
using System.Windows.Forms;

using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents a specific category of metrics in a tree of metrics.
    /// </summary>
    public class UIMetricCategoryTreeNode : UITreeNode
    {
        /// <summary>
        /// Category names are matched with ordinal string equality, so sibling lookups are
        /// case-sensitive.
        /// </summary>
        private readonly string m_CategoryName;

        /// <summary>
        /// Create an instance of this object in the provided UIContainer for looking at metric categories.
        /// </summary>
        public UIMetricCategoryTreeNode(IUIContainer container, string categoryName)
            : base(container)
        {
            m_CategoryName = categoryName;

            // Display runs last in the constructor so the category name is already set when it
            // becomes the node's Name and Text.
            Display();
        }

        /// <summary>
        /// The name of the primary metric category name
        /// </summary>
        public string CategoryName
        {
            get { return m_CategoryName; }
        }

        /// <summary>
        /// Find the node for a specific metric category by category name.
        /// </summary>
        /// <param name="target">The category name to find.</param>
        /// <returns>The metric category node, or null if not found.</returns>
        public UIMetricCategoryTreeNode MetricCategoryNode(string target)
        {
            UIMetricCategoryTreeNode matchedNode = null;

            // Only direct children are searched; nested category folders are not descended into,
            // and the first match wins if names repeat.
            foreach (TreeNode currentNode in Nodes)
            {
                UIMetricCategoryTreeNode currentCategoryNode = currentNode as UIMetricCategoryTreeNode;
                if (currentCategoryNode == null)
                    continue;

                if (currentCategoryNode.CategoryName == target)
                {
                    matchedNode = currentCategoryNode;
                    break;
                }
            }

            return matchedNode;
        }

        /// <summary>
        /// Get the metrics defined directly or indirectly underneath us in the tree.
        /// </summary>
        public IList<Metric> Metrics()
        {
            List<Metric> metrics = new List<Metric>();

            //Recursively find all metrics defined directly or indirectly underneath us.

            foreach (TreeNode currentNode in Nodes)
            {
                // Children may be nested categories, definitions or single metrics, so each kind
                // is collected its own way; any other node type adds nothing.
                IList<Metric> childMetrics = null;

                UIMetricCategoryTreeNode currentCategoryNode = currentNode as UIMetricCategoryTreeNode;
                if (currentCategoryNode != null)
                {
                    childMetrics = currentCategoryNode.Metrics();
                }
                else
                {
                    UIMetricDefinitionTreeNode currentDefinitionNode = currentNode as UIMetricDefinitionTreeNode;
                    if (currentDefinitionNode != null)
                    {
                        childMetrics = currentDefinitionNode.Metrics();
                    }
                    else
                    {
                        UIMetricTreeNode currentMetricNode = currentNode as UIMetricTreeNode;
                        if (currentMetricNode != null)
                        {
                            // A lone metric sits directly under a category when its definition has
                            // only a default instance, so it is wrapped in a one-item list.
                            childMetrics = new List<Metric>();

                            childMetrics.Add(currentMetricNode.Metric);
                        }
                    }
                }

                if (childMetrics != null && childMetrics.Count > 0)
                    metrics.AddRange(childMetrics);
            }

            return metrics;
        }

        private void Display()
        {
            // Name is set as well as Text so the node can also be found by key through the Nodes
            // collection.
            Name = m_CategoryName;
            Text = m_CategoryName;

            ImageKey = "folder_closed";
            ExpandedImageKey = "folder_open";

            CreateExpandNode();
        }
    }
}
