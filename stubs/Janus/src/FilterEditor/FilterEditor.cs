// Stand-in for the Janus WinForms suite (Janus.Windows.FilterEditor): edits a grid's filter as a list of conditions
// (column, operator, value) joined by And or Or; with AutoApply on, each change is applied to the source grid at once.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;
using Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme;
using VisualStyle = Janus.Windows.Common.VisualStyle;

namespace Janus.Windows.FilterEditor
{
    /// <summary>Edits the filter condition of a grid.</summary>
    public class FilterEditor : Panel
    {
        private readonly CheckBox m_Not = new CheckBox { Text = "Not", AutoSize = true };
        private readonly ComboBox m_Join = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private readonly Button m_Add = new Button { Text = "Add condition", AutoSize = true };
        private readonly FlowLayoutPanel m_Rows = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly FlowLayoutPanel m_Header = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
        private IJanusCondition m_FilterCondition;
        private bool m_Edited;
        private bool m_Loading;

        /// <summary>Creates an empty editor.</summary>
        public FilterEditor()
        {
            m_Join.Items.AddRange(new object[] { LogicalOperator.And, LogicalOperator.Or });
            m_Join.SelectedIndex = 0;
            m_Header.Controls.Add(m_Not);
            m_Header.Controls.Add(m_Join);
            m_Header.Controls.Add(m_Add);
            Controls.Add(m_Rows);
            Controls.Add(m_Header);
            m_Rows.ControlAdded += (sender, e) => FitHeight();
            m_Rows.ControlRemoved += (sender, e) => FitHeight();

            m_Not.CheckedChanged += (sender, e) => Edited();
            m_Join.SelectedIndexChanged += (sender, e) => Edited();
            m_Add.Click += (sender, e) =>
            {
                AddRow(new GridEXFilterCondition(SourceColumns().FirstOrDefault(), ConditionOperator.Equal, null));
                Edited();
            };
        }

        /// <summary>Raised when the condition changes.</summary>
        public event EventHandler FilterConditionChanged;

        /// <summary>Gets or sets the condition edited; after an edit, the condition the rows describe (null for none).</summary>
        public IJanusCondition FilterCondition
        {
            get { return m_Edited ? Build() : m_FilterCondition; }
            set
            {
                m_FilterCondition = value;
                m_Edited = false;
                Load(value as GridEXFilterCondition);
                Changed();
            }
        }

        /// <summary>Gets or sets the grid whose columns the conditions name.</summary>
        public Control SourceControl { get; set; }

        /// <summary>Gets or sets whether each change is applied to the source grid at once.</summary>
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

        private IEnumerable<GridEXColumn> SourceColumns()
        {
            var grid = SourceControl as GridEX.GridEX;
            return (grid == null) ? Enumerable.Empty<GridEXColumn>() : grid.RootTable.Columns.Cast<GridEXColumn>();
        }

        /// <summary>Shows a condition as rows: its own test, then each of its direct child conditions.</summary>
        private void Load(GridEXFilterCondition condition)
        {
            m_Loading = true;
            try
            {
                m_Rows.Controls.Clear();
                m_Not.Checked = (condition != null) && condition.Negation;
                if (condition == null)
                {
                    return;
                }
                if (condition.Column != null)
                {
                    AddRow(condition);
                }
                foreach (GridEXFilterCondition child in condition.Conditions)
                {
                    AddRow(child);
                }
                GridEXFilterCondition first = condition.Conditions.Cast<GridEXFilterCondition>().FirstOrDefault();
                m_Join.SelectedItem = ((first != null) && (condition.Column == null) && (condition.Conditions.Count > 1))
                    ? condition.Conditions[1].LogicalOperator : LogicalOperator.And;
            }
            finally
            {
                m_Loading = false;
            }
        }

        private void AddRow(GridEXFilterCondition condition)
        {
            var row = new ConditionRow(SourceColumns(), condition);
            row.Changed += (sender, e) => Edited();
            row.Removed += (sender, e) =>
            {
                m_Rows.Controls.Remove(row);
                row.Dispose();
                Edited();
            };
            m_Rows.Controls.Add(row);
        }

        /// <summary>
        /// With <see cref="AutomaticHeightResize"/> on, sizes the editor to its header and rows; the height is also its
        /// <see cref="MinSize"/>, which a host that docks the editor reads when the editor's size changes.
        /// </summary>
        private void FitHeight()
        {
            if (AutomaticHeightResize)
            {
                int height = m_Header.Height + m_Rows.GetPreferredSize(Size.Empty).Height;
                MinSize = new Size(MinSize.Width, height);
                Height = height;
            }
        }

