using System;
using System.Collections.Generic;

using Garvatec.Analyst.AddIn;
using Garvatec.Monitor.AddIn;
using Garvatec.Windows.UI;

namespace Garvatec.Monitor.Windows.UI
{
    /// <summary>
    /// A class to manage custom context menu extensions
    /// </summary>
    public abstract class ContextMenuViewManager<TExtensionView, TView>
       where TExtensionView : LoadedExtensionView<TView>
       where TView : class, IDisposable, IUserInterfaceView
    {
        #region Methods

        /// <summary>
        /// Gets the enumeration of views managed by this extension manager.
        /// </summary>
        protected abstract IList<TExtensionView> GetViews();

        /// <summary>
        /// Adds one item per managed view at the bottom of the context menu; each item's Tag is its view.
        /// </summary>
        public void ContextMenuConfigure(ContextMenuEventArgs e, DevExpress.XtraBars.ItemClickEventHandler itemClick)
        {
            bool startGroup = true;
            foreach (TExtensionView view in GetViews())
            {
                // The first view item starts a group, so a line separates the views from the menu's own items.
                DevExpress.XtraBars.BarItem item = FormExtensions.AddCommand(e.ContextMenu, view.Label, view.Name, startGroup, view).Item;
                startGroup = false;

                if (view.Icon != null)
                    item.Glyph = new System.Drawing.Icon(view.Icon, 16, 16).ToBitmap();

                if (itemClick != null)
                    item.ItemClick += itemClick;
            }
        }

        /// <summary>
        /// Method that should be executed when the context menu gets displayed to hide the items of managed views
        /// </summary>
        public void ContextMenuSuppress(ContextMenuEventArgs e)
        {
            // Items whose Tag is an extension view of this manager's type are hidden rather than
            // removed, so their menu entries remain in place for later displays.
            foreach (DevExpress.XtraBars.BarItemLink itemLink in e.ContextMenu.ItemLinks)
            {
                if (itemLink.Item.Tag is TExtensionView)
                {
                    // Never keeps the item hidden whatever its link settings say.
                    itemLink.Item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
        }

        #endregion
    }
}
