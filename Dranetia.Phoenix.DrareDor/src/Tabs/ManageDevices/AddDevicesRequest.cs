/*
 * Adds a batch of devices to the selected site and, where it applies, binds recordable devices to
 * a recorder (data storage). Execute checks that a site is selected and drops devices already on
 * that site as well as BridgeIO devices. On a Vx system it asks GetRecorderToAssignDevice for a
 * recorder; that step may show a selection window and NSM confirmation dialogs, and a null result
 * stops the request. The remaining devices go to AddDevices inside a progress window. If the site
 * accepts a storage ID in the add call, each device gets the recorder's storage ID beforehand;
 * otherwise each device is assigned afterward, with retries, through AssignDeviceToDataStorage.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Each instance holds one request: the device list and collaborators are fixed at
    /// construction, Execute is the entry point, and AddDevices is reached from it through the
    /// progress window's action.
    /// </summary>
    public class AddDevicesRequest : SeObservableObject
    {
        private readonly IClientService _clientService;
        private readonly CancellationTokenSource _cts;
        /// <summary>
        /// Execute writes DataStorageId on these device objects directly, and the same objects are
        /// then handed to the add call.
        /// </summary>
        private readonly IList<DrareDorDeviceModel> _devicesToAdd;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISiteListManager _siteManager;
        private readonly IDeviceListManager _deviceManager;
        /// <summary>
        /// Optional; used for adding devices only when _clientService is null, and for the recorder
        /// view model only when _clientService is not an ISerenityClientService.
        /// </summary>
        private readonly ISerenityClientService _serenityService;

        /// <summary>
        /// Only stores collaborators; nothing runs until Execute is called.
        /// </summary>
        public AddDevicesRequest(IGlobalWindowManager globalWindowManager,
                                 ISiteListManager siteManager,
                                 IDeviceListManager deviceManager,
                                 IClientService clientService,
                                 IList<DrareDorDeviceModel> devicesToAdd,
                                 CancellationTokenSource cts,
                                 ISerenityClientService serenityService = null)
        {
            _globalWindowManager = globalWindowManager;
            _clientService = clientService;
            _devicesToAdd = devicesToAdd;
            _siteManager = siteManager;
            _deviceManager = deviceManager;
            _cts = cts;
            _serenityService = serenityService;
        }

        public async Task Execute()
        {
            try
            {
                // Without a selected site there is no target system, and later steps read
                // SelectedSite.Name and SystemId.
                if (_siteManager.SelectedSite == null)
                {
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.AddDeviceVxSystemNoSystemSelectedErrorMessage);
                    return;
                }

                // Keeps devices whose SiteId differs from the selected site's SystemId and that
                // are not BridgeIO; for example, with SystemId "A", a camera whose SiteId is "A"
                // counts as already added and is dropped.
                var nonAddedDevices = _devicesToAdd.Where(d => d.SiteId != _siteManager?.SelectedSite?.SystemId && d.DeviceType != DeviceType.BridgeIO).ToList();
                // An empty result means every requested device is already on this site or is
                // BridgeIO, so nothing would be sent.
                if (!nonAddedDevices.Any())
                {
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.AddDeviceVxSystemExistingDeviceErrorMessage);
                    return;
                }

                // Determine recorders to be assigned
                DrareDorDataStorageModel mappedRecorder = null;
                // A recorder is chosen only on a Vx system and only if at least one remaining
                // device is both recordable and auto-commissioned; otherwise mappedRecorder stays
                // null and the devices are added without one.
                if (_siteManager.IsVxSystemSelected)
                {
                    if (nonAddedDevices.Any(d => d.CanBeRecorded && d.AutoCommission))
                    {
                        mappedRecorder = await GetRecorderToAssignDevice(nonAddedDevices);
                        // Null is the cancel signal from the selection and confirmation dialogs;
                        // returning here adds no device at all.
                        if (mappedRecorder == null)
                            return;

                        // With an NSM recorder, or with no recorder on a site that requires VxS
                        // for third-party cameras, recordable non-Dranetia devices are dropped
                        // from the request. Non-recordable devices and Dranetia devices are kept.
                        if (mappedRecorder.StorageType == DataStorageType.NSM || (mappedRecorder.ID == null && SiteRequiresVxSForThirdPartyCameras()))
                            nonAddedDevices = nonAddedDevices.OfType<DrareDorDeviceModel>().Where(device => !device.CanBeRecorded || device.IsDranetiaDevice).ToList();


                        // Each device's DataStorageId is cleared first, so no stale value reaches
                        // the add call. It is set again only when the device can be recorded and
                        // the site accepts a storage ID in the add call.
                        foreach (var device in nonAddedDevices)
                        {
                            device.DataStorageId = null;
                            if (device.CanBeRecorded && _siteManager.SelectedSite.SupportsAddNewDeviceWithDataStorageId())
                            {
                                // On an NSM recorder, a device with an immersive data source keeps
                                // a null storage ID; it is still added, just not bound to the
                                // recorder.
                                if (mappedRecorder.StorageType == DataStorageType.NSM && device.DataSources.Any(dataSourceInfo => dataSourceInfo.IsImmersive))
                                {
                                    continue;
                                }

                                device.DataStorageId = mappedRecorder.StorageId;
                            }
                        }
                    }
                }

                // AddDevices hides this progress window in its finally block, so the window stays
                // open until that call ends.
                _globalWindowManager.ShowProcessWindow(PhoenixStrings.AddDeviceProgressTitle,
                                                      string.Format(PhoenixStrings.AddDeviceProgressMessage, _siteManager.SelectedSite.Name),
                                                      true,
                                                      action: async () =>
                                                      {
                                                          await AddDevices(nonAddedDevices, mappedRecorder);
                                                      });
            }
            catch (Exception e)
            {
                // Errors raised while validating, choosing the recorder or opening the progress
                // window end here with a generic failure dialog.
                Log.Error("Error occurred while adding device to Vx System.", e);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.UnknownConnectionFailedMessage);
            }
        }

        /// <summary>
        /// Adds the devices through whichever service is present. Afterward, only for a
        /// SerenityClientService on a site that cannot take a storage ID in the add call, it
        /// assigns each successfully added device to the recorder one by one. The result dialogs
        /// are shown in finally, so they appear even if adding throws.
        /// </summary>
        internal async System.Threading.Tasks.Task AddDevices(IList<DrareDorDeviceModel> devicesToAdd, DrareDorDataStorageModel mappedRecorder)
        {
            // Stays null if the add call throws, and the status dialog then receives null.
            IList<KeyValuePair<string, ServiceResponse>> failedDevices = null;
            List<string> failedAssignmentDevices = new List<string>();

            try
            {
                // The client service takes precedence; _serenityService is used only when the
                // client service is null.
                if (_clientService != null)
                {
                    var addDevicesResult = await _clientService.AddDevices(devicesToAdd);
                    failedDevices = addDevicesResult.ToList();
                }
                else
                {
                    var addDevicesResult = await _serenityService.AddDevices(devicesToAdd);
                    failedDevices = addDevicesResult.ToList();
                }

                var serenityClient = _clientService as SerenityClientService;
                // This is the counterpart of the step in Execute that writes the storage ID onto
                // each device. When the site supports a storage ID in the add call, the devices
                // already carry it and no separate assignment happens.
                if (mappedRecorder?.StorageId != null && serenityClient != null && !_siteManager.SelectedSite.SupportsAddNewDeviceWithDataStorageId())
                {
                    // assign devices to the selected recorder
                    foreach (var device in devicesToAdd)
                    {
                        // FirstOrDefault over key-value pairs returns a default pair with a null
                        // Key when nothing matches, so a device counts as added when its ID is not
                        // among the failed keys. Read-only recorders are skipped entirely.
                        if (device.AutoCommission && device.CanBeRecorded && !mappedRecorder.IsReadOnly
                            && failedDevices.FirstOrDefault(d => d.Key.Equals(device.ID)).Key != device.ID)
                        {
                            // The same NSM and immersive exclusion as in Execute.
                            if (mappedRecorder.StorageType == DataStorageType.NSM && device.DataSources.Any(dataSourceInfo => dataSourceInfo.IsImmersive))
                            {
                                continue;
                            }
                            var assignResult = await AssignDeviceToDataStorage(device.ID, mappedRecorder?.StorageId);
                            if (!assignResult)
                            {
                                // Names are collected rather than reported one at a time, so all
                                // assignment failures appear together in one dialog after the
                                // status dialog.
                                failedAssignmentDevices.Add(device.DisplayNameWithIP);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
            finally
            {
                // Runs first in finally whatever happened above, so the progress window is closed
                // before the result dialogs open.
                _globalWindowManager.HideProcessWindow();

                string errorMessage = null;
                _globalWindowManager.ShowAddDeviceStatusDialog(failedDevices,
                                                      PhoenixStrings.OperationFailureTitle,
                                                      errorMessage,
                                                      _siteManager.SelectedSite.Name,
                                                      mappedRecorder,
                                                      true);

                // Show failed device to recorder assignment list
                if (failedAssignmentDevices?.Any() == true)
                {
                    string errorMessages = string.Empty;
                    // Distinct keeps one bullet per name when the same display name was collected
                    // more than once.
                    failedAssignmentDevices = failedAssignmentDevices.Distinct().ToList();
                    failedAssignmentDevices.ForEach(deviceName =>
                    {
                        // Each name becomes its own bulleted line with a leading newline, so the
                        // list starts on a fresh line inside the formatted message.
                        errorMessages += Environment.NewLine + "•   " + deviceName;
                    });

                    // The recorder name is wrapped in bold tags for the dialog text.
                    var deviceRecorder = "<b>" + mappedRecorder?.DisplayNameWithHost + "</b>";
                    _globalWindowManager.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(PhoenixStrings.DeviceRecorderAssignmentErrorTitle,
                        string.Format(PhoenixStrings.DeviceRecorderAssignmentErrorMessage, deviceRecorder, errorMessages),
                        new DialogButtonDefaultCancel(PhoenixStrings.OkButton, null))
                        {
                            DialogWidth = 500
                        });
                }
            }
        }

        /// <summary>
        /// Returns true as soon as the assignment call succeeds, waiting one second between
        /// attempts. While the device reports it is initializing, up to 60 retries are allowed;
        /// other failures allow up to 5. An empty ID or a client that is not a
        /// SerenityClientService returns false without any call.
        /// </summary>
        private async Task<bool> AssignDeviceToDataStorage(string deviceId, string storageId)
        {
            int failedAttempts = 0;
            int initializingAttempts = 0;
            bool result = false;
            var retry = true;
            var deviceIdsToAssign = new List<string> { deviceId };
            SerenityClientService serenityClient = _clientService as SerenityClientService;
            if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(storageId) || serenityClient == null)
            {
                return false;
            }
            do
            {
                result = await serenityClient.AssignDeviceToDataStorage(storageId, deviceIdsToAssign);
                if (!result)
                {
                    var deviceIsBeingInitialized = await serenityClient.IsDeviceInitializingAsync(deviceId);
                    // The counters are post-incremented, so each comparison sees the old value.
                    // Initializing failures with counts 0 through 59 retry, and the 61st stops;
                    // other failures with counts 0 through 4 retry, and the 6th stops. Because the
                    // counters are independent, mixed failures can reach 65 retries, that is 66
                    // calls and about 65 seconds. Any answer other than true counts as an ordinary
                    // failure.
                    retry = deviceIsBeingInitialized == true ? initializingAttempts++ < 60 : failedAttempts++ < 5;
                    if (retry)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                    }
                }
            } while (!result && retry);
            return result;
        }

        /// <summary>
        /// Show recorder map selection window, and prompt the confirmation dialog accordingly
        /// </summary>
        /// <returns>Task<DrareDorDataStorageModel></returns>
        private async Task<DrareDorDataStorageModel> GetRecorderToAssignDevice(IList<DrareDorDeviceModel> nonAddedDevices)
        {
            // Prefers the client service when it implements ISerenityClientService and falls back
            // to the optional serenity service.
            MapDeviceRecorderWindowViewModel mapDeviceRecorderVM = new MapDeviceRecorderWindowViewModel(_clientService as ISerenityClientService ?? _serenityService);
            var hasImmersiveDevice = nonAddedDevices.Any(device => device.DataSources.Any(dataSourceInfo => dataSourceInfo.IsImmersive));
            var hasNonDranetiaDevice = nonAddedDevices.Any(device => !device.IsDranetiaDevice);
            // Any status other than OpenAuthentication counts as closed, which is the case the NSM
            // confirmation dialogs warn about.
            List<DrareDorDeviceModel> closedAuthenticatedCameras = nonAddedDevices.OfType<DrareDorDeviceModel>().Where(device => device.AuthenticationStatus != DeviceAuthenticationStatus.OpenAuthentication).ToList();
            var hasClosedAuthenticatedCameras = closedAuthenticatedCameras.Any();
            mapDeviceRecorderVM.Initialize(hasNonDranetiaDevice, hasClosedAuthenticatedCameras, hasImmersiveDevice, SiteRequiresVxSForThirdPartyCameras());
            // Recorders must be loaded before AvailableRecorders is inspected below.
            await mapDeviceRecorderVM.LoadCommand.ExecuteAsync(null);

            // With exactly one recorder it is used without the selection window. An NSM recorder
            // still asks for confirmation when the batch has closed-authentication or non-Dranetia
            // devices.
            if (mapDeviceRecorderVM.AvailableRecorders?.Count() == 1)
            {
                DrareDorDataStorageModel recorder = mapDeviceRecorderVM.AvailableRecorders?.FirstOrDefault();
                // Password-protected cameras on a lone NSM recorder always need confirmation, even
                // when all devices are Dranetia devices.
                if (hasClosedAuthenticatedCameras && recorder != null && recorder.StorageType == DataStorageType.NSM)
                {
                    return ShowAllNSMRecordersConfirmationDialog(nonAddedDevices) ? (recorder) : null;
                }

                // Trace: one NSM recorder and two Dranetia cameras with open authentication return
                // the recorder with no dialog. The same recorder with one added non-Dranetia
                // camera asks for confirmation and returns null if it is refused.
                return (nonAddedDevices.All(device => device.IsDranetiaDevice) || recorder == null || recorder.StorageType != DataStorageType.NSM
                            || ShowAllNSMRecordersConfirmationDialog(nonAddedDevices)) ? (recorder) : (null);
            }
            else if (mapDeviceRecorderVM.AvailableRecorders?.Count > 1
                     && mapDeviceRecorderVM.AvailableRecorders?.All(recorder => recorder.StorageType == DataStorageType.NSM) == true)
            {
                // With several recorders that are all NSM, the warning comes first and the
                // selection window opens only after confirmation; the window's result, which may
                // be null, is returned as is.
                return ShowAllNSMRecordersConfirmationDialog(nonAddedDevices, true) ? _globalWindowManager.ShowMapDeviceRecorderWindow(hasNonDranetiaDevice,
                                                                                                                                       hasClosedAuthenticatedCameras,
                                                                                                                                       hasImmersiveDevice,
                                                                                                      SiteRequiresVxSForThirdPartyCameras()) : null;
            }
            else if (mapDeviceRecorderVM.AvailableRecorders?.Count == 0)
            {
                // With no recorders, a batch made only of non-Dranetia devices on a site that
                // requires VxS cannot proceed. An information dialog is shown, and null stops the
                // request.
                if (nonAddedDevices.All(device => !device.IsDranetiaDevice) && SiteRequiresVxSForThirdPartyCameras())
                {
                    _globalWindowManager.ShowConfirmationDialog(
                                           new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                          PhoenixStrings.RecorderAssignmentForNonDranetiaNoRecorderExistMessage,
                                                          new DialogButtonDefault(PhoenixStrings.OkButton, null)));
                    return null;
                }
                else if (mapDeviceRecorderVM.AvailableRecorders?.Count == 0)
                {
                    // Otherwise a placeholder recorder labelled as none or assign later lets the
                    // request go on in place of a real recorder.
                    return new DrareDorDataStorageModel(PhoenixStrings.NoneOrAssignLaterLabel);
                }
            }


            // Reached when several recorders include at least one that is not NSM, or when
            // AvailableRecorders is null; the user picks a recorder in the selection window.
            return _globalWindowManager.ShowMapDeviceRecorderWindow(hasNonDranetiaDevice, hasClosedAuthenticatedCameras, hasImmersiveDevice, SiteRequiresVxSForThirdPartyCameras());
        }

        /// <summary>
        /// With no selected site this is false.
        /// </summary>
        private bool SiteRequiresVxSForThirdPartyCameras() => _siteManager.SelectedSite?.RequiresVxSForThirdPartyCameras() ?? false;

        /// <summary>
        /// Picks the dialog from the batch's mix of non-Dranetia and closed-authentication devices
        /// and returns true only when the dialog result is true. Batches where every device falls
        /// in one case get a dialog with only an OK button; mixed batches list the affected devices
        /// and offer Cancel and OK. multipleNSMRecorders switches the mixed messages to their
        /// all-NSM wording.
        /// </summary>
        private bool ShowAllNSMRecordersConfirmationDialog(IList<DrareDorDeviceModel> nonAddedDevices, bool multipleNSMRecorders = false)
        {
            string dialogMessage = null;
            bool? dialogResult = null;

            var nonDranetiaCameras = nonAddedDevices.Where(device => !device.IsDranetiaDevice).ToList();
            var closedAuthenticatedCameras = nonAddedDevices.OfType<DrareDorDeviceModel>().Where(device => device.AuthenticationStatus != DeviceAuthenticationStatus.OpenAuthentication).ToList();
            var hasClosedAuthenticatedCameras = closedAuthenticatedCameras.Any();
            // Every device in the batch is non-Dranetia.
            if (nonAddedDevices.Count == nonDranetiaCameras.Count)
            {
                dialogMessage = multipleNSMRecorders ? PhoenixStrings.RecorderAssignmentForNonDranetiaSelectionMessage : PhoenixStrings.RecorderAssignmentForNonDranetiaSelectionMessage;
                dialogResult = _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                    dialogMessage,
                                                    new DialogButtonDefault(PhoenixStrings.OkButton, null)));
            }
            else if (nonDranetiaCameras.Any())
            {
                // A mixed batch with at least one non-Dranetia device; when closed-authentication
                // devices are present, the message is about them rather than the non-Dranetia
                // ones.
                if (hasClosedAuthenticatedCameras)
                {
                    // Every device in the batch uses closed authentication.
                    if (nonAddedDevices.Count == closedAuthenticatedCameras.Count)
                    {
                        dialogMessage = multipleNSMRecorders ? PhoenixStrings.AddClosedDevicesToVxSystemErrorMessage : PhoenixStrings.AddClosedDevicesToVxSystemErrorMessage;
                        dialogResult = _globalWindowManager.ShowConfirmationDialog(
                            new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                            dialogMessage,
                                                            new DialogButtonDefault(PhoenixStrings.OkButton, null)));
                    }
                    else
                    {
                        // Only the closed-authentication devices are listed here, not the
                        // non-Dranetia ones.
                        string closedAuthenticatedCamDetails = string.Empty;
                        List<string> closedAuthenticatedCamsInfo = GetDeviceDetails(closedAuthenticatedCameras);
                        if (closedAuthenticatedCamsInfo?.Count > 0)
                        {
                            closedAuthenticatedCamsInfo = closedAuthenticatedCamsInfo.Distinct().ToList();
                            closedAuthenticatedCamsInfo.ForEach(deviceDetails =>
                            {
                                closedAuthenticatedCamDetails += Environment.NewLine + "•   " + deviceDetails;
                            });
                        }
                        dialogMessage = multipleNSMRecorders ? string.Format(PhoenixStrings.RecorderAssignmentForAllNSMMixedClosedAuthenticatedSelectionMessage, closedAuthenticatedCamDetails)
                            : string.Format(PhoenixStrings.RecorderAssignmentForMixedClosedAuthenticationSelectionMessage, closedAuthenticatedCamDetails);
                        dialogResult = _globalWindowManager.ShowConfirmationDialog(
                            new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                            dialogMessage,
                                                            new DialogButtonCancel(PhoenixStrings.CancelButton, null),
                                                            new DialogButtonDefault(PhoenixStrings.OkLabel, null)));
                    }
                }
                else
                {
                    // No device uses closed authentication, so the non-Dranetia devices are listed
                    // instead.
                    string nonDranetiaCamDetails = string.Empty;
                    List<string> nonDranetiaCamsInfo = GetDeviceDetails(nonDranetiaCameras);

                    if (nonDranetiaCamsInfo?.Count > 0)
                    {
                        nonDranetiaCamsInfo = nonDranetiaCamsInfo.Distinct().ToList();
                        nonDranetiaCamsInfo.ForEach(deviceDetails =>
                        {
                            nonDranetiaCamDetails += Environment.NewLine + "•   " + deviceDetails;
                        });

                    }
                    dialogMessage = multipleNSMRecorders ? string.Format(PhoenixStrings.RecorderAssignmentForAllNSMMixedSelectionMessage, nonDranetiaCamDetails)
                                                         : string.Format(PhoenixStrings.RecorderAssignmentForMixedSelectionMessage, nonDranetiaCamDetails);
                    dialogResult = _globalWindowManager.ShowConfirmationDialog(
                                                new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                dialogMessage,
                                                new DialogButtonCancel(PhoenixStrings.CancelButton, null),
                                                new DialogButtonDefault(PhoenixStrings.OkLabel, null)));
                }
            }
            else if (hasClosedAuthenticatedCameras && nonAddedDevices.Count == closedAuthenticatedCameras.Count && !nonDranetiaCameras.Any())
            {
                // Every device is Dranetia and every one uses closed authentication.
                dialogMessage = multipleNSMRecorders ? PhoenixStrings.AddClosedDevicesToVxSystemErrorMessage : PhoenixStrings.AddClosedDevicesToVxSystemErrorMessage;
                dialogResult = _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                    dialogMessage,
                                                    new DialogButtonDefault(PhoenixStrings.OkButton, null)));
            }
            else
            {
                // The remaining case: every device is Dranetia and only some, possibly none, use
                // closed authentication, so the listed details may be empty.
                string closedAuthenticatedCamDetails = string.Empty;
                List<string> closedAuthenticatedCamsInfo = GetDeviceDetails(closedAuthenticatedCameras);

                if (closedAuthenticatedCamsInfo?.Count > 0)
                {
                    closedAuthenticatedCamsInfo = closedAuthenticatedCamsInfo.Distinct().ToList();
                    closedAuthenticatedCamsInfo.ForEach(deviceDetails =>
                    {
                        closedAuthenticatedCamDetails += Environment.NewLine + "•   " + deviceDetails;
                    });
                }
                dialogMessage = multipleNSMRecorders ? string.Format(PhoenixStrings.RecorderAssignmentForAllNSMMixedClosedAuthenticatedSelectionMessage, closedAuthenticatedCamDetails)
                    : string.Format(PhoenixStrings.RecorderAssignmentForMixedClosedAuthenticationSelectionMessage, closedAuthenticatedCamDetails);

                dialogResult = _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.RecorderAssignmentWindowTitle,
                                                    dialogMessage,
                                                    new DialogButtonCancel(PhoenixStrings.CancelButton, null),
                                                    new DialogButtonDefault(PhoenixStrings.OkLabel, null)));
            }
            // Null and false both count as refusal.
            return (dialogResult == true);
        }

        private List<string> GetDeviceDetails(List<DrareDorDeviceModel> devices)
        {
            List<string> correspondingDeviceDetails = new List<string>();
            if (devices.Any())
            {
                devices.ForEach(device => correspondingDeviceDetails.Add(device.Name + " - " + device.HostAddress));
            }
            return correspondingDeviceDetails;
        }
    }
}
