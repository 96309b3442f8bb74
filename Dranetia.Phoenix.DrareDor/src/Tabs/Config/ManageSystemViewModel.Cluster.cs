using Google.Protobuf.Collections;
using GongSolutions.Wpf.DragDrop;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Validation;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Components;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

using VxConfigStatus = Dranetia.Serenity.Interfaces.VxConfigStatus;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        private void RefreshVxClusterConfig(DrareDorVxClusterConfigModel clusterConfig, DrareDorVxClusterConfigModel clusterConfigCopy)
        {
            if (clusterConfig == null || clusterConfigCopy == null)
            {
                return;
            }

            RefreshVxClusterConfigMgTranscast(clusterConfig);

            if (HasMultipleCores)
            {
                clusterConfig.VxCoreVIP = CoreVIP;
            }
            else
            {
                clusterConfig.VxCoreVIP = string.Empty;
            }

            if (HasMultipleMediaGateways)
            {
                clusterConfig.VxMediaGatewayVIP = MediaGatewayVIP;
            }
            else
            {
                clusterConfig.VxMediaGatewayVIP = string.Empty;
            }
        }

        private bool CanExecuteRevertCommand(IHaveMaskedText maskedPassword)
        {
            if (IsSaveInProgress)
            {
                return false;
            }

            switch (_selectedTabType)
            {
                case SystemTabType.GENERAL_SETTINGS:
                    // A typed network password alone makes the tab revertable, even when no other
                    // general setting differs from the saved values.
                    return GeneralSettingsAreModified() || NetworkPathDetails.Password.Length > 0;
                case SystemTabType.LDAP:
                    return !LdapModel.Equals(_savedLdapModel);
                case SystemTabType.SMTP:
                    return !SmtpModel.Equals(_savedSmtpModel);
                case SystemTabType.DB_BACKUPS:
                    // A null DbBackups gives null, and null == false is false, so revert is
                    // disabled rather than throwing.
                    return DbBackups?.Equals(_savedDbBackups) == false;
                case SystemTabType.SMS:
                    // A typed auth token enables revert even if the rest of the SMS settings match
                    // the saved copy.
                    return !TwilioModel.Equals(_savedTwilioModel) || _smsAuthTokenProvider?.MaskedText?.Length > 0;
            }

            return false;
        }

        private async Task ExecuteRevertCommand(IHaveMaskedText password)
        {
            // The masked field is cleared before the tab-specific reload, so no typed secret
            // survives a revert.
            if (!string.IsNullOrEmpty(password?.MaskedText))
            {
                password.Clear();
            }

            switch (_selectedTabType)
            {
                case SystemTabType.GENERAL_SETTINGS:
                    await LoadGeneralSettingsConfig(true);
                    NetworkPathDetails.ClearNetworkPassword();
                    break;
                case SystemTabType.LDAP:
                    LdapModel = _savedLdapModel.Clone();
                    break;
                case SystemTabType.SMTP:
                    SmtpModel.Update(_savedSmtpModel);
                    // The obscured-password binding is refreshed by name, because Update copies
                    // into the existing instance instead of assigning a new one.
                    NotifyPropertyChanged("SmtpPasswordObscured");
                    break;
                case SystemTabType.DB_BACKUPS:
                    await LoadDbBackupConfig();
                    NotifyPropertyChanged("BackupPasswordObscured");
                    break;
                case SystemTabType.SMS:
                    TwilioModel.Update(_savedTwilioModel);
                    SmsAuthTokenHasValue = false;
                    NotifyPropertyChanged("SmsTwilioAuthTokenObscured");
                    break;
            }
        }

