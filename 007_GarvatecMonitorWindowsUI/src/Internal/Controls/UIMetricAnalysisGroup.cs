using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Garvatec.Windows.UI;
using Janus.Windows.GridEX;

namespace Garvatec.Monitor.Windows.UI.Internal.Controls
{
    /// <summary>
    /// Lists the samples of one group of a metric analysis, with the value of each argument.
    /// </summary>
    internal partial class UIMetricAnalysisGroup : XtraUserControl
    {
        private MetricAnalysisGroup m_AnalysisGroup;
        private bool m_ShowValuePreformatted;
        private int m_DecimalPlaces = 2;

        /// <summary>
        /// Create the control, showing no group.
        /// </summary>
        public UIMetricAnalysisGroup()
        {
            InitializeComponent();
            FormTools.ApplyOSFont(this);
        }

        /// <summary>
        /// The bar manager context menus are merged into.
        /// </summary>
        [DefaultValue(null)]
        public BarManager BarManager { get; set; }

        /// <summary>
        /// The visual style of the control.
        /// </summary>
        [DefaultValue(VisualStyle.Standard)]
        public VisualStyle VisualStyle { get; set; }

        /// <summary>
        /// True to show numbers as the metric formats them; false to show them with <see cref="DecimalPlaces"/> decimals.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowValuePreformatted
        {
            get { return m_ShowValuePreformatted; }
            set
            {
                m_ShowValuePreformatted = value;
                DisplayGroup();
            }
        }

        /// <summary>
        /// How many decimals numbers are shown with.
        /// </summary>
        [DefaultValue(2)]
        public int DecimalPlaces
        {
            get { return m_DecimalPlaces; }
            set
            {
                m_DecimalPlaces = Math.Max(0, value);
                DisplayGroup();
            }
        }

        /// <summary>
        /// The group shown; null shows none.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MetricAnalysisGroup AnalysisGroup
        {
            get { return m_AnalysisGroup; }
            set
            {
                m_AnalysisGroup = value;
                DisplayGroup();
            }
        }

        private void DisplayGroup()
        {
            detailsList.BeginUpdate();
            try
            {
                detailsList.Items.Clear();
                detailsList.Columns.Clear();
                if (m_AnalysisGroup == null)
                    return;

                detailsList.Columns.Add("Included", 60);
                IList<MetricAnalysisArgumentDefinition> arguments = null;
                foreach (MetricAnalysisDetail detail in m_AnalysisGroup.Details)
                {
                    // Every sample of a group has the same arguments; the first one names the columns.
                    if (arguments == null)
                    {
                        arguments = detail.Arguments;
                        foreach (MetricAnalysisArgumentDefinition argument in arguments)
                        {
                            detailsList.Columns.Add(argument.CaptionWithUnits, 120);
                        }
                    }

                    ListViewItem item = new ListViewItem(detail.Include ? "Yes" : "No");
                    foreach (MetricAnalysisArgumentDefinition argument in arguments)
                    {
                        item.SubItems.Add(FormatValue(detail.GetSampleValue(argument)));
                    }
                    detailsList.Items.Add(item);
                }
            }
            finally
            {
                detailsList.EndUpdate();
            }
        }

        private string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;

            if (m_ShowValuePreformatted == false && (value is double || value is float || value is decimal))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("N" + m_DecimalPlaces, CultureInfo.CurrentCulture);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
