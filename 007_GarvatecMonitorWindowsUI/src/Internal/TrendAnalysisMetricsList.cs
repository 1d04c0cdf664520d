using Garvatec.Monitor;
using Garvatec.Analyst.Data;
using System.ComponentModel;


namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A list of the metrics included in a trend analysis.
    /// </summary>
    internal class TrendAnalysisMetricsList : BindingList<Garvatec.Analyst.Data.IMetric>
    {
        /// <summary>
        /// Create a TrendAnalysisMetricsList object with an empty list of metrics.
        /// </summary>
        /// <param name="analysisDefinition">The analysis definition with which this object is associated.</param>
        internal TrendAnalysisMetricsList(TrendAnalysisDefinition analysisDefinition)
            : base()
        {
            // The owner is fixed at construction and receives every list change through
            // OnListChanged.
            m_AnalysisDefinition = analysisDefinition;
        }

        /// <summary>
        /// Create a TrendAnalysisMetricsList object with a copy of another list of metrics.
        /// </summary>
        /// <param name="analysisDefinition">The analysis definition with which this object is associated.</param>
        /// <param name="sourceList">The TrendAnalysisMetricsList from which to copy the list of metrics.</param>
        internal TrendAnalysisMetricsList(TrendAnalysisDefinition analysisDefinition, TrendAnalysisMetricsList sourceList)
            : base()
        {
            m_AnalysisDefinition = analysisDefinition;
            // Add is called for each metric, so the owner gets one ItemAdded notification per
            // copied metric. The metric objects are shared with the source list and not copied.
            foreach (IMetric metric in sourceList)
            {
                Add(metric);
            }
        }

        /// <summary>
        /// The container that holds this list of metrics.
        /// </summary>
        public TrendAnalysisDefinition AnalysisDefinition
        {
            get { return m_AnalysisDefinition; }
        }

        private readonly TrendAnalysisDefinition m_AnalysisDefinition;

        /// <summary>
        /// Passes changes to the metrics list on to the owning analysis definition.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            try
            {
                // The owner is notified before base raises ListChanged, so its handling comes
                // before any bound listeners. A failure in the owner is logged and does not stop
                // the event.
                m_AnalysisDefinition.MetricsListChanged(e);
            }
            catch (System.Exception unhandledException)
            {
                Monitor.Log.RecordException(0, unhandledException, null, "Garvatec.Session Viewer.Metric Analysis", true);
            }

            base.OnListChanged(e);
        }
    }
}
