// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX); not the real product.

using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
    /// <summary>Named styles of a grid.</summary>
    public class GridEXFormatStyleCollection : IEnumerable
    {
        private readonly Dictionary<string, GridEXFormatStyle> m_Styles = new Dictionary<string, GridEXFormatStyle>();

        /// <summary>Gets a style by key, or null.</summary>
        public GridEXFormatStyle this[string key]
        {
            get
            {
                GridEXFormatStyle style;
                return m_Styles.TryGetValue(key, out style) ? style : null;
            }
        }

        /// <summary>Adds a style.</summary>
        public GridEXFormatStyle Add(GridEXFormatStyle style)
        {
            m_Styles[style.Key ?? string.Empty] = style;
            return style;
        }

        /// <summary>Gets whether a style with the key exists.</summary>
        public bool Contains(string key)
        {
            return m_Styles.ContainsKey(key);
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            return m_Styles.Values.GetEnumerator();
        }
    }
}
