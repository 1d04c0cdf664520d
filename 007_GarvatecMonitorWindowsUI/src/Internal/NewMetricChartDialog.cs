using System;
using System.Collections.Generic;
using System.Linq;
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

            // The series list's context menu comes from the hidden ribbon's bar manager.
            definitionEditor.BarManager = ribbonControl.Manager;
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
            SetDisplayDefinition(definition);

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
            SetDisplayDefinition(workingCopy);

            DialogResult result = ShowDialog();
            definitionEditor.Definition = null;

            if (result == DialogResult.OK)
            {
                chartDefinition.Clone(workingCopy);
            }

            return result;
        }

        /// <summary>
        /// Shows the chart, and the values it can be grouped by: those that are not numbers. The chart picks its group
        /// when the metric has just one such value; otherwise the user picks it here.
        /// </summary>
        private void SetDisplayDefinition(MetricAnalysisDefinition definition)
        {
            definitionEditor.Definition = definition;
            cboGroupArgument.DisplayMember = "Caption";
            cboGroupArgument.DataSource = definition.Arguments.Where(argument => !argument.IsTrendable).ToList();
            cboGroupArgument.SelectedItem = definition.GroupArgument;
            ValidateData();
        }

        /// <summary>
        /// OK is offered only while the chart has its group and every series what it charts.
        /// </summary>
        private void ValidateData()
        {
            string message;
            btnOK.Enabled = definitionEditor.Definition.IsValid(out message);
        }

        private void cboGroupArgument_SelectionChangeCommitted(object sender, EventArgs e)
        {
            definitionEditor.Definition.GroupArgument = (MetricAnalysisArgumentDefinition)cboGroupArgument.SelectedItem;
            ValidateData();
        }

        private void definitionEditor_SeriesOpened(object sender, MetricAnalysisSeriesDefinitionEventArgs e)
        {
            using (NewMetricChartSeriesDialog dialog = new NewMetricChartSeriesDialog(definitionEditor.VisualStyle))
            {
                dialog.EditMetricChartSeries(e.Definition);
            }

            ValidateData();
        }
    }
}
