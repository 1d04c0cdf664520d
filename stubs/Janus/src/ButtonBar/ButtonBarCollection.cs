// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>A collection that also takes arrays of items.</summary>
    public class ButtonBarCollection<T> : Collection<T>
    {
        /// <summary>Adds every item of an array.</summary>
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
