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
    /// <summary>A bar of commands, shown as a tool strip.</summary>
    public class UICommandBar : ToolStrip, ISupportInitialize
    {
        private readonly UICommandCollection m_Commands;
        private UICommandManager m_CommandManager;

        /// <summary>Creates an empty bar.</summary>
        public UICommandBar()
        {
            m_Commands = new UICommandCollection(RebuildItems);
        }

        /// <summary>Gets the commands of the bar.</summary>
        public UICommandCollection Commands
        {
            get { return m_Commands; }
        }

        /// <summary>Gets or sets the manager holding the bar's commands.</summary>
        public UICommandManager CommandManager
        {
            get { return m_CommandManager; }
            set
            {
                m_CommandManager = value;
                RebuildItems();
            }
        }

        /// <summary>Gets or sets the key.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the row of the rebar the bar sits in.</summary>
        public int RowIndex { get; set; }

        /// <summary>Gets or sets how the commands show.</summary>
        public CommandStyle CommandsStyle { get; set; }

        /// <summary>Gets or sets whether the bar fills its row.</summary>
        public bool FullRow { get; set; }

        /// <summary>Gets or sets whether the bar may be closed.</summary>
        public InheritableBoolean AllowClose { get; set; }

        /// <summary>Gets or sets whether the bar may be customized.</summary>
        public InheritableBoolean AllowCustomize { get; set; }

        /// <summary>Gets or sets whether the bar merges with others.</summary>
        public InheritableBoolean AllowMerge { get; set; }

        /// <summary>Gets or sets whether the bar is locked in place.</summary>
        public InheritableBoolean LockCommandBar { get; set; }

        /// <summary>Gets or sets whether the add/remove button shows.</summary>
        public InheritableBoolean ShowAddRemoveButton { get; set; }

        /// <summary>Gets or sets whether the customize button shows.</summary>
        public InheritableBoolean ShowCustomizeButton { get; set; }

        /// <summary>Gets or sets whether the bar wraps.</summary>
        public InheritableBoolean Wrappable { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
            RebuildItems();
        }

        internal void RebuildItems()
        {
            List<ToolStripItem> oldItems = Items.Cast<ToolStripItem>().ToList();
            Items.Clear();
            foreach (UICommand command in m_Commands)
            {
                command.Manager = m_CommandManager;
                Items.Add(command.CreateItem());
            }

            // An item left undisposed is finalized later, and a control host's finalizer disposes the control it
            // hosts; the hosts of the commands' own controls come back in the new items and stay.
            foreach (ToolStripItem item in oldItems.Where(item => !Items.Contains(item)))
            {
                item.Dispose();
            }
        }
    }
}
