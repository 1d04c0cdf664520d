// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The fields a bound series takes its values from.</summary>
    public class ValueDataMemberCollection : Collection<string>
    {
        /// <summary>Adds several fields.</summary>
        public void AddRange(string[] members)
        {
            foreach (var member in members)
            {
                Add(member);
            }
        }
    }
}
