using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents the definitions of metrics in a tree of metrics.
    /// </summary>
    public class UIMetricDefinitionsTreeNode : UITreeNode
    {
        private readonly MetricsTreeView m_CurrentView;
        private readonly MetricDefinitionCollection m_MetricDefinitions;

        /// <summary>
        /// Create an instance of this object in the provided UIContainer for looking at metrics.
        /// </summary>
        public UIMetricDefinitionsTreeNode(IUIContainer container, MetricDefinitionCollection metricDefinitions, MetricsTreeView currentView)
            : base(container)
        {
            m_MetricDefinitions = metricDefinitions;
            m_CurrentView = currentView;

            Display();
        }

        private void Display() 
        {
            Text = "Metrics";
            ImageKey = "folder_closed";
            ExpandedImageKey = "folder_open";

            //if we have a small self-contained list we'll just make us start expanded already

            CreateExpandNode();

            // Lists under 30 definitions open straight away, so a small tree loads in full without
            // a click; 30 or more stay collapsed until expanded.
            if (m_MetricDefinitions.Count < 30)
            {
                Expand();
            }
        }

        /// <summary>
        /// Instance folders are found or made by caption under the given category, so each instance
        /// gets one folder per category even when many metrics share it.
        /// </summary>
        private UIMetricCategoryTreeNode AddOrGetInstanceCategoryNode(UIMetricCategoryTreeNode categoryNode, string target)
        {
            //We first have to look for existing categories.
            UIMetricCategoryTreeNode matchedNode = null;

            foreach (TreeNode currentNode in categoryNode.Nodes)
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

            //create one if we don't have it.
            if (matchedNode == null)
            {
                matchedNode = new UIMetricCategoryTreeNode(Container, target);
                categoryNode.Nodes.Add(matchedNode);
                matchedNode.Register();
                
                // New instance folders open at once so their metrics are visible without a click.
                matchedNode.Expand();
            }

            return matchedNode;
        }

        private UIMetricCategoryTreeNode AddOrGetMetricCategoryNode(MetricDefinition target)
        {
            // Each name in CategoryNames is one level deeper, so a name list such as A, B ends in
            // a folder A containing B.
            string[] categoryNames = target.CategoryNames;

            //assume that we can still add nodes to a library-style tree (one level), unless we're in a
            //subnode that was created as the category itself.
            UITreeNode currentNode = this;
            UIMetricCategoryTreeNode matchedNode = null;

            foreach (string currentCategoryName in categoryNames)
            {
                UIMetricDefinitionsTreeNode libraryNode = currentNode as UIMetricDefinitionsTreeNode;
                if (libraryNode != null)
                {
                    matchedNode = libraryNode.MetricCategoryNode(currentCategoryName);
                }
                else
                {
                    matchedNode = ((UIMetricCategoryTreeNode)currentNode).MetricCategoryNode(currentCategoryName);
                }

                if (matchedNode == null)
                {
                    //not found - create a new sub-node in the current node
                    matchedNode = new UIMetricCategoryTreeNode(Container, currentCategoryName);
                    currentNode.Nodes.Add(matchedNode);
                    matchedNode.Register();

                    // Newly made category folders open at once so the path to their metrics is
                    // visible.
                    matchedNode.Expand();
                }

                currentNode = matchedNode;
            }

            // With an empty CategoryNames this cast fails, because currentNode is still this node;
            // definitions are expected to name at least one category.
            return (UIMetricCategoryTreeNode)currentNode;
        }

        /// <summary>
        /// Navigate to a specific metric definition, opening all the necessary nodes in the tree and ensuring that
        /// the definition ends up selected, if possible.
        /// </summary>
        /// <param name="target">The metric definition to navigate to.</param>
        public void NavigateToDefinition(MetricDefinition target)
        {
            if (target == null)
                throw new ArgumentNullException("target", "No metric definition object was provided.");

            // Expanding first makes the tree load this node's children, without which the
            // definition lookup below would find nothing.
            if (IsExpanded == false)
                Expand();

            UIMetricDefinitionTreeNode matchedNode = MetricDefinitionNode(target);
            if (matchedNode != null)
            {
                matchedNode.Expand();

                matchedNode.OpenView();
            }
        }


        /// <summary>
        /// Find the node for a particular metric definition in the current grouping based on our view.
        /// </summary>
        /// <param name="target">The metric definition to locate.</param>
        /// <returns>The metric definition node, or null if not found.</returns>
        public UIMetricDefinitionTreeNode MetricDefinitionNode(MetricDefinition target)
        {
            UIMetricDefinitionTreeNode matchedNode = null;

            // Category folders are searched down through their children; definitions shown as
            // single metrics give null here.
            foreach (TreeNode currentNode in Nodes)
            {
                UIMetricDefinitionTreeNode currentMetricNode = currentNode as UIMetricDefinitionTreeNode;
                if (currentMetricNode == null)
                {
                    matchedNode = FindMetricDefinitionNode(currentNode.Nodes, target);
                    if (matchedNode != null)
                        break;
                    continue;
                }

                // Definitions are matched by Id, not by reference or name.
                if (currentMetricNode.MetricDefinition.Id == target.Id)
                {
                    matchedNode = currentMetricNode;
                    break;
                }
            }

            return matchedNode;
        }

        private static UIMetricDefinitionTreeNode FindMetricDefinitionNode(TreeNodeCollection nodes, MetricDefinition target)
        {
            foreach (TreeNode currentNode in nodes)
            {
                UIMetricDefinitionTreeNode currentMetricNode = currentNode as UIMetricDefinitionTreeNode;
                if (currentMetricNode == null)
                {
                    currentMetricNode = FindMetricDefinitionNode(currentNode.Nodes, target);
                    if (currentMetricNode != null)
                        return currentMetricNode;
                }
                else if (currentMetricNode.MetricDefinition.Id == target.Id)
                {
                    return currentMetricNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Find the node for a specific metric category by category name.
        /// </summary>
        /// <param name="target">The category name to find.</param>
        /// <returns>The metric category node, or null if not found.</returns>
        public UIMetricCategoryTreeNode MetricCategoryNode(string target)
        {
            UIMetricCategoryTreeNode matchedNode = null;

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
                IList<Metric> childMetrics = null;

                // Definitions are tested before categories; a single metric placed straight under
                // this node would add nothing.
                UIMetricDefinitionTreeNode currentMetricNode = currentNode as UIMetricDefinitionTreeNode;
                if (currentMetricNode != null)
                {
                    childMetrics = currentMetricNode.Metrics();
                }
                else
                {
                    UIMetricCategoryTreeNode currentCategoryNode = currentNode as UIMetricCategoryTreeNode;
                    if (currentCategoryNode != null)
                    {
                        childMetrics = currentCategoryNode.Metrics();
                    }
                }

                if (childMetrics != null && childMetrics.Count > 0)
                    metrics.AddRange(childMetrics);
            }

            return metrics;
        }

        /// <summary>
        /// The metric definitions that we're rendering in this tree node.
        /// </summary>
        public MetricDefinitionCollection MetricDefinitions
        {
            get { return m_MetricDefinitions; }
        }

        public MetricsTreeView View
        {
            get { return m_CurrentView; }
        }

        protected override void OnLoad()
        {
            base.OnLoad();

            // Children are built on load from the chosen view; any other MetricsTreeView value
            // throws.
            switch (m_CurrentView)
            {
                case MetricsTreeView.ViewByCounter:
                    DisplayByCounter();
                    break;
                case MetricsTreeView.ViewByInstance:
                    DisplayByInstance();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void DisplayByCounter()
        {
            foreach (IMetricDefinition currentDefinitionItem in m_MetricDefinitions)
            {
                MetricDefinition currentDefinition = ((MetricDefinition)currentDefinitionItem);

                // Definitions with no metrics get no node, though their category folders are not
                // created either.
                if (currentDefinition.Metrics.Count == 0)
                    continue; //nothing to display for this definition

                //if the definition has only one instance, and it's the default, we will represent it as only the definition
                if (currentDefinition.Metrics.Count == 1 && currentDefinition.Metrics[0].IsDefault)
                {
                    UIMetricCategoryTreeNode currentCategoryNode = AddOrGetMetricCategoryNode(currentDefinition);

                    UIMetricTreeNode currentNode = new UIMetricTreeNode(Container, (Metric)currentDefinition.Metrics[0], MetricNodeView.CounterInstanceName);
                    currentCategoryNode.Nodes.Add(currentNode);
                    currentNode.Register();
                }
                else
                {
                    UIMetricCategoryTreeNode currentCategoryNode = AddOrGetMetricCategoryNode(currentDefinition);

                    UIMetricDefinitionTreeNode currentNode = new UIMetricDefinitionTreeNode(Container, currentDefinition);
                    currentCategoryNode.Nodes.Add(currentNode);
                    currentNode.Register();
                }
            }
        }

        private void DisplayByInstance()
        {
            //Tne tricky thing for instance-centric view is that there could be a category in each Metric Definition
            //that contains an instance, but they could be the same instance. Since they could be in many 
            //categories, we can't cache them. Instead we have to fish out all the instances and build the
            //nodes on each tree view request.

            //Maps each distinct instance name used across all metric definitions to the caption shown for it.
            SortedList<string, string> instanceCategorySummary = new SortedList<string, string>();

            foreach (IMetricDefinition currentDefinitionItem in m_MetricDefinitions)
            {
                MetricDefinition currentDefinition = ((MetricDefinition)currentDefinitionItem);

                foreach (Metric currentMetric in currentDefinition.Metrics)
                {
                    if (String.IsNullOrEmpty(currentMetric.InstanceName))
                    {
                        // Null and empty instance names both map to the empty key, so they share
                        // one "(Default)" folder.
                        if (instanceCategorySummary.ContainsKey(String.Empty) == false)
                            instanceCategorySummary.Add(String.Empty, "(Default)");
                    }
                    else
                    {
                        if (instanceCategorySummary.ContainsKey(currentMetric.InstanceName) == false)
                            instanceCategorySummary.Add(currentMetric.InstanceName, currentMetric.InstanceName);
                    }
                }
            }

            //Now that we have the names of all instances used, we can loop through
            //the definitions again and add the metrics as needed.

            foreach (IMetricDefinition currentDefinitionItem in m_MetricDefinitions)
            {
                MetricDefinition currentDefinition = ((MetricDefinition)currentDefinitionItem);

                // Category folders are made for every definition, even one with no metrics, in
                // this view.
                UIMetricCategoryTreeNode currentCategoryNode = AddOrGetMetricCategoryNode(currentDefinition);

                //render the instances
                foreach (KeyValuePair<string, string> currentInstance in instanceCategorySummary)
                {
                    // The instance folder is made lazily on the first matching metric, so a
                    // category gets no empty folder for an instance it lacks.
                    UIMetricCategoryTreeNode currentInstanceNode = null;

                    foreach (Metric currentMetric in currentDefinition.Metrics)
                    {
                        bool match = false;
                        // An empty key matches metrics whose instance name is null or empty, in
                        // line with how the summary was built.
                        if (String.IsNullOrEmpty(currentInstance.Key))
                        {
                            if (String.IsNullOrEmpty(currentMetric.InstanceName))
                            {
                                match = true;
                            }
                        }
                        else if (currentMetric.InstanceName == currentInstance.Key)
                        {
                            match = true;
                        }

                        if (match)
                        {
                            if (currentInstanceNode == null)
                                currentInstanceNode = AddOrGetInstanceCategoryNode(currentCategoryNode, currentInstance.Value);

                            // Inside an instance folder the instance is implied, so metrics are
                            // captioned by counter name alone.
                            UIMetricTreeNode currentMetricNode = new UIMetricTreeNode(Container, currentMetric, MetricNodeView.CounterName);
                            currentInstanceNode.Nodes.Add(currentMetricNode);
                            currentMetricNode.Register();
                        }
                    }
                }
            }
        }
    }
}
