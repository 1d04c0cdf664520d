// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The fields a bound series takes its values from.</summary>
    public class ValueDataMemberCollection : Collection<string>
    {
        /// <summary>Rebinds the owning series, whose points follow its fields.</summary>
        internal Action Changed;

        /// <summary>Adds a field and rebinds the series.</summary>
        protected override void InsertItem(int index, string item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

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
