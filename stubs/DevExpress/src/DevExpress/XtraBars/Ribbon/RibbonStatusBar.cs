// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>The status bar of a ribbon form: its item links shown in a WinForms status strip.</summary>
    public class RibbonStatusBar : Control
    {
        private readonly BarItemLinkCollection m_ItemLinks = new BarItemLinkCollection();
        private readonly StatusStrip m_Strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };
        private readonly List<BarItem> m_WatchedItems = new List<BarItem>();
        private bool m_RefreshPending;

        /// <summary>Creates an empty status bar docked at the bottom.</summary>
        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 24;
            Controls.Add(m_Strip);
            m_ItemLinks.Changed += (sender, e) => ShowLinks();
        }

        /// <summary>The links shown.</summary>
        public BarItemLinkCollection ItemLinks { get { return m_ItemLinks; } }

        /// <summary>The ribbon the bar goes with.</summary>
        public RibbonControl Ribbon { get; set; }

        private void ShowLinks()
        {
            foreach (var item in m_WatchedItems)
            {
                item.Changed -= Item_Changed;
            }

            m_WatchedItems.Clear();
            BarStripBuilder.Clear(m_Strip.Items);
            foreach (BarItemLink link in m_ItemLinks)
            {
                var item = link.Item;
                item.Changed += Item_Changed;
                m_WatchedItems.Add(item);
                if (!item.IsVisible)
                {
                    continue;
                }

                if (item is BarEditItem)
                {
                    m_Strip.Items.Add(BarStripBuilder.CreateItem(link));
                    continue;
                }

                var label = new ToolStripStatusLabel(item.Caption, item.Glyph) { Enabled = item.Enabled, ToolTipText = item.Hint };
                var staticItem = item as BarStaticItem;
                if ((staticItem != null) && (staticItem.AutoSize == BarStaticItemSize.Spring))
                {
                    label.Spring = true;
                    label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                }

                var target = link;
                label.Click += (sender, e) => target.PerformClick();
                if (staticItem != null)
                {
                    label.DoubleClickEnabled = true;
                    label.DoubleClick += (sender, e) => staticItem.OnDoubleClick();
                }

                m_Strip.Items.Add(label);
            }
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            // Items change from worker threads and from their own handlers; the strip is rebuilt once, later,
            // on the bar's thread.
            if (!IsHandleCreated)
            {
                ShowLinks();
                return;
            }

            if (!m_RefreshPending)
            {
                m_RefreshPending = true;
                BeginInvoke(new MethodInvoker(() =>
                {
                    m_RefreshPending = false;
                    ShowLinks();
                }));
            }
        }
    }
}
