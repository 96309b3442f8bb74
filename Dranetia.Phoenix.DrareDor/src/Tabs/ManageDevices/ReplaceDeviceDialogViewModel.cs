/*
 * Lets the user pick a replacement device and hands the choice on to the confirmation dialog.
 * Devices is a sorted, filtered view over the device list manager's master list. Only IP cameras
 * that are added, in Ok state and in the selected site appear there, narrowed further by
 * FilterText. ReplaceDeviceCommand needs both devices set and different. It closes this dialog and
 * opens the confirmation dialog with the pair.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using Unity.Resolution;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public class ReplaceDeviceDialogViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Only IpCamera devices are offered as candidates.
        /// </summary>
        internal static readonly HashSet<DeviceType> SupportedDeviceTypes = new HashSet<DeviceType> { DeviceType.IpCamera};

        private readonly IDeviceListManager _deviceListManager;
        private readonly IGlobalWindowManager _windowManager;
        private readonly ISiteListManager _siteManager;
        private DrareDorDeviceModel _newDevice;
        private string _filterText;

        private DrareDorDeviceModel _oldDevice;

        public ReplaceDeviceDialogViewModel(IDeviceListManager deviceListManager, IGlobalWindowManager windowManager, ISiteListManager siteManager)
        {
            _deviceListManager = deviceListManager;
            _windowManager = windowManager;
            _siteManager = siteManager;
            ReplaceDeviceCommand = new RelayCommand<ICloseable>(ReplaceDevice, CanReplaceDevice);
            CancelCommand = new RelayCommand<ICloseable>(Cancel);
            Devices = CreateDevicesCollectionView();
        }

        public RelayCommand<ICloseable> ReplaceDeviceCommand { get; }
        public RelayCommand<ICloseable> CancelCommand { get; }
        public ICollectionView Devices { get; }

        public DrareDorDeviceModel OldDevice { get => _oldDevice; set => Set(ref _oldDevice, value); }
        public DrareDorDeviceModel NewDevice { get => _newDevice; set => Set(ref _newDevice, value); }
        /// <summary>
        /// Refresh reapplies DevicesFilter, so the list follows the typed text at once.
        /// </summary>
        public string FilterText { get => _filterText; set { Set(ref _filterText, value); Devices.Refresh(); } }

        private bool CanReplaceDevice(ICloseable window)
        {
            // Equal IDs mean the same device, which cannot replace itself.
            return OldDevice != null && NewDevice != null && OldDevice.ID != NewDevice.ID;
        }

        private void ReplaceDevice(ICloseable window)
        {
            try
            {
                // This dialog is closed before the confirmation opens; an exception is only
                // logged, so the user gets no message.
                window.Close();
                _windowManager.ShowReplaceDeviceConfirmationDialog(OldDevice, NewDevice);
            }
            catch (Exception e)
            {
                Log.Error("Exception while replacing device", e);
            }
        }
        private bool DevicesFilter(object obj)
        {
            // Unless the selected site has a SystemId that passes HasValue, the filter rejects
            // every item and the list is empty.
            if (_siteManager.SelectedSite?.SystemId is String systemId && systemId.HasValue())
            {
                DrareDorDeviceModel device = obj as DrareDorDeviceModel;

                // FilterText narrows the list only when it has a value, and it never widens it: a
                // device in another site stays hidden even if its text matches.
                return device != null && SupportedDeviceTypes.Contains(device.DeviceType) && device.DeviceSiteState == DeviceState.Ok && device.IsAdded &&
                    device.SiteId == systemId && 
                    (!FilterText.HasValue() || device.IsFilterByText(FilterText));
            }
            else
            {
                return false;
            }
        }

        private ICollectionView CreateDevicesCollectionView()
        {
            // The view sorts by DisplayName in ascending order and applies DevicesFilter to each
            // item of the master list.
            var collection = new ListCollectionView(_deviceListManager.MasterList)
            {
                SortDescriptions = { new SortDescription(nameof(DrareDorDeviceModel.DisplayName), ListSortDirection.Ascending) },
                Filter = DevicesFilter
            };

            return collection;
        }

        private void Cancel(ICloseable window)
        {
            window.Close();
        }
    }
}
