// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>An item of a backstage view.</summary>
    public abstract class BackstageViewItem : Component
    {
        /// <summary>The caption.</summary>
        public string Caption { get; set; }

        /// <summary>The image.</summary>
        public Image Glyph { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The view the item is on.</summary>
        internal BackstageViewControl Control { get; set; }
    }
}
