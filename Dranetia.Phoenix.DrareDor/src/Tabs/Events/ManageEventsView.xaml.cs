/*
 * Code-behind for the events view. It keeps the device id column, and the grid's column header
 * context menu, in step with the view model's ShouldShowDeviceIdColumn. On load it registers a
 * property observer on the DataContext and syncs once; on unload it unregisters. A sync changes
 * visibility and rebuilds the menu only when the menu's Source Device Id entry disagrees with the
 * flag.
 */
using Parallel = System.Threading.Tasks.Parallel;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Resources;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
	/// <summary>
	/// Interaction logic for ManageEventsView.xaml
	/// </summary>
	public partial class ManageEventsView : UserControl
	{
		/// <summary>Set to true while we are update the columns menu items.</summary>
        private bool _updatingContextMenu;
        /// <summary>
        /// This is null while unregistered; a new one is made on each load after an unload.
        /// </summary>
        private PropertyObserver<EventsViewModel> _propertyObserver;

        public ManageEventsView()
		{
			InitializeComponent();
            Loaded += ManageEventsView_Loaded;
            Unloaded += ManageEventsView_Unloaded;
		}

        private void ManageEventsView_Loaded(object sender, RoutedEventArgs e)
        {
            RegisterPropertyObserver();
            UpdateContextMenu();
        }

        private void ManageEventsView_Unloaded(object sender, RoutedEventArgs e)
        {
            UnregisterPropertyObserver();
        }

        private void RegisterPropertyObserver()
        {
            var vm = EventsViewModel;
            // The null check stops a second Loaded from adding a duplicate handler. If there is no
            // EventsViewModel as DataContext at that moment, nothing is observed.
            if (_propertyObserver == null && vm != null)
            {
                _propertyObserver = new PropertyObserver<EventsViewModel>(vm);
                _propertyObserver.RegisterHandler(model => model.ShouldShowDeviceIdColumn, (EventsViewModel mrm) =>
                {
                    UpdateContextMenu();
                });
            }
        }

        private void UnregisterPropertyObserver()
        {
            if (_propertyObserver != null)
            {
                _propertyObserver.UnregisterHandler(vm => vm.ShouldShowDeviceIdColumn);
                // Clearing the field lets the next Loaded register again.
                _propertyObserver = null;
            }
        }

        private EventsViewModel EventsViewModel => DataContext as EventsViewModel;

        private void UpdateContextMenu()
        {
            var viewModel = EventsViewModel;
            var items = eventTypesGrid?.ColumnHeaderContextMenu?.Items;

            // The early return covers re-entry during a rebuild, a missing view model, a missing
            // column or a missing menu.
            if (_updatingContextMenu || viewModel == null || deviceIdColumn == null || items == null)
            {
                return;
            }

            try
            {
                _updatingContextMenu = true;

                // This detects whether the menu already lists the device id column, by matching a
                // MenuItem whose Tag header text is SourceDeviceIdLabel.
                var deviceIdHasMenu = items.OfType<MenuItem>()?.Any(menuItem => 
                    menuItem?.Tag is ColumnMenuItemModel columnData 
                        && string.Equals(columnData?.HeaderText, PhoenixStrings.SourceDeviceIdLabel));

                // Example: the flag is true and no item matches, so the column becomes visible and
                // the menu is rebuilt. With the flag true and an item present, nothing changes.
                if (viewModel.ShouldShowDeviceIdColumn)
                {
                    if (deviceIdHasMenu == false)
                    {
                        deviceIdColumn.Visibility = Visibility.Visible;
                        // Visibility is set before the rebuild, so the rebuilt menu reflects the
                        // column's new state.
                        eventTypesGrid.BuildColumnHeaderContextMenu();
                    }
                }
                else
                {
                    if (deviceIdHasMenu == true)
                    {
                        deviceIdColumn.Visibility = Visibility.Collapsed;
                        eventTypesGrid.BuildColumnHeaderContextMenu();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged at debug level; the view keeps running.
                Log.DebugException(ex);
            }
            finally
            {
                // Resetting the flag in finally lets later syncs run even after an exception.
                _updatingContextMenu = false;
            }
        }
    }
}
