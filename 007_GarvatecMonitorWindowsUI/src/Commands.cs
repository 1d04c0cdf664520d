using System;
using System.Collections.Generic;
using System.Drawing;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using Janus.Windows.UI.CommandBars;

using Garvatec.Analyst.Data;
using Garvatec.Windows.UI;
using Garvatec.Monitor.AddIn;

namespace Garvatec.Monitor.Windows.UI
{
    public abstract partial class MenuCommandManager<T> where T : ExtensionCommand
    {
        private readonly ExtensionCommandManager<T> m_CommandManager;

        /// <summary>
        /// Initialize our base class
        /// </summary>
        protected MenuCommandManager(ExtensionCommandManager<T> commandManager)
        {
            m_CommandManager = commandManager;
        }

        /// <summary>
        /// Configures the specified menu strip.
        /// </summary>
        /// <param name="ribbonControl">The menu strip to configure.</param>
        /// <param name="priorRibbon">The existing ribbon to add our commands after</param>
        public void MenuBarConfigure(RibbonControl ribbonControl, RibbonPage priorRibbon)
        {
            // Batches the page and button changes, and is paired with EndUpdate and EndInit in
            // reverse order at the end.
            ribbonControl.BeginInit();
            ribbonControl.Manager.BeginUpdate();

            //first combine the top level Groups to the Manager's list
            SortedList<string, GlobalAddIn> addInList = new SortedList<string, GlobalAddIn>();
            foreach (T command in m_CommandManager.Commands.Values)
            {
                // ContainsValue keeps one entry per add-in however many commands it contributes.
                // Keying by caption sorts the pages by caption, and two distinct add-ins with the
                // same caption make Add throw ArgumentException.
                if (!addInList.ContainsValue(command.AddIn))
                {
                    addInList.Add(command.AddIn.AddInAttribute.Caption, command.AddIn);
                }
            }

            //now construct the ribbon collection
            Dictionary<string, RibbonPage> ribbonCollection = new Dictionary<string, RibbonPage>(StringComparer.OrdinalIgnoreCase);
            foreach (GlobalAddIn addIn in addInList.Values)
            {
                // Names are compared ignoring case, so two add-ins whose names differ only in case
                // make Add throw.
                ribbonCollection.Add(addIn.Name, CreateRibbon(ribbonControl, addIn));
            }

            //create the commands to add to the ribbon
            ExtensionCommandGroup<T> topLevelCommands;
            // The group with the empty-string key holds commands that belong to no named group.
            if (m_CommandManager.CommandGroups.TryGetValue("", out topLevelCommands))
            {
                foreach (T command in topLevelCommands.Commands.Values)
                {
                    // Every command's add-in must have been collected above, or this lookup throws
                    // KeyNotFoundException.
                    RibbonPage attachToRibbon = ribbonCollection[command.AddIn.Name];

                    CreateCommand(ribbonControl, attachToRibbon, command);
                }
            }

            //and now additional commands
            foreach (ExtensionCommandGroup<T> commandCollection in m_CommandManager.CommandGroups.Values)
            {
                //already did this one
                if (commandCollection == topLevelCommands)
                    continue;

                if (!commandCollection.HaveCommands)
                    continue;

                RibbonPage attachToRibbon = null;
                
                //construct the menu items for these commands
                foreach (T command in commandCollection.Commands.Values)
                {
                    // The whole group goes on the page of its first command's add-in, so any later
                    // command in the same group from a different add-in also lands on that page.
                    if (attachToRibbon == null)
                        attachToRibbon = ribbonCollection[command.AddIn.Name];

                    CreateCommand(ribbonControl, attachToRibbon, command);
                }
            }

            ribbonControl.Manager.EndUpdate();
            ribbonControl.EndInit();
        }

