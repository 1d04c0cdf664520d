/*
 * Shows every metric from a set of metric definitions as rows in one grid. Assigning
 * MetricDefinitions flattens the definitions' metrics into one list and rebinds the grid, and
 * double-clicks on grid rows are re-raised by this control.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Displays metrics in a grid control.
    /// </summary>
    public partial class UIMetricsGrid : DevExpress.XtraEditors.XtraUserControl
    {
        #region Members

        // our fields
        private MetricDefinitionCollection m_MetricDefinitions;

        #endregion Members
        #region Constructors

        public UIMetricsGrid()
        {
            InitializeComponent();

            this.ApplyOSFont();
        }

        #endregion Constructors
        #region Public Events

        /// <summary>
        /// Raised from metricsGrid_RowDoubleClick with this control, not the inner grid, as sender.
        /// </summary>
        public event RowActionEventHandler RowDoubleClick;

        #endregion Public Events
        #region Public Properties

        public MetricDefinitionCollection MetricDefinitions
        {
            get { return m_MetricDefinitions; }
            set
            {
                SetDisplayMetricDefinitions(value);
            }

        }

        public VisualStyle VisualStyle
        {
            get { return metricsGrid.VisualStyle; }
            set
            {
                metricsGrid.VisualStyle = value;
            }
        }


        #endregion Public Properties
        #region Internal Methods

        private void SetDisplayMetricDefinitions(MetricDefinitionCollection metricDefinitions)
        {
            // Returns early only when both old and new values are null; assigning the same
            // non-null collection again still rebinds and refetches.
            if ((m_MetricDefinitions == metricDefinitions) && (m_MetricDefinitions == null))
                return;

            metricsGrid.SuspendLayout();

            if (m_MetricDefinitions != null)
            {
                m_MetricDefinitions = null;
            }
            m_MetricDefinitions = metricDefinitions;

            if (m_MetricDefinitions != null)
            {
                List<IMetric> metrics = new List<IMetric>();
                foreach (IMetricDefinition memberMetricDefinition in m_MetricDefinitions)
                {
                    // Throws InvalidCastException if any item is not a MetricDefinition.
                    MetricDefinition metricDefinition = (MetricDefinition)memberMetricDefinition;
                    // Metrics are concatenated in enumeration order; for example, definitions
                    // holding 2 and 3 metrics give 5 rows.
                    metrics.AddRange(metricDefinition.Metrics);
                }
                
                // An empty data member binds the list itself rather than a member of it.
                metricsGrid.SetDataBinding(metrics, string.Empty);
            }

            else
            {
                metricsGrid.SetDataBinding(null, null);
            }

            // Finally, recreate the rows
            metricsGrid.Refetch();

            //Make sure we have our standard layout
            if (!metricsGrid.IsBaselineSet)
            {
                // The baseline layout is captured only once, after the first binding.
                metricsGrid.SetBaselineLayout();
            }

            // Pairs with the SuspendLayout call above.
            metricsGrid.ResumeLayout();
        }

        private void metricsGrid_RowDoubleClick(object sender, RowActionEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // subscriber is removed in between.
            RowActionEventHandler handler = RowDoubleClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Internal Methods
    }
}
