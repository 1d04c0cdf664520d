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
    /// <summary>Holds the commands, bars and context menus of a form.</summary>
    public class UICommandManager : Component, ISupportInitialize
    {
        private readonly UICommandCollection m_Commands;
        private readonly UIComponentCollection<UICommandBar> m_CommandBars;
        private readonly UIComponentCollection<UICommandCategory> m_Categories = new UIComponentCollection<UICommandCategory>(null);
        private readonly UIComponentCollection<UIContextMenu> m_ContextMenus;
        private readonly List<UICommandManager> m_Merged = new List<UICommandManager>();
        private UICommandManager m_MergedInto;

        /// <summary>Creates a manager owned by a container.</summary>
        public UICommandManager(IContainer container)
        {
            m_Commands = new UICommandCollection(AdoptCommands);
            m_CommandBars = new UIComponentCollection<UICommandBar>(bar => bar.CommandManager = this);
            m_ContextMenus = new UIComponentCollection<UIContextMenu>(menu => menu.CommandManager = this);
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Raised when any command of the manager is clicked.</summary>
        public event CommandEventHandler CommandClick;

        /// <summary>Gets the commands.</summary>
        public UICommandCollection Commands
        {
            get { return m_Commands; }
        }

        /// <summary>Gets the command bars.</summary>
        public UIComponentCollection<UICommandBar> CommandBars
        {
            get { return m_CommandBars; }
        }

        /// <summary>Gets the categories.</summary>
        public UIComponentCollection<UICommandCategory> Categories
        {
            get { return m_Categories; }
        }

        /// <summary>Gets the context menus.</summary>
        public UIComponentCollection<UIContextMenu> ContextMenus
        {
            get { return m_ContextMenus; }
        }

        /// <summary>Gets or sets the control the bars belong to.</summary>
        public Control ContainerControl { get; set; }

        /// <summary>Gets or sets the rebar at the top.</summary>
        public UIRebar TopRebar { get; set; }

        /// <summary>Gets or sets the rebar at the bottom.</summary>
        public UIRebar BottomRebar { get; set; }

        /// <summary>Gets or sets the rebar on the left.</summary>
        public UIRebar LeftRebar { get; set; }

        /// <summary>Gets or sets the rebar on the right.</summary>
        public UIRebar RightRebar { get; set; }

        /// <summary>Gets or sets the identity used to save the layout.</summary>
        public Guid Id { get; set; }

        /// <summary>Gets or sets the images of the commands.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>Gets or sets whether the user may customize the bars.</summary>
        public InheritableBoolean AllowCustomize { get; set; }

        /// <summary>Gets or sets whether menus always show every command.</summary>
        public bool AlwaysShowFullMenus { get; set; }

        /// <summary>Gets or sets the size of small images.</summary>
        public Size SmallImageSize { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>Shows a context menu when a control is right-clicked.</summary>
        public void SetContextMenu(Control control, UIContextMenu menu)
        {
            control.MouseUp += (sender, e) =>
            {
                if ((e.Button == MouseButtons.Right) && (menu != null))
                {
                    menu.Show(control, e.Location);
                }
            };
        }

        /// <summary>Adds another manager's bars to this manager's rebars until unmerged.</summary>
        public void MergeCommandManager(UICommandManager manager)
        {
            if ((manager == null) || m_Merged.Contains(manager))
            {
                return;
            }
            m_Merged.Add(manager);
            manager.m_MergedInto = this;
            foreach (UICommandBar bar in manager.CommandBars)
            {
                if (TopRebar != null)
                {
                    TopRebar.Controls.Add(bar);
                }
            }
        }

        /// <summary>Gives back the bars of the manager this one was merged into.</summary>
        public void UnmergeCommandManager()
        {
            if (m_MergedInto == null)
            {
                return;
            }
            UICommandManager target = m_MergedInto;
            target.m_Merged.Remove(this);
            foreach (UICommandBar bar in CommandBars)
            {
                if ((target.TopRebar != null) && target.TopRebar.Controls.Contains(bar))
                {
                    target.TopRebar.Controls.Remove(bar);
                }
            }
            m_MergedInto = null;
        }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
            OnCommandsChanged();
        }

        internal void OnCommandClick(CommandEventArgs e)
        {
            CommandEventHandler handler = CommandClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void OnCommandsChanged()
        {
            foreach (UICommandBar bar in m_CommandBars)
            {
                bar.RebuildItems();
            }
        }

        internal void OnCommandEnabledChanged(UICommand command)
        {
            foreach (UICommandBar bar in m_CommandBars)
            {
                ShowEnabled(bar.Items, command);
            }
        }

        private static void ShowEnabled(ToolStripItemCollection items, UICommand command)
        {
            foreach (ToolStripItem item in items)
            {
                var shown = item.Tag as UICommand;
                if ((shown != null) && ReferenceEquals(shown.Master, command))
                {
                    item.Enabled = command.Enabled != InheritableBoolean.False;
                }
                var dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    ShowEnabled(dropDown.DropDownItems, command);
                }
            }
        }

        private void AdoptCommands()
        {
            foreach (UICommand command in m_Commands)
            {
                command.Manager = this;
            }
        }
    }
}