        /// <summary>
        /// Configures the specified menu strip.
        /// </summary>
        /// <param name="commandBar">The command bar to configure.</param>
        /// <param name="priorMenuItem">The menu item to add our submenus after</param>
        public void MenuBarConfigure(UICommandBar commandBar, UICommand priorMenuItem)
        {
            // This ends as the position of the item whose Key matches priorMenuItem's Key. The
            // match is by key, not by reference.
            int insertIndex = 0;

            //find out where the prior menu item is in the menu order.
            foreach (UICommand menuCommand in commandBar.Commands)
            {
                if (menuCommand.Key == priorMenuItem.Key)
                {
                    break;
                }

                insertIndex++;
            }

            //first combine the top level Groups to the Manager's list
            SortedList<string, GlobalAddIn> addInList = new SortedList<string, GlobalAddIn>();
            foreach (T command in m_CommandManager.Commands.Values)
            {
                if (!addInList.ContainsValue(command.AddIn))
                {
                    addInList.Add(command.AddIn.AddInAttribute.Caption, command.AddIn);
                }
            }

            //now construct the menu collection
            Dictionary<string, UICommand> menuCollection = new Dictionary<string, UICommand>(StringComparer.OrdinalIgnoreCase);
            foreach (GlobalAddIn addIn in addInList.Values)
            {
                // Each add-in gets the index its predecessor was placed at, and CreateMenu inserts
                // one past it, so the menus stay in caption order right after the prior item. For
                // example, with the prior item at 2 and three add-ins, the menus land at 3, 4 and
                // 5.
                menuCollection.Add(addIn.Name, CreateMenu(commandBar, addIn, insertIndex++));
            }

            //create the commands to add to the main menu
            ExtensionCommandGroup<T> topLevelCommands;
            if (m_CommandManager.CommandGroups.TryGetValue("", out topLevelCommands))
            {
                foreach (T command in topLevelCommands.Commands.Values)
                {
                    UICommand attachToMenu = menuCollection[command.AddIn.Name];

                    CreateCommand(attachToMenu, command);
                }
            }

            //and now additional commands
            foreach (ExtensionCommandGroup<T> commandCollection in m_CommandManager.CommandGroups.Values)
            {
                //already did this one
                if (commandCollection == topLevelCommands)
                    continue;

                if (!commandCollection.HaveCommands)
                    continue;

                UICommand attachToMenu = null;
                
                //construct the menu items for these commands
                foreach (T command in commandCollection.Commands.Values)
                {
                    // The whole group goes under the menu of its first command's add-in, and the
                    // separator is added once per group, before its first command.
                    if (attachToMenu == null)
                    {
                        attachToMenu = menuCollection[command.AddIn.Name];

                        //add the separator and label if it's not already put there.
                        if (attachToMenu.Commands.Count > 0)
                        {
                            UICommand separator = new UICommand(commandCollection.GroupFullName, "-", CommandType.Separator);
                            separator.Tag = commandCollection;
                            attachToMenu.Commands.Add(separator);
                        }
                    }

                    CreateCommand(attachToMenu, command);
                }
            }
        }

        public void MenuBarSuppress(UICommandBar commandBar)
        {
            UICommandCollection commands = commandBar.Commands;
            
            foreach (UICommand command in commands)
            {
                // Only the add-in menus built by CreateMenu carry a GlobalAddIn Tag, so the host's
                // own menu items stay visible.
                if (command.Tag is GlobalAddIn)
                    command.Visible = Janus.Windows.UI.InheritableBoolean.False;
            }
        }



        /// <summary>
        /// Constructs a top-level menu item for the specified AddIn
        /// </summary>
        private RibbonPage CreateRibbon(RibbonControl ribbon, GlobalAddIn addIn)
        {
            RibbonPage addInRibbon = new RibbonPage(addIn.AddInAttribute.Caption);

            ribbon.Pages.Add(addInRibbon);

            return addInRibbon;
        }

