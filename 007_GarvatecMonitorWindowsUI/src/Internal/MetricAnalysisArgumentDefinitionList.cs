using System.ComponentModel;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    /// <summary>
    /// A simple container for the available argument definitions in a metric analysis part.
    /// </summary>
    internal class MetricAnalysisArgumentDefinitionList : BindingList<MetricAnalysisArgumentDefinition>
    {
        /// <summary>
        /// Set once at construction and never changed, so the list always belongs to the same
        /// analysis.
        /// </summary>
        private readonly MetricAnalysisDefinition m_AnalysisDefinition;

        internal MetricAnalysisArgumentDefinitionList(MetricAnalysisDefinition analysisDefinition)
        {
            m_AnalysisDefinition = analysisDefinition;
        }

        /// <summary>
        /// The analysis definition that owns the arguments in this list.
        /// </summary>
        public MetricAnalysisDefinition AnalysisDefinition
        {
            get { return m_AnalysisDefinition; }
        }
    }
}
