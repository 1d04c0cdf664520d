// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>A tab control whose pages can be hidden and shown again in their place.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private readonly List<XtraTabPage> m_AllPages = new List<XtraTabPage>();
        private readonly AppearanceObject m_Appearance = new AppearanceObject();
        private readonly PageAppearance m_AppearancePage = new PageAppearance();
        private XtraTabPage m_SelectedPage;
        private bool m_Hiding;

        /// <summary>Creates an empty tab control.</summary>
        public XtraTabControl()
        {
            m_Appearance.Changed += (sender, e) => m_Appearance.ApplyTo(this);
        }

        /// <summary>Raised after another page was selected.</summary>
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>The control's colours and font (in place of the tab control's tab look).</summary>
        public new AppearanceObject Appearance { get { return m_Appearance; } }

        /// <summary>The appearances of the pages.</summary>
        public PageAppearance AppearancePage { get { return m_AppearancePage; } }

        /// <summary>The images of the tabs (an image collection or a WinForms image list).</summary>
        public object Images
        {
            get { return ImageList; }
            set
            {
                var collection = value as ImageCollection;
                ImageList = (collection != null) ? collection.ImageList : value as ImageList;
            }
        }

        /// <summary>The selected page.</summary>
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if ((value != null) && TabPages.Contains(value))
                {
                    SelectedTab = value;
                }
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Hides or shows a page's tab, keeping its place among the pages.</summary>
        internal void UpdatePageVisibility(XtraTabPage page)
        {
            m_Hiding = true;
            try
            {
                if (!page.PageVisible)
                {
                    TabPages.Remove(page);
                    return;
                }

                if (!TabPages.Contains(page))
                {
                    var index = m_AllPages.TakeWhile(other => other != page).Count(other => TabPages.Contains(other));
                    TabPages.Insert(index, page);
                }
            }
            finally
            {
                m_Hiding = false;
            }
        }

        /// <summary>Remembers an added page and its place.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var page = e.Control as XtraTabPage;
            if (page != null)
            {
                page.OwnerControl = this;
                if (!m_AllPages.Contains(page))
                {
                    m_AllPages.Add(page);
                }
            }
        }

        /// <summary>Forgets a page removed other than by hiding it.</summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            var page = e.Control as XtraTabPage;
            if ((page != null) && !m_Hiding)
            {
                m_AllPages.Remove(page);
                page.OwnerControl = null;
            }
        }

        /// <summary>Raises SelectedPageChanged.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var previous = m_SelectedPage;
            m_SelectedPage = SelectedTabPage;
            if (previous != m_SelectedPage)
            {
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(m_SelectedPage));
            }
        }
    }
}
