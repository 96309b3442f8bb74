/*
 * Reads and writes system-wide and per-device settings through the Serenity client objects,
 * copying values between them and the application's own models. Each method first gets a Serenity
 * object: the system from GetSerSystem, a device from GetDeviceAsync, or a settings object from a
 * dedicated getter. Reads build a model from that object, and writes copy model fields onto it and
 * then call its save method. Errors are logged and then returned as false, null or a non-editable
 * default, so the methods don't throw. The three certificate methods go through the same steps in
 * the same order: check the permission, then the server links, then the specific link.
 */
using GalaSoft.MvvmLight.Messaging;
using GongSolutions.Wpf.DragDrop.Utilities;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Common.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService
    {
        /// <summary>
        /// Builds the vx storage model for one device, or on any failure a model with
        /// IsConfigVxStorageEditable set to false. A failure here is a device lookup error, a
        /// missing storage config, an unknown video source or an unparsable XCast value.
        /// </summary>
        public async Task<ConfigVxStorageModel> GetConfigVxStorageDetails(string deviceID)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                // The device is awaited first and then its storage config, so an error from either
                // step lands in the outer catch.
                ISerConfigVxStorage serVxStorage = await (await GetDeviceAsync(deviceID)).GetConfigVxStorageAsync();

                if (serVxStorage != null)
                {
                    // Null nullable values from the device fall back to the literal defaults shown
                    // here. The retention values arrive in hours and are stored in whole days.
                    // Convert.ToInt32 rounds to the nearest even number, so 720 hours gives 30
                    // days, 36 hours (1.5 days) gives 2 and 60 hours (2.5 days) also gives 2.
                    var configVxStorageModel = new ConfigVxStorageModel
                    {
                        IsConfigVxStorageEditable = true,
                        IsGapFillerEnabled = serVxStorage.GapFiller ?? false,
                        GapFillerAttempts = serVxStorage.GapFillerAttempts ?? 3,
                        GapFillerDownloads = serVxStorage.GapFillerDownloads ?? 20,
                        GapFillerInterval = serVxStorage.GapFillerInterval ?? 120,
                        MaxOutboundBitrate = serVxStorage.MaxOutboundBitrate ?? 1000,
                        RetentionLimit = Convert.ToInt32(TimeSpan.FromHours(serVxStorage.RetentionLimit).TotalDays),
                        PruningThreshold = serVxStorage.PruningThreshold != null ? Convert.ToInt32(TimeSpan.FromHours(serVxStorage.PruningThreshold ?? 0).TotalDays) : (int?)null,
                        DeviceId = deviceID
                    };
                    // Failures in source mapping or XCast parsing are caught here and not
                    // rethrown, so the method falls through to the non-editable model instead of
                    // returning a half-filled one.
                    try
                    {
                        // If the device supports two sources, both are mapped directly, and a
                        // missing second source becomes None.
                        if (serVxStorage.IsVideoStreamSource2Supported)
                        {
                            configVxStorageModel.VideoStreamSource = GetVideoStreamSourceType(serVxStorage.VideoStreamSource);
                            configVxStorageModel.VideoStreamSource2 = serVxStorage.VideoStreamSource2.HasValue ? GetVideoStreamSourceType(serVxStorage.VideoStreamSource2.Value) : Dranetia.Phoenix.Common.Model.VideoStreamSourceType.None;
                        }
                        else if (serVxStorage.VideoStreamSource == Serenity.Interfaces.VideoStreamSourceType.ArchivedLivePreferred)
                        {
                            configVxStorageModel.VideoStreamSource = GetVideoStreamSourceType(Serenity.Interfaces.VideoStreamSourceType.ArchivedLive);
                            configVxStorageModel.VideoStreamSource2 = GetVideoStreamSourceType(Serenity.Interfaces.VideoStreamSourceType.DriverLive);
                        }
                        else
                        {
                            configVxStorageModel.VideoStreamSource = GetVideoStreamSourceType(serVxStorage.VideoStreamSource);
                            configVxStorageModel.VideoStreamSource2 = Dranetia.Phoenix.Common.Model.VideoStreamSourceType.None;
                        }
                        configVxStorageModel.VideoStreamSourceSupportedTypes = GetListOfSupportedVideoStreamSourceTypes(serVxStorage.VideoStreamSourceSupportedTypes);
                        // XCast is upper-cased and then parsed by member name, so a mixed-case
                        // value still matches an upper-case XCastType name. A null or unknown
                        // value throws and is caught just below.
                        configVxStorageModel.XCast =   (XCastType)Enum.Parse(typeof(XCastType), serVxStorage.XCast.ToUpper());
                        // Set last, after every property assignment, so the fresh model starts out
                        // as not modified.
                        configVxStorageModel.IsModified = false;
                        return configVxStorageModel;                   
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Reason:Get invalid VideoStreamsource/Xcast details"+ ex.Message);                        
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get vx storage configuration details", ex);
            }
            return new ConfigVxStorageModel { IsConfigVxStorageEditable = false, DeviceId = deviceID };
        }

        /// <summary>
        /// Maps a model source type to the Serenity type. None becomes null, meaning no source, and
        /// any value not listed falls back to ArchivedLive.
        /// </summary>
        private Serenity.Interfaces.VideoStreamSourceType? GetVideoStreamSourceType(Dranetia.Phoenix.Common.Model.VideoStreamSourceType videoStreamSourceType)
        {
            switch (videoStreamSourceType)
            {
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLive:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedLive;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLivePreferred:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedLivePreferred;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.DriverLive:
                    return Serenity.Interfaces.VideoStreamSourceType.DriverLive;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLoadAware:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedLoadAware;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedRecoveryOnly:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedRecoveryOnly;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedBackup:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedBackup;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.Archived:
                    return Serenity.Interfaces.VideoStreamSourceType.Archived;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.UserLive:
                    return Serenity.Interfaces.VideoStreamSourceType.UserLive;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.SecondaryDriverLivePreferred:
                    return Serenity.Interfaces.VideoStreamSourceType.SecondaryDriverLivePreferred;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.SecondaryDriverLive:
                    return Serenity.Interfaces.VideoStreamSourceType.SecondaryDriverLive;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.CloudOptimizedFormatRecording:
                    return Serenity.Interfaces.VideoStreamSourceType.CloudOptimizedFormatRecording;
                case Dranetia.Phoenix.Common.Model.VideoStreamSourceType.None:
                    return null;
                default:
                    return Serenity.Interfaces.VideoStreamSourceType.ArchivedLive;
            }
        }

        /// <summary>
        /// The reverse mapping. It has no None case, so a Serenity value with no match also becomes
        /// ArchivedLive and never None. Callers that mean "no second source" set None themselves,
        /// as in the device mapping above.
        /// </summary>
        private Dranetia.Phoenix.Common.Model.VideoStreamSourceType GetVideoStreamSourceType(Serenity.Interfaces.VideoStreamSourceType videoStreamSourceType)
        {
            switch (videoStreamSourceType)
            {
                case Serenity.Interfaces.VideoStreamSourceType.ArchivedLive:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLive;
                case Serenity.Interfaces.VideoStreamSourceType.ArchivedLivePreferred:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLivePreferred;
                case Serenity.Interfaces.VideoStreamSourceType.DriverLive:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.DriverLive;
                case Serenity.Interfaces.VideoStreamSourceType.ArchivedLoadAware:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLoadAware;
                case Serenity.Interfaces.VideoStreamSourceType.ArchivedRecoveryOnly:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedRecoveryOnly;
                case Serenity.Interfaces.VideoStreamSourceType.ArchivedBackup:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedBackup;
                case Serenity.Interfaces.VideoStreamSourceType.Archived:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.Archived;
                case Serenity.Interfaces.VideoStreamSourceType.UserLive:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.UserLive;
                case Serenity.Interfaces.VideoStreamSourceType.SecondaryDriverLivePreferred:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.SecondaryDriverLivePreferred;
                case Serenity.Interfaces.VideoStreamSourceType.SecondaryDriverLive:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.SecondaryDriverLive;
                case Serenity.Interfaces.VideoStreamSourceType.CloudOptimizedFormatRecording:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.CloudOptimizedFormatRecording;
                default:
                    return Dranetia.Phoenix.Common.Model.VideoStreamSourceType.ArchivedLive;
            }
        }

        /// <summary>
        /// A null input gives an empty list and not null. Order and duplicates carry over one to
        /// one, because each input item is mapped by the overload above.
        /// </summary>
        public List<Dranetia.Phoenix.Common.Model.VideoStreamSourceType> GetListOfSupportedVideoStreamSourceTypes(List<Serenity.Interfaces.VideoStreamSourceType> supportedVideoStreamSourceTypes)
        {
            List<Dranetia.Phoenix.Common.Model.VideoStreamSourceType> availableTypes = new List<Dranetia.Phoenix.Common.Model.VideoStreamSourceType>();

            supportedVideoStreamSourceTypes?.ForEach(
                s => availableTypes.Add(GetVideoStreamSourceType(s)));

            return availableTypes;
        }

        /// <summary>
        /// Returns the CanEdit flag of the data storage whose ID matches. It returns false when no
        /// storage matches or the lookup throws, so "not editable" and "could not check" look the
        /// same to the caller.
        /// </summary>
        public async Task<bool> CheckRenameDataStorageAvailablityAsync(string dataStorageId)
        {
            // The token source is read once, so the repository call uses the same one even if the
            // property changes while the method awaits.
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                var dataStorages = await GetSerRepository(systemCancellationTokenSource).GetAllDataStoragesAsync(false, false);
                // If IDs are duplicated, only the first match in the list is used.
                var renamedStorage = dataStorages.FirstOrDefault(dataStorage => dataStorage.ID == dataStorageId);
                if (renamedStorage != null)
                {
                    return renamedStorage.CanEdit;
                }
                else
                {
                    Log.Error("Reason:DataStorage doesn't exist in the Vx System");
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get selected datastorage details", ex);
            }
            return false;
        }

        /// <summary>
        /// Sets the name on the system object and returns the result of its save. An exception
        /// while getting the system or saving is logged and turns into false.
        /// </summary>
        public async Task<bool> UpdateSystemName(string systemName)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                var system = GetSerSystem(systemCancellationTokenSource);
                system.Name = systemName;
                
                return (await system.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to update site name", ex);
            }
            return false;
        }

        /// <summary>
        /// The Password is assigned after UpdateFromModel, so the masked text always replaces any
        /// password value the model copy may have written. A null password argument throws here and
        /// the method returns false.
        /// </summary>
        public async Task<bool> UpdateDbBackups(DbBackupsModel dbBackupsModel, IHaveMaskedText password)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                // Goes from system to config to database backups. If either object is null,
                // nothing is saved and the method returns false.
                ISerConfig serConfig = await GetSerSystem(systemCancellationTokenSource).GetConfigAsync();
                if (serConfig != null)
                {
                    ISerDbBackups serDbBackups = await serConfig.GetDbBackupsAsync();
                    if (serDbBackups != null)
                    {
                        serDbBackups.UpdateFromModel(dbBackupsModel);
                        serDbBackups.Password = password.MaskedText;
                        return (await serDbBackups.SaveAsync());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to update database backup configuration", ex);
            }
            return false;
        }

        /// <summary>
        /// Whatever list the server had before is replaced by a new list with exactly one entry,
        /// the NTP server name. Any other configured external time servers are dropped when this is
        /// saved.
        /// </summary>
        public async Task<bool> UpdateConfigTime(ConfigTimeModel configTime)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerConfigTime serConfig = await GetSerConfigTimeAsync();
                
                if (serConfig != null)
                {
                    serConfig.ExternalTimeServers = new List<string> {configTime.NTPServerName};
                    return (await serConfig.SaveAsync());
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to update config time details", ex);
            }
            return false;
        }

        /// <summary>
        /// Nothing is fetched or saved when the model is not configurable, and the method returns
        /// false just as it does on failure.
        /// </summary>
        public async Task<bool> UpdateConfigBookmark(ConfigBookmarkModel configBookmark)
        {
            try
            {
                if (configBookmark.IsConfigurable)
                {
                    ISerConfigBookmark serConfig = await GetSerConfigBookmarkAsync();                   
                    
                    if (serConfig != null)
                    {
                        // Disabling auto unlock is sent as zero days. For example,
                        // IsAutoUnlockEnabled false with AutoUnlockDays 14 writes 0.
                        serConfig.AutoUnlockDays = configBookmark.IsAutoUnlockEnabled ? configBookmark.AutoUnlockDays : 0;
                        serConfig.RetentionPolicy = configBookmark.RetentionPolicy;
                        serConfig.RetentionLimitDays = configBookmark.RetentionDays;

                        return (await serConfig.SaveAsync());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to update bookmarks auto unlock", ex);
            }
            return false;
        }

        /// <summary>
        /// The export config and the export settings are fetched one after the other and passed
        /// together to the model's constructor. If either fetch throws, the method returns null and
        /// no partly built model.
        /// </summary>
        public async Task<DrareDorConfigExportModel> GetConfigExportAsync()
        {
            DrareDorConfigExportModel model = null;
            try
            {
                ISerConfigExport configExport = await GetSerConfigExportAsync();
                ISerExports exportSettings = await GetExportSettingsAsync();
                model = new DrareDorConfigExportModel(configExport, exportSettings);
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get exports config", ex);
            }
            return model;
        }

        /// <summary>
        /// Returns null if the fetch or the model constructor throws, and otherwise a model
        /// wrapping the Serenity object.
        /// </summary>
        public async Task<DrareDorConfigResourceMetaModel> GetConfigResourceMetaAsync()
        {
            DrareDorConfigResourceMetaModel model = null;
            try
            {
                ISerConfigResourceMeta configResourceMeta = await GetSerConfigResourceMetaAsync();
                model = new DrareDorConfigResourceMetaModel(configResourceMeta);
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get resource meta config", ex);
            }
            return model;
        }
        /// <summary>
        /// Every failure comes back as null: an empty id, a device that can't be found, or an error
        /// while fetching. This lets callers handle all of them with one null check.
        /// </summary>
        private async Task<ISerConfigThermalEtd> GetSerThermalEtdConfigAsync(string deviceId)
        {
            ISerConfigThermalEtd configThermalEtd = null;
            if (deviceId.IsNullOrEmpty())
            {
                return null;
            }
            try
            {
                ISerDevice serDevice = await GetDeviceAsync(deviceId);
                if (serDevice == null)
                {
                    // Throwing here sends a null device into the catch below, so it is logged the
                    // same way as a lookup error.
                    throw new Exception($"GetDeviceAsync() returned null.");
                }
                configThermalEtd = await serDevice.GetSerThermalEtdConfigAsync();
            }
            catch (Exception ex)
            {
                Log.Error($"Reason: Failed to get Serenity thermal etd configuration", ex);
            }
            return configThermalEtd;
        }

        /// <summary>
        /// Copies the four thermal fields onto the device's config and saves it. The result is
        /// false when the config could not be loaded, because the helper above gives null.
        /// </summary>
        public async Task<bool> SetThermalEtdConfigAsync(ConfigThermalEtdModel thermalEtdModel, string deviceId)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerConfigThermalEtd serConfig = await GetSerThermalEtdConfigAsync(deviceId);

                if (serConfig != null)
                {
                    serConfig.Enabled = thermalEtdModel.Enabled;
                    serConfig.NormalRangeLowerBound = thermalEtdModel.NormalRangeLowerBound;
                    serConfig.NormalRangeUpperBound = thermalEtdModel.NormalRangeUpperBound;
                    serConfig.Timeout = thermalEtdModel.Timeout;
                    return (await serConfig.SaveAsync());
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to update thermal etd configuration", ex);
            }
            return false;
        }
        /// <summary>
        /// The empty-id check here returns null before the try block, so nothing is logged for it.
        /// The helper's own check would also give null.
        /// </summary>
        public async Task<ConfigThermalEtdModel> GetThermalEtdConfigAsync(string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return null;
            }
            try
            {
                ISerConfigThermalEtd config = await GetSerThermalEtdConfigAsync(deviceId);
                if (config != null)
                {
                    // Builds a new model from the four thermal fields, so later edits to it don't
                    // change the Serenity object until SetThermalEtdConfigAsync saves them.
                    return new ConfigThermalEtdModel
                    { 
                        Enabled = config.Enabled,
                        NormalRangeLowerBound = config.NormalRangeLowerBound,
                        NormalRangeUpperBound = config.NormalRangeUpperBound,
                        Timeout = config.Timeout
                    };
                }                
            }
            catch (Exception ex)
            {
                Log.Error($"Reason: Failed to get Serenity thermal etd configuration", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns the raw save response, so callers can read why a save failed. The result is null
        /// when any step throws before SaveConfigAsync returns.
        /// </summary>
        public async Task<SerenityResponse> UpdateConfigVxCluster(VxClusterConfigModel systemGeneralSettings)
        {
            SerenityResponse result = null;
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerConfigVxCluster serConfig = await GetSerSystem(systemCancellationTokenSource).GetConfigVxClusterAsync();
                
                // The transcast method and the four export path fields are written only when the
                // model marks them configurable, and otherwise keep their current values on the
                // server. The stream proxy flag, the availability mode and both VIPs are always
                // written.
                if (systemGeneralSettings.IsTranscastMethodConfigurable)
                {
                    serConfig.MgTranscast = systemGeneralSettings.MgTranscast;
                }
               
                serConfig.EnableVxsStreamProxy = systemGeneralSettings.EnableVxsStreamProxy;

                if (systemGeneralSettings.IsExportPathConfigurable)
                {
                    serConfig.ExportPathEnabled = systemGeneralSettings.IsExportPathEnabled;
                    serConfig.ExportPath = systemGeneralSettings.ExportPath;
                    serConfig.ExportPathUsername = systemGeneralSettings.ExportPathUserName;
                    serConfig.ExportPathPassword = systemGeneralSettings.ExportPathPassword;
                }

                serConfig.AvailabilityMode = systemGeneralSettings.AvailabilityMode.ToSerenity();
                serConfig.VxCoreVIP = systemGeneralSettings.VxCoreVIP;
                serConfig.VxMediaGatewayVIP = systemGeneralSettings.VxMediaGatewayVIP;

                result = await serConfig.SaveConfigAsync();
                // A null response counts as a failure here, as does an unsuccessful one. Either
                // way it is logged, and the response is still returned as is.
                if (!(result?.IsSuccess ?? false))
                {
                    Log.Error($"Failed to update Vx config cluster details");
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to update Vx config cluster details", ex);
            }
            
            return result;
        }
        /// <summary>
        /// Each guard has to pass before the next object is fetched: config permission, then server
        /// links, then the set-cert link. If any guard fails, the method returns false without
        /// logging anything.
        /// </summary>
        public async Task<bool> InstallCertificate(string certName, string password)
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerSystem serSystem = GetSerSystem(systemCancellationTokenSource);

                if (serSystem != null && serSystem.HasConfigPermission)
                {
                    ISerConfig serConfig = await serSystem.GetConfigAsync();

                    if (serConfig != null && serConfig.HasServerLinks)
                    {
                        ISerConfigServer serConfigServer = await serConfig.GetConfigServerAsync();

                        if (serConfigServer != null && serConfigServer.HasSetCertLink)
                        {
                            // The certificate name is sent both as the new cert value and as input
                            // to GetCertDataContent, along with the password.
                            return await serConfigServer.InstallCertificate(new SerNewCert() { Value = certName }, GetCertDataContent(certName, password));
                        }
                    }
                }
            }
            catch (SerenityException serenityException)
            {
                Log.WarnException($"Failed to install the certificate.", serenityException);
                HandleSerenityException(serenityException);
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to install new certificate", ex);
            }

            return false;
        }

        /// <summary>
        /// Uses the same guard chain as InstallCertificate but checks HasCertLink. It returns the
        /// certificate bytes, or null when a guard fails or anything throws.
        /// </summary>
        public async Task<byte[]> GetCertificate(string password = "")
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerSystem serSystem = GetSerSystem(systemCancellationTokenSource);

                if (serSystem != null && serSystem.HasConfigPermission)
                {
                    ISerConfig serConfig = await serSystem.GetConfigAsync();

                    if (serConfig != null && serConfig.HasServerLinks)
                    {
                        ISerConfigServer serConfigServer = await serConfig.GetConfigServerAsync();

                        if (serConfigServer != null && serConfigServer.HasCertLink)
                        {
                            return (await serConfigServer.GetCertificate(password)).Bytes;
                        }
                    }
                }
            }
            catch (SerenityException serenityException)
            {
                Log.WarnException($"Failed to install the certificate.", serenityException);
                HandleSerenityException(serenityException);
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to install new certificate", ex);
            }

            return null;
        }
        /// <summary>
        /// Uses the same guard chain but checks HasResetCertLink. It returns the server's reset
        /// result, or false when a guard fails or an exception is handled.
        /// </summary>
        public async Task<bool> ResetCertificate()
        {
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                ISerSystem serSystem = GetSerSystem(systemCancellationTokenSource);

                if (serSystem != null && serSystem.HasConfigPermission)
                {
                    ISerConfig serConfig = await serSystem.GetConfigAsync();

                    if (serConfig != null && serConfig.HasServerLinks)
                    {
                        ISerConfigServer serConfigServer = await serConfig.GetConfigServerAsync();

                        if (serConfigServer != null && serConfigServer.HasResetCertLink)
                        {
                            return await serConfigServer.ResetCertificate();
                        }
                    }
                }
            }
            catch (SerenityException serenityException)
            {
                Log.WarnException($"Failed to reset the certificate.", serenityException);
                HandleSerenityException(serenityException);
            }
            catch (Exception ex)
            {
                Log.WarnException($"Failed to reset the certificate.", ex);
            }
            return false;

        }

    }
}
