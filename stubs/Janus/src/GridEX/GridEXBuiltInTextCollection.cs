// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>The texts the grid shows by itself.</summary>
    public class GridEXBuiltInTextCollection
    {
        private readonly Dictionary<GridEXBuiltInText, string> m_Texts = new Dictionary<GridEXBuiltInText, string>();

        /// <summary>Gets or sets a text.</summary>
        public string this[GridEXBuiltInText text]
        {
            get
            {
                string value;
                return m_Texts.TryGetValue(text, out value) ? value : null;
            }
            set { m_Texts[text] = value; }
        }
    }
}
