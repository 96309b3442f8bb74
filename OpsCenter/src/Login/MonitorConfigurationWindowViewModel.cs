/*
 * Backs the monitor configuration window, where each monitor is bound to a decoder and given a
 * monitor number. Commands connect, disconnect, reboot or reset decoders through the decoder
 * factory and the maintenance service, and persist changes through the repository's Save. Property
 * changes on each MonitorConfig drive the validation. Decoder ids are checked for duplicates at
 * once, while monitor number edits are debounced and then checked for uniqueness, both locally and
 * in the system database. On close, the current configs are compared with the snapshot in
 * _originalMonitorConfigs, matched by TopLeft. Changed monitor numbers trigger the device and
 * monitor setup, and changed decoder settings set MustLogout.
 */
#region Imports

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading.Tasks;
using Communication.Services;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login.PostLoginChecks;
using Dranetia.Phoenix.UI.Login.Services;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

#endregion

namespace Dranetia.Phoenix.UI.Login
{
    public class MonitorConfigurationWindowViewModel : MonitorConfigurationViewModel
    {
        #region Fields

        /// <summary>
        /// Debounce window for monitor number edits. Only a value left unchanged this long reaches
        /// the uniqueness check.
        /// </summary>
        private static readonly TimeSpan MONITOR_NUMBER_CHANGED_DELAY = TimeSpan.FromMilliseconds(400);

        private readonly IGlobalWindowManager _windowMgr;
        private readonly MonitorConfigRepository _repo;
        private readonly IDecoderFactory _decoderFactory;
        private readonly IServiceClientFactory<IMaintenanceService> _maintenanceServiceFactory;
        private readonly IMessenger _messenger;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISecurityManager _securityManager;
        private readonly IConfigurationFileService _configFileService;
        private readonly IDispatcher _dispatcher;
        private readonly ISubject<int?> _monitorNumberChangedSubject;
        /// <summary>
        /// Display name passed to the installed-software helper by IsMirageInstalled. The lookup
        /// matches on this exact text.
        /// </summary>
        private readonly string MirageDriverDisplayName = "DemoForge Mirage Driver for TightVNC 2.0";
        private ISoftwareInstalledHelper _softwareInstalledHelper;
        private bool _acceptAllIncomingVideoEnabled;
        private bool _cancelEnabled;
        private bool _isSaving;
        /// <summary>
        /// Backing field for OldSelectedConfig. It is the last selection that passed validation,
        /// and a new selection is compared against it before it is accepted.
        /// </summary>
        private MonitorConfig _oldSelectedConfig;

        #endregion


        #region Constructor

