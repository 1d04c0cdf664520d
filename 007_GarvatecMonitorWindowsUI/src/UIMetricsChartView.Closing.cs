using System;

using Garvatec.Monitor.Windows.UI.Internal;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A user control for hosting metrics in a simple chart application
    /// </summary>
    public partial class UIMetricsChartView : DevExpress.XtraEditors.XtraUserControl, IUIContainer
    {
        private void viewForm_Closed(object sender, EventArgs e)
        {
            try
            {
                IUIView openView = sender as IUIView;
                if (openView != null)
                {
                    m_OpenViews.Remove(openView);

                    UIMetricAnalysisGroupView openGroupView = openView as UIMetricAnalysisGroupView;
                    if ((openGroupView != null) && (openGroupView.AnalysisGroup != null))
                    {
                        m_ChildViews.Remove(openGroupView.AnalysisGroup);
                    }
                }
            }
            catch
            {
#if DEBUG
                throw;
#endif
            }
        }

        private void contentDetailPanel_Resize(object sender, EventArgs e)
        {
            this.contentDetailPanel.Invalidate(true);
        }

        #region Protected methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
    }
}
