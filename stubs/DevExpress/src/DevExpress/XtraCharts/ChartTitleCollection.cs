// Stand-in for the DevExpress WinForms suite, which is not served: only the types and members the product uses.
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