        /// <summary>
        /// The commands are created before the per-config handlers are attached, because those
        /// handlers call RaiseCanExecuteChanged on RebootCommand and RestoreDefaultsCommand.
        /// </summary>
        public MonitorConfigurationWindowViewModel(IGlobalWindowManager windowMgr, MonitorConfigRepository repo, IDecoderFactory factory, IServiceClientFactory<IMaintenanceService> maintenanceServiceFactory
            , IMessenger messenger, IWorkspaceManager workspaceManager, ISecurityManager securityManager, IConfigurationFileService configFileService, IDispatcher dispatcher)
            :base(repo)
        {
            _windowMgr = windowMgr;
            _repo = repo;
            _messenger = messenger;
            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
            _configFileService = configFileService;
            _dispatcher = dispatcher;

            FinishCommand = new RelayCommand(ExecuteFinishCommand, CanExecuteFinishCommand);
            SelectionChangedCommand = new RelayCommand(ExecuteSelectionChangedCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
            ConnectCommand = new AsyncDelegateCommand<MonitorConfig>(ExecuteConnectCommand, CanExecuteConnectCommand);
            RebootCommand = new RelayCommand<MonitorConfig>(ExecuteRebootCommand, CanExecuteRebootCommand);
            RestoreDefaultsCommand = new RelayCommand<MonitorConfig>(ExecuteRestoreDefaultsCommand, CanExecuteRestoreDefaultsCommand);


            _decoderFactory = factory;
            _maintenanceServiceFactory = maintenanceServiceFactory;

            foreach (var config in MonitorConfigs)
            {
                config.ConnectionStateChanged += (s, e) =>
                {
                    NotifyPropertyChanged("AllMonitorsConnected");
                    NotifyPropertyChanged("AtLeastOneDecoderConnectedAndMirageDriverNotInstalled");
                    // Reboot and Restore defaults need a connected tombstone decoder; MvvmLight 5's RelayCommand is told.
                    _dispatcher.Dispatch(RebootCommand.RaiseCanExecuteChanged);
                    _dispatcher.Dispatch(RestoreDefaultsCommand.RaiseCanExecuteChanged);
                };
                config.PropertyChanged += config_PropertyChanged;
                // A decoder the factory already holds, for example from an earlier opening of the
                // window, is shown as Connected without reconnecting it.
                if (factory.IsDecoderConnected(config.MonitorId))
                {
                    config.ConnectionState = ConnectionState.Connected;
                }
            }

            var firstconfig = MonitorConfigs.FirstOrDefault();
            if (firstconfig != null)
            {
                // Running the DecoderId branch once flags duplicate decoder ids across all configs
                // before the window shows. That branch does not use SelectedConfig, so calling it
                // before SelectedConfig is assigned is fine.
                config_PropertyChanged(firstconfig, new PropertyChangedEventArgs(nameof(firstconfig.DecoderId)));
            }

            SelectedConfig = firstconfig;
            // Both selections start on the same config, so the first SelectionChangedCommand
            // validates the move away from it.
            OldSelectedConfig = SelectedConfig;

            // Accept-all-video is offered only when logged into a system and the selected config
            // has a monitor number. With no configs, SelectedConfig is null, so the comparison
            // fails and the option stays off.
            AcceptAllIncomingVideoEnabled = IsConnectedToSystem && SelectedConfig?.MonitorNumber != null;

            //Monitor Number Validation setup
            _monitorNumberChangedSubject = new Subject<int?>();
            // Number edits are debounced: only the last value within 400 ms triggers the
            // uniqueness check, so typing "12" queries once, not for "1" and then "12". The check
            // runs on the UI thread through the dispatcher and then refreshes the Finish
            // button.
            _monitorNumberChangedSubject
                .Throttle(MONITOR_NUMBER_CHANGED_DELAY)
                .ObserveOn(ThreadPoolScheduler.Instance)
                .Subscribe(monitorNumber => _dispatcher.Dispatch(async () =>
                {
                    // CheckForUniqueMonitorNumbers sets or clears HasNonUniqueId, which
                    // CanExecuteFinishCommand reads. Finish therefore has to re-query after each
                    // check.
                    await CheckForUniqueMonitorNumbers();
                    FinishCommand.RaiseCanExecuteChanged();
                }));
        }

        #endregion


        #region Commands

        public RelayCommand FinishCommand { get; private set; }
        public RelayCommand SelectionChangedCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public AsyncDelegateCommand<MonitorConfig> ConnectCommand { get; private set; }
        public RelayCommand<MonitorConfig> RebootCommand { get; private set; }
        public RelayCommand<MonitorConfig> RestoreDefaultsCommand { get; private set; }


        /// <summary>
        /// For a tombstone decoder this toggles the connection: a Connected config is disconnected,
        /// and any other state is connected. For other options the decoder is always removed and
        /// added again.
        /// </summary>
        public async Task ExecuteConnectCommand(MonitorConfig config)
        {
            // VNC extra ports are reconciled with the repository before any decoder is added or
            // removed, so the service matches the configs being connected.
            ReconcileVncConfiguration();

            if (config.ConnectionOption != ConnectionOption.TombstoneDecoder)
            {
                //clean up and remove any current decoder
                await _decoderFactory.RemoveDecoder(config, true);
                await _decoderFactory.AddDecoder(config);
                // The state is set without checking that AddDecoder succeeded, so a non-tombstone
                // config reads Connected even if the add had no effect.
                config.ConnectionState = ConnectionState.Connected;   //Local Configuration, doesn't check for success
            }
            else
            {
                // The current state is read before it is overwritten with Connecting, because that
                // write would hide whether this call disconnects or connects.
                bool isDisconnecting = config.ConnectionState == ConnectionState.Connected;
                config.ConnectionState = ConnectionState.Connecting;

                NotifyPropertyChanged("IsAnyConnecting");
                if (isDisconnecting)
                {
                    await _decoderFactory.RemoveDecoder(config, true);
                    // After a disconnect the state becomes Lost, and Save persists it and disables
                    // Cancel.
                    config.ConnectionState = ConnectionState.Lost;
                    Save();
                }
                else
                {
                    try
                    {
                        if (!(await CheckTightVncServiceRunning()))
                        {
                            ErrorDialogViewModel errMsg = new ErrorDialogViewModel(
                                PhoenixStrings.TightVncNotEnabledErrorTitle,
                                PhoenixStrings.TightVncNotEnabledErrorMessage,
                                PhoenixStrings.TightVncNotEnabledErrorMessageHint,
                                maxWidth: 500
                            );

                            _windowMgr.ShowErrorDialog(errMsg);
                            // Throwing here routes this case into the catch below, so the config
                            // ends Failed with this exception as its ConnectionException. The
                            // error dialog has already been shown.
                            throw new InvalidOperationException("Cannot connect to a decoder if Tight VNC service is not running.");
                        }

                        await _decoderFactory.AddDecoder(config);
                        // The config is saved before its state is set to Connected, so a failure
                        // in AddDecoder leaves nothing saved from this attempt.
                        Save();

                        config.ConnectionState = ConnectionState.Connected;
                        _workspaceManager.ResetWindowsPerformanceWarning();

                        DecoderConnectedSuccessMessage = string.Format(PhoenixStrings.DecoderConnectedSuccessfully, config.DecoderId);
                    }
                    catch (Exception ex)
                    {
                        config.ConnectionState = ConnectionState.Failed;
                        config.ConnectionException = ex;
                        Log.DebugException(ex);
                    }
                    finally
                    {
                        // Sent after every connect attempt, whether it succeeded or failed. It is
                        // not sent on the disconnect path or for non-tombstone options.
                        _messenger.Send(new SystemUpdatesFinishedMessage());
                    }
                }
            }
            // IsAnyConnecting is raised again now that the config has left Connecting.
            // SelectedConfig is raised so bindings on it are refreshed.
            NotifyPropertyChanged("IsAnyConnecting");
            NotifyPropertyChanged("SelectedConfig");
        }

        /// <summary>
        /// A null config (nothing selected) disables Connect.
        /// </summary>
        public bool CanExecuteConnectCommand(MonitorConfig config)
        {
            if (config == null)
            {
                return false;
            }

            bool result;
            if (config.ConnectionOption == ConnectionOption.TombstoneDecoder)
            {
                // A tombstone config is blocked when it fails ValidateObject, or when it has a
                // duplicate id and is not Connected. For example, a Lost config with
                // HasNonUniqueId gives false. A Connected config with a duplicate id that passes
                // validation gives true, so it can still be disconnected.
                result = !((config.ConnectionState != ConnectionState.Connected && config.HasNonUniqueId) || !config.ValidateObject());
            }
            else
            {
                // A non-tombstone config can be connected only while it is not Connected.
                result = (config.ConnectionState != ConnectionState.Connected);
            }
            return result;
        }


        /// <summary>
        /// _cancelEnabled is set by edits to MonitorNumber or AcceptAllIncomingVideo and cleared by
        /// every Save.
        /// </summary>
        public bool CanExecuteCancelCommand()
        {
            return _cancelEnabled;
        }
        
        public async void ExecuteCancelCommand()
        {
            // Each snapshot entry is matched to a live config by TopLeft. Snapshot entries with no
            // matching config are skipped.
            foreach (var originalMonitorConfig in _originalMonitorConfigs)
            {
                var monitorConfig = MonitorConfigs.FirstOrDefault(mc => originalMonitorConfig.TopLeft == mc.TopLeft);
                if (monitorConfig != null)
                {
                    // The handler is detached first, so restoring MonitorNumber does not re-enable
                    // Cancel or queue another uniqueness check.
                    monitorConfig.PropertyChanged -= config_PropertyChanged;
                    monitorConfig.MonitorNumber = originalMonitorConfig.MonitorNumber;
                    monitorConfig.AcceptAllIncomingVideo = originalMonitorConfig.AcceptAllIncomingVideo;
                }
            }

            await CloseMonitorConfiguration();
        }

        public bool CanExecuteFinishCommand()
        {
            // Finish is disabled while any config has a duplicate monitor number, or while a
            // Finish is already running.
            return !MonitorConfigs.Any(mc => mc.HasNonUniqueId) && !IsSaving;
        }
        public async void ExecuteFinishCommand()
        {
            try
            {
                // Setting IsSaving also raises CanExecuteChanged, which greys out Finish until the
                // finally block clears it, including on the early return below.
                IsSaving = true;

                var uniqueConfigs = await CheckForUniqueMonitorNumbers();
                // A failed uniqueness check leaves the window open with the offending configs
                // flagged, and nothing is saved.
                if (uniqueConfigs == false)
                {
                    return;
                }

                ReconcileVncConfiguration();

                if (!AllMonitorsConnected)
                {
                    // When some monitors are not connected, the user is asked to confirm. The
                    // dialog's Finish button runs ExitConfiguration, which connects the
                    // non-tombstone configs and then closes.
                    ConfirmationDialogViewModel confirmation = new ConfirmationDialogViewModel(
                            PhoenixStrings.MonitorConfigExitConfirmTitle,
                            PhoenixStrings.MonitorConfigExitConfirmMessage,
                            new DialogButtonModel(
                                PhoenixStrings.MonitorConfigFinishButtonText, new RelayCommand(async () => await ExitConfiguration()),
                                shouldCloseWindowOnExecution: false
                            ),
                            new DialogButtonCancel(
                                PhoenixStrings.CancelButton
                            )
                        );

                    _windowMgr.ShowConfirmationDialog(confirmation);
                }
                else
                {
                    await CloseMonitorConfiguration();
                }

                // Save runs on both paths, after the close step or after the confirmation dialog
                // has been shown.
                Save();
            }
            finally
            {
                IsSaving = false;
            }
        }
        /// <summary>
        /// Rejects leaving a selection whose monitor number is a duplicate. If the old config is
        /// flagged after the check, the selection goes back to it. Leaving a valid config is
        /// allowed even when other configs are flagged.
        /// </summary>
        public async void ExecuteSelectionChangedCommand()
        {
            try
            {
                if (OldSelectedConfig != null && OldSelectedConfig != SelectedConfig)
                {
                    var valid = await CheckForUniqueMonitorNumbers();
                    // Only the previously selected config's flag matters here. With numbers 3, 3
                    // and 5, moving away from either config numbered 3 is reverted, while moving
                    // away from 5 is allowed.
                    if (!valid && OldSelectedConfig.HasNonUniqueId)
                    {
                        SelectedConfig = OldSelectedConfig;
                        return;
                    }

                    OldSelectedConfig = SelectedConfig;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        public async void ExecuteRebootCommand(MonitorConfig config)
        {
            // The dialog button sets this local. The check below therefore relies on
            // ShowConfirmationDialog returning only after the dialog has closed.
            bool reboot = false;

            _windowMgr.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(
                    PhoenixStrings.MonitorConfigSettingsRebootDialogTitle
                    , PhoenixStrings.MonitorConfigSettingsRebootDialogText
                    , new DialogButtonModel(
                        PhoenixStrings.MonitorConfigSettingsRebootText
                        , new RelayCommand(() => reboot = true)
                        , shouldCloseWindowOnExecution: false
                    )
                    , new DialogButtonCancel(
                        PhoenixStrings.CancelButton
                    )
                )
           );

            if (!reboot)
                return;
            
            ProgressDialogViewModel progressDialog =
                    new ProgressDialogViewModel(
                        PhoenixStrings.MonitorConfigSettingsRebootProgressDialogTitle
                        , PhoenixStrings.MonitorConfigSettingsRebootProgressDialogText
                        );

            try
            {
                // The progress dialog is shown before the reboot starts and is closed in finally,
                // whether or not the reboot succeeds.
                _windowMgr.ShowProgressDialog( progressDialog);
                await RebootDecoder(config);
            }
            finally
            {
                // RebootDecoder has set a final state, so IsAnyConnecting is raised for bindings
                // that still show Connecting.
                NotifyPropertyChanged("IsAnyConnecting");
                progressDialog.Close();
            }
        }
        public bool CanExecuteRebootCommand(MonitorConfig config)
        {
            // Reboot needs a non-null tombstone config that is connected. Connection state changes
            // re-evaluate this through the handlers attached in the constructor.
            return IsConnectedToTombstoneDecoder(config);
        }

        public async void ExecuteRestoreDefaultsCommand(MonitorConfig config)
        {
            bool restoreDefaults = false;

            // Same pattern as reboot: the button sets a local, which is read once
            // ShowConfirmationDialog returns.
            _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.MonitorConfigSettingsRestoreDialogTitle
                , PhoenixStrings.MonitorConfigSettingsRestoreDialogText
                , new DialogButtonModel(
                    PhoenixStrings.MonitorConfigSettingsRestoreButton,
                    new RelayCommand(() => restoreDefaults = true),
                    shouldCloseWindowOnExecution: false
                )
                , new DialogButtonCancel(PhoenixStrings.CancelButton)),
                (System.Windows.Window)null);

            if (restoreDefaults)
            {
                await RestoreDefaults(config);
            }
        }
        public bool CanExecuteRestoreDefaultsCommand(MonitorConfig config)
        {
            // Uses the same rule as reboot, so restoring defaults is offered only for a connected
            // tombstone decoder.
            return IsConnectedToTombstoneDecoder(config);
        }
        #endregion


        #region Visual Properties

        /// <summary>
        /// Gets or sets the old selected config - used for validating user's ability to switch his matring decoders
        /// </summary>
        public MonitorConfig OldSelectedConfig
        {
            // Set raises PropertyChanged only when the value actually changes.
            get { return _oldSelectedConfig; }
            set { Set(ref _oldSelectedConfig, value); }
        }

        /// <summary>
        /// Determines if configuration window is opened while logged into the IPDSA
        /// </summary>
        public bool IsConnectedToSystem => _workspaceManager?.CurrentUser?.GetType() != typeof(LocalUser);

        /// <summary>
        /// Assigned only in CloseMonitorConfiguration. It is true when any decoder option, state or
        /// id differs from the snapshot.
        /// </summary>
        public bool MustLogout { get; private set; }
        /// <summary>
        /// Returns true if any settings window is attempting to connect.
        /// </summary>
        public bool IsAnyConnecting => MonitorConfigs.Any(c => c.ConnectionState == ConnectionState.Connecting);

        /// <summary>
        /// Returns true if all of the settings windows are connected.
        /// </summary>
        public bool AllMonitorsConnected
        {
            get
            {
                if (MonitorConfigs.Count > 0)
                {
                    // An empty list gives false rather than the true that All would return on an
                    // empty sequence.
                    return MonitorConfigs.All(c => c.IsConnected);
                }
                return false;
            }
        }

        /// <summary>
        /// Determines if the mirage driver is not installed on machines older than windows 8
        /// </summary>
        public bool AtLeastOneDecoderConnectedAndMirageDriverNotInstalled
        {
            get
            {
                // Checked only before Windows 8. On Windows 8 or newer, or with the driver
                // present, or with no configs, the result is false without scanning.
                if (!WindowsVersion.IsOSWindows8OrNewer && !IsMirageInstalled() && MonitorConfigs.Count > 0)
                {
                    // For example, on an older Windows without the driver, one connected tombstone
                    // config makes this true, whatever state the other configs are in.
                    return MonitorConfigs.Any(c => c.IsConnected && c.ConnectionOption == ConnectionOption.TombstoneDecoder);
                }

                return false;
            }
        }


        /// <summary>
        /// Gets or sets whether iterates through software installed.
        /// </summary>
        public ISoftwareInstalledHelper SoftwareInstalledHelper
        {
            get
            {
                // Created on first use when none was assigned. An assigned helper replaces it.
                if (_softwareInstalledHelper == null)
                {
                    _softwareInstalledHelper = new SoftwareInstalledHelper();
                }
                return _softwareInstalledHelper;
            }
            set { _softwareInstalledHelper = value; }
        }

        /// <summary>
        /// setter for acceptallincomingvideoenabled
        /// </summary>
        public bool AcceptAllIncomingVideoEnabled
        {
            get { return _acceptAllIncomingVideoEnabled; }
            set { Set(ref _acceptAllIncomingVideoEnabled, value); }
        }

        /// <summary>
        /// Indicates whether the 'Finish' button should be enabled or not
        /// </summary>
        public bool IsSaving
        {
            get { return _isSaving; }
            private set
            {
                // Every change re-evaluates Finish, since CanExecuteFinishCommand reads IsSaving.
                Set(ref _isSaving, value);
                FinishCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion


        #region Functions

        /// <summary>
        /// Returns true when no config has a duplicate monitor number. Outside a system session it
        /// returns true at once and leaves the flags as they are.
        /// </summary>
        public async Task<bool> CheckForUniqueMonitorNumbers()
        {
            if (IsConnectedToSystem == false)
            {
                return true;
            }

            // All flags are cleared first, so each config's flag reflects only this check and not
            // an earlier one.
            ResetMonitorConfigUniqueFlags();

            string systemId = _securityManager.SerSystem?.ID;
            var config = _configFileService.LoadConfiguration(false);
            // Used below to tell this workstation's own monitor records apart from those of other
            // workstations.
            var workstationId = config.WorkstationId;

            var count = 0;
            foreach (var monitorConfig in MonitorConfigs)
            {
                //First check locally since it doesn't require DB access
                count = MonitorConfigs.Count(mc => mc.MonitorNumber == monitorConfig.MonitorNumber);

                // Configs without a number are never flagged, even when several of them are empty.
                if (monitorConfig.MonitorNumber != null)
                {
                    if (count > 1)
                    {
                        // A local duplicate is reported against this workstation's name, and the
                        // database is not queried for it.
                        HandleNonUniqueMonitorNumber(monitorConfig, config.WorkstationName);
                    }
                    else
                    {
                        //Next check using the DB
                        var monitor = await _securityManager.Repository?.Monitors?.GetMonitorByNumberAsync(systemId, monitorConfig.MonitorNumber.Value);
                        // A database match is a conflict only when it belongs to another device.
                        // The same number stored for this workstation is its own record.
                        if (monitor != null && monitor.DeviceId != workstationId)
                        {
                            HandleNonUniqueMonitorNumber(monitorConfig, monitor.Name);
                        }
                    }
                }
            }
            // The result is computed from the flags rather than tracked during the loop, so every
            // config is visited and flagged before it is returned.
            return !MonitorConfigs.Any(mc => mc.HasNonUniqueId);
        }

        /// <summary>
        /// Resets the configs unique flag and message before checking for unique matrix numbers
        /// </summary>
        private void ResetMonitorConfigUniqueFlags()
        {
            // Clears both the flag and its message, so the view shows no stale warning text.
            foreach (var monitorConfig in MonitorConfigs)
            {
                monitorConfig.HasNonUniqueId = false;
                monitorConfig.MonitorNumberNonUniqueText = string.Empty;
            }
        }
        private void HandleNonUniqueMonitorNumber(MonitorConfig monitorConfig, string workstationName)
        {
            monitorConfig.HasNonUniqueId = true;
            // The message names the workstation that holds the conflicting number: this one for
            // local duplicates, or the database monitor's name otherwise.
            monitorConfig.MonitorNumberNonUniqueText = string.Format(PhoenixStrings.MonitorConfigSettingsNonUniqueMonitorNumberText, workstationName);
        }

        private bool IsMirageInstalled()
        {
            return SoftwareInstalledHelper.IsInstalled(MirageDriverDisplayName);
        }

        /// <summary>
        /// The config shows Connecting while the reboot runs and Connected once it completes.
        /// </summary>
        public async Task RebootDecoder(MonitorConfig config)
        {
            try
            {
                config.ConnectionState = ConnectionState.Connecting;
                NotifyPropertyChanged("IsAnyConnecting");
                await _decoderFactory.RebootDecoder(config);
                config.ConnectionState = ConnectionState.Connected;
            }
            catch (Exception ex)
            {
                // On failure the config is marked Lost and its decoder removal is started without
                // being awaited, so the exception is only logged.
                config.ConnectionState = ConnectionState.Lost;
                _decoderFactory.RemoveDecoder(config, false).RunAsync();
                Log.WarnException(ex);
            }
        }

        /// <summary>
        /// A successful restore also removes the decoder and marks the config Lost, so the user
        /// must connect again. Save persists that state.
        /// </summary>
        private async Task RestoreDefaults(MonitorConfig config)
        {
            try
            {
                config.ConnectionState = ConnectionState.Connecting;
                NotifyPropertyChanged("IsAnyConnecting");

                await _decoderFactory.RestoreDecoderDefaults(config);
                await _decoderFactory.RemoveDecoder(config, true);

                config.ConnectionState = ConnectionState.Lost;
                Save();
                
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.MonitorConfigSettingsRestoreSuccessDialogTitle, PhoenixStrings.MonitorConfigSettingsRestoreSuccessDialogText,
                    new DialogButtonDefault(PhoenixStrings.OkButton)), (System.Windows.Window)null);
            }
            catch (Exception ex)
            {
                // The removal is started without being awaited, and the state is set right after
                // it. The user then sees the failure dialog.
                _decoderFactory.RemoveDecoder(config, true).RunAsync();
                config.ConnectionState = ConnectionState.Lost;
                Log.WarnException(ex);
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.MonitorConfigSettingsRestoreUnsuccessDialogTitle, PhoenixStrings.MonitorConfigSettingsRestoreUnsuccessDialogText,
                    new DialogButtonDefault(PhoenixStrings.OkButton)), (System.Windows.Window)null);
            }
            finally
            {
                // Runs after either dialog call, so bindings on IsAnyConnecting refresh whether
                // the restore succeeded or failed.
                NotifyPropertyChanged("IsAnyConnecting");
            }
        }

