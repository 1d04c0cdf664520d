/*
 * Builds the tree node for one metric. The constructor stores the metric and a view mode, then
 * Display sets the node's tag, key, caption and icon. Caption strips the definition's caption from
 * the metric's own caption and shapes the rest by view mode. OnRefresh recomputes only the text,
 * and OnToolTipCalculate fills in a default header by metric type.
 */
using System;
using System.Globalization;
using Janus.Windows.Common;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.TreeNodes
{
    /// <summary>
    /// A tree node that represents a counter in a tree of metrics.
    /// </summary>
    public class UIMetricTreeNode : UITreeNode
    {
        private readonly Metric m_Metric;
        /// <summary>
        /// Picks which of the caption formats the Caption property produces.
        /// </summary>
        private readonly MetricNodeView m_NodeView;

        /// <summary>
        /// Create an instance of this object in the provided UIContainer for the given metric.  
        /// </summary>
        public UIMetricTreeNode(IUIContainer container, Metric metric, MetricNodeView nodeView)
            : base(container)
        {
            m_Metric = metric;
            m_NodeView = nodeView;

            Display();
        }


        /// <summary>
        /// Example: definition caption "Processor" and metric caption "Processor - CPU0" leave " -
        /// CPU0", which trims to "- CPU0" and drops the hyphen to give "CPU0". With CounterName
        /// "Time" the views then show "CPU0", "Time - CPU0" or "Time".
        /// </summary>
        private string Caption
        {
            get
            {
                //Get the default
                string result = m_Metric.Caption;
                // A null caption becomes empty, so StartsWith and Length below never see null.
                if (result == null)
                    result = string.Empty;
                
                //and if it starts with the definition caption, strip that off
                if (result.StartsWith(m_Metric.Definition.Caption, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A caption equal to the definition caption, ignoring case, leaves nothing, so
                    // the result is empty.
                    if (result.Length > m_Metric.Definition.Caption.Length)
                    {
                        result = result.Substring(m_Metric.Definition.Caption.Length).Trim();

                        if (result.StartsWith("- ", StringComparison.Ordinal)) // Remove the hyphen if it's there too
                            result = result.Substring(2);
                    }
                    else
                        result = String.Empty;
                }
                
                switch (m_NodeView)
                {
                    case MetricNodeView.InstanceName:
                        if (String.IsNullOrEmpty(result))
                            result = "(Default)";
                        break;
                    case MetricNodeView.CounterInstanceName:
                        // A result already led by the counter name is kept as it is, so the name
                        // is not shown twice.
                        if (result.StartsWith(m_Metric.CounterName, StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            if (result.Length > 0)
                                result = String.Format(CultureInfo.CurrentCulture, "{0} - {1}", m_Metric.CounterName, result);
                            else
                                result = m_Metric.CounterName; //if we had no caption then just show the definition name
                        }
                        break;
                    case MetricNodeView.CounterName:
                        result = m_Metric.CounterName;
                        break;
                    default:
                        // Any view value other than the three handled cases throws when the
                        // caption is read.
                        throw new ArgumentOutOfRangeException();
                }

                return result;

            }
        }

        private void Display()
        {
            Tag = m_Metric;
            // The key is the metric Id as a string, which matches the Nodes.ContainsKey check that
            // UIMetricDefinitionTreeNode.Refresh uses to skip metrics already shown.
            Name = m_Metric.Id.ToString();
            Text = Caption;

            if (m_Metric.SampleType == SampleType.EventMetric)
            {
                ImageKey = "eventmetric";
                SelectedImageKey = "eventmetric";
            }
            else
            {
                ImageKey = "sampledmetric";
                SelectedImageKey = "sampledmetric";
            }
        }

        private void RefreshData()
        {
            Text = Caption;
        }

        public Metric Metric
        {
            get { return m_Metric; }
        }

        protected override void OnToolTipCalculate(SuperTipSettings currentToolTipSettings)
        {
            base.OnToolTipCalculate(currentToolTipSettings);

            // Defaults are applied only when no header was set. A metric of none of the three
            // listed types keeps an empty header, but still gets the description text.
            if (String.IsNullOrEmpty(currentToolTipSettings.HeaderText))
            {
                //No one has set a header manually yet, set a default based on the type

                if (m_Metric is PerfCounterMetric)
                    currentToolTipSettings.HeaderText = "Windows Performance Counter";
                else if (m_Metric is EventMetric)
                    currentToolTipSettings.HeaderText = "Event Metric";
                else if (m_Metric is CustomSampledMetric)
                    currentToolTipSettings.HeaderText = "Sampled Metric";

                currentToolTipSettings.Text = m_Metric.Description;
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            // Only the caption is recomputed; the icon chosen in Display is left unchanged.
            RefreshData();
        }
    }
}