#if OTHER_VERSION // another version of ExecuteSaveCommand (the one in use is in ManageSystemViewModel.Save.cs); left out
        private async Task ExecuteSaveCommand(IHaveMaskedText password)
        {
            try
            {
                IsSaveInProgress = true;
                // Captured before any save step runs, so the tab's modified flag is cleared at the
                // end even if a step changed it.
                bool wasModified = TabActions.Modified(TabId.config);
                bool systemNameUpdated = false;
                bool noErrors = true;

                switch (_selectedTabType)
                {
                    case SystemTabType.GENERAL_SETTINGS:
                        {
                            bool updateSystemNameResult = false;
                            bool updateSystemDeviceNameResult = false;
                            bool updateConfigTimeResult = false;
                            bool updateBookmarksAutoUnlockResult = false;
                            // Null ConfigBookmark counts as not configurable. The update runs only
                            // for a valid configuration, so its result stays false otherwise.
                            if ((ConfigBookmark?.IsConfigurable ?? false) &&
                                ValidateConfigBookmark(ConfigBookmark))
                            {
                                updateBookmarksAutoUnlockResult = _serClient.UpdateBookmarksAutoUnlock(ConfigBookmark.IsAutoApproveOn);
                            }
                            if (ConfigTime.IsTimeConfigurable && ValidateConfigTime(ConfigTime))
                            {
                                updateConfigTimeResult = await _serClient.UpdateConfigTime(ConfigTime);
                            }

                            // The named-system update needs both the Get and Update actions
                            // enabled. Otherwise updateSystemNameResult stays false.
                            if (TabActions.MdsEnabled(ActionType.Get) && TabActions.MdsEnabled(ActionType.Update))
                            {
                                updateSystemNameResult = await _serClient.UpdateSystemName(SystemName, "Phoenix Site Name");
                            }
                            // The copy is taken before the name update calls below.
                            // HandleErrorMessage compares SystemName with it, so the name-error
                            // text is only reached if SystemName changes again while these calls
                            // are awaited.
                            _systemNameCopy = SystemName;

                            updateSystemDeviceNameResult = await _serClient.UpdateSystemDeviceName(SystemName);

                            var configServer = await _serClient.UpdateConfigServer(SystemName);

                            if (VxClusterConfig != null)
                            {
                                // The virtual addresses must be set into the config before it is
                                // sent, so a single-node layout sends an empty VIP.
                                RefreshVxClusterConfig(VxClusterConfig, VxClusterConfigCopy);
                                // Order matters: the export settings are updated first, then new
                                // nodes and gateways are added, and the cluster layout is set
                                // last, since it lists the nodes added before it.
                                var updateSystemGeneralSettingsResult = await UpdateVxClusterConfig(VxClusterConfig, VxClusterConfigCopy);
                                var addCoreConfigResponse = await AddNewCoresAndVxDb();
                                var addMediaGatewayResult = await AddNewMediaGateways();
                                var setNewClusterResult = await SetNewClusterConfig(VxClusterConfig);

                                // The wait runs only when a change to the cluster itself was
                                // accepted. An export-path update alone needs no wait.
                                if (addCoreConfigResponse?.IsSuccess == true ||
                                    addMediaGatewayResult == true ||
                                    setNewClusterResult?.IsSuccess == true)
                                {
                                    _windowMgr.ShowProcessWindow(PhoenixStrings.SavingVxSystemConfigurationMessage, initializeProgressMaximumAsUnknown: true);
                                    // Polls every 2000 ms for at most 900 attempts, so the wait
                                    // can last about 30 minutes before it gives up.
                                    var clusterConfigurationCompeted = await WaitForClusterConfigurationCompletion(2000, 900) == true;
                                    // A fixed 10 second pause after polling, before the process
                                    // window is hidden.
                                    await Task.Delay(10000);
                                    _ = _windowMgr.HideProcessWindowWithTimer();
                                    if (!clusterConfigurationCompeted)
                                    {
                                        // Leaves the switch early when the cluster did not finish,
                                        // so no error messages are shown and the reload below is
                                        // skipped. The modified-tab flag can still be cleared
                                        // afterwards.
                                        break;
                                    }
                                }

                                // Short-circuit: once noErrors is false, the cluster error handler
                                // is not called and shows no dialog.
                                noErrors = noErrors && HandleClusterConfigErrorMessages(addCoreConfigResponse, addMediaGatewayResult, setNewClusterResult, updateSystemGeneralSettingsResult);
                            }
                            else if (updateSystemDeviceNameResult)
                            {
                                // Handle the progress window for restarting system name changes immediately if there are no cluster updates requested
                                // Otherwise the progress window will be handled by the cluster config update logic
                                _windowMgr.ShowProcessWindow(PhoenixStrings.SavingVxSystemConfigurationMessage, initializeProgressMaximumAsUnknown: true);
                                await Task.Delay(10000);
                                _ = _windowMgr.HideProcessWindowWithTimer();
                            }

                            // Counts as updated only when both the named-system update and the
                            // device-name update succeed. If the name update was skipped because
                            // the Get and Update actions are not both enabled, no reload happens
                            // for a name change.
                            systemNameUpdated = systemNameUpdated || (updateSystemNameResult && updateSystemDeviceNameResult);

                            // Compares the time settings' DHCP flag with the flag on the saved
                            // directory-login model, not with a saved time model.
                            var ntpRestartRequired = updateConfigTimeResult && ConfigTime.IsDhcp != _savedLdapModel.IsDhcp;

                            // Short-circuit: when the cluster step already failed, this handler is
                            // not called, so general-settings errors go unreported in that save.
                            noErrors = noErrors && HandleErrorMessage(updateSystemNameResult, updateSystemDeviceNameResult, updateConfigTimeResult, updateBookmarksAutoUnlockResult, configServer);

                            if (systemNameUpdated || ntpRestartRequired)
                            {
                                await ReloadVxSystem();
                            }
                            
                            // A non-empty network password means export-path credentials were
                            // entered. After saving, settings are reloaded and the password is
                            // wiped so it does not stay in memory or keep the tab dirty.
                            if (NetworkPathDetails.Password.Length > 0)
                            {
                                await LoadGeneralSettingsConfig(true);
                                NetworkPathDetails.ClearNetworkPassword();
                            }
                            break;
                        }
                    case SystemTabType.LDAP:
                        // The masked password is copied into the model before cloning, so the
                        // saved snapshot includes it and later revert comparisons match.
                        LdapModel.bindPassword = password.MaskedText;
                        // The snapshot is taken before the server call, so a failed call still
                        // leaves the UI believing these values are saved.
                        _savedLdapModel = LdapModel.Clone();
                        await _serClient.SetNewLdapConfig(_savedLdapModel);
                        password.Clear();
                        break;
                    case SystemTabType.SMTP:
                        SmtpModel.password = password.MaskedText;
                        _savedSmtpModel = new DrareDorSmtpModel();
                        _savedSmtpModel.Update(SmtpModel);
                        // A non-zero return is treated as failure. The password field is then left
                        // filled and the obscured binding is not refreshed.
                        if (_serClient.UpdateSmtpConfig(SmtpModel) != 0)
                        {
                            _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderMaintenance, PhoenixStrings.ConfigTabMaintenanceErrorMessage);
                            break;
                        }
                        NotifyPropertyChanged("SmtpPasswordObscured");
                        password.Clear();
                        break;
                    case SystemTabType.SMS:
                        TwilioModel.authToken = password.MaskedText;
                        _savedTwilioModel = new DrareDorTwilioModel();
                        _savedTwilioModel.Update(TwilioModel);
                        switch (await _serClient.SetNewSmsConfig(new SmsConfiguration { twilioAccountSid = TwilioModel.accountSID, twilioAuthToken = TwilioModel.authToken, twilioFromNumber = TwilioModel.fromNumber, ignorePhoneNumbers = TwilioModel.ignorePhoneNumbers }))
                        {
                            case SmsConfigUpdateResultCode.Success:
                                // Success returns straight away, skipping the modified-tab reset
                                // at the end of the method. The finally block still clears
                                // IsSaveInProgress.
                                return;
                            // Every other result code falls through to the shared error dialog
                            // below.
                            case SmsConfigUpdateResultCode.FailUnavailable:
                                break;
                            default:
                                break;
                        }

                        _windowMgr.ShowErrorDialog(PhoenixStrings.TabTitle_SMS, PhoenixStrings.ConfigTabMaintenanceErrorMessage);
                        break;
                    case SystemTabType.DB_BACKUPS:
                        DbBackups.NetworkStoragePassword = password.MaskedText;
                        // Outside advanced frequency mode, the generation count is forced to
                        // MaxSlots, so every slot is kept.
                        DbBackups.GenerationCount = (DbBackups.IsBackupFrequencyAdvanced ? DbBackups.GenerationCount : DbBackups.MaxSlots);
                        _savedDbBackups = new DbBackupsModel();
                        _savedDbBackups.Update(DbBackups);
                        // flag is passed as false on this save path.
                        if (_serClient.SetDbBackupConfig(DbBackups, flag: false) != 0)
                        {
                            _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderMaintenance, PhoenixStrings.ConfigTabMaintenanceErrorMessage);
                            break;
                        }

                        NotifyPropertyChanged("BackupPasswordObscured");
                        password.Clear();
                        break;
                }

                if (systemNameUpdated || wasModified)
                {
                    TabActions.ModifiedTab(TabId.config, value: false);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while processing save command.", ex);
                // The full exception text, including the stack trace, is appended to the dialog
                // message.
                _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderMaintenance, PhoenixStrings.SaveErrorMessage + "\n" + ex);
            }
            finally
            {
                // Always reset, so CanExecuteRevertCommand stops returning false after any
                // failure.
                IsSaveInProgress = false;
            }
        }
