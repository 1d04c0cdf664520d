// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings shared by the items of a control.</summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        /// <summary>Adds several settings.</summary>
        public void AddRange(RepositoryItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
