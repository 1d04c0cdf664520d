// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>A group of panels; as tabs it shows only its selected panel, under a tab for each open panel.</summary>
    public class UIPanelGroup : UIPanelBase
    {
        private readonly UIPanelCollection m_Panels;
        private UIPanelBase m_SelectedPanel;
        private PanelGroupStyle m_GroupStyle;
        private TabAlignment m_TabAlignment;
        private readonly ToolStrip m_TabStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Visible = false };

        /// <summary>Creates an empty group.</summary>
        public UIPanelGroup()
        {
            m_Panels = new UIPanelCollection(PanelAdded, PanelRemoved);
            Controls.Add(m_TabStrip);
        }

        /// <summary>Raised when another panel is selected.</summary>
        public event PanelActionEventHandler SelectedPanelChanged;

        /// <summary>Gets the panels.</summary>
        public UIPanelCollection Panels
        {
            get { return m_Panels; }
        }

        /// <summary>Gets or sets how the panels show.</summary>
        public PanelGroupStyle GroupStyle
        {
            get { return m_GroupStyle; }
            set
            {
                m_GroupStyle = value;
                Arrange();
            }
        }

        /// <summary>Gets or sets whether the group stays when emptied.</summary>
        public bool StaticGroup { get; set; }

        /// <summary>Gets or sets where tabs sit.</summary>
        public TabAlignment TabAlignment
        {
            get { return m_TabAlignment; }
            set
            {
                m_TabAlignment = value;
                Arrange();
            }
        }

        /// <summary>Gets or sets the selected panel.</summary>
        public UIPanelBase SelectedPanel
        {
            get { return m_SelectedPanel; }
            set { SelectPanel(value, true); }
        }

        /// <summary>Selects a panel, raising <see cref="SelectedPanelChanged"/> when it changes.</summary>
        public void SelectPanel(UIPanelBase panel, bool activate)
        {
            if (ReferenceEquals(m_SelectedPanel, panel))
            {
                return;
            }
            m_SelectedPanel = panel;
            Arrange();
            if (activate && (panel != null))
            {
                panel.Focus();
            }
            PanelActionEventHandler handler = SelectedPanelChanged;
            if (handler != null)
            {
                handler(this, new PanelActionEventArgs(panel));
            }
        }

        /// <summary>Docks the group back into its container.</summary>
        public void DockPanel()
        {
            Closed = false;
            Visible = true;
        }

        private void PanelAdded(UIPanelBase panel)
        {
            panel.ParentGroup = this;
            panel.Manager = Manager;
            panel.TextChanged += Panel_TextChanged;
            Controls.Add(panel);
            if (m_SelectedPanel == null)
            {
                m_SelectedPanel = panel;
            }
            Arrange();
        }

        private void PanelRemoved(UIPanelBase panel)
        {
            panel.ParentGroup = null;
            panel.TextChanged -= Panel_TextChanged;
            Controls.Remove(panel);
            if (ReferenceEquals(m_SelectedPanel, panel))
            {
                m_SelectedPanel = (m_Panels.Count > 0) ? m_Panels[0] : null;
            }
            Arrange();
        }

        private void Panel_TextChanged(object sender, EventArgs e)
        {
            Arrange();
        }

        /// <summary>Shows the panels as the group style says, and a tab for each open panel of a Tab group.</summary>
        internal void Arrange()
        {
            m_TabStrip.Items.Clear();
            foreach (UIPanelBase panel in m_Panels)
            {
                if (m_GroupStyle == PanelGroupStyle.Tab)
                {
                    panel.Dock = DockStyle.Fill;
                    panel.Visible = ReferenceEquals(panel, m_SelectedPanel) && !panel.Closed;
                    if (!panel.Closed)
                    {
                        UIPanelBase tabPanel = panel;
                        var tab = new ToolStripButton(panel.Text) { Checked = ReferenceEquals(panel, m_SelectedPanel), AutoToolTip = false, ToolTipText = panel.ToolTipText };
                        tab.Click += (sender, e) => SelectPanel(tabPanel, true);
                        m_TabStrip.Items.Add(tab);
                    }
                }
                else
                {
                    panel.Dock = (m_GroupStyle == PanelGroupStyle.HorizontalTiles) ? DockStyle.Top : DockStyle.Left;
                    panel.Visible = !panel.Closed;
                }
            }

            // At the back the strip is docked first, keeping its edge; the selected panel fills the rest.
            m_TabStrip.Dock = (m_TabAlignment == TabAlignment.Top) ? DockStyle.Top : DockStyle.Bottom;
            m_TabStrip.Visible = (m_GroupStyle == PanelGroupStyle.Tab);
            m_TabStrip.SendToBack();
        }
    }
}
