// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>Visual styles of the button bar.</summary>
    public enum VisualStyle
    {
        Standard,
        Office2003,
        Office2007,
        VS2005,
        VS2008,
        Windows7
    }
}
