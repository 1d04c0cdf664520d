using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents a Metric Definition in a tree of metrics.
    /// </summary>
    public class UIMetricDefinitionTreeNode : UITreeNode
    {
        private readonly MetricDefinition m_MetricDefinition;

        /// <summary>
        /// Create an instance of this object in the provided UIContainer for the given metric definition.
        /// </summary>
        public UIMetricDefinitionTreeNode(IUIContainer container, MetricDefinition metricDefinition)
            : base(container)
        {
            m_MetricDefinition = metricDefinition;

            Display();
        }

        /// <summary>
        /// The metric definition that we're rendering in this tree node.
        /// </summary>
        public MetricDefinition MetricDefinition
        {
            get { return m_MetricDefinition; }
        }


        /// <summary>
        /// Find the node for a particular metric in the metric collection.
        /// </summary>
        /// <param name="target">The metric to locate.</param>
        /// <returns>The metric node, or null if not found.</returns>
        public UIMetricTreeNode MetricNode(Metric target)
        {
            UIMetricTreeNode matchedNode = null;

            foreach (TreeNode currentNode in Nodes)
            {
                UIMetricTreeNode currentMetricNode = currentNode as UIMetricTreeNode;
                if (currentMetricNode == null)
                    continue;

                if (currentMetricNode.Metric.Id == target.Id)
                {
                    matchedNode = currentMetricNode;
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
                UIMetricTreeNode currentMetricNode = currentNode as UIMetricTreeNode;
                if (currentMetricNode != null)
                {
                    metrics.Add(currentMetricNode.Metric);
                }
            }

            return metrics;
        }


        private void Display() 
        {
            Name = m_MetricDefinition.Name;
            Text = m_MetricDefinition.CounterName;
            ImageKey = "metricdefinition";
            SelectedImageKey = "metricdefinition";

            // Metrics are added on load, not here, so the expand marker lets the node be opened
            // before its children exist.
            CreateExpandNode();

            //Make this node start expanded if it is small. This is most useful when views are grouped by counter.
            if (m_MetricDefinition.Metrics.Count < 5)
            {
                Expand();
            }
        }

        /// <summary>
        /// Brings the children in line with the definition's current metrics: drops nodes whose
        /// metric Id is gone, then adds any metric with no node yet.
        /// </summary>
        private void Refresh()
        {
            // Remove any nodes that aren't still in the definition
            List<UITreeNode> deadNodes = new List<UITreeNode>();

            foreach (TreeNode currentNode in Nodes)
            {
                UIMetricTreeNode currentMetricNode = currentNode as UIMetricTreeNode;

                //Ignore any nodes that are no longer metrics, or that are still valid
                if (currentMetricNode == null || m_MetricDefinition.Metrics.ContainsKey(currentMetricNode.Metric.Id))
                    continue;   

                deadNodes.Add(currentMetricNode);
            }

            UITreeView treeView = TreeView;

            foreach (UITreeNode currentNode in deadNodes)
            {
                // These nodes aren't in the metric definition anymore.
                treeView.RemoveNode(currentNode);
            }

            // Add any new metrics
            foreach (Metric currentMetric in m_MetricDefinition.Metrics)
            {
                // This works because each metric node's Name is its metric Id as a string, which
                // UIMetricTreeNode sets in Display.
                if (Nodes.ContainsKey(currentMetric.Id.ToString()))
                    continue;   // Already present

                UIMetricTreeNode newNode = new UIMetricTreeNode(Container, currentMetric, MetricNodeView.InstanceName);
                Nodes.Add(newNode);
                newNode.Register();
            }

            //Make this node start expanded if it is a small definition
            if (m_MetricDefinition.Metrics.Count < 5)
            {
                Expand();
            }
        }

        protected override void OnToolTipCalculate(Janus.Windows.Common.SuperTipSettings currentToolTipSettings)
        {
            base.OnToolTipCalculate(currentToolTipSettings);

            // A header set earlier, by the base class or elsewhere, is left alone along with its
            // text.
            if (String.IsNullOrEmpty(currentToolTipSettings.HeaderText))
            {
                //No one has set a header manually yet, set a default based on the type

                if (m_MetricDefinition.SampleType == SampleType.EventMetric)
                    currentToolTipSettings.HeaderText = "Event Metric";
                else
                    currentToolTipSettings.HeaderText = "Sampled Metric";

                // The description is set only when the default header is, so a custom header keeps
                // its own text.
                currentToolTipSettings.Text = m_MetricDefinition.Description;
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            Refresh();
        }

        protected override void OnLoad()
        {
            base.OnLoad();

            // Add nodes for each metric we know about

            foreach (Metric currentMetric in m_MetricDefinition.Metrics)
            {
                UIMetricTreeNode newNode = new UIMetricTreeNode(Container, currentMetric, MetricNodeView.InstanceName);
                Nodes.Add(newNode);
                newNode.Register();
            }
        }
    }
}
