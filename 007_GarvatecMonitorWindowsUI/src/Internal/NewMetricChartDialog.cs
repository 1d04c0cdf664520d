using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// Creates a metric chart from event metrics, or edits the chart's settings.
    /// </summary>
    internal partial class NewMetricChartDialog : XtraForm
    {
        private const string AddFormText = "Create Chart";
        private const string EditFormText = "Edit Chart";

        /// <summary>
        /// Create the dialog in the visual style given.
        /// </summary>
        public NewMetricChartDialog(Janus.Windows.GridEX.VisualStyle visualStyle)
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
            definitionEditor.VisualStyle = visualStyle;
        }

        /// <summary>
        /// Show a new chart of the metrics given for the user to set up.
        /// </summary>
        /// <param name="metrics">The metrics charted; at least one.</param>
        /// <param name="chartDefinition">The new chart, when the user pressed OK; otherwise null.</param>
        public DialogResult NewMetricChart(IList<EventMetric> metrics, out MetricAnalysisDefinition chartDefinition)
        {
            Text = AddFormText;
            MetricAnalysisDefinition definition = new MetricAnalysisDefinition(metrics);
            definitionEditor.Definition = definition;

            DialogResult result = ShowDialog();
            definitionEditor.Definition = null;

            chartDefinition = (result == DialogResult.OK) ? definition : null;
            return result;
        }

        /// <summary>
        /// Show the settings of a chart for the user to change; they are kept only on OK.
        /// </summary>
        public DialogResult EditMetricChart(MetricAnalysisDefinition chartDefinition)
        {
            if (chartDefinition == null)
                throw new ArgumentNullException("chartDefinition");

            Text = EditFormText;

            // The user edits a copy, so Cancel leaves the chart as it was.
            MetricAnalysisDefinition workingCopy = new MetricAnalysisDefinition(chartDefinition);
            definitionEditor.Definition = workingCopy;

            DialogResult result = ShowDialog();
            definitionEditor.Definition = null;

            if (result == DialogResult.OK)
            {
                chartDefinition.Clone(workingCopy);
            }

            return result;
        }
    }
}
