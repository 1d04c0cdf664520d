// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Tab); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>A tab control.</summary>
    public class UITab : TabControl, System.ComponentModel.ISupportInitialize
    {
        private readonly UITabPageCollection m_TabPages;
        private readonly TabStateStyles m_TabsStateStyles = new TabStateStyles();
        private readonly UIFormatStyle m_TabStripFormatStyle = new UIFormatStyle();

        /// <summary>Creates an empty tab control.</summary>
        public UITab()
        {
            m_TabPages = new UITabPageCollection(this);
        }

        /// <summary>Raised when another page is selected.</summary>
        public event TabEventHandler SelectedTabChanged;

        /// <summary>Gets the pages, shown or hidden.</summary>
        public new UITabPageCollection TabPages
        {
            get { return m_TabPages; }
        }

        /// <summary>Gets or sets the selected page.</summary>
        public new UITabPage SelectedTab
        {
            get { return base.SelectedTab as UITabPage; }
            set { base.SelectedTab = value; }
        }

        /// <summary>Gets the styles of the tabs.</summary>
        public TabStateStyles TabsStateStyles
        {
            get { return m_TabsStateStyles; }
        }

        /// <summary>Gets the style of the strip holding the tabs.</summary>
        public UIFormatStyle TabStripFormatStyle
        {
            get { return m_TabStripFormatStyle; }
        }

        /// <summary>Gets or sets whether the focus rectangle shows.</summary>
        public bool ShowFocusRectangle { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public TabVisualStyle VisualStyle { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }

        /// <inheritdoc />
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            TabEventHandler handler = SelectedTabChanged;
            if (handler != null)
            {
                handler(this, new TabEventArgs(SelectedTab));
            }
        }

        internal void UpdatePageVisibility(UITabPage page)
        {
            bool shown = base.TabPages.Contains(page);
            if (page.TabVisible && !shown)
            {
                // Pages keep their order: insert before the first later page already shown.
                int index = 0;
                foreach (UITabPage other in m_TabPages)
                {
                    if (ReferenceEquals(other, page))
                    {
                        break;
                    }
                    if (base.TabPages.Contains(other))
                    {
                        index++;
                    }
                }
                base.TabPages.Insert(index, page);
            }
            else if (!page.TabVisible && shown)
            {
                base.TabPages.Remove(page);
            }
        }
    }
}
