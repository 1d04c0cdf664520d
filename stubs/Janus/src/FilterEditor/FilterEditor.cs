// Stand-in for the Janus WinForms suite (Janus.Windows.FilterEditor): holds a filter condition for a grid and shows
// it as text; with AutoApply on, a new condition is applied to the source grid at once.

using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using IFilterCondition = Janus.Windows.GridEX.IFilterCondition;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.FilterEditor
{
    /// <summary>Edits the filter condition of a grid.</summary>
    public class FilterEditor : Panel
    {
        private readonly Label m_Text = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        private IJanusCondition m_FilterCondition;

        /// <summary>Creates an empty editor.</summary>
        public FilterEditor()
        {
            Controls.Add(m_Text);
        }

        /// <summary>Raised when the condition changes.</summary>
        public event EventHandler FilterConditionChanged;

        /// <summary>Gets or sets the condition edited.</summary>
        public IJanusCondition FilterCondition
        {
            get { return m_FilterCondition; }
            set
            {
                m_FilterCondition = value;
                m_Text.Text = (value == null) ? string.Empty : value.ToString();
                if (AutoApply)
                {
                    Apply();
                }
                EventHandler handler = FilterConditionChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the grid whose columns the condition names.</summary>
        public Control SourceControl { get; set; }

        /// <summary>Gets or sets whether a new condition is applied to the source grid at once.</summary>
        public bool AutoApply { get; set; }

        /// <summary>Gets or sets whether values may be picked from the grid's values.</summary>
        public bool AllowFilterByFieldValue { get; set; }

        /// <summary>Gets or sets whether the editor grows with its conditions.</summary>
        public bool AutomaticHeightResize { get; set; }

        /// <summary>Gets or sets the localized texts.</summary>
        public string BuiltInTextsData { get; set; }

        /// <summary>Gets or sets how the inner area is drawn.</summary>
        public PanelInnerAreaStyle InnerAreaStyle { get; set; }

        /// <summary>Gets or sets the smallest size.</summary>
        public Size MinSize { get; set; }

        /// <summary>Gets or sets the scroll directions.</summary>
        public ScrollMode ScrollMode { get; set; }

        /// <summary>Gets or sets the scroll step.</summary>
        public int ScrollStep { get; set; }

        /// <summary>Gets or sets the colour scheme.</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>Gets or sets the manager sharing the visual style.</summary>
        public VisualStyleManager VisualStyleManager { get; set; }

        private void Apply()
        {
            var grid = SourceControl as GridEX.GridEX;
            if (grid != null)
            {
                grid.RootTable.FilterCondition = m_FilterCondition as IFilterCondition;
            }
        }
    }
}
