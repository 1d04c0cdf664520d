using System;
using Garvatec.Monitor.Windows.UI.TreeNodes;
using Garvatec.Monitor;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Event arguments for MetricDefinition or Metric click/double click events originating in the tree view.
    /// </summary>
    public class MetricsTreeClickEventArgs : System.EventArgs
    {
        private readonly MetricDefinition m_MetricDefinition;
        private readonly Metric m_Metric;
        private readonly UITreeNode m_TreeNode;

        /// <summary>
        /// Creates a new event arguments instance.
        /// </summary>
        public MetricsTreeClickEventArgs(MetricDefinition metricDefinition, Metric metric, UITreeNode treeNode)
        {
            // Any argument may be null; for a definition-node click, metric is passed as null.
            m_MetricDefinition = metricDefinition;
            m_Metric = metric;
            m_TreeNode = treeNode;
        }

        /// <summary>
        /// The definition of the metric clicked, if the click was on a definition node.
        /// </summary>
        public MetricDefinition MetricDefinition
        {
            // Also set for metric-node clicks, where it holds the metric's own definition.
            get { return m_MetricDefinition; }
        }

        /// <summary>
        /// The specific metric clicked, if the click was on a metric node.
        /// </summary>
        public Metric Metric
        {
            // Null when the click was on a definition node.
            get { return m_Metric; }
        }

        /// <summary>
        /// The specific metric tree node clicked, whether that is a defintion node or a metric node.
        /// </summary>
        public UITreeNode TreeNode
        {
            get { return m_TreeNode; }
        }
    }
}
