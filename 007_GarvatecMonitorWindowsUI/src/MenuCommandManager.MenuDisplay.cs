using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Janus.Windows.UI.CommandBars;

namespace Garvatec.Monitor.Windows.UI
{
    public abstract partial class MenuCommandManager<T>
    {
        /// <summary>
        /// Brings the menu items of the commands under a menu in line with the commands: their text, tool
        /// tip and whether they can be used, which the add-ins may have changed since the menu was built.
        /// </summary>
        /// <param name="menuCommand">The menu holding the commands' menus.</param>
        protected void OnMenuDisplay(UICommand menuCommand)
        {
            foreach (UICommand child in menuCommand.Commands)
            {
                T command = child.Tag as T;
                if (command != null)
                {
                    if (child.Text != command.Label)
                        child.Text = command.Label;
                    if (child.ToolTipText != command.ToolTip)
                        child.ToolTipText = command.ToolTip;

                    Janus.Windows.UI.InheritableBoolean enabled = command.Enabled ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                    if (child.Enabled != enabled)
                        child.Enabled = enabled;
                }
                else
                {
                    // The add-ins' menus hold the commands one level down.
                    OnMenuDisplay(child);
                }
            }
        }

        /// <summary>
        /// Brings the ribbon buttons of the commands on a page in line with the commands.
        /// </summary>
        /// <param name="page">The ribbon page holding the commands' buttons.</param>
        protected void OnMenuDisplay(RibbonPage page)
        {
            foreach (RibbonPageGroup group in page.Groups)
            {
                foreach (BarItemLink link in group.ItemLinks)
                {
                    T command = link.Item.Tag as T;
                    if (command == null)
                        continue;

                    if (link.Item.Caption != command.Label)
                        link.Item.Caption = command.Label;
                    if (link.Item.Hint != command.ToolTip)
                        link.Item.Hint = command.ToolTip;
                    if (link.Item.Enabled != command.Enabled)
                        link.Item.Enabled = command.Enabled;
                }
            }
        }
    }
}
