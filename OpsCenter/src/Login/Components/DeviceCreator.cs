/*
 * Registers this workstation as a device on the connected system and removes it again.
 * CreateOrUpdateDevice first passes a permission gate. It then resolves the local address toward
 * the configured server and either keeps or updates the workstation's existing device, or deletes
 * it and any UI or monitor devices at that address before AddDevice creates a new one.
 * UserCanPerformDeviceChange and DeleteDevice can replace _securityManager.SerSystem by logging in
 * again. Every later call in the same method uses that replaced system. When AddDevice hits an
 * already-exists error, it asks the user whether to delete the conflicting device and try again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using Epp = Dranetia.Phoenix.Common.Components;
using DeviceType = Dranetia.Serenity.Interfaces.DeviceType;

namespace Dranetia.Phoenix.UI.Login.Components
{
    public class DeviceCreator
    {
        /// <summary>
        /// Model text stored on every device this class creates.
        /// </summary>
        private const string OPS_CENTER_DEVICE_TYPE = "Shared Display - VxOpsCenter";
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ISecurityManager _securityManager;
        private readonly LoginInitializer _loginInitializer;
        private readonly IVersionInformationProvider _versionInfoProvider;
        /// <summary>
        /// Key under which the workstation's device is looked up, created and deleted, and under
        /// which its monitor is registered.
        /// </summary>
        private readonly string _workstationId;

        public DeviceCreator(string workstationId, 
            IGlobalWindowManager windowManager, 
            ISecurityManager securityManager, 
            LoginInitializer loginInitializer,
            IVersionInformationProvider versionInfoProvider)
        {
            _workstationId = workstationId;
            _globalWindowManager = windowManager;
            _securityManager = securityManager;
            _loginInitializer = loginInitializer;
            _versionInfoProvider = versionInfoProvider;
        }

        /// <summary>
        /// Forwards the workstation id, name and shared-display mode number from the model to the
        /// repository and returns its task without awaiting it.
        /// </summary>
        public Task<bool> CreateOrUpdateMonitor(ConfigurationModel model)
        {
            return _securityManager.Repository.Monitors.CreateOrUpdateMonitor(_securityManager.SerSystem as ISerSystemInternal,  _workstationId, model.WorkstationName, model.SharedDisplayModeNumber);
        }

        /// <summary>
        /// Create/update the display - called from configuration and settings
        /// </summary>
        public async Task<bool> CreateOrUpdateDevice(ConfigurationModel model, bool updateDevice, DeviceType deviceType)
        {
            // Must run before the system is used below, since it may log in again and swap
            // _securityManager.SerSystem.
            if (!await UserCanPerformDeviceChange(model))
            {
                ShowFailedMessage(PhoenixStrings.WorkstationModeSharedDisplayUserLacksDeviceChangePermission, PhoenixStrings.WorkstationModeAddDeviceErrorTitle);
                return false;
            }

            // If no address is resolved, the method returns false without showing any message.
            var ip = new NetworkInformation().GetIP(model.CurrentSite.ServerAddress);
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            } 

            var existingDevices = await _securityManager.SerSystem.GetDevicesAsync(_workstationId);
            // Only the first device for the workstation id counts. If its type matches, it is kept
            // (renamed and re-addressed when updateDevice is true) and the method returns true
            // without touching other devices. If the type differs, it is deleted and a new device
            // is created.
            if (existingDevices.Any())
            {
                var existingDevice = existingDevices.FirstOrDefault();
                if (existingDevice.DeviceType == deviceType)
                {
                    if (updateDevice)
                    {
                        existingDevice.Name = model.WorkstationName;
                        existingDevice.Ip = ip.ToString();
                        await existingDevice.SaveAsync();
                    }

                    return true;
                }

                await existingDevice.DeleteAsync();
            }

            // Every UI or monitor device found at this workstation's address is deleted before the
            // new device is added.
            var uiAndMonitorDevices = await _securityManager.SerSystem.GetUIAndMonitorDevicesAsync(ip.ToString(), true);
            foreach (var device in uiAndMonitorDevices)
            {
                await device.DeleteAsync();
            }

            // The new device reuses the workstation id, so a later GetDevicesAsync(_workstationId)
            // finds it.
            var serNewDevice = new SerNewDevice
            {
                Name = model.WorkstationName,
                Id = _workstationId,
                DeviceType = deviceType,
                Model = OPS_CENTER_DEVICE_TYPE,
                Ip = ip.ToString(),
                Version = _versionInfoProvider.GetFormattedVersionForSerenity()
            };

            return await AddDevice(serNewDevice, model);
        }

        /// <summary>
        /// Logs in with the shared-mode credentials held in the model and deletes the workstation's
        /// device. Every exception is only logged, so callers cannot tell a failed delete from a
        /// successful one.
        /// </summary>
        public async Task DeleteDevice(ConfigurationModel model)
        {
            var username = model.SharedModeUsername;
            var password = model.SharedModePassword;
            try
            {
                // A null client skips the system swap, and the permission check then uses whatever
                // system is already connected.
                var client = await _loginInitializer.LoginWithProvidedCredentials(username, password, model);
                if (client != null)
                {
                    // Replaces the current system connection with the one for the shared-mode
                    // user; a system refused for its licence keeps no session and deletes nothing.
                    var system = await client.GetSystemAsync(true);
                    if (system?.IsLicensed == false)
                    {
                        _securityManager.Repository?.ConnectionStore?.RemoveConnection(system.ID);
                        return;
                    }
                    _securityManager.SerSystem = system;
                }
                // This check can still prompt for another login when the shared-mode user lacks
                // add-device permission.
                if (!await UserCanPerformDeviceChange(model))
                {
                    ShowFailedMessage(PhoenixStrings.WorkstationModeSharedDisplayUserLacksDeviceChangePermission, PhoenixStrings.WorkstationModeAddDeviceErrorTitle);
                    return;
                }

                if (_securityManager.SerSystem != null)
                {
                    // Only the first device registered under the workstation id is deleted.
                    var device = (await _securityManager.SerSystem.GetDevicesAsync(_workstationId)).FirstOrDefault();
                    if (device != null)
                    {
                        await device.DeleteAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Returns true unless adding fails. A SerenityException with any other code, or an
        /// already-exists error with no device found at the local address, is only logged, and the
        /// result stays true.
        /// </summary>
        private async Task<bool> AddDevice(ISerNewDevice serNewDevice, ConfigurationModel model)
        {
            var result = true;

            try
            {
                var device = await _securityManager.SerSystem.AddDevice(serNewDevice);

                // A null result and an unsuccessful result are both reported with the same error
                // dialog.
                if (device == null || !device.IsSuccess)
                {
                    ShowFailedMessage(PhoenixStrings.WorkstationModeAddDeviceError, PhoenixStrings.WorkstationModeAddDeviceErrorTitle);
                    result = false;
                }
            }
            catch (SerenityException ex)
            {
                if (ex.Code == SerenityCode.DeviceAlreadyExits)
                {
                    // The address is resolved again here, since the caller's value is not passed
                    // in.
                    var localIp = new NetworkInformation().GetIP(model.CurrentSite.ServerAddress);
                    var devices = await _securityManager.SerSystem.GetUIAndMonitorDevicesAsync(localIp.ToString(), true);
                    var serDevice = devices.FirstOrDefault();
                    if (serDevice != null)
                    {
                        // The dialog's commands complete the answer from callbacks; this method
                        // waits for it before returning. A dialog closed without a button gives no.
                        var answer = new TaskCompletionSource<bool>();
                        // Yes deletes the conflicting device and calls AddDevice again. That call
                        // can raise the same question, so the cycle repeats until an add succeeds,
                        // the user picks No, or an error sets false.
                        var closedByButton = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveFailedDialogTitle, PhoenixStrings.DeviceErrorText,
                            new DialogButtonModel(PhoenixStrings.YesButtonContent, new StrongActionRelayCommand(async _ =>
                            {
                                try
                                {
                                    await serDevice.DeleteAsync();
                                    answer.TrySetResult(await AddDevice(serNewDevice, model));
                                }
                                catch (Exception e)
                                {
                                    Log.DebugException(e);
                                    answer.TrySetResult(false);
                                }
                            }), null),
                            new DialogButtonModel(PhoenixStrings.NoButtonContent, new StrongActionRelayCommand(_ => answer.TrySetResult(false)), null)));
                        // TrySetResult ignores this when a button command has already set the
                        // answer.
                        if (closedByButton != true)
                        {
                            answer.TrySetResult(false);
                        }
                        // The answer from the dialog becomes this method's result.
                        result = await answer.Task;
                    }
                }
                // Logged on both branches, whether or not the user was asked.
                Log.DebugException(ex);
            }
            catch (Exception ex)
            {
                // Any other exception shows the generic add-device error and returns false.
                Log.DebugException(ex);
                ShowFailedMessage(PhoenixStrings.WorkstationModeAddDeviceError, PhoenixStrings.WorkstationModeAddDeviceErrorTitle);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Loops until a system is connected and it grants add-device permission. Each pass shows a
        /// modal login. OK logs in and checks again, and a failed login simply shows the dialog
        /// once more. Cancel returns false.
        /// </summary>
        private async Task<bool> UserCanPerformDeviceChange(ConfigurationModel model)
        {
            while (_securityManager.SerSystem == null || !await _securityManager.SerSystem.HasAddDevicePermission())
            {
                var loginWindowViewModel = new SharedDisplayLoginWindowViewModel(_loginInitializer);

                var loginDialog = new SharedDisplayLoginWindow();

                // Prefers an open LoginWindow as owner, then a ConfigureWorkstationWindow. If
                // neither exists, the owner is null.
                var owner = _globalWindowManager.GetOpenedWindows<LoginWindow>().FirstOrDefault() ??
                            (Window)Application.Current.Windows.OfType<ConfigureWorkstationWindow>().FirstOrDefault();

                // An owner that is not visible is dropped, so the dialog opens without one.
                if (owner != null && !owner.IsVisible)
                {
                    owner = null;
                }

                loginDialog.Owner = owner;
                loginDialog.DataContext = loginWindowViewModel;
                // Topmost keeps the login above other windows while it blocks.
                loginDialog.Topmost = true;
                var loginResult = loginDialog.ShowDialog();

                if (loginResult == true)
                {
                    var username = loginWindowViewModel.Username;
                    var password = loginWindowViewModel.Password;

                    await _loginInitializer.LoginAndInitializeSecurityManager(username, password, model);
                }
                else
                {
                    // The user presses escape so exit the loop.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null message shows nothing.
        /// </summary>
        private void ShowFailedMessage(string errorMessage, string title)
        {
            if (errorMessage != null)
            {
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(title, errorMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton)));
            }
        }
    }
}
