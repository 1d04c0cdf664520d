using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;

using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Extension methods that can be used to simplify by many Garvatec Desktop forms.
    /// </summary>
    public static class FormExtensions
    {
        /// <summary>
        /// The background color used to indicate form and field validation issues are invalid data errors.
        /// </summary>
        public static readonly Color InvalidDataColor = Color.LightPink;

        #region Data Validation Methods

        /// <summary>
        /// Validates that the provided textBox is populated with a valid string of the minimum and maximum number of characters.
        /// </summary>
        /// <param name="textBox">The control to check for validity.</param>
        /// <param name="minLength">The minimum length of string for this control, zero if there isn't one.</param>
        /// <param name="maxLength">The maximum length of string for this control, zero if there isn't one.</param>
        /// <param name="toolTip">The control's current toolTip, null if there isn't one.  Controls invalid data messages if provided.</param>
        /// <returns>True if the control is valid, false if the control is invalid.</returns>
        public static bool ValidateAsString(this Control textBox, int minLength, int maxLength, ToolTip toolTip)
        {
            string message;
            bool valid = ValidateAsString(textBox, minLength, maxLength, out message);

            if (toolTip != null)
            {
                if (valid)
                {
                    // Passing null removes the tooltip text, so an earlier error message does not
                    // linger once the field is valid.
                    toolTip.SetToolTip(textBox, null);
                }
                else
                {
                    toolTip.SetToolTip(textBox, message);
                }
            }

            return valid;
        }

        /// <summary>
        /// Validates that the provided textBox is populated with a valid string of the minimum and maximum number of characters.
        /// </summary>
        /// <param name="textBox">The control to check for validity.</param>
        /// <param name="minLength">The minimum length of string for this control, zero if there isn't one.</param>
        /// <param name="maxLength">The maximum length of string for this control, zero if there isn't one.</param>
        /// <param name="message">A string containing the reason the value is considered invalid.</param>
        /// <returns>True if the control is valid, false if the control is invalid.</returns>
        public static bool ValidateAsString(this Control textBox, int minLength, int maxLength, out string message)
        {
            bool tooMuch = false;
            bool valid = false;
            message = null;

            string newValue = textBox.Text;
            // Whitespace-only text counts as empty, so "   " fails with "A value is required"
            // whatever minLength is.
            if (string.IsNullOrWhiteSpace(newValue))
            {
                valid = false;
                message = "A value is required";
            }
            else if ((minLength > 0) && (newValue.Length < minLength))
            {
                // A length bound of zero or less disables that check. For example, minLength 3
                // rejects "ab", and maxLength 0 accepts any length.
                tooMuch = true;
                message = string.Format("A value at least {0} characters long is required", minLength);
            }
            else if ((maxLength > 0) && (newValue.Length > maxLength))
            {
                tooMuch = true;
                message = string.Format("A value less than {0} characters long is required", maxLength);
            }
            else
            {
                valid = true;
            }

            // Only a length failure turns the background pink; every other outcome restores the
            // standard window colour.
            textBox.BackColor = tooMuch ? InvalidDataColor : SystemColors.Window;

            return valid;
        }

        /// <summary>
        /// Validates that the provided textBox is populated with a valid integer within the bounds provided.
        /// </summary>
        /// <param name="textBox">The control to check for validity.</param>
        /// <param name="lowerBound">The minimum acceptable numeric value for this control.</param>
        /// <param name="upperBound">The maximum acceptable numeric value for this control.</param>
        /// <param name="value">The value parsed out of the control.  Zero if the control is invalid.</param>
        /// <returns>True if the control is valid, false if the control is invalid.</returns>
        public static bool ValidateAsInt(this Control textBox, int lowerBound, int upperBound, out int value)
        {
            bool valid = true;
            value = 0;

            // NumberStyles.Any with the current culture accepts group separators, currency
            // symbols and a sign. For example, "1,000" parses to 1000 under an English culture.
            // When TryParse fails it leaves value at zero.
            if ((string.IsNullOrEmpty(textBox.Text) == false) &&
                int.TryParse(textBox.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            {
                //input was accepted - ensure it falls in saneville
                if ((value < lowerBound) || (value > upperBound))
                {
                    // Both bounds are inclusive, so with 1..10 the value 10 passes and 11 fails.
                    // When the range check fails, value still holds the parsed number, not zero.
                    textBox.BackColor = InvalidDataColor;
                    valid = false;
                }
                else
                {
                    textBox.BackColor = SystemColors.Window;
                }
            } //we end up here whether we failed to convert our input or got the wrong value out
            else
            {
                textBox.BackColor = InvalidDataColor;
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Validates that the provided textBox is populated with a valid Long within the bounds provided.
        /// </summary>
        /// <param name="textBox">The control to check for validity.</param>
        /// <param name="lowerBound">The minimum acceptable numeric value for this control.</param>
        /// <param name="upperBound">The maximum acceptable numeric value for this control.</param>
        /// <param name="value">The value parsed out of the control.  Zero if the control is invalid.</param>
        /// <returns>True if the control is valid, false if the control is invalid.</returns>
        public static bool ValidateAsLong(this Control textBox, long lowerBound, long upperBound, out long value)
        {
            bool valid = true;
            value = 0;

            // Same parsing rules as ValidateAsInt, widened to the long range.
            if ((string.IsNullOrEmpty(textBox.Text) == false) &&
                long.TryParse(textBox.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            {
                //input was accepted - ensure it falls in saneville
                if ((value < lowerBound) || (value > upperBound))
                {
                    textBox.BackColor = InvalidDataColor;
                    valid = false;
                }
                else
                {
                    textBox.BackColor = SystemColors.Window;
                }
            } //we end up here whether we failed to convert our input or got the wrong value out
            else
            {
                textBox.BackColor = InvalidDataColor;
                valid = false;
            }

            return valid;
        }

        #endregion

        #region Extensions for WinForms

        /// <summary>
        /// Gets the data item which was double clicked during the mouse event.
        /// </summary>
        /// <typeparam name="T">The expected type of an item clicked.  If any others are clicked they will not be returned.</typeparam>
        /// <param name="grid">The grid from which a item should be returned</param>
        /// <param name="location">The location where the last double-click occurred in the grid.</param>
        /// <returns>The doubleclicked item or null if a double-click did not occur over an item of the correct type.</returns>
        public static T DoubleClickedItem<T>(this GridControl grid, Point location)
            where T : class
        {
            // GetViewAt returns the view under the point, which may be a detail view. Only grid
            // views give GridHitInfo; any other view makes the cast yield null, and the method
            // returns null.
            BaseView baseView = grid.GetViewAt(location);
            GridHitInfo hitInfo = baseView.CalcHitInfo(location) as GridHitInfo;
            // Negative row handles are group rows and the new-item row, which carry no data
            // object.
            if ((hitInfo != null) && hitInfo.InRow && (hitInfo.RowHandle >= 0))
            {
                // `as T` returns null when the row object is of another type.
                return baseView.GetRow(hitInfo.RowHandle) as T;
            }

            return null;
        }
        
        /// <summary>
        /// Get a list of selected objects.
        /// </summary>
        /// <typeparam name="T">The cast type of an item (or an ancestor of it) which has been selected</typeparam>
        /// <param name="gridView">The grid view to search</param>
        /// <returns>A list of selected items, an empty list if nothing selected.</returns>
        public static List<T> SelectedItems<T>(this GridView gridView)
            where T : class
        {
            var items = new List<T>();

            var selectedRows = gridView.GetSelectedRows();
            foreach (int currentRow in selectedRows)
            {
                // Group rows have negative handles and are skipped.
                if (currentRow >= 0)
                {
                    // A row whose object is not a T adds a null entry, so callers may find nulls
                    // in the list.
                    items.Add(gridView.GetRow(currentRow) as T);
                }
            }

            return items;
        }

        /// <summary>
        /// Paint a default string in the center of an empty grid's client area in ControlDark.
        /// </summary>
        /// <param name="view">The grid that's currently empty</param>
        /// <param name="args">Paint arguments, used to obtain graphics context.</param>
        /// <param name="message">The message to display</param>
        public static void DisplayEmptyGridMessage(this GridView view, CustomDrawEventArgs args, string message)
        {
            // When the grid has rows, Handled stays false and the grid paints normally.
            if (view.RowCount != 0)
            {
                return; //we've got items so we don't want to draw the message
            }

            var format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            var layout = args.Bounds;
            args.Graphics.DrawString(message, args.Appearance.Font, SystemBrushes.ControlDark, new RectangleF(layout.X, layout.Y, layout.Width, layout.Height), format);
            // Handled stops the grid painting its own empty background over the message.
            args.Handled = true;
        }

        #endregion

        #region Extensions for the DevXpress DXPopupMenu

        /// <summary>
        /// A convenience method that adds a command item to the context menu.  Best used for the shared context menu.
        /// </summary>
        /// <param name="contextMenu">The shared context menu to add this command to.</param>
        /// <param name="caption">The caption of the command. This is the human readable version of the command and what the user will see associated with the command.</param>
        /// <param name="name">An optional programmatic identifier for this command.  For use with FindCommandByName.</param>        
        /// <param name="startGroup">True if this command should start a new group, separated from the previous command.</param>
        /// <param name="tag">The optional tag for this command.  For use with FindCommandByTag.</param>
        /// <returns>Command link of newly added command</returns>
        public static BarItemLink AddCommand(this PopupMenu contextMenu, string caption, string name = null, bool startGroup = false, object tag = null)
        {
            // The item belongs to the menu's bar manager, so it shares that manager's item
            // collection.
            var curItem = new BarButtonItem(contextMenu.Manager, caption);
            // Blank names are left unset, so FindCommandByName can never match them.
            if (string.IsNullOrWhiteSpace(name) == false)
            {
                curItem.Name = name;
            }
            curItem.Tag = tag;
            var newLink = contextMenu.AddItem(curItem);
            // BeginGroup draws a separator above this link.
            newLink.BeginGroup = startGroup;

            return newLink;
        }

        /// <summary>
        /// Locate an Item on the specified context menu by its specified name.
        /// </summary>
        /// <param name="contextMenu">The context menu to search on</param>
        /// <param name="name">The name to find</param>
        /// <returns>Null if an item with that name is not defined, or if the named item is not defined on the specified context menu.</returns>
        public static BarItem FindCommandByName(this PopupMenu contextMenu, string name)
        {
            foreach (BarItemLink curItemLink in contextMenu.ItemLinks)
            {
                // The comparison is ordinal and case-sensitive. The first match wins, and links
                // with blank names are never matched.
                if ((string.IsNullOrWhiteSpace(curItemLink.Item.Name) == false) && (curItemLink.Item.Name.Equals(name, StringComparison.Ordinal)))
                {
                    return curItemLink.Item;
                }
            }

            return null;
        }

        /// <summary>
        /// Locate an Item on the specified context menu with it's associated tag equal to a specified value.
        /// </summary>
        /// <param name="contextMenu">The context menu to search on</param>
        /// <param name="tag">The object to compare the tags against.</param>
        /// <typeparam name="T">The type expected of a tag.  Only items with a tag of this type (or a derived type) will be compared.</typeparam>
        /// <returns>Null if an item with a tag of the specified type and value is not defined.</returns>
        public static BarItem FindCommandByTag<T>(this PopupMenu contextMenu, T tag) where T : class
        {
            foreach (BarItemLink curItemLink in contextMenu.ItemLinks)
            {
                // Tags of another type cast to null and are skipped, so a null tag argument never
                // matches anything.
                var curTag = curItemLink.Item.Tag as T;
                if (ReferenceEquals(curTag, null) == false)
                {
                    // The reference check is tried first; Equals then finds value-equal tags, such
                    // as two separate but equal strings.
                    if (ReferenceEquals(curTag, tag) || curTag.Equals(tag))
                    {
                        return curItemLink.Item;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
