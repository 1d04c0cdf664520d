// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The columns of a lookup editor's popup.</summary>
    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        /// <summary>Adds several columns.</summary>
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }
    }
}
