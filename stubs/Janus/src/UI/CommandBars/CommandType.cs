// Stand-in for the Janus WinForms suite (Janus.Windows.UI.CommandBars); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>Kinds of commands.</summary>
    public enum CommandType
    {
        Command,
        Action,
        CheckBox,
        ToggleButton,
        ToggleCommand,
        RadioCommand,
        Menu,
        Separator,
        ComboBoxCommand,
        TextBoxCommand,
        ControlContainer
    }
}
