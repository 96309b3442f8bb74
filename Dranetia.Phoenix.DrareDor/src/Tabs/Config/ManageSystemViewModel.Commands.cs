using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Modules;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        #region Backups Timer
        private static readonly int MAX_BACKUPS = 100;
        private static readonly int MAX_EXPIRATION_DAYS = 14;
        #endregion Backups Timer

        #region methods

        #region Member System Management
        private async Task ExecuteAddMemberSystemCommand()
        {
            DrareDorMemberModel newMemberSystem = new DrareDorMemberModel();

            // The aggregation auto-refresh is paused while the dialog is open so a reload cannot
            // replace the list mid-edit; it is restarted on every path through the method.
            _aggregationReloadTimer?.Stop();
            newMemberSystem.IsNewMember = true;

            if (_windowMgr.ShowAddOrEditMemberSystemWindow(newMemberSystem))
            {
                MemberSystemList.Add(newMemberSystem);

                // Skips the refresh when a reload is already running, so the two never overlap.
                if (!_isReloadingAggregation)
                {
                    await RefreshAggregationModel();
                }
            }
            _aggregationReloadTimer?.Start();
        }

        private async Task ExecuteEditMemberSystemCommand(DrareDorMemberModel memberSystem)
        {
            if (memberSystem == null)
            {
                return;
            }

            _aggregationReloadTimer?.Stop();
            memberSystem.IsNewMember = false;

            // The dialog edits a copy, so cancelling leaves the listed member untouched; the
            // changes are copied back only after confirmation.
            DrareDorMemberModel memberSystemToEdit = new DrareDorMemberModel(memberSystem);

            if (_windowMgr.ShowAddOrEditMemberSystemWindow(memberSystemToEdit))
            {
                memberSystem.Update(memberSystemToEdit);

                if (!_isReloadingAggregation)
                {
                    await RefreshAggregationModel();
                }
            }
            _aggregationReloadTimer?.Start();
        }

#if OTHER_VERSION // another version of ExecuteRemoveMemberSystemCommand (the one in use is in ManageSystemViewModel.Save.cs); left out
        private async Task ExecuteRemoveMemberSystemCommand(DrareDorMemberModel memberSystem)
        {
            // Pause auto refresh feature while performing this action
            _aggregationReloadTimer?.Stop();
            // The removal uses the id of the memberSystem argument.
            DeleteMemberResponseType response = await _serClient.RemoveMemberSystem(memberSystem.ID);
            // Any response other than SUCCESS or FAILED leaves the list as it is and shows no
            // message.
            if (response == DeleteMemberResponseType.SUCCESS)
            {
                await RefreshAggregationModel();
            }
            else if (response == DeleteMemberResponseType.FAILED)
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorDialogTitle, PhoenixStrings.DeleteMemberFailureMessage);
            }

            _aggregationReloadTimer?.Start();
        }
