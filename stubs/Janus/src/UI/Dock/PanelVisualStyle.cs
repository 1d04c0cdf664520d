// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Visual styles of panels.</summary>
    public enum PanelVisualStyle
    {
        Standard,
        Office2003,
        Office2007,
        Office2010,
        VisualStudio2005,
        VisualStudio2008,
        Windows7
    }
}
