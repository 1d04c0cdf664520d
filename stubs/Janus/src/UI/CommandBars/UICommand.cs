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
    /// <summary>
    /// A command. A bar holds its own copy of a manager's command under the same key; clicking the copy raises the
    /// Click of the manager's command, where the handlers are.
    /// </summary>
    public class UICommand : Component
    {
        private Control m_Control;
        private TextBox m_TextBox;
        private readonly UICommandCollection m_Commands;
        private InheritableBoolean m_Checked;
        private InheritableBoolean m_Enabled;
        private object m_ControlValue;
        private UIComboBox m_ComboBox;
        private ToolStripControlHost m_Host;

        /// <summary>Creates a command with a key.</summary>
        public UICommand(string key)
            : this(key, null)
        {
        }

        /// <summary>Creates a command with a key and caption.</summary>
        public UICommand(string key, string text)
            : this(key, text, CommandType.Command)
        {
        }

        /// <summary>Creates a command with a key, caption and kind.</summary>
        public UICommand(string key, string text, CommandType commandType)
        {
            m_Commands = new UICommandCollection(OnChanged);
            Key = key;
            Text = text;
            CommandType = commandType;
        }

        /// <summary>Raised when the command is clicked.</summary>
        public event CommandEventHandler Click;

        /// <summary>Raised when the value of the command's control changes.</summary>
        public event CommandEventHandler ControlValueChanged;

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the caption.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the tool tip.</summary>
        public string ToolTipText { get; set; }

        /// <summary>Gets or sets the category.</summary>
        public string CategoryName { get; set; }

        /// <summary>Gets or sets an object the caller keeps with the command.</summary>
        public object Tag { get; set; }

        /// <summary>Gets or sets the kind of command.</summary>
        public CommandType CommandType { get; set; }

        /// <summary>Gets or sets how the command shows.</summary>
        public CommandStyle CommandStyle { get; set; }

        /// <summary>Gets or sets whether the command is checked.</summary>
        public InheritableBoolean Checked
        {
            get { return Master.m_Checked; }
            set
            {
                Master.m_Checked = value;
                NotifyManager();
            }
        }

        /// <summary>Gets or sets whether the command is checked, as a boolean.</summary>
        public bool IsChecked
        {
            get { return Checked == InheritableBoolean.True; }
            set { Checked = value ? InheritableBoolean.True : InheritableBoolean.False; }
        }

        /// <summary>Gets or sets whether the command can be used; a change reaches the bars' items showing it.</summary>
        public InheritableBoolean Enabled
        {
            get { return Master.m_Enabled; }
            set
            {
                UICommand master = Master;
                master.m_Enabled = value;
                if (Manager != null)
                {
                    Manager.OnCommandEnabledChanged(master);
                }
            }
        }

        /// <summary>Gets or sets whether the command shows.</summary>
        public InheritableBoolean Visible { get; set; }

        /// <summary>Gets or sets whether the caption shows in bars.</summary>
        public InheritableBoolean ShowTextInContainers { get; set; }

        /// <summary>Gets or sets whether the command's control takes typed text.</summary>
        public InheritableBoolean IsEditableControl { get; set; }

        /// <summary>Gets or sets the icon.</summary>
        public Icon Icon { get; set; }

        /// <summary>Gets or sets the image index.</summary>
        public int ImageIndex { get; set; }

        /// <summary>Gets or sets the image key.</summary>
        public string ImageKey { get; set; }

        /// <summary>Gets or sets the shortcut.</summary>
        public Shortcut Shortcut { get; set; }

        /// <summary>Gets or sets the alignment of the content.</summary>
        public ContentAlignment TextAlignment { get; set; }

        /// <summary>Gets or sets the width of the command's control.</summary>
        public int ControlWidth { get; set; }

        /// <summary>Gets or sets the control a control-container command hosts; a combo box command's is its combo box.</summary>
        public Control Control
        {
            get
            {
                UICommand master = Master;
                if (m_Control != null)
                {
                    return m_Control;
                }
                if (master.CommandType == CommandType.ComboBoxCommand)
                {
                    return GetUIComboBox();
                }
                if (master.CommandType == CommandType.TextBoxCommand)
                {
                    if (master.m_TextBox == null)
                    {
                        // The text typed is the command's value.
                        master.m_TextBox = new TextBox();
                        master.m_TextBox.TextChanged += (sender, e) => master.ControlValue = master.m_TextBox.Text;
                    }
                    return master.m_TextBox;
                }
                return null;
            }
            set { m_Control = value; }
        }

        /// <summary>Gets the sub-commands (of a menu).</summary>
        public UICommandCollection Commands
        {
            get { return m_Commands; }
        }

        /// <summary>Gets or sets the value of the command's control (combo box or text box).</summary>
        public object ControlValue
        {
            get { return Master.m_ControlValue; }
            set
            {
                UICommand master = Master;
                if (Equals(master.m_ControlValue, value))
                {
                    return;
                }
                master.m_ControlValue = value;
                CommandEventHandler handler = master.ControlValueChanged;
                if (handler != null)
                {
                    handler(master, new CommandEventArgs(master));
                }
            }
        }

        /// <summary>Gets the combo box of a combo box command.</summary>
        public UIComboBox GetUIComboBox()
        {
            UICommand master = Master;
            if (master.m_ComboBox == null)
            {
                master.m_ComboBox = new UIComboBox();
                master.m_ComboBox.SelectedIndexChanged += (sender, e) =>
                {
                    UIComboBoxItem item = master.m_ComboBox.SelectedItem;
                    master.ControlValue = (item == null) ? null : item.Value;
                };
            }
            return master.m_ComboBox;
        }

        /// <summary>Clicks the command: raises Click of the manager's command with this key, then the manager's CommandClick.</summary>
        public void PerformClick()
        {
            UICommand master = Master;
            if ((master.CommandType == CommandType.ToggleButton) || (master.CommandType == CommandType.ToggleCommand) || (master.CommandType == CommandType.CheckBox))
            {
                master.IsChecked = !master.IsChecked;
            }

            var args = new CommandEventArgs(master);
            CommandEventHandler handler = master.Click;
            if (handler != null)
            {
                handler(master, args);
            }
            if (!ReferenceEquals(master, this) && (Click != null))
            {
                Click(this, args);
            }
            if (Manager != null)
            {
                Manager.OnCommandClick(args);
            }
            if (ContextMenu != null)
            {
                ContextMenu.OnCommandClick(args);
            }
        }

        internal UICommandManager Manager { get; set; }

        internal UIContextMenu ContextMenu { get; set; }

        internal event Action Changed;

        /// <summary>Gets the manager's command with this key, or this command.</summary>
        internal UICommand Master
        {
            get
            {
                if ((Manager == null) || (Key == null))
                {
                    return this;
                }
                UICommand master = Manager.Commands[Key];
                return master ?? this;
            }
        }

        private void OnChanged()
        {
            foreach (UICommand command in m_Commands)
            {
                command.Manager = Manager;
            }
            NotifyManager();
        }

        private void NotifyManager()
        {
            Action changed = Changed;
            if (changed != null)
            {
                changed();
            }
            if (Manager != null)
            {
                Manager.OnCommandsChanged();
            }
        }

        /// <summary>
        /// Gets the one item hosting the command's control: a control shows in one place, and a second host, once
        /// finalized, would dispose the control the first still shows.
        /// </summary>
        private ToolStripControlHost GetHost(Control control)
        {
            if ((m_Host == null) || m_Host.IsDisposed || !ReferenceEquals(m_Host.Control, control))
            {
                m_Host = new ToolStripControlHost(control);
            }
            return m_Host;
        }

        /// <summary>Builds the tool strip item showing the command.</summary>
        internal ToolStripItem CreateItem()
        {
            UICommand master = Master;
            if (master.CommandType == CommandType.Separator)
            {
                return new ToolStripSeparator();
            }
            if ((master.CommandType == CommandType.ControlContainer) && (master.Control != null))
            {
                return master.GetHost(master.Control);
            }
            if ((master.CommandType == CommandType.ComboBoxCommand) || (master.CommandType == CommandType.TextBoxCommand))
            {
                ToolStripControlHost host = master.GetHost(Control);
                host.Width = (ControlWidth > 0) ? ControlWidth : 120;
                return host;
            }

            ToolStripItem item;
            UICommandCollection children = (m_Commands.Count > 0) ? m_Commands : master.m_Commands;
            if (children.Count > 0)
            {
                var dropDown = new ToolStripDropDownButton(master.Text ?? master.Key);
                foreach (UICommand child in children)
                {
                    child.Manager = Manager;
                    dropDown.DropDownItems.Add(child.CreateItem());
                }
                item = dropDown;
            }
            else
            {
                var button = new ToolStripButton(master.Text ?? master.Key) { Checked = master.IsChecked };
                button.Click += (sender, e) => PerformClick();
                item = button;
            }
            item.ToolTipText = master.ToolTipText;
            item.Enabled = master.Enabled != InheritableBoolean.False;
            item.Visible = master.Visible != InheritableBoolean.False;
            item.Tag = this;
            return item;
        }
    }
}
