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
    /// <summary>The area command bars sit in.</summary>
    public class UIRebar : Panel, ISupportInitialize
    {
        private readonly UIComponentCollection<UICommandBar> m_CommandBars;

        /// <summary>Creates an empty rebar.</summary>
        public UIRebar()
        {
            m_CommandBars = new UIComponentCollection<UICommandBar>(bar =>
            {
                bar.Dock = DockStyle.Top;
                Controls.Add(bar);
            });
            AutoSize = true;
        }

        /// <summary>Gets the bars.</summary>
        public UIComponentCollection<UICommandBar> CommandBars
        {
            get { return m_CommandBars; }
        }

        /// <summary>Gets or sets the manager.</summary>
        public UICommandManager CommandManager { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }
    }
}
