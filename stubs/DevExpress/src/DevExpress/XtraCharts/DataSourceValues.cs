// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.Generic;

namespace DevExpress.XtraCharts
{
    /// <summary>The fields of one data row given to a summary function, by name.</summary>
    public class DataSourceValues : Dictionary<string, object>
    {
    }
}
