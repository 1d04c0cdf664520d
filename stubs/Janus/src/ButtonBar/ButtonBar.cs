// Stand-in for the Janus WinForms suite (Janus.Windows.ButtonBar); not the real product.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.ButtonBar
{
    /// <summary>A bar holding groups of button items.</summary>
    public class ButtonBar : Control, ISupportInitialize
    {
        private readonly ButtonBarCollection<ButtonBarGroup> m_Groups = new ButtonBarCollection<ButtonBarGroup>();
        private readonly UIFormatStyle m_GroupsBackgroundFormatStyle = new UIFormatStyle();

        /// <summary>Gets the groups.</summary>
        public ButtonBarCollection<ButtonBarGroup> Groups
        {
            get { return m_Groups; }
        }

        /// <summary>Gets the style of the groups' background.</summary>
        public UIFormatStyle GroupsBackgroundFormatStyle
        {
            get { return m_GroupsBackgroundFormatStyle; }
        }

        /// <summary>Gets or sets the selection area.</summary>
        public SelectionArea SelectionArea { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }
    }
}
