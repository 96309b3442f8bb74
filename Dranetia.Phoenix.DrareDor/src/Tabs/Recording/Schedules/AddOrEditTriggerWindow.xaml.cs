/*
 * Code-behind for the trigger dialog, handling two grid behaviours that its view model does not.
 * When a combo box selection changes, it scrolls the situations grid to the selected row. Clicks
 * on the grid's second column header are sorted by hand on the view model's SituationsView. That
 * column becomes the primary sort, the first column's previous direction is kept as the secondary
 * sort, and the grid's own sorting is suppressed.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for AddOrEditTriggerWindow.xaml
    /// </summary>
    public partial class AddOrEditTriggerWindow : HighVisibilityDialog
    {
        public AddOrEditTriggerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The null-conditional covers the event arriving before the grid exists or while no row is
        /// selected.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SituationsDataGrid?.SelectedItem != null)
            {
                SituationsDataGrid.ScrollIntoView(SituationsDataGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Clicks on any header other than the second column return early and get the grid's
        /// default sort.
        /// </summary>
        private void SituationsDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var sortableDataGrid = sender as DataGrid;
            var collectionViewSource = (DataContext as AddOrEditTriggerWindowViewModel)?.SituationsView;
            if (sortableDataGrid == null || collectionViewSource == null ||
                sortableDataGrid.Columns.IndexOf(e.Column) != 1)
            {
                return;
            }
            DataGridColumn eventColumn = sortableDataGrid.Columns[0];
            DataGridColumn categoryColumn = sortableDataGrid.Columns[1];

            // SortDescription is a struct, so a missing entry yields its default, whose Direction
            // is Ascending.
            var eventColumnSortDirection = collectionViewSource.SortDescriptions.FirstOrDefault(desc => desc.PropertyName == eventColumn.SortMemberPath).Direction;
            // Same default as above: with no category sort yet, this reads Ascending, which the
            // toggle below turns into Descending on the first click.
            var categoryColumnSortDirection = collectionViewSource.SortDescriptions.FirstOrDefault(desc => desc.PropertyName == categoryColumn.SortMemberPath).Direction;

            // clear old sort descriptions
            collectionViewSource.SortDescriptions.Clear();

            // apply new sort directions to the data source
            categoryColumnSortDirection = (categoryColumnSortDirection == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            // Added first, so the category column is the primary sort key.
            collectionViewSource.SortDescriptions.Add(new SortDescription(categoryColumn.SortMemberPath, categoryColumnSortDirection));
            // Sets the header arrow by hand, because the grid's own sort handling is cancelled
            // below.
            sortableDataGrid.Columns.FirstOrDefault(col => col.SortMemberPath == categoryColumn.SortMemberPath).SortDirection = categoryColumnSortDirection;

            // The event column keeps the direction it had before the click and acts only as the
            // secondary key, breaking ties within a category.
            collectionViewSource.SortDescriptions.Add(new SortDescription(eventColumn.SortMemberPath, eventColumnSortDirection));
            // The event column shows no arrow even though it still takes part in the sort.
            sortableDataGrid.Columns.FirstOrDefault(col => col.SortMemberPath == eventColumn.SortMemberPath).SortDirection = null;

            // prevent sorting from clicking on the column headers
            e.Handled = true;
        }
    }
}
