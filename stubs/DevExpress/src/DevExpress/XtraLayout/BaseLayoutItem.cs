// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    /// <summary>An item of a layout: a rectangle of the layout control's area.</summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        /// <summary>The group the item is in.</summary>
        internal LayoutControlGroup Parent { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The caption.</summary>
        public string Text { get; set; }

        /// <summary>The caption shown in the customization form.</summary>
        public string CustomizationFormText { get; set; }

        /// <summary>The position in the layout.</summary>
        public Point Location { get; set; }

        /// <summary>The size in the layout.</summary>
        public Size Size { get; set; }

        /// <summary>The largest size, 0 for no limit.</summary>
        public Size MaxSize { get; set; }

        /// <summary>The smallest size.</summary>
        public Size MinSize { get; set; }

        /// <summary>How the size is limited.</summary>
        public SizeConstraintsType SizeConstraintsType { get; set; }

        /// <summary>The space around the content.</summary>
        public Utils.Padding Padding { get; set; }

        /// <summary>Where the caption sits.</summary>
        public Locations TextLocation { get; set; }

        /// <summary>The size of the caption.</summary>
        public Size TextSize { get; set; }

        /// <summary>The space between caption and content.</summary>
        public int TextToControlDistance { get; set; }

        /// <summary>Whether the caption is shown.</summary>
        public bool TextVisible { get; set; } = true;

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }
    }
}