#endif

        /// <summary>
        /// async void: exceptions must be caught here, because nothing awaits this handler and an
        /// escaped exception would reach the dispatcher.
        /// </summary>
        private async void ExecuteDbBackupLocationValidationCommand(IHaveMaskedText networkStoragePassword)
        {
            try
            {
                IsDbBackupLocationValidationInProgress = true;
                // An empty password is sent as null, so the storage check runs without
                // credentials.
                var password = networkStoragePassword.MaskedText == string.Empty ? null : networkStoragePassword.MaskedText;
                DbStorageValidationResult = await _serClient.CheckDbBackupStorageLocationAsync(DbBackups, password);
                if (DbStorageValidationResult)
                {
                    _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.VxBackupsLocationValidationTitleSuccess, string.Empty)
                    {
                        DialogStatus = DialogStatus.Success
                    });
                }
                else
                {
                    _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.VxBackupsLocationValidationTitleFailure,
                        PhoenixStrings.VxBackupsLocationValidationError)
                    {
                        DialogStatus = DialogStatus.Warning
                    });
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while validating database backup location.", ex);
            }
            finally
            {
                IsDbBackupLocationValidationInProgress = false;
            }
        }

        private async void ExecuteDeleteBackupCommand()
        {
            try
            {
                // The property is read once into a local, so the null check and the delete use the
                // same backup.
                DbBackupModel lastBackup = LastBackup;
                if (lastBackup != null)
                {
                    await _serClient.DeleteDbBackup(lastBackup);
                    // Reloaded after the delete so the last-backup display matches the server.
                    await LoadDbBackupConfig();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while attempting to delete database backup.", ex);
            }
        }

        private async void ExecuteUnscheduledBackupCommand(IHaveMaskedText networkStoragePassword)
        {
            try
            {
                await _serClient.ExecuteUnscheduledBackup();
                await LoadDbBackupConfig();
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while executing an unscheduled database backup.", ex);
            }
        }

        private void ShowSavingClusterConfiguration()
        {
            // The process window closes itself by polling IsSaveClusterConfigInProgress every 100
            // ms. SaveClusterConfiguration must reset the flag in finally or the window never
            // closes.
            _windowMgr.ShowProcessWindow(PhoenixStrings.SavingClusterConfigurationTitle, null, action: async delegate
            {
                while (IsSaveClusterConfigInProgress)
                {
                    await Task.Delay(100);
                }

                _windowMgr.HideProcessWindow();
            });
        }

#if OTHER_VERSION // another version of SaveClusterConfiguration (the one in use is in ManageSystemViewModel.CertificateAndReload.cs); left out
        internal async Task<bool?> SaveClusterConfiguration(bool showProcessWindow = true)
        {
            if (VxClusterConfig != null)
            {
                if (showProcessWindow)
                {
                    ShowSavingClusterConfiguration();
                }
                // Set after the window is shown. The polling delegate may check the flag first,
                // and if it is still false it closes the window at once.
                IsSaveClusterConfigInProgress = true;
                try
                {
                    RefreshVxClusterConfig(VxClusterConfig, VxClusterConfigCopy);
                    var addCoreConfigResponse = await AddNewCoresAndVxDb();
                    var addMediaGatewayResult = await AddNewMediaGateways();
                    var setNewClusterResult = await SetNewClusterConfig(VxClusterConfig);

                    // Here the export settings are updated after the layout is set, the reverse of
                    // the order in ExecuteSaveCommand.
                    var updateSystemGeneralSettingsResult = await UpdateVxClusterConfig(VxClusterConfig, VxClusterConfigCopy);
                    return HandleClusterConfigErrorMessages(addCoreConfigResponse, addMediaGatewayResult, setNewClusterResult, updateSystemGeneralSettingsResult);
                }
                catch (Exception ex)
                {
                    // On an exception the method returns false after the finally block. It returns
                    // null only if the handler result is null, which never happens, so callers see
                    // true or false.
                    Log.Error("Error occurred while saving cluster configuration.", ex);
                }
                finally
                {
                    IsSaveClusterConfigInProgress = false;
                }
            }
            // No cluster config, or an exception, both return false.
            return false;
        }
#endif

        private async Task<SerenityResponse> UpdateVxClusterConfig(DrareDorVxClusterConfigModel clusterConfig, DrareDorVxClusterConfigModel clusterConfigCopy)
        {
            SerenityResponse result = null;
            if (clusterConfig == null || clusterConfigCopy == null)
            {
                return result;
            }

            // A typed network password forces an update even when the export path is not
            // configurable or nothing else changed.
            if ((clusterConfig.IsExportPathConfigurable && ValidateConfigVxCluster(clusterConfig, clusterConfigCopy) && !clusterConfig.Equals(clusterConfigCopy)) || NetworkPathDetails.Password.Length > 0)
            {
                // The password is sent only when credentials are typed or the export target
                // changed. Otherwise the stored password on the server is not overwritten with an
                // empty value.
                if (NetworkPathDetails.Password.Length > 0 ||
                    clusterConfig.IsExportPathEnabled != clusterConfigCopy.IsExportPathEnabled ||
                    !string.Equals(clusterConfig.ExportPath, clusterConfigCopy.ExportPath) ||
                    !string.Equals(clusterConfig.ExportPathUserName, clusterConfigCopy.ExportPathUserName))
                {
                    clusterConfig.ExportPathPassword = NetworkPathDetails.Password;
                }
                result = await _serClient.UpdateConfigVxCluster(clusterConfig);
            }
            return result;
        }

        private async Task<ConfigResponse> AddNewCoresAndVxDb()
        {
            ConfigResponse configResponse = null;

            List<string> newCores = GetNewCores();
            List<string> newVxDbNodes = GetNewVxDbNodes();

            // Null is returned when there is nothing to add. The error handler treats null as no
            // failure.
            if (newCores.Any() || newVxDbNodes.Any())
            {
                configResponse = await _serClient.AddNewClusterNodes(newCores, newVxDbNodes);
                // configResponse is dereferenced without a null check here.
                if (configResponse.IsSuccess)
                {
                    // Once nodes are added, further core editing is turned off.
                    IsMultipleCoresEnabled = false;
                    foreach (ConfigurableHostModel core in MultipleCoreCollection)
                    {
                        // The same filter as GetNewCores, so exactly the nodes just sent are
                        // marked configured.
                        if (!core.IsConfigured && ValidateHost(core.HostAddress))
                        {
                            core.IsConfigured = true;
                        }
                    }
                    foreach (ConfigurableHostModel node in VxDatabaseCollection)
                    {
                        if (!node.IsConfigured && ValidateHost(node.HostAddress))
                        {
                            node.IsConfigured = true;
                        }
                    }
                }
            }
            return configResponse;
        }

        private async Task<ConfigResponse> SetNewClusterConfig(DrareDorVxClusterConfigModel clusterConfig)
        {
            if (clusterConfig == null)
            {
                return new ConfigResponse() { IsSuccess = false };
            }

            // GetNewCores is read again, so any node that AddNewCoresAndVxDb marked configured is
            // left out here. After a successful add, the list holds only the current core.
            List<string> allCores = GetNewCores();
            List<string> VxDbNodes = GetNewVxDbNodes();

            var mgTranscast = !string.IsNullOrWhiteSpace(clusterConfig.MgTranscast) ? clusterConfig.MgTranscast : DEFAULT_MGTRANSCAST;
            // The local core is always included, so allCores is never empty and Count > 1 means at
            // least one other core.
            allCores.Add(CoreIP); // Add current core to allCores
            // The enum is mapped between two namespaces. Any mode other than high availability
            // becomes high capacity.
            Dranetia.Serenity.Enums.ClusterAvailabilityMode availabilityMode = (clusterConfig.AvailabilityMode == ClusterAvailabilityMode.HIGH_AVAILABILITY) ? Dranetia.Serenity.Enums.ClusterAvailabilityMode.HIGH_AVAILABILITY : Dranetia.Serenity.Enums.ClusterAvailabilityMode.HIGH_CAPACITY;
            ConfigResponse newClusterConfigSetResult = await _serClient.SetNewClusterConfig(availabilityMode, allCores, VxDbNodes, mgTranscast, clusterConfig.VxCoreVIP, clusterConfig.VxMediaGatewayVIP);
            if (newClusterConfigSetResult?.IsSuccess == true)
            {
                // Status is reset to Unknown until polling reports the real state.
                clusterConfig.Status = VxConfigStatus.Unknown;
                if (allCores.Count > 1)
                {
                    IsMultipleCoresEnabled = false;
                }
                foreach (ConfigurableHostModel core in MultipleCoreCollection)
                {
                    if (!core.IsConfigured && ValidateHost(core.HostAddress))
                    {
                        core.IsConfigured = true;
                    }
                }
                foreach (ConfigurableHostModel node in VxDatabaseCollection)
                {
                    if (!node.IsConfigured && ValidateHost(node.HostAddress))
                    {
                        node.IsConfigured = true;
                    }
                }
            }
            return newClusterConfigSetResult;
        }

        /// <summary>
        /// A host is new when it is not yet configured and its address passes validation. Invalid
        /// entries are skipped silently.
        /// </summary>
        private List<string> GetNewCores()
        {
            List<string> newCores = new List<string>();
            foreach (ConfigurableHostModel core in MultipleCoreCollection)
            {
                if (!core.IsConfigured && ValidateHost(core.HostAddress))
                {
                    newCores.Add(core.HostAddress);
                }
            }
            return newCores;
        }

        private List<string> GetNewVxDbNodes()
        {
            List<string> newNodes = new List<string>();
            foreach (ConfigurableHostModel node in VxDatabaseCollection)
            {
                if (!node.IsConfigured && ValidateHost(node.HostAddress))
                {
                    newNodes.Add(node.HostAddress);
                }
            }
            return newNodes;
        }

        private async Task<bool?> AddNewMediaGateways()
        {
            bool? addMultipleMediaGatewaysResult = null;

            // Null means no gateway work was attempted: there are not multiple gateways and one is
            // already set up.
            if (HasMultipleMediaGateways)
            {
                addMultipleMediaGatewaysResult = await AddMultipleMediaGateways();
            }
            else if (!HasSingleMediaGateway)
            {
                addMultipleMediaGatewaysResult = await AddSingleMediaGateway();
            }

            return addMultipleMediaGatewaysResult;
        }

        private async Task<bool?> AddSingleMediaGateway()
        {
            bool? addMgResult = null;

            // An invalid address gives null, not false, so no gateway error is shown for it.
            if (ValidateHost(MediaGatewayHostAddress))
            {
                bool addMediaGatewayResult = await _serClient.AddMediaGatewayDevice(MediaGatewayHostAddress);
                addMgResult = addMediaGatewayResult;
                if (addMgResult == true)
                {
                    HasSingleMediaGateway = true;
                    // Slot 0 of the collection mirrors the single gateway, creating or overwriting
                    // it so the multi-gateway view stays consistent.
                    if (MultipleMediaGatewayCollection.Count <= 0)
                    {
                        MultipleMediaGatewayCollection.Add(new ConfigurableHostModel()
                        {
                            HostAddress = MediaGatewayHostAddress,
                            IsConfigurationRequired = true,
                            IsConfigured = true,
                        });
                    }
                    else
                    {
                        MultipleMediaGatewayCollection[0].HostAddress = MediaGatewayHostAddress;
                        MultipleMediaGatewayCollection[0].IsConfigurationRequired = true;
                        MultipleMediaGatewayCollection[0].IsConfigured = true;
                    }
                }
            }
            return addMgResult;
        }

        private async Task<bool?> AddMultipleMediaGateways()
        {
            bool? addMgResult = null;
            foreach (ConfigurableHostModel mg in MultipleMediaGatewayCollection)
            {
                if (!mg.IsConfigured && ValidateHost(mg.HostAddress))
                {
                    bool addMultipleMediaGatewaysResult = await _serClient.AddMediaGatewayDevice(mg.HostAddress);
                    // Null becomes true on the first call, so the result is the AND of every
                    // attempted add. It stays null if nothing was attempted.
                    addMgResult = addMgResult.GetValueOrDefault(true) && addMultipleMediaGatewaysResult;
                    if (addMultipleMediaGatewaysResult)
                    {
                        mg.IsConfigured = true;
                        // The first gateway that succeeds becomes the single gateway. Later
                        // successes turn off further multi-gateway editing.
                        if (HasSingleMediaGateway)
                        {
                            IsMultipleMediaGatewaysEnabled = false;
                        }
                        else
                        {
                            HasSingleMediaGateway = true;
                            MediaGatewayHostAddress = mg.HostAddress;
                        }
                    }
                }
            }
            return addMgResult;
        }

        private async Task<bool> WaitForClusterConfigurationCompletion(int delay, int maxAttempts)
        {
            for (var attemps = 0; attemps < maxAttempts; attemps++)
            {
                var response = await _serClient.GetConfigVxCluster();
                // Completion is checked before the error status, so a finished-but-errored
                // response counts as completed.
                if (!response.Pending)
                {
                    // The attempt counter starts at 0 and delay applies after each failed poll, so
                    // the total wait is about delay × maxAttempts ms.
                    return true;
                }
                if (response.Status == VxConfigStatus.Error)
                {
                    var errorMsg = PhoenixStrings.SetNewClusterConfigErrorMessage;
                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        errorMsg = response.ErrorMessage;
                    }

                    _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderGeneralSettings, errorMsg);
                    return false;
                }
                await Task.Delay(delay);
            }

            // Services did not complete within the maximum number of attempts
            return false;
        }

        private async Task ReloadVxSystem()
        {
            var originalSite = _siteManager.SelectedSite;
            // The local-network site is selected first, so the chosen site is not the active one
            // while it logs in again.
            _siteManager.SelectedSite = _siteManager.MasterList.Find(ViewContexts.LOCAL_NETWORK.ToString());
            originalSite.IsInitialSetupInProgress = true;
            var success = await _loginInitializer.LoginAndInitialize(originalSite);
            // On a failed login the local-network site stays selected.
            _siteManager.SelectedSite = success ? originalSite :_siteManager.MasterList.Find(ViewContexts.LOCAL_NETWORK.ToString());
        }

        private void ExecuteRevertCertificateCommand()
        {
            if (_windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RevertCertificateWindowTitle, PhoenixStrings.RevertCertificateMessage, new DialogButtonModel[2]
            {
                new DialogButtonCancel(PhoenixStrings.CancelButton),
                new DialogButtonDefault(PhoenixStrings.RevertButtonText)
            })).GetValueOrDefault())
            {
                // The reset runs inside the process window. RevertCertificate closes it itself on
                // both paths.
                _windowMgr.ShowProcessWindow(PhoenixStrings.RevertHttpsCertificateTitle, PhoenixStrings.RevertToDefaultLabel, action: async delegate
                {
                    await RevertCertificate();
                });
            }
        }

        private async Task RevertCertificate()
        {
            // After a reset the server changes certificate, so the tool waits for it with the
            // reconnect timer.
            if (await _serClient.ResetCertificate())
            {
                _windowMgr.HideProcessWindow();
                _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RevertHttpsCertificateTitle, PhoenixStrings.SuccessDefaultCertInstallMessage)
                {
                    DialogStatus = DialogStatus.Success
                });
                // A second process window is opened, and its delegate starts the reconnect timer.
                _windowMgr.ShowProcessWindow(PhoenixStrings.TryingToConnectVxSystemTitle, _siteManager.SelectedSite?.Name, null, action: delegate
                {
                    _systemReconnectCertTimer.Start();
                });
            }
            else
            {
                _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.FailedDialogTitle, PhoenixStrings.ResetCertificateErrorMessage));
                _windowMgr.HideProcessWindow();
            }
        }

        private void ExecuteInstallCertificateCommand()
        {
            string fileName = _windowMgr.ShowOpenFileDialog(PhoenixStrings.SelectHttpsCertificateTitle, PFX_CERT_EXT, PhoenixStrings.CertificateFilterText + "(*.pfx, *.p12)|*.pfx; *.p12;");
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                _windowMgr.ShowProcessWindow(PhoenixStrings.InstallHttpsCertificateTitle, PhoenixStrings.InstallingLabel, action: async delegate
                {
                    await InstallNewCertificate(fileName);
                });
            }
        }

        private bool CanExecuteLoadCertificateCommand()
        {
            return _securityManager.ServerCertificate != null;
        }

        private void ExecuteLoadCertificateCommand()
        {
            this.CertDetails = new CertDetailsViewModel(this._securityManager.ServerCertificate);
            if (this.CertDetails.LoadCertificate())
            {
                return;
            }
            _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.FailedDialogTitle, PhoenixStrings.FailedLoadCertMessage));
        }

