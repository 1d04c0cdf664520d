// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    /// <summary>A context menu of bar items; shown as a WinForms context menu strip.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly BarItemLinkCollection m_ItemLinks = new BarItemLinkCollection();
        private BarManager m_Manager;
        private ContextMenuStrip m_Strip;

        /// <summary>Creates a menu with no manager.</summary>
        public PopupMenu()
        {
        }

        /// <summary>Creates a menu whose items belong to a manager.</summary>
        public PopupMenu(BarManager manager)
        {
            m_Manager = manager;
        }

        /// <summary>Creates a menu that the container disposes.</summary>
        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>The links of the menu's items.</summary>
        public BarItemLinkCollection ItemLinks { get { return m_ItemLinks; } }

        /// <summary>The manager of the menu's items; a ribbon's manager when the menu belongs to a ribbon.</summary>
        public BarManager Manager
        {
            get
            {
                if ((m_Manager == null) && (Ribbon != null))
                {
                    return Ribbon.Manager;
                }

                return m_Manager;
            }
            set { m_Manager = value; }
        }

        /// <summary>The ribbon the menu belongs to.</summary>
        public RibbonControl Ribbon { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>Adds an item to the menu.</summary>
        public BarItemLink AddItem(BarItem item)
        {
            return m_ItemLinks.Add(item);
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Starts a batch of changes.</summary>
        public void BeginUpdate()
        {
        }

        /// <summary>Ends a batch of changes.</summary>
        public void EndUpdate()
        {
        }

        /// <summary>Shows the menu's visible items at a screen position.</summary>
        public void ShowPopup(Point position)
        {
            HidePopup();
            m_Strip = new ContextMenuStrip();
            BarMenuBuilder.Fill(m_Strip.Items, m_ItemLinks);
            m_Strip.Show(position);
        }

        /// <summary>Hides the menu.</summary>
        public void HidePopup()
        {
            if (m_Strip != null)
            {
                m_Strip.Close();
                m_Strip.Dispose();
                m_Strip = null;
            }
        }

        /// <summary>Releases the shown menu.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                HidePopup();
            }

            base.Dispose(disposing);
        }
    }
}
