// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>
    /// The view a ribbon's application button opens: commands and tabs on the left, the selected tab's content
    /// on the right. It covers its parent while shown.
    /// </summary>
    public class BackstageViewControl : Control
    {
        private readonly BackstageViewItemCollection m_Items;
        private readonly ToolStrip m_Menu = new ToolStrip { Dock = DockStyle.Left, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, AutoSize = false, Width = 160 };
        private BackstageViewTabItem m_SelectedTab;

        /// <summary>Creates a hidden view.</summary>
        public BackstageViewControl()
        {
            m_Items = new BackstageViewItemCollection(this);
            Controls.Add(m_Menu);
            Visible = false;
        }

        /// <summary>The items.</summary>
        public BackstageViewItemCollection Items { get { return m_Items; } }

        /// <summary>The colours.</summary>
        public RibbonControlColorScheme ColorScheme { get; set; }

        /// <summary>The ribbon whose application button opens the view.</summary>
        public RibbonControl Ribbon { get; set; }

        /// <summary>The selected tab.</summary>
        public BackstageViewTabItem SelectedTab
        {
            get { return m_SelectedTab; }
            set
            {
                m_SelectedTab = value;
                ShowContent();
            }
        }

        /// <summary>The index of the selected tab among the items.</summary>
        public int SelectedTabIndex
        {
            get { return m_Items.IndexOf(m_SelectedTab); }
            set { SelectedTab = ((value >= 0) && (value < m_Items.Count)) ? m_Items[value] as BackstageViewTabItem : null; }
        }

        /// <summary>Shows the view over its parent.</summary>
        internal void ShowView()
        {
            Dock = DockStyle.Fill;
            Visible = true;
            BringToFront();
            ShowContent();
        }

        /// <summary>Hides the view.</summary>
        internal void Close()
        {
            Visible = false;
        }

        /// <summary>Called when items are added or captioned: the menu follows.</summary>
        internal void OnItemsChanged()
        {
            m_Menu.Items.Clear();
            var back = new ToolStripButton("Back");
            back.Click += (sender, e) => Close();
            m_Menu.Items.Add(back);
            foreach (var item in m_Items)
            {
                var target = item;
                var menuItem = new ToolStripButton(item.Caption, item.Glyph);
                menuItem.Click += (sender, e) => Activate(target);
                m_Menu.Items.Add(menuItem);
            }
        }

        private void Activate(BackstageViewItem item)
        {
            var tab = item as BackstageViewTabItem;
            if (tab != null)
            {
                SelectedTab = tab;
                return;
            }

            var button = item as BackstageViewButtonItem;
            if (button != null)
            {
                Close();
                button.PerformClick();
            }
        }

        private void ShowContent()
        {
            foreach (var tab in m_Items.OfType<BackstageViewTabItem>().Where(tab => tab.ContentControl != null))
            {
                var shown = tab == m_SelectedTab;
                if (shown && (tab.ContentControl.Parent != this))
                {
                    Controls.Add(tab.ContentControl);
                }

                tab.ContentControl.Dock = DockStyle.Fill;
                tab.ContentControl.Visible = shown;
                if (shown)
                {
                    tab.ContentControl.BringToFront();
                }
            }
        }
    }
}