#if OTHER_VERSION // another version of InstallNewCertificate (the one in use is in ManageSystemViewModel.CertificateAndReload.cs); left out
        private async Task InstallNewCertificate(string fileName)
        {
            int progress = 0;
            try
            {
                ProgressInfo progressInfo = new ProgressInfo();
                progressInfo.Progress = progress;
                _windowMgr.ReportProcessProgress(progressInfo);
                // The upload result is nullable. Null and Success == false are both treated as
                // upload failure.
                UploadResult? uploadResult = await _serClient.UploadNewCertificate(new string[1] { fileName });
                if (!uploadResult.HasValue || !uploadResult.GetValueOrDefault().Success)
                {
                    _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.FailedDialogTitle, PhoenixStrings.NewCertMessage));
                    _windowMgr.HideProcessWindow();
                }
                else
                {
                    progressInfo = new ProgressInfo();
                    // Progress only ever reaches 10, so the bar shows 0 and then 10 before the
                    // window closes.
                    progressInfo.Progress = progress + 10;
                    _windowMgr.ReportProcessProgress(progressInfo);
                    // After upload, ResetCertificate is called to apply the certificate, the same
                    // call the revert path uses.
                    if (await _serClient.ResetCertificate())
                    {
                        _windowMgr.HideProcessWindow();
                        _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.InstallHttpsCertificateTitle, PhoenixStrings.SuccessNewCertInstallMessage)
                        {
                            DialogStatus = DialogStatus.Success
                        });
                        _windowMgr.ShowProcessWindow(PhoenixStrings.TryingToConnectVxSystemTitle, _siteManager.SelectedSite?.Name, null, action: delegate
                        {
                            _systemReconnectCertTimer.Start();
                        });
                    }
                    else
                    {
                        _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.FailedDialogTitle, PhoenixStrings.ResetCertificateErrorMessage));
                        _windowMgr.HideProcessWindow();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Failure to install new server certificate from " + fileName + ".", ex);
                _ = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.FailedDialogTitle, PhoenixStrings.NewCertMessage));
                _windowMgr.HideProcessWindow();
            }
        }