        /// <summary>
        /// Constructs a top-level menu item for the specified AddIn
        /// </summary>
        private UICommand CreateMenu(UICommandBar commandBar, GlobalAddIn addIn, int priorMenuIndex)
        {
            int insertIndex = priorMenuIndex + 1;

            UICommand addInMenu = new UICommand(addIn.Name, addIn.AddInAttribute.Caption);

            // Appends when the slot is just past the last item, and inserts otherwise.
            if (insertIndex == commandBar.Commands.Count)
            {
                commandBar.Commands.Add(addInMenu);
            }
            else
            {
                commandBar.Commands.Insert(insertIndex, addInMenu);
            }

            // MenuBarSuppress relies on this Tag to tell add-in menus apart from the host's items.
            addInMenu.Tag = addIn;

            return addInMenu;
        }

        /// <summary>
        /// Constructs our menu item behavior.
        /// </summary>
        /// <param name="menu">The existing menu.</param>
        /// <param name="command">An extension command to add.</param>
        private static void CreateCommand(UICommand menu, T command)
        {
            // The key is the command's full name, and the visible text is its label.
            UICommand subMenu = new UICommand(command.FullName, command.Label, CommandType.Action);

            //just in case, only set non-null properties
            if (!String.IsNullOrEmpty(command.ToolTip))
            {
                subMenu.ToolTipText = command.ToolTip;
            }

            if (command.Icon != null)
            {
                subMenu.Icon = command.Icon;
            }

            subMenu.TextAlignment = Janus.Windows.UI.CommandBars.ContentAlignment.MiddleLeft;

            // The Tag carries the command back to whoever handles the menu click.
            subMenu.Tag = command;

            menu.Commands.Add(subMenu);
        }

        /// <summary>
        /// Constructs our menu item behavior.
        /// </summary>
        /// <param name="control">The ribbon control.</param>
        /// <param name="ribbon">The ribbon to add the command to.</param>
        /// <param name="command">An extension command to add.</param>
        private void CreateCommand(RibbonControl control, RibbonPage ribbon, T command)
        {
            BarButtonItem button = new BarButtonItem(control.Manager, command.Label);

            //just in case, only set non-null properties
            if (!String.IsNullOrEmpty(command.ToolTip))
            {
                button.Hint = command.ToolTip;
            }

            if (command.Icon != null)
            {
                // The same icon is drawn at 16 and 32 pixels for the small and large ribbon
                // glyphs.
                button.Glyph = new Icon(command.Icon, 16, 16).ToBitmap();
                button.LargeGlyph = new Icon(command.Icon, 32, 32).ToBitmap();
            }

            // The Tag carries the command back to whoever handles the button click.
            button.Tag = command;

            // Groups are looked up by full name but shown with the short Group text. Commands
            // sharing a full name on one page therefore share one group, created on first use.
            RibbonPageGroup group = ribbon.GetGroupByName(command.GroupFullName);
            if (group == null)
            {
                group = new RibbonPageGroup() { Name = command.GroupFullName, Text = command.Group};
                ribbon.Groups.Add(group);
            }

            group.ItemLinks.Add(button);
        }
    }


    /// <summary>
    /// Menu and ribbon host for global commands. It runs interactive commands on the calling thread
    /// and all others under a progress dialog.
    /// </summary>
    public class MenuGlobalCommandManager : MenuCommandManager<GlobalCommand>
    {
        /// <summary>
        /// This is the same object handed to the base class, kept with its derived type for
        /// UpdateCommands and Process.
        /// </summary>
        private readonly GlobalCommandManager m_CommandManager;
        
        /// <summary>
        /// Initialize our base class
        /// </summary>
        public MenuGlobalCommandManager(GlobalCommandManager commandManager)
            : base(commandManager)
        {
            m_CommandManager = commandManager;
        }

        /// <summary>
        /// Refreshes menu commands after a menu has been loaded.
        /// </summary>
        /// <param name="menuCommand">Reference to the menu command hosting our menu.</param>
        public void MenuDisplay(UICommand menuCommand)
        {
            // Ask the command manager to update our list of commands
            m_CommandManager.UpdateCommands();

            // Then let the base manager handling matching/updating menu items
            OnMenuDisplay(menuCommand);
        }

