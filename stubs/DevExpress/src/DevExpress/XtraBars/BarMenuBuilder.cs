// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>Turns bar item links into WinForms menu items that click the bar items.</summary>
    internal static class BarMenuBuilder
    {
        /// <summary>Adds a menu item for each visible link, with separators and sub-menus.</summary>
        public static void Fill(ToolStripItemCollection target, BarItemLinkCollection links)
        {
            foreach (BarItemLink link in links)
            {
                if (!link.Item.IsVisible)
                {
                    continue;
                }

                if (link.BeginGroup && (target.Count > 0))
                {
                    target.Add(new ToolStripSeparator());
                }

                target.Add(CreateItem(link));
            }
        }

        /// <summary>Creates the menu item of one link.</summary>
        private static ToolStripMenuItem CreateItem(BarItemLink link)
        {
            var item = link.Item;
            var menuItem = new ToolStripMenuItem(item.Caption, item.Glyph) { Enabled = item.Enabled, ToolTipText = item.Hint };
            var button = item as BarButtonItem;
            if (button != null)
            {
                menuItem.Checked = button.Down;
            }

            var subItem = item as BarSubItem;
            if (subItem != null)
            {
                Fill(menuItem.DropDownItems, subItem.ItemLinks);
            }
            else
            {
                menuItem.Click += (sender, e) => link.PerformClick();
            }

            return menuItem;
        }
    }
}
