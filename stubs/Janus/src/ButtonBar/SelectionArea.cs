// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>Which area of an item shows selection.</summary>
    public enum SelectionArea
    {
        Image,
        Client
    }
}
