using System.ComponentModel;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// An internal class to the Metric Analysis viewer that contains the list of series definitions to include in the South Axis in the current analysis.
    /// </summary>
    internal class MetricAnalysisSeriesDefinitionList : BindingList<MetricAnalysisSeriesDefinition>
    {
        private readonly MetricAnalysisDefinition m_AnalysisDefinition;

        internal MetricAnalysisSeriesDefinitionList(MetricAnalysisDefinition analysisDefinition)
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
        /// controls only see the change once the definition has taken it in. A failure is logged,
        /// not thrown.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            try
            {
                m_AnalysisDefinition.SeriesListChanged(e);
            }
            catch (System.Exception ex)
            {
                Log.RecordException(0, ex, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }

            base.OnListChanged(e);
        }
    }
}
