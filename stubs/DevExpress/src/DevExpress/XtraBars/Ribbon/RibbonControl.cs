// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>
    /// A ribbon: pages of groups of bar item links. Shown as a strip of page tabs above a tool strip with the
    /// selected page's items; clicking an item raises its ItemClick and the ribbon's.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly RibbonBarManager m_Manager;
        private readonly RibbonPageCollection m_Pages;
        private readonly RibbonPageCollection m_MergedPages = new RibbonPageCollection(null);
        private readonly RibbonPageCategoryCollection m_PageCategories;
        private readonly BarItemLinkCollection m_PageHeaderItemLinks = new BarItemLinkCollection();
        private readonly RepositoryItemCollection m_RepositoryItems = new RepositoryItemCollection();
        private readonly BarButtonItem m_ExpandCollapseItem = new BarButtonItem();
        private readonly ToolStrip m_PageStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System };
        private readonly ToolStrip m_ItemStrip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32) };
        private readonly List<BarItem> m_WatchedItems = new List<BarItem>();
        private RibbonPage m_SelectedPage;
        private RibbonControl m_MergedRibbon;
        private int m_InitCount;
        private bool m_RefreshPending;

        /// <summary>Creates an empty ribbon docked at the top.</summary>
        public RibbonControl()
        {
            m_Manager = new RibbonBarManager();
            m_Manager.ItemClick += (sender, e) => OnItemClick(e);
            m_Pages = new RibbonPageCollection(this);
            m_PageCategories = new RibbonPageCategoryCollection(this);
            m_PageHeaderItemLinks.Changed += (sender, e) => OnPagesChanged();
            Dock = DockStyle.Top;
            Height = 120;
            Controls.Add(m_ItemStrip);
            Controls.Add(m_PageStrip);
        }

        /// <summary>Raised when any item of the ribbon is clicked.</summary>
        public event ItemClickEventHandler ItemClick;

        /// <summary>Raised before another page is selected.</summary>
        public event RibbonPageChangingEventHandler SelectedPageChanging;

        /// <summary>The manager owning the ribbon's items.</summary>
        public BarManager Manager { get { return m_Manager; } }

        /// <summary>The ribbon's items.</summary>
        public BarItems Items { get { return m_Manager.Items; } }

        /// <summary>The ribbon's own pages.</summary>
        public RibbonPageCollection Pages { get { return m_Pages; } }

        /// <summary>The pages merged in from an MDI child's ribbon.</summary>
        public RibbonPageCollection MergedPages { get { return m_MergedPages; } }

        /// <summary>The contextual page categories.</summary>
        public RibbonPageCategoryCollection PageCategories { get { return m_PageCategories; } }

        /// <summary>The links shown beside the page tabs.</summary>
        public BarItemLinkCollection PageHeaderItemLinks { get { return m_PageHeaderItemLinks; } }

        /// <summary>The editor settings used by the ribbon's edit items.</summary>
        public RepositoryItemCollection RepositoryItems { get { return m_RepositoryItems; } }

        /// <summary>The item that folds the ribbon.</summary>
        public BarButtonItem ExpandCollapseItem { get { return m_ExpandCollapseItem; } }

        /// <summary>The control shown by the application button (a backstage view or a popup menu).</summary>
        public object ApplicationButtonDropDownControl { get; set; }

        /// <summary>The small images.</summary>
        public object Images { get; set; }

        /// <summary>The large images.</summary>
        public object LargeImages { get; set; }

        /// <summary>The highest item identifier given.</summary>
        public int MaxItemId { get; set; }

        /// <summary>When an MDI child's ribbon merges into this one.</summary>
        public RibbonMdiMergeStyle MdiMergeStyle { get; set; }

        /// <summary>The look of the ribbon.</summary>
        public RibbonControlStyle RibbonStyle { get; set; }

        /// <summary>Whether the application button is shown.</summary>
        public DefaultBoolean ShowApplicationButton { get; set; }

        /// <summary>The status bar that goes with the ribbon.</summary>
        public RibbonStatusBar StatusBar { get; set; }

        /// <summary>Whether edit items show the ribbon's background.</summary>
        public bool TransparentEditors { get; set; }

        /// <summary>The shown pages: the own ones, the categories' ones, then the merged ones.</summary>
        internal IList<RibbonPage> TotalPages
        {
            get
            {
                return m_Pages.Concat(m_PageCategories.SelectMany(category => category.Pages)).Concat(m_MergedPages).ToList();
            }
        }

        /// <summary>The selected page; selecting another raises SelectedPageChanging, which may cancel it.</summary>
        public RibbonPage SelectedPage
        {
            get { return m_SelectedPage; }
            set
            {
                if (m_SelectedPage == value)
                {
                    return;
                }

                var args = new RibbonPageChangingEventArgs(value);
                SelectedPageChanging?.Invoke(this, args);
                if (args.Cancel)
                {
                    return;
                }

                m_SelectedPage = value;
                ShowPages();
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
            m_InitCount++;
        }

        /// <summary>Ends initialization by the designer and shows the pages.</summary>
        public void EndInit()
        {
            if ((m_InitCount > 0) && (--m_InitCount == 0))
            {
                OnPagesChanged();
            }
        }

        /// <summary>Shows another ribbon's pages after this one's.</summary>
        public void MergeRibbon(RibbonControl ribbon)
        {
            UnMergeRibbon();
            if (ribbon == null)
            {
                return;
            }

            m_MergedRibbon = ribbon;
            foreach (var page in ribbon.TotalPages.Where(page => page.Visible))
            {
                m_MergedPages.Add(page);
            }

            OnPagesChanged();
        }

        /// <summary>Stops showing a merged ribbon's pages.</summary>
        public void UnMergeRibbon()
        {
            if (m_MergedRibbon == null)
            {
                return;
            }

            if (m_MergedPages.Contains(m_SelectedPage))
            {
                m_SelectedPage = null;
            }

            m_MergedPages.Clear();
            m_MergedRibbon = null;
            OnPagesChanged();
        }

        /// <summary>Shows a popup menu when the control is right-clicked.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.MouseUp += (sender, e) =>
            {
                if ((e.Button == MouseButtons.Right) && (menu != null))
                {
                    menu.ShowPopup(control.PointToScreen(e.Location));
                }
            };
        }

        /// <summary>Raises ItemClick for a click of one of the items.</summary>
        protected virtual void OnItemClick(ItemClickEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }

        /// <summary>Called when pages, groups or links change: the shown strips follow.</summary>
        internal void OnPagesChanged()
        {
            if (m_InitCount == 0)
            {
                ShowPages();
            }
        }

        private void ShowPages()
        {
            var pages = TotalPages.Where(page => page.Visible).ToList();
            if ((m_SelectedPage == null || !pages.Contains(m_SelectedPage)) && (pages.Count > 0))
            {
                m_SelectedPage = pages[0];
            }

            BarStripBuilder.Clear(m_PageStrip.Items);
            if (ApplicationButtonDropDownControl != null)
            {
                var applicationButton = new ToolStripButton("File");
                applicationButton.Click += (sender, e) => ShowApplicationMenu(applicationButton);
                m_PageStrip.Items.Add(applicationButton);
            }

            foreach (var page in pages)
            {
                var target = page;
                var tab = new ToolStripButton(page.Text) { Checked = page == m_SelectedPage };
                tab.Click += (sender, e) => SelectedPage = target;
                m_PageStrip.Items.Add(tab);
            }

            foreach (BarItemLink link in m_PageHeaderItemLinks)
            {
                if (link.Item.IsVisible)
                {
                    var item = BarStripBuilder.CreateItem(link);
                    item.Alignment = ToolStripItemAlignment.Right;
                    m_PageStrip.Items.Add(item);
                }
            }

            foreach (var item in m_WatchedItems)
            {
                item.Changed -= Item_Changed;
            }

            m_WatchedItems.Clear();
            BarStripBuilder.Clear(m_ItemStrip.Items);
            if (m_SelectedPage == null)
            {
                return;
            }

            foreach (var group in m_SelectedPage.Groups.Where(group => group.Visible))
            {
                if (m_ItemStrip.Items.Count > 0)
                {
                    m_ItemStrip.Items.Add(new ToolStripSeparator());
                }

                foreach (BarItemLink link in group.ItemLinks)
                {
                    link.Item.Changed += Item_Changed;
                    m_WatchedItems.Add(link.Item);
                    if (link.Item.IsVisible)
                    {
                        m_ItemStrip.Items.Add(BarStripBuilder.CreateItem(link));
                    }
                }
            }
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            // Items change from their own handlers (a combo writing its value back) and from worker threads;
            // the strips are rebuilt once, later, on the ribbon's thread.
            if (!IsHandleCreated)
            {
                OnPagesChanged();
                return;
            }

            if (!m_RefreshPending)
            {
                m_RefreshPending = true;
                BeginInvoke(new MethodInvoker(() =>
                {
                    m_RefreshPending = false;
                    OnPagesChanged();
                }));
            }
        }

        private void ShowApplicationMenu(ToolStripItem button)
        {
            var menu = ApplicationButtonDropDownControl as PopupMenu;
            if (menu != null)
            {
                menu.ShowPopup(m_PageStrip.PointToScreen(new Point(button.Bounds.Left, button.Bounds.Bottom)));
                return;
            }

            var backstage = ApplicationButtonDropDownControl as BackstageViewControl;
            if (backstage != null)
            {
                backstage.ShowView();
            }
        }
    }
}
