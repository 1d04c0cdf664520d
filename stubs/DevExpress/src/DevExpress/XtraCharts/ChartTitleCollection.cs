// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The titles of a chart.</summary>
    public class ChartTitleCollection : Collection<ChartTitle>
    {
        /// <summary>Adds several titles.</summary>
        public void AddRange(ChartTitle[] titles)
        {
            foreach (var title in titles)
            {
                Add(title);
            }
        }
    }
}