#endif

        private void LoadCertificate()
        {
            CertDetails = new CertDetailsViewModel(_securityManager.ServerCertificate);
            CertDetails.LoadCertificate();
        }

        private bool HandleErrorMessage(bool updateSystemNameResult, bool updateSystemDeviceNameResult, bool updateConfigTimeResult, bool updateBookmarksAutoUnlockResult, ServerConfigUpdateResponseType updateConfigServer)
        {
            var errorString = string.Empty;

            if (!string.Equals(SystemName, _systemNameCopy))
            {
                if (!updateSystemNameResult)
                {
                    errorString = PhoenixStrings.SaveSystemNameErrorMessage;
                }
                else if (!updateSystemDeviceNameResult)
                {
                    errorString = PhoenixStrings.SaveSystemDeviceNameErrorMessage;
                }
            }

            if (!updateConfigTimeResult)
            {
                // A failed time update is reported only when an update was really attempted. When
                // it was skipped, its result is false as well.
                if (ConfigTime.IsTimeConfigurable && ValidateConfigTime(ConfigTime))
                {
                    // The separator is used twice, so messages are split by a blank line. Example:
                    // "A" + NL + NL + "B". The first message gets no leading lines.
                    var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                    errorString = errorString + separator + separator + PhoenixStrings.SaveNTPServerAddressErrorMessage;
                }
            }

            if (!updateBookmarksAutoUnlockResult)
            {
                if (ConfigBookmark?.IsConfigurable  ?? false)
                {
                    if (ValidateConfigBookmark(ConfigBookmark))
                    {
                        var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                        errorString = errorString + separator + separator + PhoenixStrings.SaveBookmarksAutoUnlockErrorMessage;
                    }
                }
            }

            if (updateConfigServer == ServerConfigUpdateResponseType.FAILED)
            {
                var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                errorString = errorString + separator + separator + PhoenixStrings.SaveVxSystemConfigurationErrorMessage;
            }
            else if (updateConfigServer == ServerConfigUpdateResponseType.UPDATED_NOT_RESTARTED)
            {
                var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                errorString = errorString + separator + separator + PhoenixStrings.FailedToRestartMessage;
            }

            if (!string.IsNullOrEmpty(errorString))
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderGeneralSettings, errorString);
            }
            return string.IsNullOrEmpty(errorString);
        }

        internal bool HandleClusterConfigErrorMessages(ConfigResponse addCoreConfigResponse, bool? addMediaGatewayResult, ConfigResponse setNewClusterResult, SerenityResponse updateSystemGeneralSettingsResult)
        {
            var errorString = string.Empty;
            // When the cluster config is not valid, every failure is suppressed and true is
            // returned.
            if (IsClusterConfigValid)
            {
                if (addCoreConfigResponse != null && !addCoreConfigResponse.IsSuccess)
                {
                    string detailsErrorMsg = string.Empty;
                    // A failed add with a null message adds no text at all. An unknown code gives
                    // the generic text with an empty detail line.
                    if (addCoreConfigResponse.Message != null)
                    {
                        if (addCoreConfigResponse.Message.Equals(SerenityCode.NodeLicenseLimitExceeded.ToString()))
                        {
                            detailsErrorMsg = PhoenixStrings.ClusterConfigMaxNumberOfNodesWarning;
                        }
                        else if (addCoreConfigResponse.Message.Equals(SerenityCode.LicenseCountExceeded.ToString()))
                        {
                            detailsErrorMsg = PhoenixStrings.CommissionDeviceLicenseCountExceededErrorMessage;
                        }
                        errorString = PhoenixStrings.AddNewNodesErrorMessage + Environment.NewLine + detailsErrorMsg;
                    }
                }

                // Null, meaning not attempted, counts as success.
                if (!addMediaGatewayResult.GetValueOrDefault(true))
                {
                    var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                    errorString = errorString + separator + separator + PhoenixStrings.AddNewMediaGatewayErrorMessage;
                }

                if (!(setNewClusterResult?.IsSuccess ?? true))
                {
                    var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                    errorString = errorString + separator + separator + PhoenixStrings.SetNewClusterConfigErrorMessage;
                    // Reached only when setNewClusterResult is not null, because a null result
                    // makes the check above true.
                    if (setNewClusterResult.IsFailureDueToNotSupplyingVxDatabaseNode)
                    {
                        errorString = errorString + Environment.NewLine + Environment.NewLine + PhoenixStrings.VxDatabaseRequired + " " + PhoenixStrings.VxDatabaseRequiredTip;
                    }
                }

                if (!(updateSystemGeneralSettingsResult?.IsSuccess ?? true))
                {
                    if (VxClusterConfig?.IsExportPathConfigurable == true && ValidateConfigVxCluster(VxClusterConfig, VxClusterConfigCopy))
                    {
                        var networkPathErrorMessages = updateSystemGeneralSettingsResult.GetErrorMessages();
                        if (networkPathErrorMessages != null)
                        {
                            var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                            errorString = errorString + separator + separator + networkPathErrorMessages;
                        }
                        else
                        {
                            var separator = !string.IsNullOrEmpty(errorString) ? Environment.NewLine : string.Empty;
                            errorString = errorString + separator + separator + PhoenixStrings.SaveVxSystemServerConfigurationErrorMessage;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(errorString))
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderGeneralSettings, errorString);
            }

            return string.IsNullOrEmpty(errorString);
        }

        private void ClearClusterConfiguration()
        {
            // The copy is cleared together with the config, since RefreshVxClusterConfig and
            // UpdateVxClusterConfig skip work when either one is null.
            VxClusterConfigCopy = null;
            VxClusterConfig = null;
            HasMultipleCores = false;
            IsMultipleCoresEnabled = true;
            CoreVIP = "";
            MultipleCoreCollection.Clear();
            ClusterCoresModified = false;
            HasSingleMediaGateway = false;
            HasMultipleMediaGateways = false;
            IsMultipleMediaGatewaysEnabled = true;
            MediaGatewayHostAddress = "";
            MediaGatewayVIP = "";
            MultipleMediaGatewayCollection.Clear();
            ClusterMediaGatewaysModified = false;
            VxDatabaseCollection.Clear();
            EnableAdvancedVxDatabaseConfig = false;
            ShowAdvancedDatabaseConfig = false;
        }
    }
}