        private static bool IsConnectedToTombstoneDecoder(MonitorConfig config)
        {
            // Requires the config to be non-null, use the TombstoneDecoder option and be
            // connected. For example, a Connected config with another option gives false.
            return config != null && config.ConnectionOption == ConnectionOption.TombstoneDecoder && config.IsConnected;
        }

        private async Task ExitConfiguration()
        {
            // Only non-tombstone configs are connected here. Their connect calls are started
            // without awaiting before the window closes.
            foreach (var config in MonitorConfigs.Where(c => c.ConnectionOption != ConnectionOption.TombstoneDecoder))
            {
                ExecuteConnectCommand(config).RunAsync();
            }
            await CloseMonitorConfiguration();
        }


        private async Task CloseMonitorConfiguration()
        {
            // The device and monitor setup runs only in a system session, and only when at least
            // one monitor number differs from the snapshot.
            if (IsConnectedToSystem)
            {
                // Passing SetOriginalMonitorInConfig records the old number in each changed config
                // before the setup runs.
                if (CheckMonitorConfigValueChanged(MonitorNumberHasChanged, SetOriginalMonitorInConfig))
                {
                    var securitySystem = _securityManager.SerSystem;
                    var config = _configFileService.LoadConfiguration(false);
                    var workstationId = config.WorkstationId;
                    // The setup checker is resolved from the container and run against the current
                    // system and the current site's server address.
                    var checker = ViewModelLocator.Container.Resolve<DeviceAndMonitorSetup>();
                    var currentAddress = config.CurrentSite.ServerAddress;

                    await checker.Run(securitySystem, currentAddress);
                }
            }

            // Compared against the snapshot after any connects above. For example, a decoder that
            // went from Lost to Connected counts as changed and sets MustLogout.
            MustLogout = CheckMonitorConfigValueChanged(DecoderValueHasChanged);

            // The window is closed last, after the setup run and MustLogout are settled.
            await _windowMgr.CloseOpenedWindows<MonitorConfigurationWindow>(true);
        }

