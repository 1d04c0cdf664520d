// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The filters of a bound series.</summary>
    public class DataFilterCollection : Collection<DataFilter>
    {
        /// <summary>Adds a filter.</summary>
        public DataFilter Add(string columnName, string dataType, DataFilterCondition condition, object value)
        {
            var filter = new DataFilter(columnName, dataType, condition, value);
            Add(filter);
            return filter;
        }
    }
}