#endif

        private async Task ExecuteRefreshMemberSystemCommand(DrareDorMemberModel memberSystem)
        {
            if (memberSystem == null)
            {
                return;
            }

            // The model is reloaded only when refreshing the member succeeds; a failed refresh
            // leaves the list as it is.
            if (await _serClient.RefreshMember(memberSystem))
            {
                await RefreshAggregationModel();
            }
        }

        #endregion
        /// <summary>
        /// Applies CurrentConfigServer when it differs from OriginalConfigServer, asking before any
        /// change that needs a restart. Returns CANCELED when nothing differs, the user declines,
        /// or CurrentConfigServer is null; FAILED when the update call fails; UPDATED_NOT_RESTARTED
        /// when the config was saved but every restart attempt failed; otherwise
        /// UPDATED_AND_RESTARTED.
        /// </summary>
        private async Task<ServerConfigUpdateResponseType> ConfigureAndRestartServerIfNeeded()
        {
            ServerConfigUpdateResponseType isConfigUpdatedAndServerIsRestarted = ServerConfigUpdateResponseType.CANCELED;

            // Comparing with "== false" makes a null CurrentConfigServer count as unchanged, so
            // nothing below runs against a null model.
            if (CurrentConfigServer?.Equals(OriginalConfigServer) == false)
            {
                bool isServerRestartRequired = CurrentConfigServer.IsServerRestartNeeded(OriginalConfigServer);

                // Starts as confirmed so that changes which need no restart are applied without
                // showing a dialog.
                bool? isConfirmed = true;
                if (isServerRestartRequired)
                {
                    isConfirmed = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.ServerRestartRequiredTitle,
                        PhoenixStrings.VxConfigServerPortChangeMessage,
                        new DialogButtonCancel(PhoenixStrings.CancelButton),
                        new DialogButtonDefault(PhoenixStrings.RestartServerButton)));
                }

                if (isConfirmed == true)
                {
                    if (await _serClient.UpdateConfigServerAsync(CurrentConfigServer))
                    {
                        if (isServerRestartRequired)
                        {
                            bool? isRetryRequested;
                            // The config is saved only once; this loop retries just the restart
                            // for as long as the user picks Try Again after a failure.
                            do
                            {
                                if (await _serClient.RestartServer())
                                {
                                    isConfigUpdatedAndServerIsRestarted = ServerConfigUpdateResponseType.UPDATED_AND_RESTARTED;

                                    // The reconnect timer starts before the blocking process
                                    // window appears, so reconnection attempts continue while that
                                    // window is shown.
                                    _systemReconnectTimer.Start();
                                    _windowMgr.ShowProcessWindow(PhoenixStrings.RestartingServerDialogHeader, PhoenixStrings.RestartingServerDialogMessage);
                                }
                                else
                                {
                                    Log.Debug("Failed to restart the server");
                                    isConfigUpdatedAndServerIsRestarted = ServerConfigUpdateResponseType.UPDATED_NOT_RESTARTED;
                                }

                                // Reset on every pass so that a successful restart, or a closed or
                                // cancelled dialog (false or null), ends the loop.
                                isRetryRequested = false;
                                if (isConfigUpdatedAndServerIsRestarted == ServerConfigUpdateResponseType.UPDATED_NOT_RESTARTED)
                                {
                                    isRetryRequested = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                                        PhoenixStrings.ServerRestartRequiredTitle,
                                        PhoenixStrings.FailedToRestartVxSystemMessage,
                                        new DialogButtonCancel(PhoenixStrings.CancelButton),
                                        new DialogButtonDefault(PhoenixStrings.TryAgainButton)));
                                }
                            }
                            while (isRetryRequested == true);
                        }
                        else
                        {
                            // With no restart needed, a successful update is reported as
                            // UPDATED_AND_RESTARTED, so callers cannot tell these two cases apart.
                            isConfigUpdatedAndServerIsRestarted = ServerConfigUpdateResponseType.UPDATED_AND_RESTARTED;
                        }
                    }
                    else
                    {
                        Log.Debug("Failed to update the server configuration details.");
                        isConfigUpdatedAndServerIsRestarted = ServerConfigUpdateResponseType.FAILED;
                        // Rolls the edited model back to the original values so the screen does
                        // not show settings the server refused.
                        CurrentConfigServer.Update(OriginalConfigServer);
                    }
                }
                else
                {
                    // Declining the restart prompt also throws away the pending edits, not only
                    // the restart.
                    CurrentConfigServer.Update(OriginalConfigServer);
                }
            }

            return isConfigUpdatedAndServerIsRestarted;
        }

        private void HandleClusterConfigModified()
        {
            AddClusterNodeWarning = AddClusterNodeWarningType.None;
            // The warning is set only when adding is blocked and the core count has reached the
            // license limit; a null limit means no license limit applies.
            if (!CanAddClusterNode && VxClusterConfig != null)
            {
                var limit = VxClusterConfig.NodeLicenseLimit;
                if (limit != null && MultipleCoreCollection.Count >= limit)
                {
                    AddClusterNodeWarning = AddClusterNodeWarningType.NodeLicenseLimit;
                }
            }

            // These derived properties depend on the cluster collections, so they are raised by
            // hand after every change to them.
            NotifyPropertyChanged(nameof(CanAddClusterNode));
            NotifyPropertyChanged(nameof(CurrentAvailabilityMode));
            NotifyPropertyChanged(nameof(ShowExternalLoadBalancerWarning));
            NotifyPropertyChanged(nameof(IsMediaGatewayVIPAvailable));
        }

        private void ExecuteAddCoreCommand()
        {
            // New rows start blank and unconfigured; the Modified checks ignore them until a valid
            // host address is entered.
            MultipleCoreCollection.Add(new ConfigurableHostModel { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
            HandleClusterConfigModified();
        }
        private void ExecuteAddMediaGatewayCommand()
        {
            MultipleMediaGatewayCollection.Add(new ConfigurableHostModel { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
        }

        private void ExecuteAddVxDatabaseCommand()
        {
            VxDatabaseCollection.Add(new ConfigurableHostModel { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
        }

        /// <summary>
        /// Sets ClusterCoresModified when the core VIP or the availability mode differs from the
        /// saved copy, or when a new core or database row holds a valid host address.
        /// </summary>
        private void ExecuteClusterModifiedCommand()
        {
            ClusterCoresModified = false;
            if (IsClusterConfigValid)
            {
                // With a single core the VIP is compared without checking that it is a valid host.
                if (!HasMultipleCores || ValidateHost(CoreVIP))
                {
                    // Null and empty are treated as equal, so clearing a VIP that was never set
                    // does not count as a change.
                    ClusterCoresModified = !string.Equals(CoreVIP ?? "", VxClusterConfigCopy?.VxCoreVIP ?? "");
                }
                // This line reads VxClusterConfigCopy without a null check, unlike the VIP
                // comparison above.
                if (CurrentAvailabilityMode != VxClusterConfigCopy.AvailabilityMode)
                {
                    ClusterCoresModified = true;
                }

                // Once a change has been found, the scan of the host rows is skipped.
                if (!ClusterCoresModified)
                {
                    foreach (var core in MultipleCoreCollection)
                    {
                        // Rows that are already configured are skipped; only newly entered valid
                        // addresses count as a change.
                        if (!core.IsConfigured && ValidateHost(core.HostAddress))
                        {
                            ClusterCoresModified = true;
                            break;
                        }
                    }

                    foreach (var database in VxDatabaseCollection)
                    {
                        if (!database.IsConfigured && ValidateHost(database.HostAddress))
                        {
                            ClusterCoresModified = true;
                            break;
                        }
                    }
                }
            }
        }

        private void ExecuteMediaGatewayModifiedCommand()
        {
            ClusterMediaGatewaysModified = false;
            if (IsClusterConfigValid)
            {
                if (ValidateHost(MediaGatewayVIP))
                {
                    ClusterMediaGatewaysModified = !string.Equals(MediaGatewayVIP ?? "", VxClusterConfigCopy?.VxMediaGatewayVIP ?? "");
                }

                if (!ClusterMediaGatewaysModified)
                {
                    if (HasMultipleMediaGateways)
                    {
                        foreach (var mgw in MultipleMediaGatewayCollection)
                        {
                            if (!mgw.IsConfigured && ValidateHost(mgw.HostAddress))
                            {
                                ClusterMediaGatewaysModified = true;
                                break;
                            }
                        }
                    }
                    else if (!HasSingleMediaGateway)
                    {
                        ClusterMediaGatewaysModified = ValidateHost(MediaGatewayHostAddress);
                    }
                }
            }
        }

        private void InitializePropertyObservers()
        {
            _manageSystemViewModelObserver = new PropertyObserver<ManageSystemViewModel>(this);
            // On every tab change both auto-reload timers are stopped, and only the selected tab's
            // reload is started again, so background polling runs for at most one tab.
            _manageSystemViewModelObserver.RegisterHandler(vm => vm.SelectedTabIndex, async vm =>
                {
                    _aggregationReloadTimer?.Stop();
                    _backupsReloadTimer?.Stop();

                    switch ((SystemTabType)vm.SelectedTabIndex)
                    {
                        case SystemTabType.AGGREGATION:
                            // The aggregation tab saves each member through its own dialog, so the
                            // shared Save and Revert buttons are hidden there.
                            ShowSaveAndRevertButtons = false;
                            await ReloadAggregation(_aggregationReloadTimer);
                            break;
                        case SystemTabType.DB_BACKUPS:
                            ShowSaveAndRevertButtons = true;
                            await ReloadBackups(_backupsReloadTimer);
                            break;
                        default:
                            ShowSaveAndRevertButtons = true;
                            break;
                    }
                });

            // Either DN changing updates RootOrSystemDnBeingChanged, so the view can react as soon
            // as it is edited.
            _ldapModelPropertyObserver =
                new PropertyObserver<LdapModel>(LdapModel)
                .RegisterHandler(ldapModel => ldapModel.VxRootDn, x => NotifyPropertyChanged(nameof(RootOrSystemDnBeingChanged)))
                .RegisterHandler(ldapModel => ldapModel.VxSystemDn, x => NotifyPropertyChanged(nameof(RootOrSystemDnBeingChanged)));
        }

        public void CleanupPropertyObservers()
        {
            if (_manageSystemViewModelObserver != null)
            {
                _manageSystemViewModelObserver.UnregisterHandler(vm => vm.SelectedTabIndex);
                _manageSystemViewModelObserver = null;
            }

            if (_ldapModelPropertyObserver != null)
            {
                _ldapModelPropertyObserver.UnregisterHandler(ldapModel => ldapModel.VxRootDn);
                _ldapModelPropertyObserver.UnregisterHandler(ldapModel => ldapModel.VxSystemDn);
            }
        }

        public void Initialize()
        {
            // The guard makes repeated Initialize calls harmless, so observers are never
            // registered twice.
            if (!_initialized)
            {
                InitializePropertyObservers();
                _initialized = true;
                ShowSaveAndRevertButtons = true;
                SelectedTabIndex = 0;
            }
        }


        public override void Cleanup()
        {
            // Cleanup does nothing unless Initialize ran, so it is safe to call more than once.
            if (_initialized)
            {
                base.Cleanup();
                _aggregationReloadTimer?.Stop();
                _backupsReloadTimer?.Stop();
                CleanupPropertyObservers();
                ClearClusterConfiguration();
                _initialized = false;
                // Drops the held auth-token source so no masked token outlives the screen.
                _smsAuthTokenProvider = null;
            }
        }

        private void UpdatePermissions()
        {
            HasAssignRolesPermission = _securityManager?.SerUser?.HasChangeRolePermission() == true;

            // When no site is selected, every site-based permission defaults to false.
            HasCertificateConfigurationPermission = _siteManager.SelectedSite?.HasCertificateConfigurationPermission ?? false;
            HasCertificateResetPermission = _siteManager.SelectedSite?.HasCertificateResetPermission ?? false;
            HasClusterConfigPermission = _siteManager.SelectedSite?.HasClusterConfigPermission ?? false;
            HasAggregationPermission = _siteManager.SelectedSite?.HasAggregationPermission ?? false;
        }

        private void ExecutePasswordEnterCommand(IHaveMaskedText parameter)
        {
            if (parameter != null)
            {
                SmtpModel.Password = parameter.MaskedText;
            }
        }

        private void ExecuteBackupPasswordEnterCommand(IHaveMaskedText parameter)
        {
            if (parameter != null)
            {
                DbBackups.Password = parameter.MaskedText;
            }
        }

        private async Task ExecuteExportCertificateCommand()
        {
            try
            {
                SecureString password = null;
                // The callback stores the entered SecureString in password, which is read only
                // when the dialog returns true.
                var input = _windowMgr.ShowGetPasswordWindow(new GetPasswordDialogViewModel(
                    PhoenixStrings.AuthenticateCertificateTitle, PhoenixStrings.GetCertPasswordMessage,
                    (secureString) => { password = secureString; },
                    new DialogButtonCancel(),
                    new DialogButtonDefault()));

                if (input == true)
                {
                    var taken = await _serClient.GetCertificate(password.GetStringValue());
                    if (taken != null)
                    {
                        var path = _windowMgr.ShowSaveFileDialog(PhoenixStrings.SelectHttpsCertificateTitle, PFX_CERT_EXT, PhoenixStrings.CertificateFilterText + "(*.pfx)|*.pfx;");
                        // An empty or whitespace path means the save dialog was cancelled, so the
                        // downloaded bytes are discarded.
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            File.WriteAllBytes(path, taken);
                        }
                    }
                    else
                    {
                        Log.Error("Error to download the certificate file.");
                        _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorDialogTitle, PhoenixStrings.ErrorExportCertificateFile);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Error to save certificate file.", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorDialogTitle, PhoenixStrings.ErrorExportCertificateFile);
            }
        }

        /// <summary>
        /// A null return tells the view that a password has been typed. A placeholder of bullets is
        /// shown when only a username exists, meaning a password is stored on the server but not
        /// loaded. An empty string means no credentials are set.
        /// </summary>
        public string SmtpPasswordObscured
        {
            get
            {
                if (string.IsNullOrEmpty(SmtpModel?.Password))
                {
                    if (!string.IsNullOrEmpty(SmtpModel?.Username))
                    {
                        return "••••••••";
                    }

                    return string.Empty;
                }

                return null;
            }
        }

        public string BackupPasswordObscured
        {
            get
            {
                if (string.IsNullOrEmpty(DbBackups?.Password))
                {
                    if (!string.IsNullOrEmpty(DbBackups?.UserName))
                    {
                        return "••••••••";
                    }

                    return string.Empty;
                }

                return null;
            }
        }

        /// <summary>
        /// Unlike the SMTP and backup fields, the placeholder is shown whenever no token is loaded,
        /// even when no account is set.
        /// </summary>
        public string SmsTwilioAuthTokenObscured
        {
            get
            {
                if (string.IsNullOrEmpty(TwilioModel?.AuthToken))
                {
                    return "••••••••";
                }

                return null;
            }
        }

        /// <summary>
        /// Stores the masked-text provider instead of the token string, so the token is read only
        /// when needed; an empty entry just clears the has-value flag.
        /// </summary>
        private void ExecuteSmsTwilioAuthTokenEnterCommand(IHaveMaskedText authToken)
        {
            if (!string.IsNullOrEmpty(authToken?.MaskedText))
            {
                _smsAuthTokenProvider = authToken;
                SmsAuthTokenHasValue = true;
            }
            else
            {
                SmsAuthTokenHasValue = false;
            }
        }

        /// <summary>
        /// Returns the default tls ldap port based on tls is enabled or not
        /// </summary>
        private int GetDefaultLdapPort()
        {
            if (!_ldapModel.IsServerTlsEnabled)
            {
                return DEFAULT_LDAP_PORT;
            }
            else
            {
                return DEFAULT_TLS_LDAP_PORT;
            }
        }

        /// <summary>
        /// Fire-and-forget: the message handler does not wait while the session is re-authenticated
        /// after a license change.
        /// </summary>
        private void OnLicenseUpdatedMessageReceived(LicenseUpdatedMessage message)
        {
            AuthenticateAndReloadSystem().RunAsync();
        }

        /// <summary>
        /// Re-authenticating first lets the reauthorization and the reload use the permissions
        /// granted by the new license.
        /// </summary>
        private async Task AuthenticateAndReloadSystem()
        {
            await _serClient.Authenticate(_siteManager?.SelectedSite);
            _siteManager?.ReauthorizeSelectedSite();
            await ReloadVxSystem();
        }

        private string BackupStatusToString(BackupStatus? status)
        {
            return (status ?? BackupStatus.UNKNOWN).GetLocalizedDescription();
        }

        private bool CanExecuteRemoveAllHostnamesCommand()
        {
            // Removal is allowed only when reverse DNS lookup is explicitly turned off; a null
            // config blocks it.
            return !(CurrentConfigServer?.ReverseDnsLookup ?? true);
        }

        private async Task ExecuteRemoveAllHostnamesCommand()
        {
            try
            {
                // Get all devices, filter for hostnames that have a value then remove
                await Task.WhenAll((await _securityManager.SerSystem
                        .GetDevicesAsync())
                    .Where(d => d.Hostname.HasValue())
                    .Select(device =>
                    {
                        device.Hostname = null;
                        return device.SaveAsync();
                    }).ToArray());
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to remove all hostnames from devices", ex);
            }
        }
        #endregion methods
    }
}
