// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    /// <summary>The labels of a series' points.</summary>
    public class SeriesLabelBase : System.ComponentModel.ISupportInitialize
    {
        /// <summary>Starts the designer's initialization; nothing waits on it here.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends the designer's initialization.</summary>
        public void EndInit()
        {
        }

        private PointOptions m_PointOptions = new PointOptions();
        private Font m_Font;

        /// <summary>The font; the default font when none was set.</summary>
        public Font Font
        {
            get { return m_Font ?? Control.DefaultFont; }
            set { m_Font = value; }
        }

        /// <summary>What the labels show.</summary>
        public PointOptions PointOptions
        {
            get { return m_PointOptions; }
            set { m_PointOptions = value ?? new PointOptions(); }
        }

        /// <summary>Whether a line joins a label to its point.</summary>
        public bool LineVisible { get; set; }

        /// <summary>The least space between labels moved apart.</summary>
        public int ResolveOverlappingMinIndent { get; set; }

        /// <summary>How overlapping labels are moved.</summary>
        public ResolveOverlappingMode ResolveOverlappingMode { get; set; }
    }
}
