// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.

namespace DevExpress.XtraCharts
{
    /// <summary>The area a chart draws its series in.</summary>
    public abstract class Diagram : System.ComponentModel.ISupportInitialize
    {
        /// <summary>Starts the designer's initialization; nothing waits on it here.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends the designer's initialization.</summary>
        public void EndInit()
        {
        }

        /// <summary>The chart the diagram belongs to.</summary>
        internal ChartControl Chart { get; set; }
    }
}
