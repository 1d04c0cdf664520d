/*
 * Wraps one series definition as event data, set once in the constructor and then only readable
 * through Definition.
 */
using System;

namespace Garvatec.Monitor.Windows.UI.Internal
{
    internal class MetricAnalysisSeriesDefinitionEventArgs : EventArgs
    {
        private readonly MetricAnalysisSeriesDefinition m_Definition;

        public MetricAnalysisSeriesDefinitionEventArgs(MetricAnalysisSeriesDefinition definition)
        {
            // No null check is made, so Definition returns whatever was passed in.
            m_Definition = definition;
        }

        public MetricAnalysisSeriesDefinition Definition
        {
            get
            {
                return m_Definition;
            }
        }
    }
}
