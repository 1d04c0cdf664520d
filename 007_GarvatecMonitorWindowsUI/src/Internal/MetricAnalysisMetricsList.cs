using System.ComponentModel;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// An internal class to the Metric Analysis viewer for the list of metrics to include in the current analysis.
    /// </summary>
    internal class MetricAnalysisMetricsList : BindingList<EventMetric>
    {
        private readonly MetricAnalysisDefinition m_AnalysisDefinition;

        internal MetricAnalysisMetricsList(MetricAnalysisDefinition analysisDefinition)
        {
            m_AnalysisDefinition = analysisDefinition;
        }

        public MetricAnalysisDefinition AnalysisDefinition
        {
            get
            {
                return m_AnalysisDefinition;
            }
        }

        /// <summary>
        /// Passes every change on to the analysis definition before raising ListChanged, so bound
        /// controls only see the change once the definition has taken it in. A failure there is
        /// logged and the event still goes out.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            try
            {
                m_AnalysisDefinition.MetricsListChanged(e);
            }
            catch (System.Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }

            base.OnListChanged(e);
        } //OnListChanged
    }
}
