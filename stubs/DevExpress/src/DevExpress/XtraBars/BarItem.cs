// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>An item shown on bars, menus and ribbons through its links.</summary>
    public class BarItem : Component
    {
        private BarManager m_Manager;
        private string m_Caption = string.Empty;
        private bool m_Enabled = true;
        private BarItemVisibility m_Visibility = BarItemVisibility.Always;

        /// <summary>Creates an item belonging to no manager yet.</summary>
        public BarItem()
        {
        }

        /// <summary>Creates an item registered with a manager.</summary>
        protected BarItem(BarManager manager)
        {
            Manager = manager;
        }

        /// <summary>Raised when the item is clicked through any of its links.</summary>
        public event ItemClickEventHandler ItemClick;

        /// <summary>Raised when a property shown by the links changes.</summary>
        internal event EventHandler Changed;

        /// <summary>The manager the item belongs to; setting it adds the item to the manager's items.</summary>
        internal BarManager Manager
        {
            get { return m_Manager; }
            set
            {
                if (m_Manager == value)
                {
                    return;
                }

                if (m_Manager != null)
                {
                    m_Manager.Items.Remove(this);
                }

                m_Manager = value;
                if ((m_Manager != null) && !m_Manager.Items.Contains(this))
                {
                    m_Manager.Items.Add(this);
                }
            }
        }

        /// <summary>The text shown on the item.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value ?? string.Empty;
                OnChanged();
            }
        }

        /// <summary>Whether the item can be clicked.</summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                OnChanged();
            }
        }

        /// <summary>Whether the item is shown.</summary>
        public BarItemVisibility Visibility
        {
            get { return m_Visibility; }
            set
            {
                m_Visibility = value;
                OnChanged();
            }
        }

        /// <summary>The programmatic name of the item.</summary>
        public string Name { get; set; }

        /// <summary>The item's identifier within its manager.</summary>
        public int Id { get; set; }

        /// <summary>Any object the caller attaches to the item.</summary>
        public object Tag { get; set; }

        /// <summary>The tooltip text.</summary>
        public string Hint { get; set; }

        /// <summary>A longer description of the item.</summary>
        public string Description { get; set; }

        /// <summary>The small image.</summary>
        public Image Glyph { get; set; }

        /// <summary>The large image.</summary>
        public Image LargeGlyph { get; set; }

        /// <summary>Index of the small image in the manager's images.</summary>
        public int ImageIndex { get; set; } = -1;

        /// <summary>Index of the large image in the manager's images.</summary>
        public int LargeImageIndex { get; set; } = -1;

        /// <summary>The rich tooltip.</summary>
        public SuperToolTip SuperTip { get; set; }

        /// <summary>Clicks the item in code.</summary>
        public void PerformClick()
        {
            OnClick();
        }

        /// <summary>Raises ItemClick, then tells the manager.</summary>
        internal virtual void OnClick()
        {
            if (!m_Enabled)
            {
                return;
            }

            var args = new ItemClickEventArgs(this);
            ItemClick?.Invoke(this, args);
            if (m_Manager != null)
            {
                m_Manager.RaiseItemClick(args);
            }
        }

        /// <summary>Tells the links that something they show changed.</summary>
        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Whether the links of the item are shown at run time.</summary>
        internal bool IsVisible
        {
            get { return (m_Visibility == BarItemVisibility.Always) || (m_Visibility == BarItemVisibility.OnlyInRuntime); }
        }
    }
}
