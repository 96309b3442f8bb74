/*
 * Saves and restores column layout and sort order for four named DataGrids. Each grid has its own
 * section in a shared settings object, which DrareDorGridColumnSettingsHelper reads from and
 * writes to a file. The grid's Name picks the section, so each write first loads the file and
 * replaces only its own grid's part. Restores match columns by header text and apply order, width,
 * visibility and sort direction, then rebuild either plain sort descriptions or a custom comparer
 * sort. Each method catches and logs its own exceptions as warnings, so failures never reach the
 * caller.
 */
using Dranetia.Phoenix.Common.GridSettings;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    /// <summary>
    /// Extension methods for writing and restoring DrareDor grid column and sort settings.
    /// </summary>
    public static class DrareDorGridExtensions
    {
        /// <summary>
        /// These must equal the Name of each grid. A grid with any other name matches no case, so
        /// its writes store nothing new and its restores find no stored settings.
        /// </summary>
        private const string DEVICES_GRID_NAME = "devicesGrid";
        private const string DATASOUCE_GRID_NAME = "dataSourceGrid";
        private const string DEVICE_IO_GRID_NAME = "deviceIOsGrid";
        private const string ACCESS_POINTS_GRID_NAME = "accessPointsGrid";

        /// <summary>
        /// Writes the column settings of the grid.
        /// </summary>
        /// <param name="dg">The data grid.</param>
        /// <param name="fileName">The File Name/Path of where to save.</param>
        public static void WriteDrareDorGridColumnSettings(this DataGrid dg, string fileName)
        {
            try
            {
                // Loading the existing file first keeps the other grids' sections. A null result,
                // from a missing or unreadable file, starts a fresh settings object instead.
                GridColumnSettings gridColumnSettings = DrareDorGridColumnSettingsHelper.GetGridColumnSettings(fileName);
                var columnSettings = new List<ColumnSettings>();
                if (gridColumnSettings == null)
                {
                    gridColumnSettings = new GridColumnSettings();
                }

                foreach (DataGridColumn column in dg.Columns)
                {
                    // A null header is stored as an empty string, but restore never matches
                    // columns whose header is null, so such a column's entry is not reapplied.
                    columnSettings.Add(new ColumnSettings(
                        column.Header == null ? string.Empty : column.Header.ToString(),
                        column.Width.Value,
                        column.Width.UnitType,
                        column.DisplayIndex,
                        column.SortDirection,
                        column.Visibility));
                }

                switch (dg.Name)
                {
                    case DEVICES_GRID_NAME:
                        gridColumnSettings.DevicesGridColumnSettings = columnSettings;
                        break;
                    case DATASOUCE_GRID_NAME:
                        gridColumnSettings.DataSourceGridColumnSettings = columnSettings;
                        break;
                    case DEVICE_IO_GRID_NAME:
                        gridColumnSettings.DeviceIoGridColumnSettings = columnSettings;
                        break;
                    case ACCESS_POINTS_GRID_NAME:
                        gridColumnSettings.AccessPointGridColumnSettings = columnSettings;
                        break;
                }

                // SaveGridColumnSettings logs its own failures and reports them by returning false
                // rather than throwing.
                DrareDorGridColumnSettingsHelper.SaveGridColumnSettings(gridColumnSettings, fileName);
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to write grid column settings", ex);
            }
        }

        /// <summary>
        /// Restores the column settings of the grid.
        /// </summary>
        /// <param name="dg">The data grid.</param>
        /// <param name="fileName">The File Name/Path to load from.</param>
        public static void RestoreDrareDorGridColumnSettings(this DataGrid dg, string fileName)
        {
            try
            {
                // Null means there is no stored file or it failed to load, and the grid keeps its
                // current layout.
                GridColumnSettings gridColumnSettings = DrareDorGridColumnSettingsHelper.GetGridColumnSettings(fileName);
                if (gridColumnSettings == null)
                {
                    return;
                }

                List<ColumnSettings> columnSettings = null;
                switch (dg.Name)
                {
                    case DEVICES_GRID_NAME:
                        columnSettings = gridColumnSettings.DevicesGridColumnSettings;
                        break;
                    case DATASOUCE_GRID_NAME:
                        columnSettings = gridColumnSettings.DataSourceGridColumnSettings;
                        break;
                    case DEVICE_IO_GRID_NAME:
                        columnSettings = gridColumnSettings.DeviceIoGridColumnSettings;
                        break;
                    case ACCESS_POINTS_GRID_NAME:
                        columnSettings = gridColumnSettings.AccessPointGridColumnSettings;
                        break;
                }

                if (columnSettings == null)
                {
                    return;
                }

                // Entries are applied in ascending DisplayIndex order so that the earlier slots
                // are settled first. For stored indexes 2, 0 and 1, the columns are placed at 0,
                // then 1, then 2.
                columnSettings.Sort((c1, c2) => c1.DisplayIndex - c2.DisplayIndex);

                foreach (ColumnSettings columnInfo in columnSettings)
                {
                    // Columns are matched by header text. When two columns show the same text only
                    // the first receives the entry, and a renamed header leaves its stored entry
                    // unused.
                    DataGridColumn column = dg.Columns.FirstOrDefault(col => col.Header != null && col.Header.ToString() == columnInfo.Header);
                    if (column == null)
                    {
                        continue;
                    }

                    column.SortDirection = columnInfo.SortDirection;
                    // A column that is already Collapsed stays Collapsed whatever was stored. A
                    // stored value can hide a column but cannot reveal one that was collapsed
                    // before the restore.
                    column.Visibility = column.Visibility == Visibility.Collapsed ? Visibility.Collapsed : columnInfo.Visibility;

                    if (column.CanUserResize)
                    {
                        // Width is restored only for resizable columns, so fixed columns keep
                        // their declared width.
                        column.Width = new DataGridLength(columnInfo.Width, columnInfo.WidthType);
                    }

                    if (column.DisplayIndex != columnInfo.DisplayIndex)
                    {
                        DataGridColumn occupyingColumn = dg.Columns.FirstOrDefault(col => col.DisplayIndex == columnInfo.DisplayIndex);
                        // The move happens only when this column and the column now in the target
                        // slot both allow reordering; an empty slot counts as allowed. A stored
                        // index past the last column is clamped, so with 4 columns a stored index
                        // of 6 becomes 3.
                        if (column.CanUserReorder && (occupyingColumn?.CanUserReorder ?? true))
                        {
                            column.DisplayIndex = columnInfo.DisplayIndex <= dg.Columns.Count - 1
                                ? columnInfo.DisplayIndex
                                : dg.Columns.Count - 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to restore column settings", ex);
            }
        }

        /// <summary>
        /// Writes the sort settings of the grid.
        /// </summary>
        /// <param name="dg">The data grid.</param>
        /// <param name="fileName">The File Name/Path of where to save.</param>
        public static void WriteDrareDorSortInfo(this DataGrid dg, string fileName)
        {
            try
            {
                // GetSortInfo returns a new empty GridSortSettings when the file is missing or
                // fails to load, so the other grids' sections are kept whenever they exist.
                GridSortSettings gridSortSettings = DrareDorGridColumnSettingsHelper.GetSortInfo(fileName);
                // With no sort descriptions nothing is saved, so after the user clears a grid's
                // sort, its earlier stored sort stays in the file.
                if (dg.Items.SortDescriptions?.Count > 0)
                {
                    // The descriptions are copied into a new list so that the stored settings do
                    // not hold the grid's live SortDescriptionCollection.
                    var sortDescriptions = new List<SortDescription>();
                    foreach (SortDescription sortDescription in dg.Items.SortDescriptions)
                    {
                        sortDescriptions.Add(sortDescription);
                    }

                    var sortSettings = new SortSettings(false, sortDescriptions, ListSortDirection.Ascending, null, null);
                    switch (dg.Name)
                    {
                        case DEVICES_GRID_NAME:
                            gridSortSettings.DevicesGridSortSettings = sortSettings;
                            break;
                        case DATASOUCE_GRID_NAME:
                            gridSortSettings.DataSourceGridSortSettings = sortSettings;
                            break;
                        case DEVICE_IO_GRID_NAME:
                            gridSortSettings.DeviceIoGridSortSettings = sortSettings;
                            break;
                        case ACCESS_POINTS_GRID_NAME:
                            gridSortSettings.AccessPointsGridSortSettings = sortSettings;
                            break;
                    }

                    DrareDorGridColumnSettingsHelper.SaveSortInfo(gridSortSettings, fileName);
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to write the sort settings", ex);
            }
        }

        /// <summary>
        /// Restores the sort settings of the grid.
        /// </summary>
        /// <param name="dg">The data grid.</param>
        /// <param name="fileName">The File Name/Path to load from.</param>
        /// <param name="dataContext">The manage devices view model.</param>
        public static void RestoreDrareDorSortInfo(this DataGrid dg, string fileName, ManageDevicesViewModel dataContext)
        {
            try
            {
                // For a missing file this is an empty settings object, so gridSortSettings stays
                // null whatever the grid's name.
                GridSortSettings sortInfo = DrareDorGridColumnSettingsHelper.GetSortInfo(fileName);
                SortSettings gridSortSettings = null;
                switch (dg.Name)
                {
                    case DEVICES_GRID_NAME:
                        gridSortSettings = sortInfo.DevicesGridSortSettings;
                        break;
                    case DATASOUCE_GRID_NAME:
                        gridSortSettings = sortInfo.DataSourceGridSortSettings;
                        break;
                    case DEVICE_IO_GRID_NAME:
                        gridSortSettings = sortInfo.DeviceIoGridSortSettings;
                        break;
                    case ACCESS_POINTS_GRID_NAME:
                        gridSortSettings = sortInfo.AccessPointsGridSortSettings;
                        break;
                }

                // Existing sort descriptions are cleared before the null check, so a grid with no
                // stored sort ends up unsorted rather than keeping its current order.
                dg.Items.SortDescriptions.Clear();
                if (gridSortSettings == null)
                {
                    return;
                }

                if (gridSortSettings.IsCustomSort)
                {
                    // A custom sort is set on the ListCollectionView behind ItemsSource, so it
                    // needs a bound source.
                    if (dg.ItemsSource == null)
                    {
                        return;
                    }

                    // Matched by header text. A stored header that matches no column ends the
                    // restore through the catch below.
                    DataGridColumn column = dg.Columns.FirstOrDefault(col => Convert.ToString(col.Header) == gridSortSettings.ColumnHeader);
                    column.SortDirection = gridSortSettings.SortDirection;

                    // The comparer is created from the stored type name. ResolveComparerType returns
                    // null for a name it cannot resolve to a comparer type in the comparers assembly,
                    // and the failure lands in the catch.
                    object comparer = Activator.CreateInstance(ResolveComparerType(gridSortSettings.Comparer));
                    DataGridColumnComparer columnComparer;
                    // An AddedCommissionedComparer is given the view model's SiteId and passed on
                    // as that type; any other comparer is passed on as IComparer.
                    var addedCommissionedComparer = comparer as AddedCommissionedComparer;
                    if (addedCommissionedComparer != null)
                    {
                        addedCommissionedComparer.SelectedSiteId = dataContext.SiteId;
                        columnComparer = new DataGridColumnComparer(addedCommissionedComparer, column);
                    }
                    else
                    {
                        columnComparer = new DataGridColumnComparer(comparer as IComparer, column);
                    }

                    // The stored direction decides whether the comparer's Ascending or Descending
                    // form becomes the view's CustomSort, which takes the place of
                    // SortDescriptions for this view.
                    var view = dg.ItemsSource as ListCollectionView;
                    if (column.SortDirection == ListSortDirection.Ascending)
                    {
                        view.CustomSort = columnComparer.Ascending;
                    }
                    else
                    {
                        view.CustomSort = columnComparer.Descending;
                    }
                }
                else if (gridSortSettings.SortDescriptions?.Count > 0)
                {
                    // Descriptions are re-added in their stored order, which keeps their priority:
                    // the first one is the primary sort key.
                    foreach (SortDescription sortDescription in gridSortSettings.SortDescriptions)
                    {
                        dg.Items.SortDescriptions.Add(sortDescription);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to restore sort settings.", ex);
            }
        }

        /// <summary>
        /// Resolves a stored comparer type name to an IComparer type from the comparers assembly.
        /// </summary>
        private static Type ResolveComparerType(string typeName)
        {
            // Assembly names are compared by simple name, ignoring case, so a version or culture
            // in the stored type name does not affect the match. The resolver returns null for any
            // other assembly name.
            Assembly comparerAssembly = typeof(AddedCommissionedComparer).Assembly;
            Type type = Type.GetType(
                typeName,
                an => string.Equals(an.Name, comparerAssembly.GetName().Name, StringComparison.OrdinalIgnoreCase) ? comparerAssembly : null,
                null);
            // The assembly check also rejects an unqualified name that Type.GetType finds in the
            // calling assembly or in mscorlib instead of the comparers assembly.
            return type != null && type.Assembly == comparerAssembly && typeof(IComparer).IsAssignableFrom(type) ? type : null;
        }
    }
}
