/*
 * Two async command handlers of the system-management view model: one removes a member system
 * after confirmation, the other saves whichever settings tab is selected. Removal stops the
 * aggregation reload timer while the dialogs and the delete call run, and starts it again on the
 * cancel path and after the delete attempt. Saving keeps IsSaveInProgress set for its whole run
 * and branches on _selectedTabType to LDAP, SMTP, SMS, database backup or general settings,
 * sending changes through _serClient. On success it stores the saved state as the new baseline,
 * briefly sets IsSavedSuccessfully through _saveSuccsessDelayer and calls OnActivated; secrets
 * come in through an IHaveMaskedText.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Google.Protobuf;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Themes;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Config.Ldap;
using Dranetia.Serenity.Utils;
using Newtonsoft.Json.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        /// <summary>
        /// Asks for confirmation, deletes the member through _serClient, reports the outcome in a
        /// dialog and refreshes the aggregation model after a successful delete.
        /// </summary>
        private async Task ExecuteRemoveMemberSystemCommand(DrareDorMemberModel memberSystem)
        {
            // The guard returns before the timer is stopped, so there is nothing to restart on
            // this path.
            if (memberSystem == null)
            {
                return;
            }

            // Stopping the timer keeps periodic aggregation reloads from running while the dialog
            // is open and the delete is pending; the null-conditional covers a timer that was
            // never created.
            _aggregationReloadTimer?.Stop();


            bool? confirmResult = _windowMgr.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(
                    string.Format(PhoenixStrings.RemoveMemberConfirmationHeader, memberSystem.Name),
                    PhoenixStrings.RemoveMemberConfirmationDescription,
                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                    new DialogButtonModel(PhoenixStrings.RemoveButton))
                {
                    DialogWidth = 450,
                });

            // A null dialog result, such as a closed window, counts as cancel through
            // GetValueOrDefault, and the timer is restarted before returning.
            if (!confirmResult.GetValueOrDefault())
            {
                _aggregationReloadTimer?.Start();
                return;
            }

            try
            {
                // Only DELETED counts as success; every other response type goes to the error
                // branch.
                DeleteMemberResponseType result = await _serClient.DeleteMember(memberSystem);
                if (result == DeleteMemberResponseType.DELETED)
                {
                    confirmResult = _windowMgr.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                            PhoenixStrings.MemberRemoveSuccessfulHeader,
                            PhoenixStrings.MemberRemoveSuccessfulMessage,
                            new DialogButtonDefault(PhoenixStrings.OkLabel))
                        {
                            DialogWidth = 450,
                        });
                    // The refresh is skipped when a reload is already running, so two reloads do
                    // not overlap.
                    if (!_isReloadingAggregation)
                    {
                        await RefreshAggregationModel();
                    }
                }
                else
                {
                    Log.Error("Failed to delete Member");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberRemoveFailedErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // A thrown exception gets the same error dialog as a non-DELETED response, so the
                // user sees one message either way.
                Log.Error("Failed to delete Member:", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberRemoveFailedErrorMessage);
            }

            // Reached after both success and failure, so the timer resumes once the delete attempt
            // ends.
            _aggregationReloadTimer?.Start();
        }
        /// <summary>
        /// The optional password feeds a different secret per tab: the LDAP search DN password, the
        /// Twilio auth token, UpdateDbBackups, or ConfigExportModel.Save on the general tab.
        /// </summary>
        private async Task ExecuteSaveCommand(IHaveMaskedText password = null)
        {
            // The finally block resets this flag, so it also clears when an exception is thrown.
            IsSaveInProgress = true;

            try
            {
                if (_selectedTabType == SystemTabType.LDAP)
                {
                    // The password is copied into the model before the dialog, and the same
                    // password object goes to ExecuteRevertCommand if the user cancels.
                    LdapModel.SearchDnPassword = password?.MaskedText;

                    // The message is formatted with the selected site's name; a missing site
                    // formats as an empty name.
                    var confirmed = _windowMgr.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                            PhoenixStrings.ChangeAuthenticationMethodWindowTitle,
                            string.Format(PhoenixStrings.ChangeAuthenticationMethodWindowMessage, _siteManager?.SelectedSite?.Name),
                            new DialogButtonCancel(PhoenixStrings.CancelChangesLabel),
                            new DialogButtonDefault(PhoenixStrings.NextLabel)));
                    // Only an explicit true proceeds; false or null both revert.
                    if (confirmed == true)
                    {
                        var response = await _serClient.SetLdapConfigAsync(LdapModel);
                        if (response.IsSuccess)
                        {
                            // The clone becomes the saved baseline that later edits and reverts
                            // are compared against.
                            _savedLdapModel = LdapModel.Clone();

                            // The password box is cleared only after a successful save, so a
                            // failed save keeps what the user typed.
                            if (!string.IsNullOrEmpty(password?.MaskedText))
                            {
                                password.Clear();
                            }
                            
                            IsSavedSuccessfully = true;
                            // The indicator turns on now and the delayer callback turns it off
                            // later, giving a short-lived success state.
                            _saveSuccsessDelayer.Execute(() =>
                            {
                                IsSavedSuccessfully = false;
                            });
                            OnActivated();
                        }
                        else
                        {
                            // The error text is the generic save message, followed by a blank line
                            // and the server's LDAP detail when one exists; for example "save
                            // failed", an empty line, then the LDAP reason.
                            var error = PhoenixStrings.SaveSettingsErrorMessage;

                            var ldapError = response.GetLdapErrorMessage();
                            if (ldapError.HasValue())
                            {
                                error += $"{Environment.NewLine}{Environment.NewLine}{ldapError}";
                            }
                            
                            _windowMgr.ShowErrorDialog(
                                PhoenixStrings.ConfigTabSubHeaderLdap,
                                error);
                        }
                    }
                    else
                    {
                        // Cancelling the confirmation discards the unsaved LDAP edits.
                        await ExecuteRevertCommand(password);
                    }
                }
                else if (_selectedTabType == SystemTabType.SMTP && await _serClient.SetSmtpConfigAsync(SmtpModel))
                {
                    // The SMTP call already ran in the branch condition, and its values are copied
                    // into the existing saved snapshot with Update rather than replaced by a
                    // clone.
                    _savedSmtpModel.Update(SmtpModel);
                    IsSavedSuccessfully = true;
                    _saveSuccsessDelayer.Execute(() =>
                    {
                        IsSavedSuccessfully = false;
                    });
                    OnActivated();
                }
                else if (_selectedTabType == SystemTabType.SMTP)
                {
                    // Reached only when the SMTP save in the previous condition returned false;
                    // the type check here does not repeat the call.
                    _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderSmtp, PhoenixStrings.SaveSettingsErrorMessage);
                }
                else if (_selectedTabType == SystemTabType.SMS)
                {
                    // The masked text becomes the Twilio auth token before the model is sent.
                    TwilioModel.AuthToken = password?.MaskedText;

                    if (await _serClient.SetTwilioConfigAsync(TwilioModel))
                    {
                        _savedTwilioModel.Update(TwilioModel);
                        IsSavedSuccessfully = true;
                        _saveSuccsessDelayer.Execute(() =>
                        {
                            IsSavedSuccessfully = false;
                        });

                        if (!string.IsNullOrEmpty(password?.MaskedText))
                        {
                            password.Clear();
                        }
                        
                        // Resetting SmsAuthTokenHasValue and raising the change for
                        // SmsTwilioAuthTokenObscured makes the view refresh how the token is
                        // shown.
                        SmsAuthTokenHasValue = false;
                        NotifyPropertyChanged(nameof(SmsTwilioAuthTokenObscured));
                        OnActivated();
                    }
                    else
                    {
                        _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderSms, PhoenixStrings.SaveSettingsErrorMessage);
                    }
                }
                else if (_selectedTabType == SystemTabType.DB_BACKUPS)
                {
                    //Database Backups Settings
                    DbBackupsModel dbBackups = DbBackups;
                    // Nothing is sent unless the backup settings validate and differ from the
                    // saved copy; otherwise the branch ends without any message.
                    if (ValidateDbBackupConfig(dbBackups) && !dbBackups.Equals(_savedDbBackups))
                    {
                        if (await _serClient.UpdateDbBackups(dbBackups, password))
                        {
                            _savedDbBackups = dbBackups.Clone();
                            IsSavedSuccessfully = true;
                            _saveSuccsessDelayer.Execute(() =>
                            {
                                IsSavedSuccessfully = false;
                            });
                            OnActivated();
                        }
                        else
                        {
                            _windowMgr.ShowErrorDialog(PhoenixStrings.ConfigTabSubHeaderBackup, PhoenixStrings.SaveSettingsErrorMessage);
                        }
                    }
                }
                else
                {
                    // isPortalSuccess turns true only when some section is actually attempted,
                    // while each per-section flag starts true, so untouched sections count as
                    // successful.
                    bool isPortalSuccess = false;
                    bool isNameSuccess = true;
                    bool isDeviceNameSuccess = true;
                    bool isTimeSuccess = true;
                    bool isBookmarkSuccess = true;
                    bool isClusterConfigSuccess = true;
                    bool isConfigExportSuccess = true;
                    bool isConfigResourceSuccess = true;
                    ServerConfigUpdateResponseType serverConfigResult = ServerConfigUpdateResponseType.NOT_CONFIGURABLE;

                    // The device name is updated only if the system name update succeeded; when
                    // the name fails, isDeviceNameSuccess keeps its initial true.
                    if (!string.Equals(SystemName, _systemNameCopy))
                    {
                        isPortalSuccess = true;
                        isNameSuccess = await _serClient.UpdateSystemName(SystemName);
                        if (isNameSuccess)
                        {
                            isDeviceNameSuccess = await _serClient.UpdateSystemDeviceNameAsync(SystemName);
                        }
                    }
                    
                    // Time settings are sent only when configurable, valid and different from the
                    // stored copy.
                    if (ConfigTime.IsTimeConfigurable && ValidateConfigTime(ConfigTime) && ConfigTime?.Equals(_configTimeCopy) == false)
                    {
                        isPortalSuccess = true;
                        isTimeSuccess = await _serClient.UpdateConfigTime(ConfigTime);
                    }
                    
                    if (ConfigBookmark?.IsConfigurable == true && ValidateConfigBookmark(ConfigBookmark) && ConfigBookmark?.IsSettingModified(ConfigBookmarkCopy) == true)
                    {
                        isPortalSuccess = true;
                        isBookmarkSuccess = await _serClient.UpdateConfigBookmark(ConfigBookmark);
                    }

                    if (HasClusterConfigPermission)
                    {
                        // A null result counts as success but not as an attempt; true or false
                        // marks that a save was attempted.
                        bool? result = await SaveClusterConfiguration(true);
                        isClusterConfigSuccess = result ?? true;
                        if (result.HasValue)
                        {
                            isPortalSuccess = true;
                        }
                    }
                    
                    if (ConfigExportModel?.IsConfigurable == true && ConfigExportModel.IsValid() && ConfigExportModel.IsModified())
                    {
                        isPortalSuccess = true;
                        // The export settings are saved with the masked password text, if one was
                        // given.
                        isConfigExportSuccess = await ConfigExportModel.Save(password?.MaskedText);
                    }
                    
                    if (ConfigResourceMetaModel?.IsConfigurable == true && ConfigResourceMetaModel.IsModified())
                    {
                        isPortalSuccess = true;
                        isConfigResourceSuccess = await ConfigResourceMetaModel.Save();
                    }
                    
                    if (CurrentConfigServer?.IsServerConfigurable ?? false)
                    {
                        // NOT_CONFIGURABLE does not count as an attempt; any other result, FAILED
                        // included, does.
                        serverConfigResult = await ConfigureAndRestartServerIfNeeded();
                        isPortalSuccess = isPortalSuccess || serverConfigResult != ServerConfigUpdateResponseType.NOT_CONFIGURABLE;
                    }

                    // The success indicator needs an attempted save, a cluster save that did not
                    // fail, and a true result from HandleErrorMessage for the name, device name,
                    // time, bookmark and server outcomes; the export and resource flags are not
                    // part of this check.
                    if (isPortalSuccess && isClusterConfigSuccess && HandleErrorMessage(isNameSuccess, isDeviceNameSuccess, isTimeSuccess, isBookmarkSuccess, serverConfigResult))
                    {
                        IsSavedSuccessfully = true;
                        _saveSuccsessDelayer.Execute(() =>
                        {
                            IsSavedSuccessfully = false;
                        });
                    }

                    // Because the flags start true, this block is skipped only when every one of
                    // these sections was attempted and failed and the server config was not
                    // updated.
                    if (isNameSuccess || isTimeSuccess || isBookmarkSuccess || isClusterConfigSuccess || isConfigExportSuccess || isConfigResourceSuccess ||
                        serverConfigResult == ServerConfigUpdateResponseType.UPDATED_AND_RESTARTED ||
                        serverConfigResult == ServerConfigUpdateResponseType.UPDATED_NOT_RESTARTED)
                    {
                        //update primary sites if they have changed
                        if (isNameSuccess)
                        {
                            // isNameSuccess is also true when the name was unchanged, so site info
                            // is refreshed in that case too.
                            await UpdateSiteInfo();
                        }

                        // reload general settings if all updates succeeded
                        if (isClusterConfigSuccess && isConfigExportSuccess && isConfigResourceSuccess && isBookmarkSuccess && serverConfigResult != ServerConfigUpdateResponseType.FAILED && isTimeSuccess)
                        {
                            // The general settings are reloaded only when none of the listed
                            // sections failed; the name and device name results are not part of
                            // this check.
                            await LoadGeneralSettingsConfig(true);
                        }
                    }

                    // The network password is cleared after every general-tab save that ends
                    // without an exception, whatever its result.
                    NetworkPathDetails.ClearNetworkPassword();
                }
            }
            catch (Exception exception)
            {
                // Exceptions are only logged as warnings, with no error dialog, and the finally
                // block still clears IsSaveInProgress.
                Log.WarnException(exception);
            }
            finally
            {
                IsSaveInProgress = false;
            }
        }
    }
}
