/*
 * Reconciles the server-side device record for this workstation, and that device's monitors, after
 * login. Run resolves the local IP used to reach the server and hands the workstation ID to
 * CheckSerenityDevice. CheckSerenityDevice deletes a device whose type does not fit the configured
 * workstation mode or whose system ID differs. It then either refreshes the remaining device's IP,
 * version, name and monitors, or creates a new device, asking for other credentials when the user
 * lacks add-device permission. The IP is kept in _deviceIp and read by the later create, clean-up
 * and update steps, so Run must come first. Server errors become error dialogs, and a
 * MonitorRefreshMessage is sent when the whole sequence finishes without throwing.
 */
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login.Components;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using StrideDevice = Dranetia.Serenity.Interfaces.DeviceType;

namespace Dranetia.Phoenix.UI.Login.PostLoginChecks
{
    /// <summary>
    /// As an ISystemCheck, Run receives the logged-in system and the server address it was reached
    /// at; all other methods are reached from there except the two public monitor helpers.
    /// </summary>
    public class DeviceAndMonitorSetup : ISystemCheck
    {
        private readonly ICustomUiComponent _customUiComponent;
        private readonly INetworkInformation _networkInformation;
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly IVersionInformationProvider _versionInfoProvider;
        private readonly IMonitorConfigRepository _monitorConfigRepository;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Sent as the Model of every device this class creates.
        /// </summary>
        private const string _opsCenterDeviceType = "VxOpsCenter";
        /// <summary>
        /// Local IP toward the server, set in Run and read by the IP comparison, the clean-up of
        /// devices at this IP and device creation; null until Run has passed the local admin check.
        /// </summary>
        private string _deviceIp;

        public DeviceAndMonitorSetup(ICustomUiComponent customUiComponent,
                                    INetworkInformation networkInformation,
                                    ILoginManager loginManager,
                                    ISecurityManager securityManager,
                                    IVersionInformationProvider versionInfoProvider,
                                    IMonitorConfigRepository repo,
                                    IMessenger messenger)
        {
            _customUiComponent = customUiComponent;
            _networkInformation = networkInformation;
            _loginManager = loginManager;
            _securityManager = securityManager;
            _versionInfoProvider = versionInfoProvider;
            _monitorConfigRepository = repo;
            _messenger = messenger;
        }

        public Task Run(ISerSystem serSystem, string serverAddress)
        {
            // The local admin system gets no device or monitor work and no refresh message.
            if (serSystem.ID == "LOCAL_ADMIN")
            {
                return Task.CompletedTask;
            }

            // Resolved before any awaited work so every later step compares and writes the same
            // current address.
            _deviceIp = _networkInformation.GetIP(serverAddress);
            string workstationId = _loginManager.ConfigurationModel.WorkstationId;

            return CheckSerenityDevice(serSystem, workstationId);
        }

