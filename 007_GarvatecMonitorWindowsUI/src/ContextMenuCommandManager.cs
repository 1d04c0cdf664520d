using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraBars;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// Manages the creation, removal, enabling, and disabling of extension commands attached to context menus
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ContextMenuCommandManager<T> where T : ExtensionCommand
    {
        private readonly ExtensionCommandManager<T> m_CommandManager;
        private const string MenuKeyCommandDivider = "fnExtensionCommandDivider";

        /// <summary>
        /// Create a new context menu command manager attached to the specified command manager.
        /// </summary>
        /// <param name="commandManager"></param>
        protected ContextMenuCommandManager(ExtensionCommandManager<T> commandManager)
        {
            m_CommandManager = commandManager;
        }

        /// <summary>
        /// Everything needed to setup a context menu where we may need to add commands
        /// </summary>
        /// <param name="e"></param>
        /// <param name="itemClick"></param>
        public void ContextMenuConfigure(ContextMenuEventArgs e, ItemClickEventHandler itemClick)
        {
            //Let's add the commands at the bottom.

            //one section per supporting add-in, no ands
            SortedList<string, GlobalAddIn> addInNames = new SortedList<string, GlobalAddIn>();
            // Builds one caption-keyed entry per distinct add-in; when two different add-ins share
            // a caption, the later one replaces the earlier.
            foreach (T command in m_CommandManager.Commands.Values)
            {
                if (addInNames.ContainsValue(command.AddIn) == false)
                    addInNames[command.AddIn.AddInAttribute.Caption] = command.AddIn;
            }

            //now add all our commands from the command manager to the appropriate groups.
            //if we get multiple commands in a group, lets add a horizontal line between each additional command.
            bool startNewGrouping;
            ExtensionCommandGroup<T> defaultGroup;
            // The group keyed by the empty string is the default group and is always placed first.
            if (m_CommandManager.CommandGroups.TryGetValue(string.Empty, out defaultGroup))
            {
                startNewGrouping = true;
                foreach (T extensionCommand in defaultGroup.Commands.Values)
                {
                    // Only the first command of each group starts a new grouping, so a divider
                    // line separates groups but not commands within one.
                    CreateCommand(e.ContextMenu, extensionCommand, itemClick, startNewGrouping);
                    startNewGrouping = false;
                }
            }

            // If no default group exists, defaultGroup stays null and the ReferenceEquals check
            // skips nothing.
            foreach (ExtensionCommandGroup<T> commandGroup in m_CommandManager.CommandGroups.Values)
            {
                //default group already handled
                if (ReferenceEquals(commandGroup, defaultGroup) == true) continue;

                //don't let empty groups count
                if (commandGroup.HaveCommands == false) continue;

                //now add the commands in this group
                startNewGrouping = true;
                foreach (T extensionCommand in commandGroup.Commands.Values)
                {
                    CreateCommand(e.ContextMenu, extensionCommand, itemClick, startNewGrouping);
                    startNewGrouping = false;
                }
            }
        }

        /// <summary>
        /// When a context menu is suppressed we need to see if we're using it and hide some of our commands here.
        /// </summary>
        /// <param name="e"></param>
        public void ContextMenuSuppress(ContextMenuEventArgs e)
        {
            // Only items tagged with a command of type T or one of its groups are hidden; items
            // belonging to the host menu are left as they are.
            foreach (BarItemLink itemLink in e.ContextMenu.ItemLinks)
            {
                //be careful about what we hide, only hide our own commands!
                BarItem menuItem = itemLink.Item;
                if (menuItem.Tag is T)
                {
                    menuItem.Visibility = BarItemVisibility.Never;
                }
                else if (menuItem.Tag is ExtensionCommandGroup<T>)
                {
                    menuItem.Visibility = BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// Call when the context menu is preparing to be displayed with our command set (may or may not include groups).
        /// </summary>
        /// <param name="e"></param>
        protected void OnContextMenuDisplay(ContextMenuEventArgs e)
        {
            // Assumes ContextMenuConfigure already added every command to this menu, since the
            // lookup result is used without a null check.
            foreach (T extensionCommand in m_CommandManager.Commands.Values)
            {
                //Let's see that we need to do to this command first.
                BarItem contextMenuItem = FormExtensions.FindCommandByName(e.ContextMenu, extensionCommand.FullName);

                // Properties are written only when they differ, so an unchanged menu is not
                // updated again.
                if (contextMenuItem.Caption != extensionCommand.Label)
                    contextMenuItem.Caption = extensionCommand.Label;
                if (contextMenuItem.Hint != extensionCommand.ToolTip)
                    contextMenuItem.Hint = extensionCommand.ToolTip;

                // A disabled command is hidden rather than greyed out.
                BarItemVisibility visibility = extensionCommand.Enabled
                                                                  ? BarItemVisibility.Always
                                                                  : BarItemVisibility.Never;

                if (contextMenuItem.Visibility != visibility)
                    contextMenuItem.Visibility = visibility;
            }
        }

        /// <summary>
        /// Create the new extension command in the DevExpress command format.
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="command"></param>
        /// <param name="eventHandler"></param>
        /// <param name="startGroup"></param>
        private static void CreateCommand(PopupMenu menu, T command, ItemClickEventHandler eventHandler, bool startGroup)
        {
            // The command itself is stored as the item's Tag, which ContextMenuSuppress uses to
            // tell its own items apart.
            BarItem toolButton = FormExtensions.AddCommand(menu, command.Label, command.FullName, startGroup, command).Item;

            //set the tool tip
            if (string.IsNullOrEmpty(command.ToolTip) == false)
                toolButton.Hint = command.ToolTip;

            //set the glyph
            if (command.Icon != null)
            {
                Icon newIcon = command.Icon;

                // Menu glyphs are 16 pixels; for example, a 32x32 icon is resampled to 16x16, and
                // only the width is checked.
                if (command.Icon.Width != 16)
                    newIcon = new Icon(newIcon, 16, 16);

                toolButton.Glyph = newIcon.ToBitmap();
            }

            //we already know about the click event, so no reason to track it separate
            if (eventHandler != null)
                toolButton.ItemClick += eventHandler;
        }
    }
}