        private void SetOriginalMonitorInConfig(MonitorConfig originalMonitorConfig, MonitorConfig monitorConfig)
        {
            monitorConfig.OriginalMonitorNumber = originalMonitorConfig.MonitorNumber;
        }

        /// <summary>
        /// Any difference in option, state or decoder id counts as a change.
        /// </summary>
        private bool DecoderValueHasChanged(MonitorConfig originalMonitorConfig, MonitorConfig monitorConfig)
        {
            if (monitorConfig.ConnectionOption != originalMonitorConfig.ConnectionOption ||
                monitorConfig.ConnectionState != originalMonitorConfig.ConnectionState ||
                monitorConfig.DecoderId != originalMonitorConfig.DecoderId)
                return true;

            return false;
        }

        private bool MonitorNumberHasChanged(MonitorConfig originalMonitorConfig, MonitorConfig monitorConfig)
        {
            if (monitorConfig.MonitorNumber != originalMonitorConfig.MonitorNumber)
                return true;

            return false;
        }
        /// <summary>
        /// Applies func to each snapshot-and-live pair matched by TopLeft. Snapshot entries with no
        /// matching config are skipped. The action runs on every changed pair, not just the first,
        /// and the result is true if any pair differed.
        /// </summary>
        private bool CheckMonitorConfigValueChanged(Func<MonitorConfig, MonitorConfig, bool> func, Action<MonitorConfig, MonitorConfig> action = null)
        {
            bool originalMonitorNumberHasChanged = false;
            foreach (var originalMonitorConfig in _originalMonitorConfigs)
            {
                var monitorConfig = MonitorConfigs.FirstOrDefault(mc => originalMonitorConfig.TopLeft == mc.TopLeft);

                if (monitorConfig == null) continue;

                if (func(originalMonitorConfig, monitorConfig))
                {
                    action?.Invoke(originalMonitorConfig, monitorConfig);
                    originalMonitorNumberHasChanged = true;
                }
            }
            return originalMonitorNumberHasChanged;
        }