        private async Task CheckSerenityDevice(ISerSystem serSystem, string workstationId)
        {
            // Only the first device registered under this workstation ID is considered; any
            // further ones are ignored.
            IList<ISerDevice> devices = await serSystem.GetDevicesAsync(workstationId);
            ISerDevice device = null;
            // Read before any deletion, but only consulted below when no usable device is left.
            bool doesUserHaveAddDevicePermission = await serSystem.HasAddDevicePermission();
            if (devices.Any())
            {
                device = devices.First();
            }

            if (device != null)
            {
                // A device of the other mode's type is deleted so one of the right type is created
                // below; e.g. a shared-display device found while the config says normal mode is
                // removed. Devices of any other type are not touched by this check.
                if ((device.DeviceType == StrideDevice.MonitorAndUiDeviceSharedDisplay && _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.NormalMode) ||
                    (device.DeviceType == StrideDevice.MonitorAndUiDeviceSingleSite && _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.SharedDisplayMode))
                {
                    await device.DeleteAsync();
                    device = null;
                }

                if (device != null)
                {
                    // A device that belongs to a different system ID is also deleted, so a new one
                    // is created against the current system.
                    if (!serSystem.ID.Equals(device.SystemId))
                    {
                        await device.DeleteAsync();
                        device = null;
                    }
                }
            }

            try
            {
                if (device != null)
                {
                    // An existing device is updated in place: IP, version and name are saved
                    // first, then its monitors are reconciled according to the workstation mode.
                    await EnsureDeviceIPAndNameMatchesCurrentIP(device);
                    if (_loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.NormalMode)
                    {
                        await EnsureMonitorAreOkForNormalMode(device, serSystem);
                    }
                    else
                    {
                        await EnsureMonitorAreOkForSharedDisplay(device, serSystem);
                    }
                }
                else
                {
                    // With no device left, creation uses the logged-in system unless the user
                    // lacks add-device permission; then a second login is requested and that
                    // user's system is used instead.
                    var systemToUseToCreateMonitorAndDevice = serSystem;
                    if (!doesUserHaveAddDevicePermission)
                    {
                        systemToUseToCreateMonitorAndDevice = await ShowDeviceChangePermissionDialog(_loginManager.ConfigurationModel);

                        // Null means the dialog was cancelled, the login failed, the system was
                        // unlicensed or that user lacked permission too; nothing is created. The
                        // error dialog appears only outside multiple-site mode.
                        if (systemToUseToCreateMonitorAndDevice == null)
                        {
                            Log.Debug("Do not have permission to add Device");

                            if (!_loginManager.ConfigurationModel.UseMultipleSites)
                            {
                                ShowErrorDialog(PhoenixStrings.UserClientAdminUnknownRenameTitle, PhoenixStrings.UserClientAdminUnknownRenameText);
                            }
                        }
                    }

                    if (systemToUseToCreateMonitorAndDevice != null)
                    {
                        await HandleCreatingDeviceAndMonitor(systemToUseToCreateMonitorAndDevice, workstationId);
                    }
                }

                // Sent whether a device was updated, created or not created at all, as long as
                // nothing threw.
                _messenger.Send(new MonitorRefreshMessage());
            }
            catch (SerenityException ex)
            {
                // A device name already held by another device gets its own dialog; other Serenity
                // codes fall through to the branches below.
                if (ex.Code == SerenityCode.DeviceNameInUse)
                {
                    ShowErrorDialog(PhoenixStrings.UserClientAdminUnauthorizedRenameTitle, PhoenixStrings.UserClientAdminUnauthorizedRenameText);
                }
                else if (ex.Code == SerenityCode.DeviceIP)
                {
                    //This happens during the weird situation. User logins with a local device and anotherone with an MSA device. User spins a monitor to the server
                    //with the local device. And attempts to login with the MSA device. We try to fix the issue by pulling the device that spined the monitor down and deleting it.
                    //Then running start to username portion over again.
                    ISerDevice deviceFromAnotherMode = (await serSystem.GetUIAndMonitorDevicesAsync(_deviceIp, true)).FirstOrDefault();
                    // When the device holding this IP is found and deleted, the whole check runs
                    // again from the start. If none is found, the error ends here with no dialog
                    // and no refresh message.
                    if (deviceFromAnotherMode != null)
                    {
                        await deviceFromAnotherMode.DeleteAsync();
                        await CheckSerenityDevice(serSystem, workstationId);
                    }
                }
                else
                {
                    LogAndDisplayUnknownError(ex);
                }
            }
            catch (NonUniqueSerPropertyException ex)
            {
                // A non-unique property, such as a duplicate monitor number, gets the
                // duplicate-number dialog; any other exception is logged and gets the generic
                // dialog.
                LogAndDisplayDuplicateNumberError(ex);
            }
            catch (Exception ex)
            {
                LogAndDisplayUnknownError(ex);
            }
        }

