/*
 * Backs a tab that lists devices from a shared master list and registers the selected ones with a
 * Serenity server. The load command refreshes the master list through the gRPC client, then asks
 * the server for the devices it knows and marks each matching entry, found by IP address, as
 * added. The add command refuses a selection that holds any device already marked as added, asks
 * for confirmation, signs in, sends the devices and copies the added flag back onto the master
 * list by IP. StatusMessage and IsAddEnabled report progress to the view while an add is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.AddDevices
{
    public class AddDeviceViewModel : TabViewModelBase
    {
        private const string GRPC_KEY = "123";
        private readonly IGrpcClientService _grpcClient;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IDeviceListManager _deviceListManager;
        /// <summary>
        /// Built on the first read of DevicesDetailsCollectionView and reused after that, so the
        /// grid keeps one view over the master list.
        /// </summary>
        private ICollectionView _view;

        private ContextMenu _contextMenu;
        /// <summary>
        /// One instance, created in the constructor, serves both the load path and the add path,
        /// and each path signs in again before it talks to the server.
        /// </summary>
        private SerenityManager _serenityManager;

        private string _statusMessage;
        private bool _isAddEnabled = true;

        public AddDeviceViewModel(IGlobalWindowManager windowMgr, IGrpcClientService client, IDeviceListManager deviceListManager)
            : base(null)
        {
            _windowMgr = windowMgr;
            _grpcClient = client;
            _deviceListManager = deviceListManager;

            _serenityManager = new SerenityManager("http://localhost:9091", string.Empty);

            LoadCommand = new AsyncDelegateCommand(ExecuteLoadDevicesCommand, CanExecuteLoadDevicesCommand);
            // The parameter is the grid's selection as an untyped IList, and CanExecute keeps the
            // command off while nothing is selected.
            AddCommand = new AsyncDelegateCommand<IList>(ExecuteAddDeviceCommand, CanExecuteAddDeviceCommand);
        }

        public ICommand LoadCommand { get; private set; }

        public AsyncDelegateCommand<IList> AddCommand { get; private set; }

        public override bool ShowTab => false;

        /// <summary>
        /// Returns a CollectionView object to be data bound to the Devices DataGrid.
        /// </summary>
        public ICollectionView DevicesDetailsCollectionView
        {
            get
            {
                if (this._view == null)
                {
                    this._view = new ListCollectionView(this._deviceListManager.MasterList);
                }

                return this._view;
            }
        }

        public ContextMenu ContextMenu
        {
            get => this._contextMenu;

            set => this.Set(() => this.ContextMenu, ref this._contextMenu, value);
        }

        public string StatusMessage
        {
            get => this._statusMessage;

            set => this.Set(() => this.StatusMessage, ref this._statusMessage, value);
        }

        public bool IsAddEnabled
        {
            get => this._isAddEnabled;

            set => this.Set(() => this.IsAddEnabled, ref this._isAddEnabled, value);
        }

        private async Task LoadAvailableDevices()
        {
            // The refresh must finish before UpdateCameraStatus runs, so the IP matching sees the
            // refreshed list; a new token source is made for each load and nothing here cancels
            // it.
            await _deviceListManager.Refresh(_grpcClient, new System.Threading.CancellationTokenSource(), null);
            await UpdateCameraStatus();
        }

        private bool CanExecuteLoadDevicesCommand()
        {
            return true;
        }

        private async Task ExecuteLoadDevicesCommand()
        {
            await this.LoadAvailableDevices();
        }

        private bool CanExecuteAddDeviceCommand(IList devices)
        {
            // A null list gives null, and null > 0 is false, so null and empty selections both
            // disable adding.
            return devices?.Count > 0;
        }

        private async Task ExecuteAddDeviceCommand(IList devices)
        {
            // OfType drops selected items that are not device models, so this count can be smaller
            // than devices.Count.
            var selectedDevices = devices.OfType<DrareDorDeviceModel>().ToList();
            var addedCameras = 0;

            // If even one selected device is already on the server, only the error dialog is shown
            // and nothing is sent.
            if (selectedDevices.Any(i => i.IsAddedToServer))
            {
                this._windowMgr.ShowErrorDialog(
                    DrareDorStrings.AddDeviceErrorTitle,
                    DrareDorStrings.AddDeviceErrorMessage);
            }
            else
            {
                // The wording is chosen by the raw selection count, for example one selected row
                // gives the singular message.
                string message = (devices.Count == 1) ? DrareDorStrings.AddDeviceConfirmationMessage : DrareDorStrings.AddDevicesConfirmationMessage;

                // Nothing is added unless the confirmation dialog returns true.
                if (_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        DrareDorStrings.AddDeviceConfirmationTitle,
                        message,
                        new[]
                        {
                        new DialogButtonModel(PhoenixStrings.OkButton, null, false, false),
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelButton, null)
                        })).Value)
                {
                    StatusMessage = DrareDorStrings.AddDeviceStatusMessage;
                    // Adding is switched off for the duration of the request and switched back on
                    // in both the completed branch and the sign-in failure branch.
                    IsAddEnabled = false;
                    // If sign-in fails, the add button is enabled again and only the error message
                    // is shown.
                    bool authenticated = await _serenityManager.Authenticate();

                    if (authenticated)
                    {
                        if (selectedDevices.Count > 0)
                        {
                            List<DrareDorDeviceModel> addedDevices = await _serenityManager.AddDevices(selectedDevices);

                            foreach (var item in addedDevices)
                            {
                                // Each returned device is matched to the first master entry with
                                // the same IP; the flag is copied and counted only when the server
                                // reports that device as added.
                                var device = _deviceListManager.MasterList.Where(r => r.IPAddress == item.IPAddress)
                                    .FirstOrDefault();
                                if (device != null && item.IsAddedToServer)
                                {
                                    device.IsAddedToServer = item.IsAddedToServer;
                                    addedCameras++;
                                }
                            }
                        }

                        // For example, three devices selected and two reported added passes 2 and
                        // 3 to the completion message.
                        StatusMessage = String.Format(DrareDorStrings.AddDeviceStatusCompletedMessage, addedCameras,
                            selectedDevices.Count);
                        IsAddEnabled = true;
                    }
                    else
                    {
                        StatusMessage = DrareDorStrings.AddDeviceSerenityErrorMessage;
                        IsAddEnabled = true;
                    }
                }
            }
        }
        private async Task UpdateCameraStatus()
        {
            // Only ever sets flags to true; an entry that is no longer on the server keeps
            // whatever flag it already had.
            bool authenticated = await _serenityManager.Authenticate();

            if (authenticated)
            {
                List<ISerDevice> getDevices = await _serenityManager.GetDevices();

                // Skipped when the server returns no list or an empty one.
                if (getDevices?.Any() == true)
                {
                    foreach (ISerDevice item in getDevices)
                    {
                        // Server devices whose IP matches no master entry are skipped.
                        var device = this._deviceListManager.MasterList.Where(r => r.IPAddress == item.Ip)
                            .FirstOrDefault();
                        if (device != null)
                        {
                            device.IsAddedToServer = true;
                        }
                    }
                }
            }
        }
    }
}
