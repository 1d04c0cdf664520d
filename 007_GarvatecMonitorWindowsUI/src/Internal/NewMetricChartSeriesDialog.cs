/*
 * A modal dialog for creating or editing a secondary chart series. Each public entry point copies
 * the caller's analysis definition, points the form at a series inside that copy through
 * SetDisplayDefinition, and shows the dialog. While it is open, the change handlers write the
 * user's choices straight into that series and revalidate the copied chart to enable or disable
 * OK. Only when the dialog returns OK are the results carried back to the caller's objects, and
 * ClearBindings runs afterwards in both cases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using Garvatec;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal partial class NewMetricChartSeriesDialog : DevExpress.XtraEditors.XtraForm
    {
        private const string AddFormText = "Create Secondary Chart Series";
        private const string EditFormText = "Edit Secondary Chart Series";

        private Janus.Windows.GridEX.VisualStyle m_VisualStyle;
        /// <summary>
        /// The copied analysis definition that owns m_SeriesDefinition; ValidateData checks this
        /// whole definition, not just the series.
        /// </summary>
        private MetricAnalysisDefinition m_ChartDefinition;
        private MetricAnalysisSeriesDefinition m_SeriesDefinition;

        public NewMetricChartSeriesDialog(Janus.Windows.GridEX.VisualStyle visualStyle)
        {
            InitializeComponent();

            Garvatec.Windows.UI.FormTools.ApplyOSFont(this);
            Garvatec.Windows.UI.FormTools.FixHelpProviderPath(garvatecHelpProvider);

            // The setter only pushes a style to the controls when it differs from the field, so a
            // style equal to the field's default leaves the controls as the designer set them.
            this.VisualStyle = visualStyle;
        }

        public DialogResult EditMetricChartSeries(MetricAnalysisSeriesDefinition definition)
        {
            if(definition == null)
                throw new ArgumentNullException("definition");

            this.Text = EditFormText;
            this.DialogResult = DialogResult.Cancel;

            // Edits happen on a copy, so a Cancel leaves the caller's series untouched.
            MetricAnalysisDefinition analysisDescription = new MetricAnalysisDefinition(definition.ChartDefinition);

            //find the series in the new definition, to edit
            MetricAnalysisSeriesDefinition seriesDescription = null;
            // Precondition: a series with the same Id as the given definition must exist in its
            // ChartDefinition; otherwise seriesDescription stays null when it reaches
            // SetDisplayDefinition.
            foreach(MetricAnalysisSeriesDefinition serie in analysisDescription.Series)
            {
                if(serie.Id == definition.Id)
                {
                    seriesDescription = serie;
                    break;
                }
            }

            SetDisplayDefinition(seriesDescription);

            ShowDialog();

            if(this.DialogResult == DialogResult.OK)
            {
                // The edited copy is handed to the caller's original series through its Clone
                // method, only on OK.
                definition.Clone(m_SeriesDefinition);
            }

            // Releases the bindings to the copied series before the form can be used for another
            // call.
            ClearBindings();

            return this.DialogResult;
        }

        public DialogResult NewMetricChartSeries(MetricAnalysisDefinition analysisDefinition, out MetricAnalysisSeriesDefinition newSeriesDefinition)
        {
            if(analysisDefinition == null)
                throw new ArgumentNullException("analysisDefinition");

            this.Text = AddFormText;
            this.DialogResult = DialogResult.Cancel;

            newSeriesDefinition = null;

            MetricAnalysisDefinition analysisDescription = new MetricAnalysisDefinition(analysisDefinition); //clone the original to allow cancels

            // The blank series is built against the copied analysis definition, so validation sees
            // the copy rather than the caller's object.
            SetDisplayDefinition(new MetricAnalysisSeriesDefinition(analysisDescription));

            ShowDialog();

            if(this.DialogResult == DialogResult.OK)
            {
                // A new series is built on the caller's definition from the edited one and
                // appended, so newSeriesDefinition stays null on Cancel.
                newSeriesDefinition = new MetricAnalysisSeriesDefinition(analysisDefinition, m_SeriesDefinition);
                analysisDefinition.Series.Add(newSeriesDefinition);
            }

            ClearBindings();

            return this.DialogResult;
        }

        public Janus.Windows.GridEX.VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set
            {
                if(m_VisualStyle != value)
                {
                    m_VisualStyle = value;

                    //Update controls as necessary
                    Janus.Windows.UI.VisualStyle uiStyle = Garvatec.Windows.UI.VisualStyleConverter.ToUI(m_VisualStyle);
                    this.cboSummarization.VisualStyle = uiStyle;
                    this.cboValueMetricValue.VisualStyle = uiStyle;
                    this.optAreaChart.VisualStyle = uiStyle;
                    this.optBarChart.VisualStyle = uiStyle;
                    this.optLineChart.VisualStyle = uiStyle;
                }
            }
        }

        private void SetDisplayDefinition(MetricAnalysisSeriesDefinition definition)
        {
            // Both fields must be set before any control changes below, because the CheckedChanged
            // and SelectedValueChanged handlers write into m_SeriesDefinition.
            m_SeriesDefinition = definition;
            m_ChartDefinition = m_SeriesDefinition.ChartDefinition;

            // Checking a radio button fires its handler, which writes the same ViewType back; any
            // ViewType other than Bar, Line or SplineArea is rejected.
            switch(m_SeriesDefinition.ViewType)
            {
                case ViewType.Bar:
                    this.optBarChart.Checked = true;
                    break;
                case ViewType.Line:
                    this.optLineChart.Checked = true;
                    break;
                case ViewType.SplineArea:
                    this.optAreaChart.Checked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("definition");
            }

            //Data bindings
            this.cboSummarization.DataBindings.Clear();

            cboSummarization.DisplayMember = "Name";
            cboSummarization.ValueMember = "Value";
            // The labels map onto ChartSummary values, for example "Total" selects
            // ChartSummary.Sum and "Count of" selects ChartSummary.Count.
            cboSummarization.DataSource = new NameValuePair<ChartSummary>[] {
                new NameValuePair<ChartSummary>("Average", ChartSummary.Average),
                new NameValuePair<ChartSummary>("Count of", ChartSummary.Count),
                new NameValuePair<ChartSummary>("Total", ChartSummary.Sum),
                new NameValuePair<ChartSummary>("Minimum", ChartSummary.Min),
                new NameValuePair<ChartSummary>("Maximum", ChartSummary.Max),
                new NameValuePair<ChartSummary>("Percentile", ChartSummary.Percentile)
            };
            // Binds the combo's SelectedValue to the series' Summarization property, so the chosen
            // enum value reaches the series.
            this.cboSummarization.DataBindings.Add("SelectedValue", m_SeriesDefinition, "Summarization");


            List<MetricAnalysisArgumentDefinition> valueMetrics = new List<MetricAnalysisArgumentDefinition>();
            // Only trendable arguments are offered as values to chart.
            foreach(MetricAnalysisArgumentDefinition metricValueDefinition in m_ChartDefinition.Arguments)
            {
                if(metricValueDefinition.IsTrendable == false)
                    continue;

                valueMetrics.Add(metricValueDefinition);
            }

            //populate our combo box
            this.cboValueMetricValue.DisplayMember = "Caption";
            // No ValueMember is set, so SelectedValue is the argument object itself; this is why
            // the series' Argument can be assigned directly and read back with a cast.
            this.cboValueMetricValue.DataSource = valueMetrics;

            this.cboValueMetricValue.SelectedValue = m_SeriesDefinition.Argument;
        }

        private void ClearBindings()
        {
            cboValueMetricValue.DataBindings.Clear();
            cboSummarization.DataBindings.Clear();
        }

        private void ValidateData()
        {
            string message;

            // The validation message is discarded; the result only decides whether OK can be
            // pressed.
            this.btnOK.Enabled = this.m_ChartDefinition.IsValid(out message);
        }

        private void cboValueMetricValue_SelectedValueChanged(object sender, EventArgs e)
        {
            string description = null;

            MetricAnalysisArgumentDefinition definition = this.cboValueMetricValue.SelectedValue as MetricAnalysisArgumentDefinition;
            if(definition !=  null)
            {
                description = definition.Description;
            }

            // When nothing is selected, the series' Argument becomes null and the description
            // label is cleared.
            this.m_SeriesDefinition.Argument = definition;

            this.lblValueDescription.Text = description;
            ValidateData();
        }

        private void cboSummarization_SelectedValueChanged(object sender, EventArgs e)
        {
            // Count needs no metric value, so the value combo is swapped for the "Events" label
            // placed at the combo's X position; the Visible checks keep the swap from repeating.
            if((ChartSummary)this.cboSummarization.SelectedValue == ChartSummary.Count)
            {
                if(cboValueMetricValue.Visible)
                {
                    lblCountOfEvents.Location = new Point(cboValueMetricValue.Location.X, lblCountOfEvents.Location.Y);
                    lblCountOfEvents.Visible = true;
                    cboValueMetricValue.Visible = false;

                    lblValueDescription.Visible = false;
                }
            }
            else
            {
                if(cboValueMetricValue.Visible == false)
                {
                    lblCountOfEvents.Visible = false;
                    cboValueMetricValue.Visible = true;
                    lblValueDescription.Visible = true;
                }
            }

            ValidateData();
        }

        private void optAreaChart_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the previous button also raises CheckedChanged, so each handler acts only
            // on the button becoming checked.
            if(this.optAreaChart.Checked)
                this.m_SeriesDefinition.ViewType = ViewType.SplineArea;
        }

        private void optBarChart_CheckedChanged(object sender, EventArgs e)
        {
            if(this.optBarChart.Checked)
                this.m_SeriesDefinition.ViewType = ViewType.Bar;
        }

        private void optLineChart_CheckedChanged(object sender, EventArgs e)
        {
            if(this.optLineChart.Checked)
                this.m_SeriesDefinition.ViewType = ViewType.Line;
        }
    }
}
