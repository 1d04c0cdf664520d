// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>The WinForms table a grid control shows its main view's rows in, in virtual mode.</summary>
    internal sealed class GridTable : DataGridView
    {
        private readonly GridControl m_Owner;

        /// <summary>Creates the table of a grid control.</summary>
        public GridTable(GridControl owner)
        {
            m_Owner = owner;
            VirtualMode = true;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            RowTemplate.Height = 20;
        }

        private GridView View { get { return m_Owner.MainView as GridView; } }

        /// <summary>Gives the text of a cell: the group text on a group row's first cell.</summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            var view = View;
            var handle = m_Owner.HandleAt(e.RowIndex);
            var column = m_Owner.ColumnAt(e.ColumnIndex);
            if ((view == null) || (column == null) || (handle == GridControl.InvalidRowHandle))
            {
                return;
            }

            if (view.IsGroupRow(handle))
            {
                e.Value = (e.ColumnIndex == 0) ? GroupText(view, handle) : string.Empty;
                return;
            }

            e.Value = view.GetRowCellDisplayText(handle, column);
        }

        /// <summary>Applies row styles and format conditions to a cell.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            var view = View;
            var handle = m_Owner.HandleAt(e.RowIndex);
            var column = m_Owner.ColumnAt(e.ColumnIndex);
            if ((view == null) || (column == null) || (handle == GridControl.InvalidRowHandle))
            {
                return;
            }

            if (view.IsGroupRow(handle))
            {
                e.CellStyle.Font = new Font(e.CellStyle.Font ?? Font, FontStyle.Bold);
                return;
            }

            var appearance = new AppearanceObject();
            Apply(column.AppearanceCell, appearance);
            foreach (var condition in view.FormatConditions)
            {
                var target = condition.ApplyToRow ? condition.Column : column;
                if ((condition.Column != null) && (condition.ApplyToRow || (condition.Column == column)) && condition.Fits(view.GetRowCellValue(handle, condition.Column)))
                {
                    Apply(condition.Appearance, appearance);
                }
            }

            if (view.HasRowStyle)
            {
                var args = new RowStyleEventArgs(handle, appearance);
                view.RaiseRowStyle(args);
            }

            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = appearance.BackColor;
            }

            if (appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty)
            {
                e.CellStyle.ForeColor = appearance.ForeColor;
            }

            if (appearance.Options.UseFont)
            {
                e.CellStyle.Font = appearance.Font;
            }

            switch (column.AppearanceCell.TextOptions.HAlignment)
            {
                case HorzAlignment.Center:
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                case HorzAlignment.Far:
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    break;
            }
        }

        /// <summary>Lets the view's handlers draw data cells and group rows.</summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            var view = View;
            var handle = m_Owner.HandleAt(e.RowIndex);
            var column = m_Owner.ColumnAt(e.ColumnIndex);
            if (e.Handled || (view == null) || (column == null) || (handle == GridControl.InvalidRowHandle))
            {
                return;
            }

            var cache = new GraphicsCache(e.Graphics);
            var selected = (e.State & DataGridViewElementStates.Selected) != 0;
            if (view.IsGroupRow(handle))
            {
                if (!view.HasCustomDrawGroupRow || (e.ColumnIndex != 0))
                {
                    return;
                }

                var info = new GridGroupRowInfo(GroupColumn(view, handle), handle, e.CellBounds, GroupText(view, handle));
                var groupArgs = new RowObjectCustomDrawEventArgs(cache, info, view.Appearance.GroupRow);
                view.RaiseCustomDrawGroupRow(groupArgs);
                if (!groupArgs.Handled)
                {
                    e.PaintBackground(e.ClipBounds, selected);
                    TextRenderer.DrawText(e.Graphics, info.GroupText, e.CellStyle.Font, e.CellBounds, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                }

                e.Handled = true;
                return;
            }

            if (!view.HasCustomDrawCell)
            {
                return;
            }

            // Only the Selected and Focused flags are ever set here, so handlers never see
            // FocusedCell or GridFocused. In DevExpress, the cell state also marks the focused
            // cell and whether the grid has the focus.
            var state = GridRowCellState.Default;
            if (selected)
            {
                state |= GridRowCellState.Selected;
            }

            if (handle == view.FocusedRowHandle)
            {
                state |= GridRowCellState.Focused;
            }

            var appearance = new AppearanceObject();
            appearance.ForeColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            appearance.Options.UseForeColor = false;
            appearance.Font = e.CellStyle.Font ?? Font;
            appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
            var text = Convert.ToString(e.FormattedValue);
            var args = new RowCellCustomDrawEventArgs(cache, new GridCellInfo(column, handle, e.CellBounds, state), appearance, view.GetRowCellValue(handle, column), text);
            view.RaiseCustomDrawCell(args);
            if (args.Handled)
            {
                e.Handled = true;
            }
            else if ((args.DisplayText != text) || appearance.Options.UseBackColor)
            {
                // The handler changed the text or the colour: the cell is drawn with them.
                e.PaintBackground(e.ClipBounds, selected && !appearance.Options.UseBackColor);
                if (appearance.Options.UseBackColor)
                {
                    appearance.FillRectangle(cache, e.CellBounds);
                }

                appearance.DrawString(cache, args.DisplayText, e.CellBounds);
                e.Handled = true;
            }
        }

        /// <summary>Lets the view draw over an empty table.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var view = View;
            // The empty-foreground event is raised here only while the view has no rows. In
            // DevExpress it is raised on every paint, which is why handlers there usually test
            // RowCount themselves.
            if ((view != null) && (view.RowCount == 0))
            {
                var top = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
                var bounds = new Rectangle(0, top, ClientSize.Width, Math.Max(0, ClientSize.Height - top));
                view.RaiseCustomDrawEmptyForeground(new CustomDrawEventArgs(new GraphicsCache(e.Graphics), bounds, view.Appearance.Empty));
            }
        }

        /// <summary>Tells the view the user moved the focus.</summary>
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            var view = View;
            // A table being disposed drops its rows, which is no choice of the user's; Mono's table clears its
            // selection before it counts as disposing, while its grid already does.
            if ((view == null) || Disposing || m_Owner.Disposing || m_Owner.IsSyncing)
            {
                return;
            }

            var cell = CurrentCell;
            view.SetFocusedRow((cell == null) ? GridControl.InvalidRowHandle : m_Owner.HandleAt(cell.RowIndex), false);
            view.SetFocusedColumn((cell == null) ? null : m_Owner.ColumnAt(cell.ColumnIndex));
        }

        /// <summary>Tells the view the user changed the selection.</summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            var view = View;
            if ((view == null) || Disposing || m_Owner.Disposing || m_Owner.IsSyncing || !view.OptionsSelection.MultiSelect)
            {
                return;
            }

            view.SetSelection(SelectedRows.Cast<DataGridViewRow>().Select(row => m_Owner.HandleAt(row.Index)));
        }

        /// <summary>Sorts by a clicked header when the view and the column allow it.</summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            var view = View;
            var column = m_Owner.ColumnAt(e.ColumnIndex);
            if ((view == null) || (column == null) || (e.Button != MouseButtons.Left) || !view.OptionsCustomization.AllowSort || (column.OptionsColumn.AllowSort == DefaultBoolean.False))
            {
                return;
            }

            // A left click only toggles the clicked column between ascending and descending. In
            // DevExpress, a Ctrl+click on a header clears that column's sort and a Shift+click
            // adds the column to a sort on several columns. This stub handles neither modifier.
            var order = (column.SortOrder == ColumnSortOrder.Ascending) ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            view.SortInfo.SortBy(column, order);
        }

        /// <summary>Keeps the column widths the user sets.</summary>
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            var column = e.Column.Tag as GridColumn;
            if ((column != null) && !m_Owner.IsSyncing)
            {
                column.SetWidthFromTable(e.Column.Width);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            View?.RaiseMouseDown(e);
            m_Owner.ForwardMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            View?.RaiseMouseUp(e);
            m_Owner.ForwardMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            View?.RaiseMouseMove(e);
            m_Owner.ForwardMouseMove(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            m_Owner.ForwardClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            m_Owner.ForwardDoubleClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            m_Owner.ForwardMouseDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            m_Owner.ForwardKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            View?.RaiseKeyUp(e);
            m_Owner.ForwardKeyUp(e);
        }

        private static void Apply(AppearanceObject source, AppearanceObject target)
        {
            if (source.Options.UseBackColor)
            {
                target.BackColor = source.BackColor;
            }

            if (source.Options.UseForeColor)
            {
                target.ForeColor = source.ForeColor;
            }

            if (source.Options.UseFont)
            {
                target.Font = source.Font;
            }
        }

        private static GridColumn GroupColumn(GridView view, int handle)
        {
            int level;
            GridColumn column;
            object value;
            int count;
            view.GetGroupInfo(handle, out level, out column, out value, out count);
            return column;
        }

        private static string GroupText(GridView view, int handle)
        {
            int level;
            GridColumn column;
            object value;
            int count;
            view.GetGroupInfo(handle, out level, out column, out value, out count);
            var format = string.IsNullOrEmpty(column.GroupFormat.FormatString) ? column.DisplayFormat : column.GroupFormat;
            return string.Format("{0}{1}: {2} ({3})", new string(' ', level * 4), column.Caption, format.GetDisplayText(value), count);
        }
    }
}
