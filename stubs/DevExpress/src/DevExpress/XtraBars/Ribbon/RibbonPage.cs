// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A page (tab) of a ribbon.</summary>
    public class RibbonPage : Component
    {
        private readonly RibbonPageGroupCollection m_Groups;
        private bool m_Visible = true;
        private string m_Text;

        /// <summary>Creates a page.</summary>
        public RibbonPage()
        {
            m_Groups = new RibbonPageGroupCollection(this);
        }

        /// <summary>Creates a page with a caption.</summary>
        public RibbonPage(string text)
            : this()
        {
            m_Text = text;
        }

        /// <summary>The ribbon the page is on.</summary>
        internal RibbonControl Ribbon { get; set; }

        /// <summary>The groups.</summary>
        public RibbonPageGroupCollection Groups { get { return m_Groups; } }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The caption.</summary>
        public string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                OnChanged();
            }
        }

        /// <summary>Whether the page is shown.</summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                m_Visible = value;
                OnChanged();
            }
        }

        /// <summary>Any object the caller attaches.</summary>
        public object Tag { get; set; }

        /// <summary>The group with a name, or null.</summary>
        public RibbonPageGroup GetGroupByName(string name)
        {
            return m_Groups.FirstOrDefault(group => string.Equals(group.Name, name, StringComparison.Ordinal));
        }

        /// <summary>Tells the ribbon to show the change.</summary>
        internal void OnChanged()
        {
            Ribbon?.OnPagesChanged();
        }
    }
}
