/*
 * Backs a settings button for one device setting whose schema type is a file ID or a command, and
 * runs it against the devices selected at construction. The can-execute check blocks the button
 * while a run is active, when the setting is not writeable, and when several devices are selected
 * but the schema does not allow that. A file-ID run hashes a file the user picks, reuses it or
 * uploads it through the client service, then writes the returned ID into the setting values with
 * one SetConfig call. A command run sends each setting value in turn, optionally with a chosen
 * file, saves any file a device returns, and reports failed or unmatched devices in one dialog at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.ButtonTemplate
{
    public class ButtonTemplateViewModelBase : CommonViewModelBase
    {
        /// <summary>
        /// Upper bound on a generated file name's length, extension included, enforced by
        /// GenerateFileName.
        /// </summary>
        private const int MAX_FILENAME_LENGTH_WITH_EXT = 128;

        public RelayCommand ButtonCommand { get; }
        public string ButtonContent { get; }
        public bool IsVisible { get; }

        private bool _isEnabledForMultipleDevices = true;
        public bool IsMultipleDeviceSelectionSupported
        {
            get { return _isEnabledForMultipleDevices; }
            set { Set(ref _isEnabledForMultipleDevices, value); }
        }

        private bool _multipleDevicesSelected = false;
        public bool MultipleDevicesSelected
        {
            get { return _multipleDevicesSelected; }
            set { Set(ref _multipleDevicesSelected, value); }
        }

        /// <summary>
        /// Shown when the button is disabled; ButtonContent fills the placeholder in the localized
        /// format string.
        /// </summary>
        public string DisabledTooltip => string.Format(PhoenixStrings.SelectSingleDevice, ButtonContent);

        /// <summary>
        /// True while either run method is in progress. CanExecuteButtonCommand returns false while
        /// it is set, so a second click cannot start an overlapping run, and both run methods reset
        /// it in finally.
        /// </summary>
        private bool _isExecutingCommand;
        public bool IsExecutingCommand
        {
            get { return _isExecutingCommand; }
            set { Set(ref _isExecutingCommand, value); }
        }

        protected readonly DeviceSettingModel _deviceSetting;
        protected readonly IGlobalWindowManager _windowMgr;
        protected readonly IClientService _clientService;
        /// <summary>
        /// Devices chosen when the button was built; may be null, and each use here treats null as
        /// an empty selection.
        /// </summary>
        protected readonly IList<ICanConfig> _selectedDevices;

        public ButtonTemplateViewModelBase(DeviceSettingModel deviceSetting, bool isVisible, IGlobalWindowManager windowMgr, IClientService clientService, IList<ICanConfig> selectedDevices)
        {
            _deviceSetting = deviceSetting;
            _windowMgr = windowMgr;
            _clientService = clientService;
            _selectedDevices = selectedDevices;

            IsVisible = isVisible;

            ButtonContent = deviceSetting.Name;
            ButtonCommand = new RelayCommand(ExecuteButtonCommand, CanExecuteButtonCommand);

            IsMultipleDeviceSelectionSupported = deviceSetting.Schema.IsMultipleDeviceSelectionSupported;
            // Computed once from the list's count at construction; a null list counts as no
            // multiple selection.
            MultipleDevicesSelected = (selectedDevices != null) && (selectedDevices.Count > 1);
        }

        private bool CanExecuteButtonCommand()
        {
            // Example: a schema without multi-device support and three selected devices gives
            // false. A null list gives a null count, and null > 1 is false, so a null list does
            // not block the button.
            if (IsExecutingCommand || ((!_deviceSetting.Schema.IsMultipleDeviceSelectionSupported) && (_selectedDevices?.Count > 1)))
            {
                return false;
            }

            // Only FILE_ID and COMMAND settings can run, and both just require the setting to be
            // writeable; any other data type leaves the button disabled.
            switch (_deviceSetting.Schema.DataType)
            {
                case SchemaDataType.FILE_ID:
                    return CanExecuteFileIDDataType();

                case SchemaDataType.COMMAND:
                    return CanExecuteCommandDataType();

                default:
                    return false;
            }
        }

        private bool CanExecuteFileIDDataType()
        {
            return _deviceSetting.IsWriteable;
        }

        private bool CanExecuteCommandDataType()
        {
            return _deviceSetting.IsWriteable;
        }

        private void ExecuteButtonCommand()
        {
            // Dispatches on the same data type as CanExecuteButtonCommand; other types do nothing.
            switch (_deviceSetting.Schema.DataType)
            {
                case SchemaDataType.FILE_ID:
                    ExecuteFileIDDataType();
                    break;

                case SchemaDataType.COMMAND:
                    ExecuteCommandDataType();
                    break;
            }
        }

        /// <summary>
        /// Declared async void, so errors are caught inside: the body sits in try/catch and
        /// failures surface as an error dialog.
        /// </summary>
        private async void ExecuteFileIDDataType()
        {
            // Starts as every selected device ID; devices that have a setting value are removed
            // below, so the IDs that remain are selected devices this setting was not applied to.
            var selectedDevices = _selectedDevices?.Select(device => device.ID).ToList() ?? new List<string>();
            IsExecutingCommand = true;

            try
            {
                string defaultFileName = _windowMgr.ShowOpenFileDialog(ButtonContent, ".*", PhoenixStrings.AllFilesFilter, null);

                // If no path comes back from the open dialog, nothing is sent.
                if (defaultFileName.HasValue())
                {
                    FileInfo fi = new FileInfo(defaultFileName);
                    if (!fi.Exists)
                    {
                        throw new Exception($"The file {fi.FullName} does not exist.");
                    }

                    if (_deviceSetting.Schema.IsConfirm && !_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(ButtonContent, string.Format(PhoenixStrings.DeviceCommandConfirmation, ButtonContent),
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                        new DialogButtonModel(PhoenixStrings.OkButton))).GetValueOrDefault())
                    {
                        selectedDevices.Clear();
                        return;
                    }

                    string fileId = null;
                    FileInfoModel existingFile = null;
                    // The chosen path is stored as the setting's pending value before the upload.
                    _deviceSetting.DirtyValue = defaultFileName;
                    using (var dataStream = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read))
                    {
                        // The file's SHA-256, base64-encoded, is the key sent to the client
                        // service, so an identical file already on the server is reused by its
                        // FileId instead of being uploaded again.
                        var hash = SHA256.Create();
                        dataStream.Position = 0;
                        var computedHash = hash.ComputeHash(dataStream);
                        var encodedBase64 = Convert.ToBase64String(computedHash);
                        existingFile = await _clientService.GetFileInfo(encodedBase64);

                        if (existingFile?.FileId?.HasValue() == true)
                        {
                            fileId = existingFile.FileId;
                        }
                        else
                        {
                            // Hashing read the stream to its end; without this rewind AddFile
                            // would receive no data.
                            dataStream.Position = 0;
                            fileId = await _clientService.AddFile(encodedBase64, dataStream);
                        }
                    }

                    // Collects the values to write. If no file ID was obtained, no value is
                    // changed or sent, although devices are still removed from the pending list.
                    var units = new List<DeviceSettingValueModel>();
                    foreach (var setting in _deviceSetting.Values.Select(kvp => kvp.Value).ToList())
                    {
                        //De-queue this device from the list, we are handling that device
                        selectedDevices.Remove(setting.HostID);
                        if (fileId != null)
                        {
                            setting.Value = fileId;
                            units.Add(setting);
                        }
                    }

                    // SetConfig's failures plus the devices that had no setting value make up the
                    // error list; an empty list shows no dialog.
                    var failedResponses = await _clientService.SetConfig(units);
                    failedResponses.AddRange(selectedDevices);

                    if (failedResponses.Count > 0)
                    {
                        _windowMgr.ShowDeviceErrorDialog(
                            failedResponses,
                            string.Format(PhoenixStrings.CommandFailureTitle, ButtonContent),
                            string.Format(PhoenixStrings.CommandFailureMessage, ButtonContent),
                            true);
                    }
                }
                else
                {
                    selectedDevices.Clear();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                _windowMgr.ShowErrorDialog(string.Format(PhoenixStrings.CommandFailureTitle, ButtonContent), string.Format(PhoenixStrings.CommandFailureMessage, ButtonContent));
            }
            finally
            {
                IsExecutingCommand = false;
            }
        }

        /// <summary>
        /// Sends the command through each device's setting value one at a time, awaiting each call
        /// before starting the next.
        /// </summary>
        private async void ExecuteCommandDataType()
        {
            IList<KeyValuePair<string, ServiceResponse>> responses = new List<KeyValuePair<string, ServiceResponse>>();

            // Maps a config item to its parent device's ID when it has one, else to its own ID;
            // both the selection and the setting values go through it, so their IDs compare equal.
            Func<ICanConfig, string> getDeviceId = (config) => config.ParentDeviceID ?? config.ID;

            List<string> unSupportedDevices = _selectedDevices?.Select(getDeviceId).ToList() ?? new List<string>();

			var deviceSettingValues = _deviceSetting.Values.Select(kvp => kvp.Value).ToList();

            // Example: selected A and a child of P give [A, P]; if the setting has a value only
            // for A, unSupportedDevices ends as [P].
            unSupportedDevices.RemoveAll(deviceId => deviceSettingValues.Any(deviceSetting => getDeviceId(deviceSetting.ConfigItem) == deviceId));

            IsExecutingCommand = true;

            FileStream fileData = null;
            try
            {
                // A string default value means the command takes a file, and that string is passed
                // as the open dialog's filter. Any other default sends the command with no file.
                string defaultFilePath = _deviceSetting.Schema.DefaultValue as string;

                if (defaultFilePath != null)
                {
                    defaultFilePath = _windowMgr.ShowOpenFileDialog(ButtonContent, ".*", defaultFilePath, null);
                    if (defaultFilePath != null)
                    {
                        FileInfo fi = new FileInfo(defaultFilePath);
                        // A missing file leaves fileData null, so the command is still sent, only
                        // without a file.
                        if (fi.Exists)
                        {
                            fileData = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read);
                        }
                    }
                    else
                    {
                        // Clearing here keeps the finally block from showing the error dialog for
                        // a cancelled command.
                        unSupportedDevices.Clear();
                        return;
                    }
                }

                if (_deviceSetting.Schema.IsConfirm && !_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(ButtonContent, string.Format(PhoenixStrings.DeviceCommandConfirmation, ButtonContent),
                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                    new DialogButtonModel(PhoenixStrings.OkButton))).GetValueOrDefault())
                {
                    unSupportedDevices.Clear();
                    return;
                }

                foreach (var deviceSettingValue in deviceSettingValues)
                {
                    var deviceId = getDeviceId(deviceSettingValue.ConfigItem);
                    //De-queue this device from the list, we are handling that device
                    unSupportedDevices.Remove(deviceId);
                    if (fileData != null)
                    {
                        // The same open stream is assigned to every device's value; it is disposed
                        // only in the outer finally, after all devices are done.
                        deviceSettingValue.Value = fileData;
                    }

                    var result = await _clientService.SetConfig(deviceSettingValue);

                    if (result != null && result.IsSuccess)
                    {
                        // A successful result that carries a message or response data means the
                        // device returned a file to save.
                        if ((result.Message != null && !string.IsNullOrEmpty(result.Message)) || result.ResponseData != null)
                        {
                            string fileId = null;
                            try
                            {
                                Stream responseStream = result.ResponseData;
                                string suggestedName = result.ResponseDataFilename;
                                string suggestedFilter = result.ResponseDataSaveAsFilter ?? PhoenixStrings.AllFilesFilter;
                                // If the data or its name is missing, result.Message is used as
                                // the key to look up file info. A stream fetched this way keeps
                                // its FileId so the inner finally removes the server copy even
                                // when saving fails.
                                if (responseStream == null || suggestedName == null)
                                {
                                    var fileInfo = await _clientService.GetFileInfo(result.Message);
                                    if (suggestedName == null)
                                    {
                                        suggestedName = GenerateFileName(deviceSettingValue, fileInfo);
                                    }
                                    if (responseStream == null)
                                    {
                                        fileId = fileInfo.FileId;
                                        responseStream = await _clientService.GetFile(fileId);
                                    }
                                }
                                using (responseStream)
                                {
                                    if (responseStream != null)
                                    {
                                        //save it to file
                                        var filePath = _windowMgr.ShowSaveFileDialog(ButtonContent, ".*", suggestedFilter, suggestedName);
                                        // Cancelling the save dialog returns from the whole
                                        // method, so later devices are not sent the command; the
                                        // outer finally still runs.
                                        if (filePath.IsNullOrEmpty())
                                        {
                                            return;
                                        }

                                        using (var writeStream = new FileStream(filePath, FileMode.Create))
                                        {
                                            // Rewinds before copying, which needs a seekable
                                            // stream.
                                            responseStream.Position = 0;
                                            await responseStream.CopyToAsync(writeStream);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (fileId != null)
                                {
                                    await _clientService.RemoveFile(fileId);
                                }
                            }
                        }
                    }

                    // Recorded under the mapped device ID, whatever the result, for the final
                    // error check.
                    responses.Add(new KeyValuePair<string, ServiceResponse>(deviceId, result));
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                _windowMgr.ShowErrorDialog(string.Format(PhoenixStrings.CommandFailureTitle, ButtonContent), string.Format(PhoenixStrings.CommandFailureMessage, ButtonContent));
            }
            finally
            {
                if (fileData != null)
                {
                    fileData.Dispose();
                }
                IsExecutingCommand = false;

                // Runs after an exception or an early return as well, so partial results are still
                // reported; the cancel paths cleared unSupportedDevices so no dialog appears for
                // them.
                if (HasFailedResponse(responses) || unSupportedDevices.Count > 0)
                {
                    _windowMgr.ShowCommandErrorDialog(ButtonContent, responses, unSupportedDevices);
                }
            }
        }

        /// <summary>
        /// True when any recorded response has IsSuccess false; an empty list gives false.
        /// </summary>
        private bool HasFailedResponse(IList<KeyValuePair<string, ServiceResponse>> responses)
        {
            return responses.Any(response => !response.Value.IsSuccess);
        }

        /// <summary>
        /// Joins the generated name onto directory and passes the path through GetUniqueFilePath.
        /// </summary>
        private string GenerateFullFileName(string directory, DeviceSettingValueModel deviceSettingValue, FileInfoModel fileInfoModel)
        {
            string filename = GenerateFileName(deviceSettingValue, fileInfoModel);
            return Path.Combine(directory, filename).GetUniqueFilePath();
        }

        private string GenerateFileName(DeviceSettingValueModel deviceSettingValue, FileInfoModel fileInfoModel)
        {
            // Uses the server's file name only if it has a value; the result then goes through
            // GetSafeFilename.
            string newFileName = fileInfoModel.FileName.HasValue() ? fileInfoModel.FileName : null;


            newFileName = newFileName.GetSafeFilename();

            // Example: a 150-character name gives lengthToTrim 22 and keeps the first 128
            // characters. Because the cut is at the end, a trailing extension is the first thing
            // lost.
            if (newFileName.Length > MAX_FILENAME_LENGTH_WITH_EXT)
            {
                int lengthToTrim = newFileName.Length - MAX_FILENAME_LENGTH_WITH_EXT;
                newFileName = newFileName.Substring(0, newFileName.Length - lengthToTrim);
            }
            return newFileName;
        }
    }
}
