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
    /// <summary>A context menu of commands, shown as a context menu strip.</summary>
    public class UIContextMenu : Component, ISupportInitialize
    {
        private readonly UICommandCollection m_Commands;

        /// <summary>Creates an empty menu.</summary>
        public UIContextMenu()
        {
            m_Commands = new UICommandCollection(AdoptCommands);
        }

        /// <summary>Raised when a command of the menu is clicked.</summary>
        public event CommandEventHandler CommandClick;

        /// <summary>Raised before the menu pops up.</summary>
        public event EventHandler Popup;

        /// <summary>Gets the commands.</summary>
        public UICommandCollection Commands
        {
            get { return m_Commands; }
        }

        /// <summary>Gets or sets the manager holding the commands.</summary>
        public UICommandManager CommandManager { get; set; }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the size of small images.</summary>
        public Size SmallImageSize { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>Pops the menu up at a point of a control.</summary>
        public void Show(Control control, Point point)
        {
            EventHandler popup = Popup;
            if (popup != null)
            {
                popup(this, EventArgs.Empty);
            }

            var strip = new ContextMenuStrip();
            foreach (UICommand command in m_Commands)
            {
                command.Manager = CommandManager;
                command.ContextMenu = this;
                strip.Items.Add(command.CreateItem());
            }
            strip.Closed += (sender, e) => strip.BeginInvoke((MethodInvoker)strip.Dispose);
            strip.Show(control, point);
        }

        /// <summary>Pops the menu up at the mouse pointer.</summary>
        public void Show()
        {
            Form form = Form.ActiveForm;
            if (form != null)
            {
                Show(form, form.PointToClient(Control.MousePosition));
            }
        }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }

        internal void OnCommandClick(CommandEventArgs e)
        {
            CommandEventHandler handler = CommandClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void AdoptCommands()
        {
            foreach (UICommand command in m_Commands)
            {
                command.ContextMenu = this;
            }
        }
    }
}
