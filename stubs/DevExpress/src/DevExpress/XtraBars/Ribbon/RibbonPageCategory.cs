// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A coloured set of contextual ribbon pages.</summary>
    public class RibbonPageCategory : Component
    {
        private readonly RibbonPageCollection m_Pages = new RibbonPageCollection(null);

        /// <summary>The pages of the category.</summary>
        public RibbonPageCollection Pages { get { return m_Pages; } }

        /// <summary>The colour of the category's caption.</summary>
        public Color Color { get; set; }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>The caption.</summary>
        public string Text { get; set; }
    }
}
