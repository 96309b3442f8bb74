/*
 * Loads a site's system configuration from the server into this view model, checks user edits
 * against it, and reconnects after server changes. LoadAllConfigDetails runs general settings,
 * then database backups, then the Refresh methods, and only then snapshots the saved models that
 * later edits are compared against. LoadGeneralSettingsConfig fetches company, time, bookmark,
 * export, resource meta and cluster data, gating some fetches on server version, and fills the
 * host collections through LoadClusterCollections. The Validate methods and
 * GeneralSettingsAreModified compare the edited values with the copies taken during loading.
 * ReconnectServer probes the server and, once it is ready, logs in again and reloads permissions
 * and the certificate.
 */
using Microsoft.Win32;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Dranetia.Phoenix.Shared;
using Dranetia.Serenity.Resources;
using Unity;
using Path = System.IO.Path;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        #region Methods

        #region Initialization

        /// <summary>
        /// Fills the core, database and media gateway host lists and sets the multiple-node flags
        /// from VxClusterConfig and the server's media gateway devices. The collections are only
        /// appended to here, so the caller must clear them first; LoadGeneralSettingsConfig calls
        /// ClearClusterConfiguration earlier for this reason.
        /// </summary>
        private async Task LoadClusterCollections()
        {
            // Reads the property once into a local so every step below works on the same instance.
            var vxClusterConfig = VxClusterConfig;
            if (vxClusterConfig == null)
                return;

            CoreVIP = vxClusterConfig.VxCoreVIP ?? String.Empty;
            MediaGatewayVIP = vxClusterConfig.VxMediaGatewayVIP ?? String.Empty;

            // Only the first core node found is marked as required; the flag is cleared after it,
            // so later cores are optional.
            bool isCoreConfigurationRequired = true;
            int cores = 0;
            // Example: nodes [core A, other B, core C] give MultipleCoreCollection A (required)
            // and C (optional), VxDatabaseCollection B, and cores = 2.
            foreach (VxNodeConfigModel node in vxClusterConfig.Nodes)
            {
                // Any node whose type is not CORE_NODE_TYPE goes into the database collection,
                // whatever its actual type.
                if (String.Equals(node.NodeType, CORE_NODE_TYPE))
                {
                    //Add configurable multiple cores
                    MultipleCoreCollection.Add(new ConfigurableHostModel
                        { HostAddress = node.Host, IsConfigurationRequired = isCoreConfigurationRequired, IsConfigured = true });

                    //Everything afterwards is optional
                    isCoreConfigurationRequired = false;
                    cores += 1;
                }
                else
                {
                    //All collection items added after the first Core were configured in a prior task when enabling multiple cores
                    VxDatabaseCollection.Add(new ConfigurableHostModel
                        { HostAddress = node.Host, IsConfigurationRequired = false, IsConfigured = true });
                }

            }

            // With two or more cores the list is complete. Otherwise an empty, unconfigured slot
            // is appended so the user can enter another core.
            if (cores > 1)
            {
                HasMultipleCores = true;
                IsMultipleCoresEnabled = false;
            }
            else if (cores == 1)
            {
                // A single existing core gets one empty optional slot after it.
                MultipleCoreCollection.Add(new ConfigurableHostModel
                    { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
            }
            else
            {    //Add the current core and an empty one when the Cluster was not configured.
                // With no core nodes, this client's CoreIP becomes the required first entry. It is
                // marked as configured, so ValidateCoreConfiguration skips it.
                MultipleCoreCollection.Add(new ConfigurableHostModel
                    { HostAddress = this.CoreIP, IsConfigurationRequired = true, IsConfigured = true });
                MultipleCoreCollection.Add(new ConfigurableHostModel
                    { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
            }

            //Set value for showing advanced database configuration
            ShowAdvancedDatabaseConfig = this._serClient.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_53);

            // The device type is passed to the query and also checked again in the loop below. A
            // null result is treated as an empty list.
            var mediaGateways = await this._serClient.GetAllDevices(DeviceType.MediaGateway, false);
            // The core flag is reused here to mark only the first media gateway as required.
            isCoreConfigurationRequired = true;
            int mediaGatewayCount = 0;
            foreach (var mediaGateway in mediaGateways ?? new List<DrareDorDeviceModel>())
            {
                if (mediaGateway.DeviceType.Equals(DeviceType.MediaGateway))
                {
                    //Add configurable multiple media gateways
                    MultipleMediaGatewayCollection.Add(new ConfigurableHostModel
                        { HostAddress = mediaGateway.HostAddress, IsConfigurationRequired = isCoreConfigurationRequired, IsConfigured = true });

                    //Everything afterwards is optional
                    isCoreConfigurationRequired = false;
                    mediaGatewayCount += 1;

                    // The first gateway's address also becomes MediaGatewayHostAddress, which
                    // ValidateMediaGatewayConfiguration checks when no gateway is configured.
                    if (mediaGatewayCount == 1)
                        MediaGatewayHostAddress = mediaGateway.HostAddress;
                }
            }

            // Example: one gateway sets HasSingleMediaGateway and adds an empty optional slot.
            // Three gateways set HasMultipleMediaGateways and add no slot.
            if (mediaGatewayCount > 1)
            {
                HasMultipleMediaGateways = true;
                IsMultipleMediaGatewaysEnabled = false;
            }
            else if (mediaGatewayCount == 1)
            {
                HasSingleMediaGateway = true;
                MultipleMediaGatewayCollection.Add(new ConfigurableHostModel
                    { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
            }
            else
            {    //Add empty first media gateway when the Media Gateway was not configured.
                // With no gateways, two empty unconfigured slots are added; only the first is
                // required.
                MultipleMediaGatewayCollection.Add(new ConfigurableHostModel
                    { HostAddress = "", IsConfigurationRequired = true, IsConfigured = false });
                MultipleMediaGatewayCollection.Add(new ConfigurableHostModel
                    { HostAddress = "", IsConfigurationRequired = false, IsConfigured = false });
            }
        }

        /// <summary>
        /// Loads every configuration section in a fixed order and then records saved snapshots of
        /// the refreshed models. Errors are logged and swallowed, so a failed load leaves the
        /// remaining sections and snapshots unchanged.
        /// </summary>
        private async Task LoadAllConfigDetails(bool showProcessWindow = true)
        {
            // Reentrancy guard: a second call while a load is running returns at once without
            // waiting for the first.
            if (IsLoadingAllConfigDetails)
                return;

            try
            {
                IsLoadingAllConfigDetails = true;
                if (showProcessWindow)
                {
                    // Runs the loading display on the thread pool.
                    await Task.Run(() => ShowLoadingSystemConfiguration());
                }

                // Passes false so the nested call does not open a second loading display.
                await LoadGeneralSettingsConfig(false);
                await LoadDbBackupConfig();

                await RefreshAggregationModel();
                await RefreshDbBackupConfigModel();
                await RefreshLdapModel();
                await RefreshSmtpModel();
                await RefreshTwilioModel();

                // Snapshots are taken only after the Refresh calls, so they match the refreshed
                // models. _savedDbBackups is also set inside LoadDbBackupConfig and is overwritten
                // here.
                _savedDbBackups = DbBackups.Clone();
                _savedLdapModel = LdapModel.Clone();
                _savedSmtpModel = new DrareDorSmtpModel(SmtpModel);
                _savedTwilioModel = new DrareDorTwilioModel(TwilioModel);

                LoadCertificate();
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while loading all config details.", ex);
            }
            finally
            {
                // Reset in finally so that an exception does not block later loads.
                IsLoadingAllConfigDetails = false;
            }
        }

        #region General Settings

        /// <summary>
        /// Reloads the general settings and cluster configuration, then stores copies
        /// (_systemNameCopy, _configTimeCopy, ConfigBookmarkCopy, VxClusterConfigCopy) that
        /// GeneralSettingsAreModified and ValidateConfigVxCluster compare against. It has its own
        /// guard flag, separate from LoadAllConfigDetails.
        /// </summary>
        private async Task LoadGeneralSettingsConfig(bool showProcessWindow = true)
        {
            if (IsLoadingGeneralSettingsConfig)
                return;

            try
            {
                IsLoadingGeneralSettingsConfig = true;
                if (showProcessWindow)
                {
                    await Task.Run(() => ShowLoadingSystemConfiguration());
                }

                // The misc sections are hidden first, so they stay hidden when the version checks
                // below fail.
                ShowResourceMetaConfig = false;
                ShowExportConfig = false;

                ClearClusterConfiguration();

                CompanyName = await _serClient.GetCompanyNameAsync();
                // The name comes from the locally selected site, not the server; with no site
                // selected it is null.
                SystemName = _siteManager?.SelectedSite?.Name;
                _systemNameCopy = SystemName;

                VxClusterConfig = await _serClient.GetConfigVxCluster();

                var time = await _serClient.GetConfigTimeAsync();
                // A null server response is replaced by an empty model, so the later validators
                // receive a non-null object.
                ConfigTime = time ?? new ConfigTimeModel();

                var bookmark = await _serClient.GetConfigBookmarkAsync();
                ConfigBookmark = bookmark ?? new ConfigBookmarkModel();

                // Export settings need server version 56 or later, and resource meta needs 59 or
                // later in addition. ShowMiscConfig is updated only inside this branch.
                if (_serClient.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_56))
                {
                    ConfigExportModel = await _serClient.GetConfigExportAsync();
                    ShowExportConfig = ConfigExportModel?.IsConfigurable ?? false;
                    if (_serClient.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_59))
                    {
                        ConfigResourceMetaModel = await _serClient.GetConfigResourceMetaAsync();
                        ShowResourceMetaConfig = ConfigResourceMetaModel?.IsConfigurable ?? false;
                    }

                    ShowMiscConfig = ShowExportConfig || ShowResourceMetaConfig;
                }

                var clusterConfig = VxClusterConfig;
                // Without cluster permission the cluster collections are not filled and
                // VxClusterConfigCopy is not refreshed.
                if (this.HasClusterConfigPermission && clusterConfig != null)
                {
                    IsTranscastMethodConfigurable = clusterConfig.IsTranscastMethodConfigurable;
                    IsExportPathConfigurable = clusterConfig.IsExportPathConfigurable;

                    if (clusterConfig.IsTranscastMethodConfigurable)
                    {
                        // MgTranscast is split on '-': the first part sets the camera side and the
                        // last part sets the client side. A value with no '-' gives one part,
                        // which decides both.
                        var transcastTypes = clusterConfig.MgTranscast.Split(new[] { '-' });
                        AllowMulticastToCamera = String.Equals(transcastTypes.FirstOrDefault(), MULTICAST);
                        AllowMulticastToClient = String.Equals(transcastTypes.LastOrDefault(), MULTICAST);
                    }

                    if (clusterConfig.IsExportPathConfigurable && clusterConfig.IsExportPathEnabled)
                    {
                        // A path that matches the validator pattern is stored as the local export
                        // path; any other path is stored as the network path.
                        if (ValidateExportPath(clusterConfig.ExportPath))
                        {
                            //Local Export Path
                            clusterConfig.IsExportLocalPathEnabled = true;
                            clusterConfig.ExportLocalPath = clusterConfig.ExportPath;
                        }
                        else
                        {
                            //NetOrHost-Export Path
                            clusterConfig.IsExportNetworkPathEnabled = true;
                            clusterConfig.ExportNetworkPath = clusterConfig.ExportPath;
                        }
                    }

                    await LoadClusterCollections();
                    // Cloned after the export path split and LoadClusterCollections, so the copy
                    // already holds the derived local/network fields.
                    VxClusterConfigCopy = clusterConfig.Clone() as DrareDorVxClusterConfigModel;
                }
                else
                {
                    IsTranscastMethodConfigurable = false;
                    IsExportPathConfigurable = false;
                }

                // These properties have no setters called here, so bindings are notified by name.
                NotifyPropertyChanged(nameof(IsClusterConfigValid));
                NotifyPropertyChanged(nameof(ShowExternalLoadBalancerWarning));

                if (ConfigTime != null)
                {
                    _configTimeCopy = ConfigTime.Clone() as ConfigTimeModel;
                }

                if (ConfigBookmark != null)
                {
                    ConfigBookmarkCopy = ConfigBookmark.Clone() as ConfigBookmarkModel;
                }

                // Runs last, so the server details load only after the sections above.
                await LoadConfigServerDetails();
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while loading general settings configuration.", ex);
            }
            finally
            {
                IsLoadingGeneralSettingsConfig = false;
            }
        }

        /// <summary>
        /// Regex.IsMatch throws on a null path, so callers should check for null first, as
        /// ValidateConfigVxCluster does.
        /// </summary>
        public static bool ValidateExportPath(string filePath)
        {
            return Regex.IsMatch(filePath, UNC_FILE_PATH_VALIDATOR);
        }

        #endregion

        #region Database Backup

        /// <summary>
        /// Fetches database backups and derives CurrentBackupState and its message. The state
        /// starts at LoadingBackups; any path that does not replace it, including an exception,
        /// ends as NoBackups in the finally block.
        /// </summary>
        private async Task LoadDbBackupConfig()
        {
            CurrentBackupState = DbBackupState.LoadingBackups;
            CurrentBackupStateInfo = PhoenixStrings.VxBackupsCurrentBackupStateLoadingMessage;

            try
            {
                var dbBackupsResponse = await _serClient.GetDbBackupsAsync();
                // Replacing DbBackups changes what Save and Revert may do, so both commands are
                // asked to re-evaluate.
                DbBackups = dbBackupsResponse;
                _savedDbBackups = dbBackupsResponse.Clone();
                SaveCommand.RaiseCanExecuteChanged();
                RevertCommand.RaiseCanExecuteChanged();

                // A null response is taken to mean no permission. The state then stays
                // LoadingBackups, and the finally block turns it into NoBackups.
                HasBackupPermission = dbBackupsResponse != null;

                if (HasBackupPermission)
                {
                    var backups = dbBackupsResponse.Backups;
                    // A zero interval means automatic backup is off.
                    AutoBackup = dbBackupsResponse.BackupInterval != 0;

                    if (backups != null && backups.Any())
                    {
                        // Sorted by Initiated in ascending order, so LastOrDefault picks the
                        // newest.
                        var orderedBackups = backups.OrderBy(t => t.Initiated);
                        var latestBackup = orderedBackups.LastOrDefault();
                        // Despite the variable name, this finds the newest backup with status
                        // InProgress. Any running backup takes precedence over the status of the
                        // newest one.
                        var lastCompletedBackup =
                            orderedBackups.LastOrDefault(x => x.Status == BackupStatus.InProgress);

                        // Example: [Completed t1, InProgress t2, Failed t3] shows "in progress"
                        // for the t2 backup, not the failure at t3.
                        if (lastCompletedBackup != null)
                        {
                            LastBackup = lastCompletedBackup;
                            CurrentBackupState = DbBackupState.BackupInProgress;
                            var sinceDateTime = LastBackup.Initiated?.ToLocalTime();
                            if (sinceDateTime != null)
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsBackupInProgressSince,
                                    sinceDateTime.ToString(), PhoenixStrings.VxBackupsInProgressMessage);
                            }
                            else
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsBackupInProgress,
                                    PhoenixStrings.VxBackupsInProgressMessage);
                            }
                        }
                        else if (latestBackup.Status == BackupStatus.Failed)
                        {
                            LastBackup = latestBackup;
                            CurrentBackupState = DbBackupState.BackupFailed;
                            // For a failed backup the completion time is preferred, with the start
                            // time as the fallback; a completed backup below uses only its
                            // completion time.
                            var completedTime = (LastBackup.Completed ?? LastBackup.Initiated)?.ToLocalTime();
                            if (completedTime != null)
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsMostRecentBackupAt,
                                    completedTime.ToString(), BackupStatusToString(LastBackup.Status));
                            }
                            else
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsMostRecentBackup,
                                    BackupStatusToString(LastBackup.Status));
                            }
                        }
                        else if (latestBackup.Status == BackupStatus.Completed)
                        {
                            LastBackup = latestBackup;
                            CurrentBackupState = DbBackupState.BackupsExist;
                            var completedTime = LastBackup.Completed?.ToLocalTime();
                            if (completedTime != null)
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsMostRecentBackupAt,
                                    completedTime.ToString(), BackupStatusToString(LastBackup.Status));
                            }
                            else
                            {
                                CurrentBackupStateInfo = string.Format(PhoenixStrings.VxBackupsMostRecentBackup,
                                    BackupStatusToString(LastBackup.Status));
                            }
                        }
                    }
                    else
                    {
                        LastBackup = null;
                        CurrentBackupState = DbBackupState.NoBackups;
                        CurrentBackupStateInfo = PhoenixStrings.VxBackupsNoBackupsWarning;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting Vx System database backup configuration details.", ex);
            }
            finally
            {
                //If still loading after this point, something went south.
                if (CurrentBackupState == DbBackupState.LoadingBackups)
                {
                    LastBackup = null;
                    CurrentBackupState = DbBackupState.NoBackups;
                    CurrentBackupStateInfo = PhoenixStrings.VxBackupsNoBackupsWarning;
                }
            }
        }

        #endregion

        /// <summary>
        /// Keeps the server's value as OriginalConfigServer and gives the editor a separate copy in
        /// CurrentConfigServer. If the fetch throws, both properties keep their previous values.
        /// </summary>
        private async Task LoadConfigServerDetails()
        {
            try
            {
                OriginalConfigServer = await _serClient.GetConfigServerAsync();
                CurrentConfigServer = OriginalConfigServer?.Copy();
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting Vx System Config.Server details.", ex);
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// The chain short-circuits in the listed order, so later checks run only when earlier ones
        /// pass. This matters because ValidateConfigVxCluster modifies state through
        /// RefreshVxClusterConfig.
        /// </summary>
        private bool ValidateSystemGeneralSettings()
        {
            return
                true
                && ValidateSystemName(SystemName)
                && ValidateConfigTime(this.ConfigTime)
                && ValidateConfigBookmark(this.ConfigBookmark)
                && ValidateConfigVxCluster(this.VxClusterConfig, VxClusterConfigCopy)
                && ValidateConfigServer(this.CurrentConfigServer)
                && ValidateConfigExport(ConfigExportModel);
        }

        private bool GeneralSettingsAreModified()
        {
            // Each nullable test uses "== true", so a null model counts as unmodified. For
            // example, a null ConfigTime makes !ConfigTime?.Equals(...) null, and null == true is
            // false.
            return
                (SystemName != _systemNameCopy ||
                 !ConfigTime?.Equals(_configTimeCopy) == true ||
                 ConfigBookmark?.IsSettingModified(ConfigBookmarkCopy) == true ||
                 (IsClusterConfigValid && !VxClusterConfig?.Equals(VxClusterConfigCopy) == true) ||
                 (HasClusterConfigPermission && ClusterCoresModified) ||
                 (HasClusterConfigPermission && ClusterMediaGatewaysModified) ||
                 !OriginalConfigServer?.Equals(_configServer) == true ||
                 ConfigExportModel?.IsModified() == true ||
                 ConfigResourceMetaModel?.IsModified() == true);
        }

        /// <summary>
        /// Evaluate the validity of the entered cluster configuration information.
        /// </summary>
        /// <param name="clusterConfig">The cluster configuration information.</param>
        /// <param name="clusterConfigCopy">Initial copy of the cluster configuration information.</param>
        /// <returns>True if the cluster configuration is vald, otherwise false.</returns>
        private bool ValidateConfigVxCluster(DrareDorVxClusterConfigModel clusterConfig, DrareDorVxClusterConfigModel clusterConfigCopy)
        {
            // Users without cluster permission cannot edit these settings, so validation passes
            // for them.
            if (!HasClusterConfigPermission)
                return true;

            if (!IsClusterConfigValid || clusterConfig == null || clusterConfigCopy == null)
                return false;

            // Runs before any checks below, so they see the refreshed configuration.
            RefreshVxClusterConfig(clusterConfig, clusterConfigCopy);

            bool isValid = false;

            // The export path is checked only when it is both configurable and enabled. It must be
            // non-blank, longer than two characters and match the export pattern.
            if ((!clusterConfig.IsExportPathConfigurable || !clusterConfig.IsExportPathEnabled))
                isValid = true;
            else if (clusterConfig.IsExportPathEnabled)
            {
                isValid = !String.IsNullOrWhiteSpace(clusterConfig.ExportPath);
                isValid = isValid && clusterConfig.ExportPath.Length > 2;
                isValid = isValid && ValidateExportPath(clusterConfig.ExportPath);
            }

            // Core and media gateway checks run only if the export check passed.
            isValid = isValid && ValidateCoreConfiguration(clusterConfig);
            isValid = isValid && ValidateMediaGatewayConfiguration(clusterConfig);

            return isValid;
        }

        /// <summary>
        /// Evaluate the validity of the core configuration of the cluster.
        /// </summary>
        /// <param name="clusterConfig">The cluster configuration information.</param>
        /// <returns>True if the cluster core configuration is vald, otherwise false.</returns>
        private bool ValidateCoreConfiguration(DrareDorVxClusterConfigModel clusterConfig)
        {
            if (clusterConfig == null)
                return false;

            bool isValid = true;

            // The core VIP is required only when several cores exist.
            if(HasMultipleCores)
                isValid = isValid && ValidateHost(clusterConfig.VxCoreVIP);

            if (isValid)
            {
                foreach (var core in MultipleCoreCollection)
                {
                    // Entries already configured are skipped. Unconfigured entries must hold a
                    // valid host, or may be empty when not required, like the empty slots added by
                    // LoadClusterCollections.
                    if (!core.IsConfigured && !ValidateHost(core.HostAddress, !core.IsConfigurationRequired))
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Evaluate the validity of the media gateway configuration of the cluster.
        /// </summary>
        /// <param name="clusterConfig">The cluster configuration information.</param>
        /// <returns>True if the cluster media gateway configuration is vald, otherwise false.</returns>
        private bool ValidateMediaGatewayConfiguration(DrareDorVxClusterConfigModel clusterConfig)
        {
            if (clusterConfig == null)
                return false;

            bool isValid = true;

            // With several gateways, the VIP must be a valid host and IsMediaGatewayVIPAvailable
            // must also be true.
            if (HasMultipleMediaGateways)
                isValid = isValid && ValidateHost(clusterConfig.VxMediaGatewayVIP) && IsMediaGatewayVIPAvailable;

            if (isValid)
            {
                if (HasMultipleMediaGateways)
                {
                    foreach (var mediaGateway in MultipleMediaGatewayCollection)
                    {
                        if (!mediaGateway.IsConfigured && !ValidateHost(mediaGateway.HostAddress,
                                !mediaGateway.IsConfigurationRequired))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
                else if (!HasSingleMediaGateway)
                {
                    isValid = ValidateHost(MediaGatewayHostAddress);
                }
            }

            return isValid;
        }

        /// <summary>
        /// A null model returns false; a model whose time is not configurable passes; otherwise the
        /// NTP server must be a valid host.
        /// </summary>
        private bool ValidateConfigTime(ConfigTimeModel configTime)
        {
            if (configTime?.IsTimeConfigurable == false)
                return true;
            if (configTime?.IsTimeConfigurable == true)
                return ValidateHost(configTime?.NTPServerName);
            return false;
        }

        private bool ValidateHost(string hostName, bool allowEmptyString = false, bool forceNoHostnameSupport = false)
        {
            if (allowEmptyString && string.IsNullOrEmpty(hostName))
                return true;

            var isHostnameSupported = (!forceNoHostnameSupport && _areHostnamesSupported);

            var typeOfHostname = Uri.CheckHostName(hostName);

            return isHostnameSupported ? typeOfHostname != UriHostNameType.Unknown : (typeOfHostname == UriHostNameType.IPv4 || typeOfHostname == UriHostNameType.IPv6);
        }

        /// <summary>
        /// Requires a configurable model with a non-empty path, at most MAX_BACKUPS kept, and an
        /// interval no greater than MAX_EXPIRATION_DAYS. A null model fails.
        /// </summary>
        private bool ValidateDbBackupConfig(DbBackupsModel dbBackupsModel)
        {
            return dbBackupsModel?.IsBackupConfigurable == true &&
                   !(dbBackupsModel.Path.IsNullOrEmpty()) &&
                   dbBackupsModel.Keep <= MAX_BACKUPS &&
                   !(dbBackupsModel.BackupInterval > MAX_EXPIRATION_DAYS);
        }

        private bool ValidateConfigBookmark(ConfigBookmarkModel configBookmark)
        {
            if (configBookmark == null)
                return false;
            if (!configBookmark.IsConfigurable)
                return true;

            // Day counts are checked only when their feature is enabled. Zero is accepted and
            // negative values are rejected.
            var isUnlockDaysValid = !configBookmark.IsAutoUnlockEnabled || !(configBookmark.AutoUnlockDays < 0);
            var isRetentionDaysValid = !configBookmark.IsRetentionEnabled || !(configBookmark.RetentionDays < 0);
            // Non-short-circuit & evaluates both checks, but the result is the same as with &&.
            return isUnlockDaysValid & isRetentionDaysValid;
        }

        private bool ValidateConfigServer(DrareDorConfigServerModel configServer)
        {
            // && binds tighter than ||. A non-configurable server passes, a configurable one needs
            // both ports to pass _portNumberValidator, and a null model fails.
            return
                configServer?.IsServerConfigurable == false ||
                configServer?.IsServerConfigurable == true && _portNumberValidator.IsValid(configServer.HttpsPort) && _portNumberValidator.IsValid(configServer.RtspPort);
        }

        private bool ValidateConfigExport(DrareDorConfigExportModel exportModel)
        {
            // A missing or non-configurable export model passes without checks.
            return exportModel == null || !exportModel.IsConfigurable || exportModel.IsValid();
        }

        private bool ValidateSystemName(string systemName)
        {
            bool isValid = false;
            if (!String.IsNullOrWhiteSpace(systemName))
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Returns a three-state result: true when the certificate loads, false when loading fails
        /// with the password error code tested below, and null (logged) for any other failure.
        /// </summary>
        private bool? ValidateCertificatePassword(string certificateFile, SecureString password = null)
        {
            try
            {
                // The certificate object is only used as a load test and is discarded.
                _ = new X509Certificate2(certificateFile, password);
            }
            catch (System.Security.Cryptography.CryptographicException ex) when ((ex.HResult & 0xFFFF) == 0x56) // ERROR_INVALID_PASSWORD
            {
                return false;
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to load the SSL/TLS certificate.", ex);
                return null;
            }
            return true;
        }
        #endregion

        #region Configuration Commands

        /// <summary>
        /// Pushes the edited system name, and the HTTPS port when the server is configurable, to
        /// the selected site through _grpcClient. It skips the update only when the name is
        /// unchanged and the server is not configurable.
        /// </summary>
        private async Task UpdateSiteInfo()
        {
            if (_siteManager.SelectedSite == null) return;

            if (_siteManager.SelectedSite.Name == SystemName)
            {
                if (CurrentConfigServer?.IsServerConfigurable != true)
                {
                    return;
                }
            }

            _siteManager.SelectedSite.Name = SystemName;
            if (CurrentConfigServer?.IsServerConfigurable ?? false)
            {
                _siteManager.SelectedSite.Port = CurrentConfigServer.HttpsPort;
            }

            await _grpcClient.UpdateSites(_siteManager.SelectedSite);
        }

        /// <summary>
        /// One reconnect attempt for activeTimer. If the probe is not Ready, the method returns
        /// without stopping the timer. The _isReconnecting flag prevents attempts from overlapping.
        /// </summary>
        private async Task ReconnectServer(KeyedPeriodicTimer activeTimer, bool updateSiteInfo = true)
        {
            if (_isReconnecting || _siteManager?.SelectedSite == null)
                return;

            try
            {
                _isReconnecting = true;

                // Copy new site information
                var siteModel = (DrareDorSiteModel)_siteManager.SelectedSite.Copy();

                // Update using new information if user changed port
                if (updateSiteInfo)
                {
                    // Uses the edited HTTPS port, since the server may now listen on the new port.
                    siteModel.Port = CurrentConfigServer.HttpsPort;
                }

                var probeResult = await _serClient.ProbeSite(siteModel);
                if (probeResult.Status == SiteStatus.Ready)
                {
                    // Only stop timer after first site probe attempt to ensure enough time for server restart
                    activeTimer.Stop();

                    if (updateSiteInfo)
                    {
                        await UpdateSiteInfo();
                    }

                    // Logs in with the probed copy, then copies its permissions back onto the
                    // selected site before refreshing this view's permissions.
                    await _loginInitializer.LoginAndInitialize(siteModel);

                    _siteManager.SelectedSite.UpdatePermissions(siteModel);

                    UpdatePermissions();

                    // The certificate is reloaded after reconnecting, and the process window is
                    // hidden only on this success path.
                    LoadCertificate();
                    _windowMgr.HideProcessWindow();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while reconnecting the server.", ex);
            }
            finally
            {
                // Cleared in finally so a failed attempt does not block the next one.
                _isReconnecting = false;
            }
        }
        #endregion

        #endregion
    }
}
