/*
 * Runs after a successful login to reconcile this workstation's device record on the server with
 * the local configuration. Run resolves the workstation's IP once, syncs the stored site alias
 * with the system name, and then hands off to CheckSerenityDevice. That method keeps the first
 * existing device when its type matches the workstation mode and it belongs to the logged-in
 * system. It updates that device's IP, version and name, or else deletes it and creates a new one.
 * When the user lacks add-device permission, a modal login asks for other credentials and the
 * system they open is used instead. Failures surface as error dialogs rather than exceptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using System.Net;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.UI.Login
{
    public class PostLoginChecks
    {
        private readonly ICustomUiComponent _customUiComponent;
        private readonly INetworkInformation _networkInformation;
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly IVersionInformationProvider _versionInfoProvider;
        /// <summary>
        /// Sent as the Model of every device this class creates.
        /// </summary>
        private const string _opsCenterDeviceType = "VxOpsCenter";

        /// <summary>
        /// Set by Run and read by every later step that creates, updates or deletes devices by IP,
        /// so Run must precede them.
        /// </summary>
        private string _deviceIp;

        public PostLoginChecks(ICustomUiComponent customUiComponent, INetworkInformation networkInformation, ILoginManager loginManager, ISecurityManager securityManager, IVersionInformationProvider versionInfoProvider)
        {
            _customUiComponent = customUiComponent;
            _networkInformation = networkInformation;
            _loginManager = loginManager;
            _securityManager = securityManager;
            _versionInfoProvider = versionInfoProvider;
        }

        public Task Run(ISerSystem serSystem, string workstationId, string serverAddress)
        {
            // The LOCAL_ADMIN system skips every check and gets an already completed task.
            if (serSystem.ID == "LOCAL_ADMIN")
            {
                return Task.FromResult(false);
            }

            _deviceIp = _networkInformation.GetIP(serverAddress);

            // The alias update is synchronous and finishes before any device work starts.
            CheckSystemName(serSystem, serverAddress);

            return CheckSerenityDevice(serSystem, workstationId);
        }

        private void CheckSystemName(ISerSystem serSystem, string serverAddress)
        {
            // Only the first site whose server address matches is updated. Nothing is saved when
            // no site matches or the alias already equals the system name.
            var siteConfig = _loginManager.ConfigurationModel.Sites.FirstOrDefault(s => s.ServerAddress == serverAddress);
            if (siteConfig != null && siteConfig.ServerAlias != serSystem.Name)
            {
                siteConfig.ServerAlias = serSystem.Name;
                // The current site is updated separately so its alias stays in step with the
                // matching site entry when both share the address.
                if (_loginManager.ConfigurationModel.CurrentSite.ServerAddress == siteConfig.ServerAddress)
                {
                    _loginManager.ConfigurationModel.CurrentSite.ServerAlias = serSystem.Name;
                }
                _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
            }
        }

        /// <summary>
        /// These awaits sit outside the try block, so failures while listing devices or checking
        /// permission reach the caller of Run instead of an error dialog.
        /// </summary>
        private async Task CheckSerenityDevice(ISerSystem serSystem, string workstationId)
        {
            var devices = await serSystem.GetDevicesAsync(workstationId);
            ISerDevice device = null;
            var doesUserHaveAddDevicePermission = await serSystem.HasAddDevicePermission();

            // Only the first returned device is considered; any others are left untouched.
            if (devices.Any())
            {
                device = devices.First();
            }

            if (device != null)
            {
                // A device whose type contradicts the workstation mode is removed so a correctly
                // typed one can be created below. A UI client device conflicts with VideoWall
                // mode, and a monitor conflicts with Computer mode.
                if (device.DeviceType == DeviceType.VxUiClient && _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.VideoWall ||
                    device.DeviceType == DeviceType.Monitor && _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.Computer)
                {
                    await device.DeleteAsync();
                    device = null;
                }
                // The null check is needed because the mode check above may already have deleted
                // the device. A device registered under a different system is also dropped.
                if (device != null && !serSystem.ID.Equals(device.SystemId))
                {
                    await device.DeleteAsync();
                    device = null;
                }
            }

            try
            {
                // A surviving device is only refreshed; creation is reached only when none is
                // left.
                if (device != null)
                {
                    await EnsureDeviceIPAndNameMatchesCurrentIP(device);
                    return;
                }

                ISerSystem systemForNewDevice = serSystem;
                if (!doesUserHaveAddDevicePermission)
                {
                    var systemWithDeviceChangePermission = await ShowDeviceChangePermissionDialog(_loginManager.ConfigurationModel);
                    systemForNewDevice = systemWithDeviceChangePermission;
                    // A null system means the dialog was cancelled or the supplied credentials
                    // lacked permission. The error dialog then appears only in single-site
                    // configurations.
                    if (systemForNewDevice == null)
                    {
                        Log.Debug("Do not have permission to add Device");
                        if (!_loginManager.ConfigurationModel.UseMultipleSites)
                        {
                            ShowErrorDialog(PhoenixStrings.UserClientAdminUnknownRenameTitle, PhoenixStrings.UserClientAdminUnknownRenameText);
                        }
                    }
                }
                if (systemForNewDevice != null)
                {
                    await HandleDeviceAndMonitor(systemForNewDevice, workstationId);
                }
            }
            catch (SerenityException ex)
            {
                if (ex.Code == SerenityCode.Forbidden)
                {
                    ShowErrorDialog(PhoenixStrings.UserClientAdminUnauthorizedRenameTitle, PhoenixStrings.UserClientAdminUnauthorizedRenameText);
                }
                else if (ex.Code == SerenityCode.DevicesAlreadyExists)
                {
                    // The device already exists on the server, so the first UI or monitor device
                    // at this IP is deleted and the whole check runs again. If no such device is
                    // found, the method ends without a message.
                    var devicesFromCurrentClientIP = await serSystem.GetUIAndMonitorDevicesAsync(_deviceIp, true);
                    var deviceToBeDeleted = devicesFromCurrentClientIP.FirstOrDefault();
                    if (deviceToBeDeleted != null)
                    {
                        await deviceToBeDeleted.DeleteAsync();
                        await CheckSerenityDevice(serSystem, workstationId);
                    }
                }
                else
                {
                    LogAndDisplayUnknownError(ex);
                }
            }
            catch (Exception ex)
            {
                LogAndDisplayUnknownError(ex);
            }
        }

        private async Task<ISerSystem> ShowDeviceChangePermissionDialog(ConfigurationModel model)
        {
            var clientFactory = ViewModelLocator.Container.Resolve<ISerClientFactory>();
            var globalWindowManager = ViewModelLocator.Container.Resolve<IGlobalWindowManager>();
            var schedulerFactory = ViewModelLocator.Container.Resolve<ISchedulerFactory>();
            // Builds a separate login initializer so the dialog authenticates independently of the
            // session that is already logged in.
            var vm = new SharedDisplayLoginWindowViewModel(new LoginInitializer(_securityManager, globalWindowManager, clientFactory, _loginManager, schedulerFactory));
            var window = new SharedDisplayLoginWindow();
            window.DataContext = vm;
            window.Topmost = true;
            var isDialogResultCorrect = window.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true continues. Closing or
            // cancelling returns null.
            if (isDialogResultCorrect.HasValue && isDialogResultCorrect.Value)
            {
                var username = vm.Username;
                var password = vm.Password;
                return await GetSystemWithDeviceChangePermission(username, password, model);
            }
            return null;
        }

        /// <summary>
        /// Logs in with the given credentials and returns the resulting system only when it grants
        /// add-device permission; every other outcome yields null.
        /// </summary>
        private async Task<ISerSystem> GetSystemWithDeviceChangePermission(string username, string password, ConfigurationModel model)
        {
            var clientFactory = ViewModelLocator.Container.Resolve<ISerClientFactory>();
            var globalWindowManager = ViewModelLocator.Container.Resolve<IGlobalWindowManager>();
            var schedulerFactory = ViewModelLocator.Container.Resolve<ISchedulerFactory>();
            var _loginInitializer = new LoginInitializer(_securityManager, globalWindowManager, clientFactory, _loginManager, schedulerFactory);
            try
            {

                var serClient = await _loginInitializer.LoginWithProvidedCredentials(username, password, model);
                var sytem = await serClient.GetSystemAsync(true);
                if (await sytem.HasAddDevicePermission())
                {
                    return sytem;
                }
            }
            catch (Exception ex)
            {
                // Exceptions other than SerenityException are swallowed without logging and give
                // null.
                if (ex is SerenityException sex)
                {
                    Log.DebugException(sex);
                    // When the server demands a password reset, the change-password window is
                    // shown. The lookup is then retried with the new password, so each forced
                    // reset costs one more recursive attempt.
                    if (sex.HttpCode == HttpStatusCode.Forbidden && sex.Code == SerenityCode.ForceResetPassword)
                    {
                        var changePasswordVm = new ChangePasswordWindowViewModel(schedulerFactory, sex.SerenityError, username, model.CurrentSite.ServerAddress, true);
                        globalWindowManager.ShowChangePasswordWindow(changePasswordVm);

                        if (!string.IsNullOrEmpty(changePasswordVm.NewPassword))
                        {
                            var systemWithDevicePermission = await GetSystemWithDeviceChangePermission(username, changePasswordVm.NewPassword, model);

                            return systemWithDevicePermission;
                        }
                    }
                }
            }

            return null;
        }

        private async Task HandleDeviceAndMonitor(ISerSystem serSystem, string workstationId)
        {
            // All UI and monitor devices registered for this IP are deleted first so the new
            // device does not collide with stale entries.
            var devicesFromCurrentClientIP = await serSystem.GetUIAndMonitorDevicesAsync(_deviceIp, true);
            foreach (var deviceInServer in devicesFromCurrentClientIP)
            {
                await deviceInServer.DeleteAsync();
            }

            var serenityResponse = await CreateDevice(serSystem, workstationId);

            if (!serenityResponse)
            {
                ShowErrorDialog(PhoenixStrings.WorkstationModeAddDeviceErrorTitle, PhoenixStrings.WorkstationModeAddDeviceError);
            }
            // A monitor is created only in VideoWall mode and only after the device itself was
            // created. Both operands are plain bools, so the non-short-circuit & gives the same
            // result as &&.
            if ((_loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.VideoWall) & serenityResponse)
            {
                var monitor = await CreateOrUpdateMonitor(_loginManager.ConfigurationModel, serSystem);
                if (!monitor)
                {
                    ShowErrorDialog(PhoenixStrings.WorkstationModeAddMonitorErrorTitle, PhoenixStrings.WorkstationModeAddMonitorError);
                    Log.Debug("Unable to create monitor for device.");
                }
            }
        }

        /// <summary>
        /// Collects every needed change into one flag so the device is saved at most once. For
        /// example, an empty Version alone sets the flag, and a single SaveAsync call is returned.
        /// </summary>
        private Task<bool> EnsureDeviceIPAndNameMatchesCurrentIP(ISerDevice device)
        {
            var shouldUpdateDevice = false;
            if (!device.Ip.Equals(_deviceIp))
            {
                device.Ip = _deviceIp;
                shouldUpdateDevice = true;
            }

            if (String.IsNullOrEmpty(device.Version) || !device.Version.Equals(_versionInfoProvider.GetFormattedVersionForSerenity()))
            {
                device.Version = _versionInfoProvider.GetFormattedVersionForSerenity();
                shouldUpdateDevice = true;
            }

            // The name flows in one direction only. A configured workstation name overwrites the
            // device name, and only for UI client or monitor devices. An empty configured name is
            // instead filled from the device name and saved locally.
            if (!String.IsNullOrEmpty(_loginManager.ConfigurationModel.WorkstationName))
            {
                if (device.DeviceType == DeviceType.VxUiClient || device.DeviceType == DeviceType.Monitor)
                {
                    CheckAndSetName(device, _loginManager.ConfigurationModel.WorkstationName, ref shouldUpdateDevice);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(device.Name))
                {
                    _loginManager.ConfigurationModel.WorkstationName = device.Name;
                    _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
                }
            }

            if (shouldUpdateDevice)
            {
                return device.SaveAsync();
            }
            // With nothing changed, an already completed task is returned and the server is not
            // contacted.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Only ever sets the flag to true, so a change already recorded by the caller is never
        /// cleared.
        /// </summary>
        private void CheckAndSetName(ISerDevice device, string nameToCheck, ref bool shouldUpdateDevice)
        {
            if (!nameToCheck.Equals(device.Name))
            {
                device.Name = nameToCheck;
                shouldUpdateDevice = true;
            }
        }

        private async Task<bool> CreateDevice(ISerSystem serSystem, string workstationId)
        {
            // The workstation ID serves as both the device Id and its serial number. Computer mode
            // yields a UI client device, and any other mode yields a monitor.
            var serialNumberDevice = new SerNewDevice()
            {
                Name = _loginManager.ConfigurationModel.WorkstationName,
                Id = workstationId,
                SerialNumber = workstationId,
                DeviceType = _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.Computer ? DeviceType.VxUiClient : DeviceType.Monitor,
                Model = _opsCenterDeviceType,
                Ip = _deviceIp,
                Version = _versionInfoProvider.GetFormattedVersionForSerenity()
            };
            var response = await serSystem.AddDevice(serialNumberDevice);
            // A null response counts as failure.
            return response?.IsSuccess ?? false;
        }

        public Task<bool> CreateOrUpdateMonitor(ConfigurationModel model, ISerSystem serSystem)
        {
            // Passes the configured workstation ID, name and shared display number with a fixed
            // MonitorCell layout to the repository, which decides between create and update.
            return _securityManager.Repository.Monitors.CreateOrUpdateMonitor(serSystem as ISerSystemInternal, model.WorkstationId, model.WorkstationName, model.SharedDisplayModeNumber, CellLayout.MonitorCell);
        }

        private void ShowErrorDialog(string title, string text)
        {
            // Every error dialog from this class uses the same fixed width of 300.
            _customUiComponent.ShowErrorDialog(new ErrorDialogViewModel(title, text, width: 300d));
        }

        /// <summary>
        /// Logs at info level and always shows the generic unknown-rename message, whatever the
        /// exception was.
        /// </summary>
        private void LogAndDisplayUnknownError(Exception ex)
        {
            Log.InfoException(ex);
            var viewModel = new ErrorDialogViewModel(PhoenixStrings.UserClientAdminUnknownRenameTitle, PhoenixStrings.UserClientAdminUnknownRenameText, width: 300d);
            _customUiComponent.ShowErrorDialog(viewModel);
        }
    }
}