        /// <summary>
        /// Only IO and access errors are caught and shown as a save-failed dialog. Other exceptions
        /// propagate to the caller after the finally block.
        /// </summary>
        public void Save()
        {
            try
            {
                _repo.Save();
            }
            catch (IOException ex)
            {
                Log.DebugException(ex);

                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveFailedDialogTitle, PhoenixStrings.ConfigurationFileSaveFailedMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton)), (System.Windows.Window)null);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.DebugException(ex);

                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveFailedDialogTitle, PhoenixStrings.ConfigurationFileSaveFailedMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton)), (System.Windows.Window)null);
            }
            finally
            {
                // Cancel is disabled after every save attempt, successful or not, until
                // MonitorNumber or AcceptAllIncomingVideo changes again.
                _cancelEnabled = false;
                CancelCommand.RaiseCanExecuteChanged();
            }

            // These notifications are skipped when an uncaught exception leaves Save.
            NotifyPropertyChanged("AllMonitorsConnected");
            NotifyPropertyChanged("AtLeastOneDecoderConnectedAndMirageDriverNotInstalled");
        }

        void config_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A decoder id change can create or remove duplicates in other configs too, so every
            // config is re-flagged, not just the sender.
            if (e.PropertyName == nameof(MonitorConfig.DecoderId))
            {
                foreach (var monitorConfig in MonitorConfigs)
                {
                    //Can't be non unique if the connection option isnt tombstone
                    monitorConfig.HasNonUniqueId = !ConfigHasUniqueId(monitorConfig);
                }
            }
            else if (e.PropertyName == nameof(MonitorConfig.ConnectionOption))
            {
                // Reads SelectedConfig rather than the sender. Switching the selected config to
                // AlwaysConnected connects it at once, without awaiting.
                if (SelectedConfig?.ConnectionOption == ConnectionOption.AlwaysConnected)
                {
                    ExecuteConnectCommand(SelectedConfig).RunAsync();
                }
            }
            else if (e.PropertyName == nameof(MonitorConfig.MonitorNumber))
            {
                _cancelEnabled = true;
                // MvvmLight 5's RelayCommand is told; the CommandManager does not ask it again.
                CancelCommand.RaiseCanExecuteChanged();
                // Reads SelectedConfig rather than the sender, so this assumes number edits are
                // made on the selected config.
                AcceptAllIncomingVideoEnabled = SelectedConfig.MonitorNumber != null;
                if (!AcceptAllIncomingVideoEnabled)
                {
                    // Clearing the number also clears AcceptAllIncomingVideo, so an unnumbered
                    // monitor never keeps that setting.
                    SelectedConfig.AcceptAllIncomingVideo = false;
                }

                // Feeds the debounced pipeline set up in the constructor instead of checking
                // uniqueness on each keystroke.
                _monitorNumberChangedSubject.OnNext(SelectedConfig.MonitorNumber);
            }
            else if (e.PropertyName == nameof(MonitorConfig.AcceptAllIncomingVideo))
            {
                _cancelEnabled = true;
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Checks if the decoder id of the config is unique among other configs
        /// </summary>
        /// <param name="config">Monitor Config to check</param>
        /// <returns>True if unique, False otherwise</returns>
        private bool ConfigHasUniqueId(MonitorConfig config)
        {
            // Counts tombstone configs with the same decoder id. For a tombstone config the count
            // includes itself, so two tombstone configs both using id 7 give 2 and both are
            // flagged.
            return MonitorConfigs.Count(c => c.ConnectionOption == ConnectionOption.TombstoneDecoder && c.DecoderId == config.DecoderId) <= 1;
        }

        public void ReconcileVncConfiguration()
        {
            // Without any tombstone config the service is not called at all.
            if (_repo.MonitorConfigCollection.Count(c => c.ConnectionOption == ConnectionOption.TombstoneDecoder) == 0)
            {
                //no decoders with this extra port configuration
                return;
            }

            // The expected port settings are built from the repository's current configs and sent
            // to the maintenance service.
            var expectedExtraPortsConfiguration = _repo.GetVncExtraPortsConfigurationString();

            try
            {
                // Failures are logged and swallowed, so connect and finish go on even when the
                // ports could not be reconciled.
                _maintenanceServiceFactory.Run(service => service.ReconcileVncExtraPortsConfiguration(expectedExtraPortsConfiguration));
            }
            catch (ActionNotSupportedException ex)
            {
                Log.DebugException("Could not set VNC port configuration. Possibly wrong service version installed.", ex);
            }
            catch (Exception ex)
            {
                Log.DebugException("Could not set VNC port configuration.", ex);
            }
            
        }
        private async Task<bool> CheckTightVncServiceRunning()
        {
            bool success = false;

            try
            {
                // The service call runs on a thread pool thread.
                success = await Task.Run(() =>
                {
                    return _maintenanceServiceFactory.Run(service => service.CheckIsVncServiceRunning());
                });
            }
            catch (Exception ex)
            {
                // Any error gives false, which ExecuteConnectCommand treats the same as a stopped
                // service.
                Log.Info($"Error checking if TightVNC service is running.");
            }

            return success;
        }
        #endregion
    }
}
