// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a grid view, showing one field of the rows.</summary>
    public class GridColumn : Component
    {
        private readonly AppearanceObject m_AppearanceCell = new AppearanceObject();
        private readonly AppearanceObject m_AppearanceHeader = new AppearanceObject();
        private readonly FormatInfo m_DisplayFormat = new FormatInfo();
        private readonly FormatInfo m_GroupFormat = new FormatInfo();
        private readonly OptionsColumn m_OptionsColumn = new OptionsColumn();
        private readonly OptionsColumnFilter m_OptionsFilter = new OptionsColumnFilter();
        private string m_Caption;
        private string m_FieldName = string.Empty;
        private bool m_Visible;
        private int m_VisibleIndex = -1;
        private int m_Width = 75;

        /// <summary>The view the column belongs to.</summary>
        internal GridView View { get; set; }

        /// <summary>The header text; the field name when none was set.</summary>
        public string Caption
        {
            get { return string.IsNullOrEmpty(m_Caption) ? m_FieldName : m_Caption; }
            set
            {
                m_Caption = value;
                Changed();
            }
        }

        /// <summary>The field (property or data column) shown.</summary>
        public string FieldName
        {
            get { return m_FieldName; }
            set
            {
                m_FieldName = value ?? string.Empty;
                Changed();
            }
        }

        /// <summary>The programmatic name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the column is shown.</summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible == value)
                {
                    return;
                }

                m_Visible = value;
                if (value && (m_VisibleIndex < 0))
                {
                    m_VisibleIndex = int.MaxValue;
                }
                else if (!value)
                {
                    m_VisibleIndex = -1;
                }

                Changed();
            }
        }

        /// <summary>The position among the shown columns; negative hides the column.</summary>
        public int VisibleIndex
        {
            get { return m_VisibleIndex; }
            set
            {
                m_VisibleIndex = value;
                m_Visible = value >= 0;
                Changed();
            }
        }

        /// <summary>The width in pixels.</summary>
        public int Width
        {
            get { return m_Width; }
            set
            {
                m_Width = value;
                Changed();
            }
        }

        /// <summary>The smallest width.</summary>
        public int MinWidth { get; set; } = 20;

        /// <summary>The largest width, 0 for none.</summary>
        public int MaxWidth { get; set; }

        /// <summary>Any object the caller attaches.</summary>
        public object Tag { get; set; }

        /// <summary>The header tooltip.</summary>
        public string ToolTip { get; set; }

        /// <summary>How the cells look.</summary>
        public AppearanceObject AppearanceCell { get { return m_AppearanceCell; } }

        /// <summary>How the header looks.</summary>
        public AppearanceObject AppearanceHeader { get { return m_AppearanceHeader; } }

        /// <summary>How cell values are shown.</summary>
        public FormatInfo DisplayFormat { get { return m_DisplayFormat; } }

        /// <summary>How group values are shown.</summary>
        public FormatInfo GroupFormat { get { return m_GroupFormat; } }

        /// <summary>How rows are grouped by the column.</summary>
        public ColumnGroupInterval GroupInterval { get; set; }

        /// <summary>Where the header image sits.</summary>
        public StringAlignment ImageAlignment { get; set; }

        /// <summary>What the user may do with the column.</summary>
        public OptionsColumn OptionsColumn { get { return m_OptionsColumn; } }

        /// <summary>How the column may be filtered.</summary>
        public OptionsColumnFilter OptionsFilter { get { return m_OptionsFilter; } }

        /// <summary>What the column sorts by.</summary>
        public ColumnSortMode SortMode { get; set; }

        /// <summary>The value type of an unbound column.</summary>
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>The sort direction, from the view's sort list.</summary>
        internal ColumnSortOrder SortOrder
        {
            get
            {
                if (View != null)
                {
                    foreach (GridColumnSortInfo info in View.SortInfo)
                    {
                        if (info.Column == this)
                        {
                            return info.SortOrder;
                        }
                    }
                }

                return ColumnSortOrder.None;
            }
        }

        /// <summary>The position among the grouping columns, -1 when the view does not group by it.</summary>
        internal int GroupIndex
        {
            get
            {
                if (View != null)
                {
                    for (int index = 0; index < View.SortInfo.GroupCount; index++)
                    {
                        if (View.SortInfo[index].Column == this)
                        {
                            return index;
                        }
                    }
                }

                return -1;
            }
        }

        /// <summary>The width that fits the header and the shown cells.</summary>
        public int GetBestWidth()
        {
            var font = m_AppearanceCell.Font;
            int best = System.Windows.Forms.TextRenderer.MeasureText(Caption ?? string.Empty, m_AppearanceHeader.Font).Width + 20;
            if (View != null)
            {
                for (int rowHandle = 0; rowHandle < View.RowCount; rowHandle++)
                {
                    var text = View.GetRowCellDisplayText(rowHandle, this);
                    best = System.Math.Max(best, System.Windows.Forms.TextRenderer.MeasureText(text, font).Width + 10);
                }
            }

            if (MaxWidth > 0)
            {
                best = System.Math.Min(best, MaxWidth);
            }

            return System.Math.Max(best, MinWidth);
        }

        /// <summary>The caption.</summary>
        public override string ToString()
        {
            return Caption;
        }

        /// <summary>Keeps a width the user set in the shown table, which already shows it.</summary>
        internal void SetWidthFromTable(int width)
        {
            m_Width = width;
        }

        private void Changed()
        {
            View?.OnColumnsChanged();
        }
    }
}
