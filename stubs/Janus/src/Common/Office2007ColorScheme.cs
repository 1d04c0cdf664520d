// Stand-in for the Janus WinForms suite (Janus.Windows.Common); not the real product.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>Office 2007 colour schemes.</summary>
    public enum Office2007ColorScheme
    {
        Default,
        Blue,
        Black,
        Silver,
        Custom
    }
}