        /// <summary>
        /// Shows a topmost modal login window backed by a new LoginInitializer. Only a true dialog
        /// result leads to a login with the entered username and password; closing it any other way
        /// returns null.
        /// </summary>
        private async Task<ISerSystem> ShowDeviceChangePermissionDialog(ConfigurationModel model)
        {
            var clientFactory = ViewModelLocator.Container.Resolve<ISerClientFactory>();
            var windowManager = ViewModelLocator.Container.Resolve<IGlobalWindowManager>();
            var schedulerFactory = ViewModelLocator.Container.Resolve<ISchedulerFactory>();
            var loginInitializer = new LoginInitializer(_securityManager, windowManager, clientFactory, _loginManager, schedulerFactory);
            SharedDisplayLoginWindowViewModel vm = new SharedDisplayLoginWindowViewModel(loginInitializer);

            SharedDisplayLoginWindow view = new SharedDisplayLoginWindow
            {
                DataContext = vm,
                Topmost = true
            };

            // ShowDialog blocks until the window closes; a null or false result counts as
            // cancelled.
            bool? result = view.ShowDialog();
            if (result.HasValue && result.Value)
            {
                string username = vm.Username;
                string password = vm.Password;
                return await GetSystemWithDeviceChangePermission(username, password, model);
            }
            return null;
        }

