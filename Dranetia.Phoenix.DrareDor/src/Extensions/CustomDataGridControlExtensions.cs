/*
 * Selects rows of a CustomDataGridControl by position, either one row or several. When a selected
 * row has no row container yet, the grid scrolls to it.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Resources;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    public static class CustomDataGridControlExtensions
    {
        public static void SelectRowByIndex(this CustomDataGridControl dataGrid, int rowIndex)
        {
            // For 5 items the accepted range is 0 to 4; any other index is logged at debug level
            // and the selection is left unchanged.
            if ((rowIndex < 0) || (rowIndex > (dataGrid.Items.Count - 1)))
            {
                Log.Debug($"{rowIndex} is an invalid row index.");
                return;
            }

            dataGrid.SelectedItems.Clear();
            object item = dataGrid.Items[rowIndex];
            dataGrid.SelectedItem = item;
            DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            // A null container means no row element exists yet for the item; scrolling to it makes
            // the grid create one before the container is requested again.
            if (row == null)
            {
                dataGrid.ScrollIntoView(item);
                dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
        }

        public static void SelectRowByIndexes(this CustomDataGridControl dataGrid, params int[] rowIndexes)
        {
            // Rows can only be selected together when the selection unit is full-row and the mode
            // is extended; otherwise the call does nothing.
            if (!(dataGrid.SelectionUnit is DataGridSelectionUnit.FullRow) || !(dataGrid.SelectionMode is DataGridSelectionMode.Extended))
            {
                return;
            }

            if (rowIndexes.Length == 0 || rowIndexes.Length > dataGrid.Items.Count)
            {
                return;
            }

            dataGrid.SelectedItems.Clear();
            foreach (int rowIndex in rowIndexes)
            {
                // An invalid index ends the loop, so rows already added for earlier indexes stay
                // selected.
                if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
                {
                    return;
                }

                object item = dataGrid.Items[rowIndex];
                dataGrid.SelectedItems.Add(item);
                DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;

                if (row == null)
                {
                    dataGrid.ScrollIntoView(item);
                    dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                }
            }
        }
    }
}
