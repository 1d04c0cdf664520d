// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>The settings a series shares with a chart's series template.</summary>
    public class SeriesBase : System.ComponentModel.ISupportInitialize
    {
        /// <summary>Starts the designer's initialization; nothing waits on it here.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends the designer's initialization.</summary>
        public void EndInit()
        {
        }

        private SeriesLabelBase m_Label = new SeriesLabelBase();

        /// <summary>How arguments are scaled.</summary>
        public ScaleType ArgumentScaleType { get; set; } = ScaleType.Auto;

        /// <summary>How values are scaled.</summary>
        public ScaleType ValueScaleType { get; set; } = ScaleType.Numerical;

        /// <summary>The point labels.</summary>
        public SeriesLabelBase Label
        {
            get { return m_Label; }
            set { m_Label = value ?? new SeriesLabelBase(); }
        }

        /// <summary>Whether point labels are shown.</summary>
        public DefaultBoolean LabelsVisibility { get; set; }
    }
}
