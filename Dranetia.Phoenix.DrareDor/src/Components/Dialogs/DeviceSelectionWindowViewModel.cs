/*
 * Backs a dialog where the user picks a DeviceSelection option. The constructor wires the select
 * command and fills the option list with enum value and localized description pairs. The select
 * command only closes the window passed to it, and the caller then reads DeviceSelectionOption.
 * The properties raise change notification through Set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class DeviceSelectionWindowViewModel : CommonViewModelBase
    {
        private readonly IGlobalWindowManager _windowMgr;
        private DeviceSelection _deviceSelectionOption;
        private IList _availableSelectionOptions;
        /// <summary>
        /// Starts as an empty collection, so a binding reads no null before anything is assigned.
        /// </summary>
        private ObservableCollection<DrareDorDeviceModel> _unAuthenticatedDevicesList = new ObservableCollection<DrareDorDeviceModel>();


        /// <summary>
        /// Options are built in the constructor, so the list is complete before the window binds to
        /// it.
        /// </summary>
        public DeviceSelectionWindowViewModel(IGlobalWindowManager windowMgr)
        {
            _windowMgr = windowMgr;
            // The command parameter is the window as ICloseable, so the view model can close it
            // without referencing the view type.
            SelectOptionCommand = new RelayCommand<ICloseable>(ExecuteSelectOptionCommand, CanExecuteSelectOptionCommand);
            LoadAvailableOptions();
        }

        public RelayCommand<ICloseable> SelectOptionCommand { get; private set; }

        public DeviceSelection DeviceSelectionOption
        {
            get
            {
                return _deviceSelectionOption;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the new value differs from the
                // stored one.
                Set(ref _deviceSelectionOption, value);
            }
        }
        public IList AvailableSelectionOptions
        {
            get
            {
                return _availableSelectionOptions;
            }

            private set
            {
                Set(ref _availableSelectionOptions, value);
            }
        }
        public ObservableCollection<DrareDorDeviceModel> UnAuthenticatedDevicesList
        {
            get
            {
                return _unAuthenticatedDevicesList;
            }
            set
            {
                Set(ref _unAuthenticatedDevicesList, value);
            }
        }

        /// <summary>
        /// Builds one key/value pair per DeviceSelection member. The key is the enum value and the
        /// value is its localized description, matching SelectedValuePath="Key" and
        /// DisplayMemberPath="Value" in the view.
        /// </summary>
        private void LoadAvailableOptions()
        {
            // Writes the field rather than the property, so no PropertyChanged is raised for the
            // list itself.
            _availableSelectionOptions = new List<KeyValuePair<DeviceSelection, string>>();

            // Enum.GetValues returns the members sorted by underlying value. A three-member enum
            // gives three pairs in that order.
            foreach (var authDevice in System.Enum.GetValues(typeof(DeviceSelection)))
            {
                // Each boxed value is cast to Enum for the description lookup and to
                // DeviceSelection for the key.
                var displayName = ((System.Enum)authDevice).GetLocalizedDescription();
                _availableSelectionOptions.Add(new KeyValuePair<DeviceSelection, string>((DeviceSelection)authDevice, displayName));
            }

            DeviceSelectionOption = AvailableSelectionOptions.OfType<DeviceSelection>().FirstOrDefault();

        }

        private bool CanExecuteSelectOptionCommand(ICloseable arg)
        {
            return true;
        }

        /// <summary>
        /// Only closes the window. The chosen option stays readable in DeviceSelectionOption
        /// afterwards.
        /// </summary>
        private void ExecuteSelectOptionCommand(ICloseable window)
        {
            window.Close();
        }

    }
}
