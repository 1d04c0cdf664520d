// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    /// <summary>
    /// A navigation bar: the active group's container fills the bar above a stack of group buttons.
    /// </summary>
    public class NavBarControl : Control, ISupportInitialize
    {
        private readonly NavBarGroupCollection m_Groups;
        private readonly NavPaneOptions m_OptionsNavPane = new NavPaneOptions();
        private readonly ToolStrip m_Buttons = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, AutoSize = true };
        private NavBarGroup m_ActiveGroup;

        /// <summary>Creates an empty bar.</summary>
        public NavBarControl()
        {
            m_Groups = new NavBarGroupCollection(this);
            Controls.Add(m_Buttons);
        }

        /// <summary>Raised when another group becomes active.</summary>
        public event NavBarGroupEventHandler ActiveGroupChanged;

        /// <summary>The groups.</summary>
        public NavBarGroupCollection Groups { get { return m_Groups; } }

        /// <summary>Settings of the navigation pane.</summary>
        public NavPaneOptions OptionsNavPane { get { return m_OptionsNavPane; } }

        /// <summary>The look of the bar.</summary>
        public NavBarViewKind PaintStyleKind { get; set; }

        /// <summary>The active group, whose container is shown.</summary>
        public NavBarGroup ActiveGroup
        {
            get { return m_ActiveGroup; }
            set
            {
                if ((m_ActiveGroup == value) || ((value != null) && !m_Groups.Contains(value)))
                {
                    return;
                }

                m_ActiveGroup = value;
                ShowGroups();
                ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
            }
        }

        /// <summary>Starts initialization by the designer.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends initialization by the designer.</summary>
        public void EndInit()
        {
        }

        /// <summary>Shows the group buttons and the active group's container.</summary>
        internal void ShowGroups()
        {
            if ((m_ActiveGroup == null) && (m_Groups.Count > 0))
            {
                m_ActiveGroup = m_Groups[0];
            }

            m_Buttons.Items.Clear();
            foreach (var group in m_Groups)
            {
                var target = group;
                var button = new ToolStripButton(group.Caption) { Checked = group == m_ActiveGroup };
                button.Click += (sender, e) => ActiveGroup = target;
                m_Buttons.Items.Add(button);

                var container = group.ControlContainer;
                if (container != null)
                {
                    if (container.Parent != this)
                    {
                        Controls.Add(container);
                    }

                    container.Dock = DockStyle.Fill;
                    container.Visible = group == m_ActiveGroup;
                    if (container.Visible)
                    {
                        container.BringToFront();
                    }
                }
            }

            m_Buttons.SendToBack();
        }
    }
}
