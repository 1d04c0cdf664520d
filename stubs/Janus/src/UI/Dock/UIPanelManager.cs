// Stand-in for the Janus WinForms suite (Janus.Windows.UI.Dock); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    /// <summary>Places a form's panels as their saved layout says.</summary>
    public class UIPanelManager : Component, ISupportInitialize
    {
        private readonly UIPanelCollection m_Panels;
        private readonly PanelSettings m_DefaultPanelSettings = new PanelSettings();
        private readonly PanelPadding m_PanelPadding = new PanelPadding();
        private readonly Dictionary<Guid, Tuple<PanelDockStyle, Size>> m_DockInfo = new Dictionary<Guid, Tuple<PanelDockStyle, Size>>();

        /// <summary>Creates a manager owned by a container.</summary>
        public UIPanelManager(IContainer container)
        {
            m_Panels = new UIPanelCollection(PanelAdded, panel => panel.Manager = null);
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Raised when a panel is closed or opened.</summary>
        public event PanelActionEventHandler PanelClosedChanged;

        /// <summary>Gets the top-level panels.</summary>
        public UIPanelCollection Panels
        {
            get { return m_Panels; }
        }

        /// <summary>Gets the settings new panels take.</summary>
        public PanelSettings DefaultPanelSettings
        {
            get { return m_DefaultPanelSettings; }
        }

        /// <summary>Gets the space kept around panels.</summary>
        public PanelPadding PanelPadding
        {
            get { return m_PanelPadding; }
        }

        /// <summary>Gets or sets the control the panels dock in.</summary>
        public Control ContainerControl { get; set; }

        /// <summary>Gets or sets whether panels may be dragged.</summary>
        public bool AllowPanelDrag { get; set; }

        /// <summary>Gets or sets whether panels may be dropped.</summary>
        public bool AllowPanelDrop { get; set; }

        /// <summary>Gets or sets the images of the panels.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public PanelVisualStyle VisualStyle { get; set; }

        /// <summary>Finds a panel, at any depth, by name or caption; null when none.</summary>
        public UIPanelBase FindPanel(string name)
        {
            return Find(m_Panels, name);
        }

        /// <summary>Starts a list of panel placements.</summary>
        public void BeginPanelInfo()
        {
            m_DockInfo.Clear();
        }

        /// <summary>Records where a top-level group docks.</summary>
        public void AddDockPanelInfo(Guid id, PanelGroupStyle groupStyle, PanelDockStyle dockStyle, bool isVisible, Size size, bool selected)
        {
            m_DockInfo[id] = Tuple.Create(dockStyle, size);
        }

        /// <summary>Records where a top-level panel docks.</summary>
        public void AddDockPanelInfo(Guid id, PanelDockStyle dockStyle, Size size, bool isVisible)
        {
            m_DockInfo[id] = Tuple.Create(dockStyle, size);
        }

        /// <summary>Records that a panel sits in a group.</summary>
        public void AddDockPanelInfo(Guid id, Guid parentId, int index, bool isVisible)
        {
        }

        /// <summary>Records that a group sits in a group (groups keep the places the designer gave them).</summary>
        public void AddDockPanelInfo(Guid id, Guid parentId, PanelGroupStyle groupStyle, bool isVisible, int index, bool selected)
        {
        }

        /// <summary>Records where a panel floats (panels here always dock).</summary>
        public void AddFloatingPanelInfo(Guid id, Point location, Size size, bool isVisible)
        {
        }

        /// <summary>Records where a group floats (groups here always dock).</summary>
        public void AddFloatingPanelInfo(Guid id, PanelGroupStyle groupStyle, bool isVisible, Point location, Size size, bool selected)
        {
        }

        /// <summary>Docks the top-level panels as recorded.</summary>
        public void EndPanelInfo()
        {
            foreach (UIPanelBase panel in m_Panels)
            {
                Tuple<PanelDockStyle, Size> info;
                if (!m_DockInfo.TryGetValue(panel.Id, out info))
                {
                    continue;
                }
                panel.Size = info.Item2;
                switch (info.Item1)
                {
                    case PanelDockStyle.Top:
                        panel.Dock = DockStyle.Top;
                        break;
                    case PanelDockStyle.Bottom:
                        panel.Dock = DockStyle.Bottom;
                        break;
                    case PanelDockStyle.Left:
                        panel.Dock = DockStyle.Left;
                        break;
                    case PanelDockStyle.Right:
                        panel.Dock = DockStyle.Right;
                        break;
                    default:
                        panel.Dock = DockStyle.Fill;
                        break;
                }
            }
        }

        /// <inheritdoc />
        public void BeginInit()
        {
        }

        /// <inheritdoc />
        public void EndInit()
        {
        }

        internal void OnPanelClosedChanged(UIPanelBase panel)
        {
            PanelActionEventHandler handler = PanelClosedChanged;
            if (handler != null)
            {
                handler(this, new PanelActionEventArgs(panel));
            }
        }

        private void PanelAdded(UIPanelBase panel)
        {
            panel.Manager = this;
            var group = panel as UIPanelGroup;
            if (group != null)
            {
                foreach (UIPanelBase child in group.Panels)
                {
                    child.Manager = this;
                }
            }
        }

        private static UIPanelBase Find(UIPanelCollection panels, string name)
        {
            foreach (UIPanelBase panel in panels)
            {
                if ((panel.Name == name) || (panel.Text == name))
                {
                    return panel;
                }
                var group = panel as UIPanelGroup;
                if (group != null)
                {
                    UIPanelBase found = Find(group.Panels, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