        private GridEXFilterCondition Build()
        {
            List<GridEXFilterCondition> conditions = m_Rows.Controls.OfType<ConditionRow>().Select(row => row.Condition).Where(condition => condition != null).ToList();
            if (conditions.Count == 0)
            {
                return null;
            }
            GridEXFilterCondition result;
            if (conditions.Count == 1)
            {
                result = conditions[0];
            }
            else
            {
                result = new GridEXFilterCondition();
                var join = (LogicalOperator)m_Join.SelectedItem;
                foreach (GridEXFilterCondition condition in conditions)
                {
                    result.AddCondition(join, condition);
                }
            }
            result.Negation = m_Not.Checked;
            return result;
        }

        private void Edited()
        {
            if (m_Loading)
            {
                return;
            }
            m_Edited = true;
            Changed();
        }

        private void Changed()
        {
            if (AutoApply)
            {
                var grid = SourceControl as GridEX.GridEX;
                if (grid != null)
                {
                    grid.RootTable.FilterCondition = FilterCondition as IFilterCondition;
                }
            }
            EventHandler handler = FilterConditionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>One condition: a column, an operator and the values it compares with.</summary>
        private sealed class ConditionRow : FlowLayoutPanel
        {
            private readonly ComboBox m_Column = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, DisplayMember = "Caption" };
            private readonly ComboBox m_Operator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            private readonly TextBox m_Value1 = new TextBox { Width = 120 };
            private readonly TextBox m_Value2 = new TextBox { Width = 120 };
            private readonly Button m_Remove = new Button { Text = "\u00d7", Width = 24 };

            public ConditionRow(IEnumerable<GridEXColumn> columns, GridEXFilterCondition condition)
            {
                AutoSize = true;
                WrapContents = false;
                foreach (GridEXColumn column in columns)
                {
                    m_Column.Items.Add(column);
                }
                if ((condition.Column != null) && !m_Column.Items.Contains(condition.Column))
                {
                    m_Column.Items.Add(condition.Column);
                }
                m_Column.SelectedItem = condition.Column;
                m_Operator.Items.AddRange(Enum.GetValues(typeof(ConditionOperator)).Cast<object>().ToArray());
                m_Operator.SelectedItem = condition.ConditionOperator;
                m_Value1.Text = Convert.ToString(condition.Value1);
                m_Value2.Text = Convert.ToString(condition.Value2);
                m_Value2.Visible = IsRange(condition.ConditionOperator);
                Controls.AddRange(new Control[] { m_Column, m_Operator, m_Value1, m_Value2, m_Remove });

                m_Column.SelectedIndexChanged += (sender, e) => OnChanged();
                m_Operator.SelectedIndexChanged += (sender, e) =>
                {
                    m_Value2.Visible = IsRange((ConditionOperator)m_Operator.SelectedItem);
                    OnChanged();
                };
                m_Value1.TextChanged += (sender, e) => OnChanged();
                m_Value2.TextChanged += (sender, e) => OnChanged();
                m_Remove.Click += (sender, e) =>
                {
                    EventHandler removed = Removed;
                    if (removed != null)
                    {
                        removed(this, EventArgs.Empty);
                    }
                };
            }

            public event EventHandler Changed;

            public event EventHandler Removed;

            /// <summary>Gets the condition the row describes, or null while no column is picked.</summary>
            public GridEXFilterCondition Condition
            {
                get
                {
                    var column = m_Column.SelectedItem as GridEXColumn;
                    if ((column == null) || (m_Operator.SelectedItem == null))
                    {
                        return null;
                    }
                    var op = (ConditionOperator)m_Operator.SelectedItem;
                    return IsRange(op)
                        ? new GridEXFilterCondition(column, op, m_Value1.Text, m_Value2.Text)
                        : new GridEXFilterCondition(column, op, m_Value1.Text);
                }
            }

            private static bool IsRange(ConditionOperator op)
            {
                return (op == ConditionOperator.Between) || (op == ConditionOperator.NotBetween);
            }

            private void OnChanged()
            {
                EventHandler changed = Changed;
                if (changed != null)
                {
                    changed(this, EventArgs.Empty);
                }
            }
        }
    }
}
