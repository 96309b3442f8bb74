/*
 * Installs an HTTPS certificate, periodically reloads the aggregation and database-backup tabs,
 * and saves the cluster configuration for the selected system. Certificate installation first
 * tries to open the file without a password and only asks for one if that fails. A finally block
 * then decides between a success dialog and an error dialog. Both reload methods are driven by a
 * KeyedPeriodicTimer: they stop it while loading and restart it only if their tab is still
 * selected. Saving chooses its steps by the configuration's status and combines each step's
 * outcome into one nullable result. It then hides the process window, reports errors and, if the
 * system was secured, reloads it.
 */
using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Extensions;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Windows;
using System.ComponentModel.DataAnnotations;
using Unity;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.ViewModel;

using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using VxConfigStatus = Dranetia.Serenity.Interfaces.VxConfigStatus;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        #region Commands

        /// <summary>
        /// errorMessage carries the failure text from every early return and catch into the finally
        /// block, which shows it.
        /// </summary>
        private async Task InstallNewCertificate(string fileName)
        {
            bool isInstalled = false;
            string errorMessage = null;
            try
            {
                if (!File.Exists(fileName))
                {
                    Log.Debug("The SSL/TLS certificate is not exists in the specified location.");
                    errorMessage = PhoenixStrings.FailedLoadCertMessage;
                    return;
                }

                // Tri-state check: null means the file could not be loaded at all, false leads to
                // a password prompt, and true means it opened without a password.
                bool? isCertificateValid = ValidateCertificatePassword(fileName, null);
                SecureString password = null;
                if (isCertificateValid == null)
                {
                    Log.Debug("Failed to load the SSL/TLS certificate by unknown reason.");
                    errorMessage = PhoenixStrings.FailedLoadCertMessage;
                }
                else if (isCertificateValid == false)
                {
                    // The password is set only by the dialog's callback. If it is still null after
                    // this call, the user is treated as having cancelled.
                    _windowMgr.ShowGetPasswordWindow(new GetPasswordDialogViewModel(
                        PhoenixStrings.InstallHttpsCertificateTitle, PhoenixStrings.GetCertPasswordMessage,
                        (secureString) => password = secureString,
                        new DialogButtonCancel(),
                        new DialogButtonDefault()));

                    if (password == null)
                    {
                        Log.Debug("User canceled the SSL/TLS certificate installation.");
                        // Cancelling leaves errorMessage null, so the finally block only hides the
                        // process window and shows no dialog.
                        return;
                    }

                    isCertificateValid = ValidateCertificatePassword(fileName, password);
                    if (isCertificateValid != true)
                    {
                        Log.Debug("Failed to load the SSL/TLS certificate due to wrong password.");
                        errorMessage = PhoenixStrings.FailedCertWrongPasswordMessage;
                    }
                }

                if (isCertificateValid == true)
                {
                    // The password is still null here when the certificate opened without one.
                    isInstalled = await _serClient.InstallCertificate(fileName, password.GetStringValue());
                    if (isInstalled)
                    {
                        // The reconnect timer starts as the window opens; it closes the window
                        // once the server answers again after the certificate change.
                        _windowMgr.ShowProcessWindow(
                            PhoenixStrings.TryingToConnectVxSystemTitle,
                            _siteManager.SelectedSite?.Name,
                            action: () => _systemReconnectCertTimer.Start());
                    }
                    else
                    {
                        Log.Debug("Failed to install the SSL/TLS certificate.");
                        errorMessage = PhoenixStrings.FailedCertInstallMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to install the SSL/TLS certificate.", ex);
                errorMessage = PhoenixStrings.FailedCertInstallMessage;
            }
            finally
            {
                // Runs on every exit path, including the early returns. On success the process
                // window is left open for the reconnect timer to close; every other path hides it.
                if (isInstalled)
                {
                    ((ICommonGlobalWindowManager)_windowMgr).ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.InstallHttpsCertificateTitle, PhoenixStrings.SuccessCertInstallMessage)
                    {
                        DialogStatus = DialogStatus.Success
                    });
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        ((ICommonGlobalWindowManager)_windowMgr).ShowConfirmationDialog(new ConfirmationDialogViewModel(
                            PhoenixStrings.FailedDialogTitle, errorMessage));
                    }
                    _windowMgr.HideProcessWindow();
                }
            }
        }

        #endregion // Commands

        #region Aggregation

        /// <summary>
        /// Timer handler for the aggregation tab, which is tab index 1. The _isReloadingAggregation
        /// flag stops a tick from starting a second reload while one is running.
        /// </summary>
        private async Task ReloadAggregation(KeyedPeriodicTimer activeTimer)
        {
            try
            {
                if (_isReloadingAggregation)
                {
                    return;
                }

                if (!_initialized || SelectedTabIndex != 1)
                {
                    // Stopping the timer while the view is uninitialized or another tab is shown
                    // ends polling until something restarts it.
                    activeTimer?.Stop();
                    return;
                }

                _isReloadingAggregation = true;
                // The timer is paused during the await, so ticks do not queue up behind a slow
                // refresh.
                activeTimer?.Stop();

                await RefreshAggregationModel();

                // Rechecked after the await because the user may have switched tabs during the
                // refresh. If the refresh throws, this line is skipped and the timer stays
                // stopped.
                if (_initialized && SelectedTabIndex == 1)
                {
                    activeTimer?.Start();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while reloading the aggregated member systems.", ex);
            }
            finally
            {
                _isReloadingAggregation = false;
            }
        }

        /// <summary>
        /// Same reload pattern as ReloadAggregation, but for tab index 3 and the database-backup
        /// settings.
        /// </summary>
        private async Task ReloadBackups(KeyedPeriodicTimer activeTimer)
        {
            try
            {
                // Skips the reload while DbBackups differs from the last saved copy or a save is
                // running, so a reload does not overwrite the user's edits. A null DbBackups gives
                // null rather than false here and does not block the reload.
                if (_isReloadingBackups || DbBackups?.Equals(_savedDbBackups) == false || IsSaveInProgress)
                {
                    return;
                }

                if (!_initialized || SelectedTabIndex != 3)
                {
                    activeTimer?.Stop();
                    return;
                }

                _isReloadingBackups = true;
                activeTimer?.Stop();

                await LoadDbBackupConfig();

                if (_initialized && SelectedTabIndex == 3)
                {
                    activeTimer?.Start();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while reloading the database backups.", ex);
            }
            finally
            {
                _isReloadingBackups = false;
            }
        }

        /// <summary>
        /// Returns null if no step reported a result, otherwise true only if every reported step
        /// succeeded. Each step is folded in as (isSuccess ?? true) &amp;&amp; result: for example,
        /// gateway true then user false gives true, then false.
        /// </summary>
        private async Task<bool?> SaveClusterConfiguration(bool showProcessWindow = true)
        {
            bool? isSuccess = null;

            try
            {
                IsSaveClusterConfigInProgress = true;
                // The process window is opened from a thread-pool task via Task.Run.
                if (showProcessWindow)
                    await Task.Run(ShowSavingClusterConfiguration);
                
                var newVxClusterConfig = VxClusterConfig;
                var currentVxClusterConfig = VxClusterConfigCopy;

                if (IsClusterConfigValid && newVxClusterConfig != null && currentVxClusterConfig != null)
                {
                    var isVxSystemSecured = false;
                    ConfigResponse response = null;
                    // gatewayResponse and userResponse start as non-null defaults, with the user
                    // response marked successful. On the Yellow/Red path, which does not run those
                    // steps, the error handler still receives values; response stays null on the
                    // Normal path.
                    ConfigResponse gatewayResponse = new ConfigResponse();
                    SerenityResponse userResponse = new SerenityResponse { IsSuccess = true };


                    RefreshVxClusterConfig(newVxClusterConfig, currentVxClusterConfig);

                    // Yellow or Red pushes a whole new cluster configuration. Normal only adds new
                    // cores and the database, then applies the user-level changes. Any other
                    // status runs neither branch.
                    if (newVxClusterConfig.Status == VxConfigStatus.Yellow ||
                        newVxClusterConfig.Status == VxConfigStatus.Red)
                    {
                        response = await SetNewClusterConfig(newVxClusterConfig);

                        if (response != null)
                        {
                            isSuccess = (isSuccess ?? true) && response.IsSuccess;

                            if (response.IsSuccess)
                            {
                                var serverCount =
                                    (GetNewCores()?.Count ?? 0) + 1; // add one for the local server
                                // Reload budget grows by 12 per server. For example, 3 new cores
                                // give 4 servers, so the budget is
                                // AGGREGATION_RELOAD_INTERVAL_IN_SECONDS + 48.
                                var expectedTimeForReload = AGGREGATION_RELOAD_INTERVAL_IN_SECONDS +
                                                            12 * serverCount;
                                
                                if (await WaitForClusterConfigurationCompletion(
                                        5000, expectedTimeForReload))
                                {
                                    // After the cluster settles, the client authenticates again
                                    // and the selected site is reauthorized. isVxSystemSecured
                                    // then triggers a full reload once the dialogs have been
                                    // handled.
                                    await _serClient.Authenticate(_siteManager?.SelectedSite);
                                    _siteManager.ReauthorizeSelectedSite();
                                    isVxSystemSecured = true;
                                }
                            }
                        }
                    }
                    else if (newVxClusterConfig.Status == VxConfigStatus.Normal)
                    {
                        gatewayResponse = await AddNewCoresAndVxDb();

                        if (gatewayResponse != null)
                        {
                            isSuccess = (isSuccess ?? true) && gatewayResponse.IsSuccess;
                        }

                        userResponse = await UpdateVxClusterConfig(newVxClusterConfig, currentVxClusterConfig);

                        if (userResponse != null)
                        {
                            isSuccess = (isSuccess ?? true) && userResponse.IsSuccess;
                        }
                    }

                    // Media gateways are added whatever the status branch was, as long as the
                    // configuration passed the validity check.
                    bool? mediaGatewayResponse = await AddNewMediaGateways();
                    if (mediaGatewayResponse != null)
                    {
                        isSuccess = (isSuccess ?? true) && mediaGatewayResponse.Value;
                    }

                    // Cleared before errors are shown. The finally block clears it again for the
                    // exception path and for the path that skips the save.
                    IsSaveClusterConfigInProgress = false;

                    _windowMgr.HideProcessWindow();
                    HandleClusterConfigErrorMessages(gatewayResponse, mediaGatewayResponse, response, userResponse);

                    if (isVxSystemSecured)
                    {
                        // The system reload runs only after the error messages, so the reload
                        // follows the feedback to the user.
                        await ReloadVxSystem();
                    }

                    response = null;
                    gatewayResponse = null;
                    userResponse = null;
                }

                newVxClusterConfig = null;
                currentVxClusterConfig = null;
            }
            catch (Exception ex)
            {
                // Any exception turns the result into false, closes the process window and shows
                // the exception's message.
                Log.WarnException(ex);
                isSuccess = false;
                _windowMgr.HideProcessWindow();
                ((ICommonGlobalWindowManager)_windowMgr).ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.FailedDialogTitle, ex.Message));
            }
            finally
            {
                IsSaveClusterConfigInProgress = false;
            }

            return isSuccess;
        }

        #endregion // Aggregation
    }
}