        /// <summary>
        /// Refreshes ribbon commands after a ribbon has been loaded.
        /// </summary>
        /// <param name="page">Reference to the ribbon page hosting our ribbon.</param>
        public void MenuDisplay(RibbonPage page)
        {
            // Ask the command manager to update our list of commands
            m_CommandManager.UpdateCommands();

            // Then let the base manager handling matching/updating menu items
            OnMenuDisplay(page);
        }

        public bool HaveCommands
        {
            get{return m_CommandManager.HaveCommands;}
        }

        /// <summary>
        /// Processes the specified command.
        /// </summary>
        /// <param name="command">The global command to process.</param>
        public void MenuProcess(GlobalCommand command)
        {
            // A null command is ignored.
            if (command != null)
            {
                //if our command is user-interactive, process it on this thread.
                if(command.IsUserInteractive)
                {
                    //we catch our own exceptions, so we're done.
                    ActionHandlerProcess(m_CommandManager, command);
                    return;
                }

                //We use our normal progress monitor and background process code so that
                //all background exceptions bubble through properly.
                using (UIProgressDialog progressMonitor = new UIProgressDialog())
                {
                    AsyncTaskArguments taskArgs = new AsyncTaskArguments(command.Label, new object[] { m_CommandManager, command });

                    // The result is read as soon as Execute returns, so this relies on Execute
                    // returning only after the worker has set TaskResult.
                    progressMonitor.Execute(AsyncHandlerProcess, taskArgs, false);

                    //now return the task results
                    if (taskArgs.TaskResult != null && taskArgs.TaskResult.Result == AsyncTaskResult.Error)
                    {
                        if (taskArgs.TaskResult.Exception != null)
                        {
                            // The exception caught on the worker thread is rethrown here on the
                            // caller's thread.
                            throw taskArgs.TaskResult.Exception;
                        }
                        else if(String.IsNullOrEmpty(taskArgs.TaskResult.Message))
                        {
                            // This covers an error with neither an exception nor a message, which
                            // gets a generic text naming the command.
                            throw new GarvatecAddinException(command.Extension.Registration.AddInType,
                                                              "Unable to execute " + command.Label, null);
                        }
                        else
                        {
                            throw new GarvatecAddinException(command.Extension.Registration.AddInType, taskArgs.TaskResult.Message, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worker Function to handles the actual processing in a background thread.
        /// </summary>
        /// <param name="state">The task arguments holding the command manager and command.</param>
        private static void AsyncHandlerProcess(object state)
        {
            // Set up our return first so that it's not unset in case of failure
            AsyncTaskArguments taskArgs = (AsyncTaskArguments)state;

            try
            {
                // The order of the state array must match the one built in MenuProcess.
                object[] parameters = (object[])taskArgs.State;

                GlobalCommandManager commandManager = (GlobalCommandManager)parameters[0];
                GlobalCommand command = (GlobalCommand)parameters[1];
                
                string progressMessage = "Executing the selected command";

                using (taskArgs.ProgressMonitors.NewMonitor(null, progressMessage, 0))
                { 
                    ActionHandlerProcess(commandManager, command);

                    // Completed is only recorded once Process returns without throwing.
                    taskArgs.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Completed);
                }
            }
            catch (Exception ex)
            {
                // Everything is caught so no exception escapes the worker thread, and the failure
                // reaches MenuProcess through TaskResult.
                taskArgs.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, null, ex);
            }
        }

        private static void ActionHandlerProcess(GlobalCommandManager commandManager, GlobalCommand command)
        {
            commandManager.Process(command);
        }
    }

    /// <summary>
    /// Context menu host for commands that act on selected log messages. Interactive commands run
    /// on the calling thread and all others under a progress dialog.
    /// </summary>
    public class ContextMenuLogMessageCommandManager : ContextMenuCommandManager<LogMessageCommand>
    {
        /// <summary>
        /// This is the same object handed to the base class, kept with its derived type for
        /// UpdateCommands and Process.
        /// </summary>
        private readonly LogMessageCommandManager m_CommandManager;

        /// <summary>
        /// Initialize our base class
        /// </summary>
        public ContextMenuLogMessageCommandManager(LogMessageCommandManager commandManager)
            : base(commandManager)
        {
            m_CommandManager = commandManager;
        }

        /// <summary>
        /// Displays commands that are applicable for the specified messages.
        /// </summary>
        public void ContextMenuDisplay(ILogMessage[] logMessages, ContextMenuEventArgs e)
        {
            // The command manager is told about the selected messages before the menu is shown, so
            // the menu reflects those messages.
            m_CommandManager.UpdateCommands(logMessages);

            // Then we can handle displaying the menu.
            OnContextMenuDisplay(e);
        }

        /// <summary>
        /// Processes the specified command.
        /// </summary>
        public void ContextMenuProcess(ILogMessage[] messages, LogMessageCommand command)
        {
            if (command != null)
            {
                //if our command is user-interactive, process it on this thread.
                if(command.IsUserInteractive)
                {
                    //we catch our own exceptions, so we're done.
                    ActionHandlerProcess(m_CommandManager, command, messages);
                    return;
                }

                //We use our normal progress monitor and background process code so that
                //all background exceptions bubble through properly.
                using (UIProgressDialog progressMonitor = new UIProgressDialog())
                {
                    AsyncTaskArguments taskArgs = new AsyncTaskArguments(command.Label, new object[] { m_CommandManager, command, messages });

                    // The result is read as soon as Execute returns, so this relies on Execute
                    // returning only after the worker has set TaskResult.
                    progressMonitor.Execute(AsyncHandlerProcess, taskArgs, false);

                    //now return the task results
                    if (taskArgs.TaskResult != null && taskArgs.TaskResult.Result == AsyncTaskResult.Error)
                    {
                        // The exception caught on the worker thread is rethrown here on the
                        // caller's thread.
                        if (taskArgs.TaskResult.Exception != null)
                        {
                            throw taskArgs.TaskResult.Exception;
                        }
                        else if(String.IsNullOrEmpty(taskArgs.TaskResult.Message))
                        {
                            // This covers an error with neither an exception nor a message, which
                            // gets a generic text naming the command.
                            throw new GarvatecAddinException(command.Extension.Registration.AddInType,
                                                              "Unable to execute " + command.Label, null);
                        }
                        else
                        {
                            throw new GarvatecAddinException(command.Extension.Registration.AddInType, taskArgs.TaskResult.Message, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worker Function to handles the actual processing in a background thread.
        /// </summary>
        /// <param name="state">The task arguments holding the command manager, command and messages.</param>
        private static void AsyncHandlerProcess(object state)
        {
            // Set up our return first so that it's not unset in case of failure
            AsyncTaskArguments taskArgs = (AsyncTaskArguments)state;

            try
            {
                // The order of the state array must match the one built in ContextMenuProcess.
                object[] parameters = (object[])taskArgs.State;

                LogMessageCommandManager commandManager = (LogMessageCommandManager)parameters[0];
                LogMessageCommand command = (LogMessageCommand)parameters[1];
                ILogMessage[] messages = (ILogMessage[])parameters[2];

                // Build and use the progress message based on the number of messages we are processing
                string progressMessage = (messages.Length == 1) ? "Processing the selected message" : string.Format("Processing {0} selected messages", messages.Length);

                using (taskArgs.ProgressMonitors.NewMonitor(null, progressMessage, 0))
                {
                    ActionHandlerProcess(commandManager, command, messages);

                    taskArgs.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Completed);
                }
            }
            catch (Exception ex)
            {
                // Everything is caught so no exception escapes the worker thread, and the failure
                // reaches ContextMenuProcess through TaskResult.
                taskArgs.TaskResult = new AsyncTaskResultEventArgs(AsyncTaskResult.Error, null, ex);
            }
        }

        private static void ActionHandlerProcess(LogMessageCommandManager commandManager, LogMessageCommand command, ILogMessage[] messages)
        {
            commandManager.Process(command, messages);
        }
    }

}
