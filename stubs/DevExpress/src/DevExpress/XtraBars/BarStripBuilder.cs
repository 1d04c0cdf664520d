// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>Turns a bar item link into a WinForms tool strip item that clicks or edits the bar item.</summary>
    internal static class BarStripBuilder
    {
        /// <summary>Creates the tool strip item of one link.</summary>
        public static ToolStripItem CreateItem(BarItemLink link)
        {
            var item = link.Item;
            var subItem = item as BarSubItem;
            if (subItem != null)
            {
                var dropDown = new ToolStripDropDownButton(item.Caption, item.LargeGlyph ?? item.Glyph) { Enabled = item.Enabled, ToolTipText = item.Hint };
                BarMenuBuilder.Fill(dropDown.DropDownItems, subItem.ItemLinks);
                return dropDown;
            }

            var button = item as BarButtonItem;
            if ((button != null) && (button.DropDownControl != null))
            {
                var split = new ToolStripSplitButton(item.Caption, item.LargeGlyph ?? item.Glyph) { Enabled = item.Enabled, ToolTipText = item.Hint };
                BarMenuBuilder.Fill(split.DropDownItems, button.DropDownControl.ItemLinks);
                split.ButtonClick += (sender, e) => link.PerformClick();
                return split;
            }

            var edit = item as BarEditItem;
            if (edit != null)
            {
                return CreateEditor(edit);
            }

            if (item is BarStaticItem)
            {
                return new ToolStripLabel(item.Caption, item.Glyph);
            }

            var stripButton = new ToolStripButton(item.Caption, item.LargeGlyph ?? item.Glyph) { Enabled = item.Enabled, ToolTipText = item.Hint, Checked = (button != null) && button.Down };
            stripButton.Click += (sender, e) => link.PerformClick();
            return stripButton;
        }

        /// <summary>
        /// Removes and disposes the items of a strip before it is built again: an editor's host left to the finalizer
        /// disposes its control there, on the finalizer's thread.
        /// </summary>
        public static void Clear(ToolStripItemCollection items)
        {
            foreach (var item in items.Cast<ToolStripItem>().ToList())
            {
                item.Dispose();
            }

            items.Clear();
        }

        /// <summary>Shows an edit item as the WinForms editor of its settings, writing the user's choice back to EditValue.</summary>
        private static ToolStripItem CreateEditor(BarEditItem edit)
        {
            var progress = edit.Edit as RepositoryItemProgressBar;
            if (progress != null)
            {
                var bar = new ToolStripProgressBar { Minimum = Math.Min(progress.Minimum, progress.Maximum), Maximum = progress.Maximum, ToolTipText = edit.Caption };
                if (edit.Width > 0)
                {
                    bar.Width = edit.Width;
                }

                bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Convert.ToInt32(edit.EditValue ?? 0)));
                return bar;
            }

            var combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, ToolTipText = edit.Caption };
            if (edit.Width > 0)
            {
                combo.Width = edit.Width;
            }

            var values = new ArrayList();
            var comboSettings = edit.Edit as RepositoryItemComboBox;
            var lookUpSettings = edit.Edit as RepositoryItemLookUpEdit;
            if (comboSettings != null)
            {
                foreach (var value in comboSettings.Items)
                {
                    values.Add(value);
                    combo.Items.Add(value);
                }
            }
            else if ((lookUpSettings != null) && (lookUpSettings.DataSource != null))
            {
                foreach (var row in (IEnumerable)ListBindingHelper.GetList(lookUpSettings.DataSource))
                {
                    values.Add(string.IsNullOrEmpty(lookUpSettings.ValueMember) ? row : Field(row, lookUpSettings.ValueMember));
                    combo.Items.Add(string.IsNullOrEmpty(lookUpSettings.DisplayMember) ? row : Field(row, lookUpSettings.DisplayMember));
                }
            }
            else
            {
                // Any other editor settings give a read-only label of the caption and value in
                // this stub, unlike DevExpress, which shows an editor of that kind in the bar.
                return new ToolStripLabel(string.Format("{0} {1}", edit.Caption, edit.EditValue));
            }

            combo.SelectedIndex = values.IndexOf(edit.EditValue);
            combo.SelectedIndexChanged += (sender, e) =>
            {
                if (combo.SelectedIndex >= 0)
                {
                    edit.EditValue = values[combo.SelectedIndex];
                }
            };
            return combo;
        }

        private static object Field(object row, string name)
        {
            var property = TypeDescriptor.GetProperties(row).Find(name, true);
            return (property == null) ? null : property.GetValue(row);
        }
    }
}
