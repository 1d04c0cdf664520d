// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Utils
{
    /// <summary>A tooltip of several lines.</summary>
    public class SuperToolTip
    {
        private readonly Collection<ToolTipItemBase> m_Items = new Collection<ToolTipItemBase>();

        /// <summary>The lines.</summary>
        public Collection<ToolTipItemBase> Items { get { return m_Items; } }

        /// <summary>The lines as one text.</summary>
        public override string ToString()
        {
            return string.Join(Environment.NewLine, m_Items.Select(item => item.Text));
        }
    }
}
