// Stand-in for the Janus WinForms suite (Janus.Windows.UI.StatusBar); not the real product.

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>The panels of a status bar.</summary>
    public class UIStatusBarPanelCollection : List<UIStatusBarPanel>
    {
        private readonly UIStatusBar m_Bar;

        internal UIStatusBarPanelCollection(UIStatusBar bar)
        {
            m_Bar = bar;
        }

        /// <summary>Gets a panel by key, or null.</summary>
        public UIStatusBarPanel this[string key]
        {
            get { return Find(panel => panel.Key == key); }
        }

        /// <summary>Adds a panel.</summary>
        public new void Add(UIStatusBarPanel panel)
        {
            base.Add(panel);
            m_Bar.Controls.Add(panel.View);
            panel.View.BringToFront();
        }

        /// <summary>Adds every panel of an array.</summary>
        public void AddRange(UIStatusBarPanel[] panels)
        {
            foreach (UIStatusBarPanel panel in panels)
            {
                Add(panel);
            }
        }
    }
}
