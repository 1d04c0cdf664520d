// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>An item of a backstage view.</summary>
    public abstract class BackstageViewItem : Component
    {
        private string m_Caption;

        /// <summary>The caption.</summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;

                // The designer sets the caption after adding the item to its view, so the view's menu follows.
                if (Control != null)
                {
                    Control.OnItemsChanged();
                }
            }
        }

        /// <summary>The image.</summary>
        public Image Glyph { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The view the item is on.</summary>
        internal BackstageViewControl Control { get; set; }
    }
}
