using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Dialogs;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// When an ITask is executed it will pause the main thread. Since the CreateGenericDeviceDialog
    /// will still be open while the execute method is being processed then waiting for 
    /// CreateGenericDeviceDialog to close can not be done. The only solution is to create this class
    /// to force the view model to process the interaction after the dialog is closed.
    /// </summary>
    public class AddGenericDevicesRequest : SeObservableObject
    {
        private readonly IClientService _clientService;
        private readonly IGlobalWindowManager _windowManager;
        private readonly IDeviceListManager _deviceListManager;

        public AddGenericDevicesRequest(IDeviceListManager deviceListManager, IClientService client, IGlobalWindowManager windowManager)
        {
            _clientService = client;
            _windowManager = windowManager;
            _deviceListManager = deviceListManager;
        }

        /// <summary>
        /// Will open the CreateGenericDeviceDialog window for the user to provide the devices/device
        /// to be added, then proceeds to process those devices.
        /// </summary>
        public async Task Execute()
        {
            AddGenericDeviceMessage message = _windowManager.ShowCreateGenericDeviceDialog();

            if (message != null)
            {
                await ProcessGenericDevice(message.Devices);
            }
        }

        /// <summary>
        /// Handles exactly one device. Any other count is thrown and reported through the error
        /// dialog.
        /// </summary>
        private async Task ProcessGenericDevice(IList<GenericDevice> devices)
        {
            try
            {
                if (devices.Count != 1)
                {
                    throw new Exception("The parameter 'devices' does not contain exactly one device");
                }

                // Only the first response is read, which matches the single-device rule above.
                IList<AddDeviceResponseType> addResponse = await _clientService.AddGenericDevices(devices);
                // The first URI's host identifies the device in every result dialog.
                string uri = devices[0].Uris.ElementAt(0).Host;

                // Any response value other than these three shows no dialog at all.
                switch (addResponse[0])
                {
                    case AddDeviceResponseType.ADDED:
                        _windowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.AddGenericDeviceSuccessDialogTitle, string.Format(PhoenixStrings.AddGenericDeviceSuccessDialogTextFormat, uri)));
                        break;
                    case AddDeviceResponseType.DUPLICATE:
                        _windowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.AddGenericDeviceDuplicateDialogTitle, string.Format(PhoenixStrings.AddGenericDeviceDuplicateDialogText, uri)));
                        break;
                    case AddDeviceResponseType.NOT_FOUND:
                        _windowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.AddGenericDeviceFailedDialogTitle, string.Format(PhoenixStrings.AddGenericDeviceFailedDialogTextFormat, uri)));
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure, including the count check, is shown to the user rather than passed
                // to the caller.
                _windowManager.ShowErrorDialog(PhoenixStrings.AddingGenericDevicesErrorMsg, e.Message);
            }
        }
    }
}