        /// <summary>
        /// Logs in with the given credentials and returns that system only when it is licensed and
        /// grants add-device permission. Every other outcome, including a failed login, returns
        /// null.
        /// </summary>
        private async Task<ISerSystem> GetSystemWithDeviceChangePermission(string username, string password, ConfigurationModel model)
        {
            var clientFactory = ViewModelLocator.Container.Resolve<ISerClientFactory>();
            var globalWindowManager = ViewModelLocator.Container.Resolve<IGlobalWindowManager>();
            var schedulerFactory = ViewModelLocator.Container.Resolve<ISchedulerFactory>();
            var loginInitializer = new LoginInitializer(_securityManager, globalWindowManager, clientFactory, _loginManager, schedulerFactory);
            try
            {
                ISerClient serClient = await loginInitializer.LoginWithProvidedCredentials(username, password, model);
                ISerSystem system = await serClient.GetSystemAsync(true);
                // A system refused for its licence keeps no session and gives no system.
                if (system?.IsLicensed == false)
                {
                    _securityManager.Repository?.ConnectionStore?.RemoveConnection(system.ID);
                    return null;
                }
                // A system that is licensed but lacks the permission falls through to the null
                // return below.
                if (await system.HasAddDevicePermission())
                {
                    return system;
                }
            }
            catch (Exception ex)
            {
                var serEx = ex as SerenityException;
                if (serEx != null)
                {
                    Log.DebugException(serEx);
                    // Only an expired-password rejection is recovered. The change-password window
                    // is shown, and if a new password was entered the whole lookup is retried with
                    // it. Other exceptions return null, and only Serenity exceptions are logged.
                    if (serEx.HttpCode == HttpStatusCode.Forbidden && serEx.Code == SerenityCode.PasswordExpired)
                    {
                        var vm = new ChangePasswordWindowViewModel(schedulerFactory, serEx.SerenityError,
                            username, model.CurrentSite.ServerAddress, isExpired: true);

                        globalWindowManager.ShowChangePasswordWindow(vm);

                        // check if username/password worked after change password 
                        if (!string.IsNullOrEmpty(vm.NewPassword))
                        {
                            return await GetSystemWithDeviceChangePermission(username, vm.NewPassword, model);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Deletes every UI-and-monitor device the system reports at this IP before adding the new
        /// one. Then the monitors are set up for the current mode, using the system passed in,
        /// which may be the second login's system.
        /// </summary>
        private async Task HandleCreatingDeviceAndMonitor(ISerSystem serSystem, string workstationId)
        {
            IList<ISerDevice> devices = await serSystem.GetUIAndMonitorDevicesAsync(_deviceIp, true);
            foreach (ISerDevice device in devices)
            {
                await device.DeleteAsync();
            }

            bool deviceCreated = await CreateDevice(serSystem, workstationId);
            // A failed AddDevice shows a dialog and skips all monitor setup.
            if (!deviceCreated)
            {
                ShowErrorDialog(PhoenixStrings.WorkstationModeAddDeviceErrorTitle, PhoenixStrings.WorkstationModeAddDeviceError);
            }
            else
            {
                // Shared-display mode creates or updates one monitor numbered by the configured
                // SharedDisplayModeNumber; a failure is shown and logged but not thrown.
                if (Equals(true, _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.SharedDisplayMode) &&
                    deviceCreated)
                {
                    bool monitorCreated = await CreateOrUpdateMonitorForSharedDisplay(_loginManager.ConfigurationModel, serSystem);
                    if (!monitorCreated)
                    {
                        ShowErrorDialog(PhoenixStrings.WorkstationModeAddMonitorErrorTitle, PhoenixStrings.WorkstationModeAddMonitorError);
                        Log.Debug("Unable to create monitor for device.");
                    }
                }

                // Normal mode fetches the device list again to get the device just added, then
                // reconciles its monitors against the local monitor configs.
                if (Equals(true, _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.NormalMode))
                {
                    IList<ISerDevice> currentDevices = await serSystem.GetDevicesAsync(workstationId);
                    ISerDevice device = null;
                    if (currentDevices.Any())
                    {
                        device = currentDevices.First();
                    }

                    await EnsureMonitorAreOkForNormalMode(device, serSystem);
                }
            }
        }

        /// <summary>
        /// Shared-display mode expects the device's first monitor to carry the config's
        /// SharedDisplayModeNumber; a null list or no monitor leaves everything as is. On a
        /// mismatch the newer side wins. E.g. monitor number 7 modified after the config's
        /// LastModified makes the config take 7 and save. An older or undated monitor is instead
        /// set back to the config's number and saved.
        /// </summary>
        private async Task EnsureMonitorAreOkForSharedDisplay(ISerDevice device, ISerSystem serSystem)
        {
            List<ISerMonitor> monitors = await device.GetMonitorsAsync();
            ISerMonitor monitor = monitors?.FirstOrDefault();
            int? sharedDisplayModeNumber = _loginManager.ConfigurationModel?.SharedDisplayModeNumber;
            if (monitor != null && monitor.Number != sharedDisplayModeNumber)
            {
                //Dont just change it because the shared display items get loaded off of the monitor number at startup.
                //Also dont want to change it for other workstations every time they login.
                //if the login is newer in time then we can save the monotor number and then
                //check if the other one is newer. If not no harm its just a number that is incorrect
                //we lose when we log out
                if (monitor.LastModified != null && monitor.LastModified > _loginManager.ConfigurationModel.LastModified)
                {
                    //This device is the last one to be login and has the last modified value for the monitor number
                    //Lets save it as our monitor number and use it as the source of truth
                    _loginManager.ConfigurationModel.SharedDisplayModeNumber = monitor.Number;
                    _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
                }
                else
                {
                    //This device has the wrong monitor number. It was not the last one to login
                    //and needs to by update with what the other device is using
                    monitor.Number = sharedDisplayModeNumber;
                    await monitor.SaveAsync();
                }
            }
        }

        //This will do follow if no device was spun
        //We will figure out what sub panes are open, update the monitors,
        //Create monitors for subpanes etc.

        //If a device is on the system with is IP
        //then there several possible scenarios
        //A local device has the ip. MSA sites exist
        //A MSA device exist. No local sites
        //An MSA device exist MSA sites exist
        private async Task EnsureMonitorAreOkForNormalMode(ISerDevice device, ISerSystem serSystem)
        {
            // Server monitors are matched to local monitor configs by number. Matched ones are
            // updated, unmatched server monitors are deleted, and configs with no server monitor
            // get a new one. Multiple-site mode skips all of this and clears monitors through
            // HandleMsaMode instead.
            List<ISerMonitor> monitors = await device.GetMonitorsAsync();
            MonitorConfigCollection monitorConfigs = _monitorConfigRepository.MonitorConfigCollection;
            if (_loginManager.ConfigurationModel.UseMultipleSites)
            {
                //With MSA mode MonitorAndUI Device can not deep link send video to monitors.
                await HandleMsaMode(monitors, monitorConfigs);
                return;
            }

            // Configs without a monitor number take no part; layouts come from the tabs that are
            // currently open for these numbers.
            IList<MonitorConfig> monitorConfigsWithNumbers = monitorConfigs.Where(mc => mc.MonitorNumber != null).ToList();
            IDictionary<int, CellLayout> monitorLayouts = GetLayoutForMonitors(monitorConfigsWithNumbers);

            List<MonitorConfig> noSerMonitorFound = new List<MonitorConfig>();
            foreach (MonitorConfig monitorConfig in monitorConfigsWithNumbers)
            {
                // A pending renumber keeps the old number in OriginalMonitorNumber, so the server
                // monitor is looked up by it. E.g. a config moved from 3 to 5 finds server monitor
                // 3, sets its Number to 5 and clears the original number.
                int? searchMonitorNumber = monitorConfig.MonitorNumber;
                if (monitorConfig.OriginalMonitorNumber != null)
                {
                    searchMonitorNumber = monitorConfig.OriginalMonitorNumber;
                }
                ISerMonitor serMonitor = monitors.Where(sm => sm.Number == searchMonitorNumber).FirstOrDefault();
                if (serMonitor != null)
                {
                    // Removing the match means only unclaimed monitors remain for the delete loop.
                    // A second config with the same lookup number finds nothing and lands in
                    // noSerMonitorFound.
                    monitors.Remove(serMonitor);
                    bool needsUpdate = false;
                    // The monitor name is kept equal to the device name.
                    if (!device.Name.Equals(serMonitor.Name))
                    {
                        serMonitor.Name = device.Name;
                        needsUpdate = true;
                    }

                    if (monitorConfig.OriginalMonitorNumber != null &&
                        (monitorConfig.MonitorNumber != monitorConfig.OriginalMonitorNumber))
                    {
                        // This Monitor Number was updated
                        serMonitor.Number = monitorConfig.MonitorNumber;
                        needsUpdate = true;
                        // Cleared only in memory; this method does not save the monitor config
                        // repository.
                        monitorConfig.OriginalMonitorNumber = null;
                    }

                    // The layout is synced only when an open tab supplied one for this number;
                    // otherwise the server's layout is left as it is.
                    if (monitorLayouts.ContainsKey(monitorConfig.MonitorNumber.Value))
                    {
                        CellLayout layout = monitorLayouts[monitorConfig.MonitorNumber.Value];
                        if (serMonitor.Layout != layout)
                        {
                            serMonitor.Layout = layout;
                            needsUpdate = true;
                        }
                    }

                    // One save covers the name, number and layout changes, and no save is made
                    // when nothing differed.
                    if (needsUpdate)
                    {
                        await serMonitor.SaveAsync();
                    }
                }
                else
                {
                    //no monitor found. Create it later and use the layoutcell dictionary to determine what the layout should be based on the MonitorNumber
                    noSerMonitorFound.Add(monitorConfig);
                }
            }

            //Deletes any monitors that are not associated with the subpanes the user has open
            //Subpane that are not open will be deleted. This could be a tad heavy but more accurate
            foreach (ISerMonitor monitor in monitors)
            {
                await monitor.DeleteAsync();
            }

            foreach (MonitorConfig monitorConfig in noSerMonitorFound)
            {
                //Create a monitor for the MonitorNumber that was in the monitor configuation, but no Ser monitor existed to mapped it.
                //this happens when the user as used an MSA mode, but has come back to normal mode
                if (monitorConfig.MonitorNumber.HasValue)
                {
                    // A new monitor takes a one-by-one layout unless an open tab supplies one for
                    // its number.
                    CellLayout layout = CellLayout.OneByOne;
                    if (monitorLayouts.ContainsKey(monitorConfig.MonitorNumber.Value))
                    {
                        layout = monitorLayouts[monitorConfig.MonitorNumber.Value];
                    }

                    await CreateMonitorForNormalMode(_loginManager.ConfigurationModel, serSystem, monitorConfig.MonitorNumber.Value, layout);
                }
            }
        }

        /// <summary>
        /// Multiple-site mode deletes every monitor of the device and clears the number and
        /// accept-all-incoming-video flag on every local config. It then saves the configs. A
        /// failed save is only logged, so the cleared values stay in memory unsaved.
        /// </summary>
        private async Task HandleMsaMode(List<ISerMonitor> monitors, MonitorConfigCollection monitorConfigs)
        {
            foreach (ISerMonitor monitor in monitors)
            {
                await monitor.DeleteAsync();
            }

            foreach (MonitorConfig monitorConfig in monitorConfigs)
            {
                monitorConfig.MonitorNumber = null;
                monitorConfig.AcceptAllIncomingVideo = false;
            }

            try
            {
                _monitorConfigRepository.Save();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Maps each monitor number to the cell layout of the tab the local monitor service returns
        /// for it; numbers with no tab are left out. Two configs with the same number make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private IDictionary<int, CellLayout> GetLayoutForMonitors(IList<MonitorConfig> monitorConfigsWithNumbers)
        {
            IDictionary<int, CellLayout> layoutPerMonitor = new Dictionary<int, CellLayout>();
            ILocalMonitorService localMonitorService = ViewModelLocator.Container.Resolve<ILocalMonitorService>();

            foreach (MonitorConfig monitorConfig in monitorConfigsWithNumbers)
            {
                if (monitorConfig.MonitorNumber.HasValue)
                {
                    TabViewModelBase vm = localMonitorService.GetTabViewModelForMonitorNumber(monitorConfig.MonitorNumber);
                    if (vm != null)
                    {
                        CellLayout layout = vm.GetCellLayout();
                        layoutPerMonitor.Add(monitorConfig.MonitorNumber.Value, layout);
                    }
                }
            }

            return layoutPerMonitor;
        }

        /// <summary>
        /// Brings the device's IP and version up to date and settles the workstation name, then
        /// saves the device once if anything changed; otherwise it returns an already completed
        /// false task.
        /// </summary>
        private Task<bool> EnsureDeviceIPAndNameMatchesCurrentIP(ISerDevice device)
        {
            bool shouldUpdateDevice = false;
            if (!device.Ip.Equals(_deviceIp))
            {
                device.Ip = _deviceIp;
                shouldUpdateDevice = true;
            }

            // An empty or different version string is replaced with the current formatted version.
            if (string.IsNullOrEmpty(device.Version) || !device.Version.Equals(_versionInfoProvider.GetFormattedVersionForSerenity()))
            {
                device.Version = _versionInfoProvider.GetFormattedVersionForSerenity();
                shouldUpdateDevice = true;
            }

            // A configured name wins and is copied onto the two monitor-and-UI device types. With
            // no configured name, the config takes the device's name instead and is saved.
            if (!string.IsNullOrEmpty(_loginManager.ConfigurationModel.WorkstationName))
            {
                if (device.DeviceType == StrideDevice.MonitorAndUiDeviceSharedDisplay || device.DeviceType == StrideDevice.MonitorAndUiDeviceSingleSite)
                {
                    CheckAndSetName(device, _loginManager.ConfigurationModel.WorkstationName, ref shouldUpdateDevice);
                }
            }
            else if (!string.IsNullOrEmpty(device.Name))
            {
                _loginManager.ConfigurationModel.WorkstationName = device.Name;
                _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
            }

            if (shouldUpdateDevice)
            {
                return device.SaveAsync();
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Through the ref flag this only ever sets shouldUpdateDevice, never clears it, so earlier
        /// changes still trigger the save.
        /// </summary>
        private void CheckAndSetName(ISerDevice device, string nameToCheck, ref bool shouldUpdateDevice)
        {
            if (!nameToCheck.Equals(device.Name))
            {
                device.Name = nameToCheck;
                shouldUpdateDevice = true;
            }
        }

        /// <summary>
        /// The device type follows the mode: normal mode gives a single-site device, any other mode
        /// a shared-display device. A null result counts as failure.
        /// </summary>
        private async Task<bool> CreateDevice(ISerSystem serSystem, string workstationId)
        {
            SerNewDevice newDevice = new SerNewDevice
            {
                Name = _loginManager.ConfigurationModel.WorkstationName,
                Id = workstationId,
                DeviceType = _loginManager.ConfigurationModel.WorkstationMode == WorkstationModeOption.NormalMode
                    ? StrideDevice.MonitorAndUiDeviceSingleSite
                    : StrideDevice.MonitorAndUiDeviceSharedDisplay,
                Model = _opsCenterDeviceType,
                Ip = _deviceIp,
                Version = _versionInfoProvider.GetFormattedVersionForSerenity()
            };

            ISerNewDeviceResult result = await serSystem.AddDevice(newDevice);
            return result?.IsSuccess ?? false;
        }

        /// <summary>
        /// Delegates to the monitor repository with a one-by-one layout; the system is cast with
        /// as, so one that is not ISerSystemInternal is passed as null.
        /// </summary>
        public Task<bool> CreateOrUpdateMonitorForSharedDisplay(ConfigurationModel model, ISerSystem serSystem)
        {
            return _securityManager.Repository.Monitors.CreateOrUpdateMonitor(serSystem as ISerSystemInternal,
                model.WorkstationId,
                model.WorkstationName,
                model.SharedDisplayModeNumber,
                CellLayout.OneByOne);
        }

        /// <summary>
        /// The catch covers only a NonUniqueSerPropertyException thrown while CreateMonitor is
        /// called, answering with the duplicate-number dialog and a false result.
        /// </summary>
        public Task<bool> CreateMonitorForNormalMode(ConfigurationModel model, ISerSystem serSystem, int monitorNumber, CellLayout layout = CellLayout.OneByOne)
        {
            try
            {
                return _securityManager.Repository.Monitors.CreateMonitor(serSystem as ISerSystemInternal,
                    model.WorkstationId,
                    monitorNumber,
                    model.WorkstationName,
                    layout);
            }
            catch (NonUniqueSerPropertyException ex)
            {
                LogAndDisplayDuplicateNumberError(ex);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Wraps title and text in an ErrorDialogViewModel and shows it through the UI component.
        /// </summary>
        private void ShowErrorDialog(string title, string text)
        {
            ErrorDialogViewModel errorDialog = new ErrorDialogViewModel(title, text, null, 300);
            _customUiComponent.ShowErrorDialog(errorDialog);
        }

        /// <summary>
        /// Logs at info level and shows the same title and text that the missing-permission case
        /// shows outside multiple-site mode.
        /// </summary>
        private void LogAndDisplayUnknownError(Exception ex)
        {
            Log.InfoException(ex);

            ErrorDialogViewModel serverDown = new ErrorDialogViewModel(PhoenixStrings.UserClientAdminUnknownRenameTitle,
                PhoenixStrings.UserClientAdminUnknownRenameText, null, 300);
            _customUiComponent.ShowErrorDialog(serverDown);
        }

        /// <summary>
        /// Logs at info level and shows the duplicate monitor number dialog.
        /// </summary>
        private void LogAndDisplayDuplicateNumberError(NonUniqueSerPropertyException ex)
        {
            Log.InfoException(ex);

            ErrorDialogViewModel vm = new ErrorDialogViewModel(PhoenixStrings.DuplicateMonitorNumberTitle,
    PhoenixStrings.DuplicateMonitorNumberText, null, 300);
            _customUiComponent.ShowErrorDialog(vm);
        }
    }
}
