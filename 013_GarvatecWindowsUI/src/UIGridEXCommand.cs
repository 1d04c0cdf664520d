namespace Garvatec.Windows.UI
{
    /// <summary>
    /// A set of UI commands that we can honor from a GridEX.
    /// </summary>
    /// <remarks>
    /// This set may be selectively populated per GridEX based on the command manager that is being built for that grid.
    /// The mapping for each of these items is done within the GridEXCommandManager class.
    /// </remarks>
    public enum UIGridEXCommand
    {
        /// <summary>
        /// No command is selected.
        /// </summary>
        None = 0,
        /// <summary>
        /// Display the count of records displayed.
        /// </summary>
        RecordCount,
        /// <summary>
        /// Toggle the display of columns in the GridEX that may not be currently visible.
        /// </summary>
        ShowHideColumn,
        /// <summary>
        /// Create a conditional formatting rule for the currently selected column.
        /// </summary>
        ColumnCondition,
        /// <summary>
        /// Display the filter editor for this GridEX.
        /// </summary>
        EditFilter,
        /// <summary>
        /// Toggle inversing the current filter used to control GridEX records displayed.
        /// </summary>
        InvertFilter,
        /// <summary>
        /// Suspend any filtering for this view.
        /// </summary>
        SuppressFilter,
        /// <summary>
        /// Reload the records displayed in this GridEX.
        /// </summary>
        Refresh,
        /// <summary>
        /// Clear out all GridEX customization and set the GridEX back to its default state.
        /// </summary>
        Reset,
        /// <summary>
        /// Specify the search string for locating specific records displayed in the GridEX, and then 
        /// automatically find the first time it occurs or filter for only records with that string.
        /// </summary>
        Find,
        /// <summary>
        /// Show print preview for printing all of the applicable records from this gridex.
        /// </summary>
        PrintView,
        /// <summary>
        /// Show print preview for printing only the currently selected records from this grid.
        /// </summary>
        PrintSelected,
        /// <summary>
        /// Copy the currently selected data from this grid to the clipboard, in various formats.
        /// </summary>
        CopySelectedRows,
        /// <summary>
        /// Move the view back to the first item in the list of records.
        /// </summary>
        JumpToStart,
        /// <summary>
        /// Move the view to the last item in the list of records.
        /// </summary>
        JumpToEnd,
        /// <summary>
        /// Save the records display in this GridEX to a file.
        /// </summary>
        SaveAs,
        /// <summary>
        /// Toggle the display of the 'Drag column here to group by that column' control.
        /// </summary>
        GroupByBox,
        /// <summary>
        /// Toggle the display of the grid between a standard layout and a "card" view that uses only a single column.
        /// </summary>
        CardView,
        /// <summary>
        /// Toggle the expansion of all records in the grid that have child records.
        /// </summary>
        ExpandCollapseAll,
        /// <summary>
        /// Toggle the expansion of each of the column grouping headers in the grid (GridEX has a little-known feature
        /// that a grid column can include even sub-columns and that these can also be expanded by column size.
        /// </summary>
        ExpandCollapseToGroups,
        /// <summary>
        /// Select a column and sort by that column and also use that column as the primary grouping within the grid.
        /// </summary>
        GroupByColumn,
        /// <summary>
        /// Show the exporting options dialog for exporting GridEX contents to another format.
        /// </summary>
        Export,
        /// <summary>
        /// Select all of the records displayed in this grid.
        /// </summary>
        SelectAll,
        /// <summary>
        /// Change the display of timestamps between milliseconds and timespan format.
        /// </summary>
        ShowMilliseconds,
        /// <summary>
        /// Clear specific filter condition.
        /// </summary>
        ResetFilter,
        /// <summary>
        /// Let the user move columns and records by dragging.
        /// </summary>
        Move,
        /// <summary>
        /// Show the preview row beneath each record.
        /// </summary>
        ShowPreview,
        /// <summary>
        /// Size the columns to their contents.
        /// </summary>
        AutoSizeColumns,
        /// <summary>
        /// Fit the columns to their widest value.
        /// </summary>
        BestFitColumns,
        /// <summary>
        /// Insert columns into the grid.
        /// </summary>
        InsertColumns,
        /// <summary>
        /// Add columns to the grid.
        /// </summary>
        AddColumns,
        /// <summary>
        /// Change the fonts of the grid.
        /// </summary>
        Fonts,
        /// <summary>
        /// Delete the selected records.
        /// </summary>
        Delete,
        /// <summary>
        /// Cut the selected records to the clipboard.
        /// </summary>
        Cut,
        /// <summary>
        /// Copy the selected records to the clipboard.
        /// </summary>
        Copy,
        /// <summary>
        /// Undo the last edit.
        /// </summary>
        Undo,
        /// <summary>
        /// Show the column chooser.
        /// </summary>
        ColumnChooser,
        /// <summary>
        /// Show the field chooser.
        /// </summary>
        FieldChooser,
        /// <summary>
        /// Export the grid's contents to a file.
        /// </summary>
        FileExport,
        /// <summary>
        /// Apply the filter being edited.
        /// </summary>
        FilterApply,
        /// <summary>
        /// Clear the filter.
        /// </summary>
        FilterClear,
        /// <summary>
        /// Show the filter editor.
        /// </summary>
        FilterEditor,
        /// <summary>
        /// Filter by the value of the current cell.
        /// </summary>
        FilterFilter,
        /// <summary>
        /// Delete a filter condition from the filter display.
        /// </summary>
        FilterDisplayDelete,
        /// <summary>
        /// Clear all filters.
        /// </summary>
        ClearFilters,
        /// <summary>
        /// Clear all grouping.
        /// </summary>
        ClearGrouping,
        /// <summary>
        /// Clear all sorting.
        /// </summary>
        ClearSorting,
        /// <summary>
        /// Sort by a column in ascending order.
        /// </summary>
        SortAscending,
        /// <summary>
        /// Remove a column from the sort.
        /// </summary>
        SortRemove,
        /// <summary>
        /// Remove a column from the grouping.
        /// </summary>
        GroupByRemove,
        /// <summary>
        /// Remove a group.
        /// </summary>
        RemoveGroup,
        /// <summary>
        /// Allow filter conditions to be deleted.
        /// </summary>
        AllowFilterDelete,
        /// <summary>
        /// Allow groupings to be deleted.
        /// </summary>
        AllowGroupDelete,
        /// <summary>
        /// Allow records to be deleted.
        /// </summary>
        AllowRecordDelete,
        /// <summary>
        /// Allow records to be edited.
        /// </summary>
        AllowRecordEdit,
        /// <summary>
        /// Allow columns to be moved.
        /// </summary>
        AllowColumnMove,
        /// <summary>
        /// Allow the grid's layout to be saved as a view.
        /// </summary>
        AllowSaveLayout,
        /// <summary>
        /// Allow the filter editor to be shown.
        /// </summary>
        AllowFilterEditor,
        /// <summary>
        /// Shade every other row.
        /// </summary>
        UseAlternatingBackColor,
        /// <summary>
        /// Offer the grid's context menu.
        /// </summary>
        UseContextMenu,
    }
}
