// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>A list of chart elements (constant lines, strips, panes, axes, titles).</summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        /// <summary>Adds several elements.</summary>
        public void AddRange(T[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
