/*
 * Declares the client contract the toolbox uses for sites, devices, device settings, files,
 * credentials, discovery, reports and change history. Most members return a Task;
 * GetDeviceCredentials and ApplyDeviceCredentialsToSite are synchronous. Listing methods take an
 * Action over a list, named pageCallback, alongside the awaited full list. DeviceType in these
 * signatures is the Common.Model type, fixed by the using alias.
 */
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public interface IClientService
    {
        bool IsManagingVxSite { get; }
        bool IsPagingEnabled { get; }
        bool TagFilteringSupported { get; }

        Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = null);

        Task<List<string>> DeleteDevices(IList<DrareDorDeviceModel> devices, DeviceDeleteOptions deleteOption);
        /// <summary>
        /// Takes a CancellationToken and a per-page callback; deviceType is nullable, so a call
        /// need not name a type.
        /// </summary>
        Task<IList<DrareDorDeviceModel>> GetAllDevices(string siteId, DeviceType? deviceType, CancellationToken token, Action<IList<DrareDorDeviceModel>> pageCallback);
        /// <summary>
        /// This overload reports each found device through the callback as well as in the returned
        /// list; cts defaults to null, so cancellation is optional.
        /// </summary>
        Task<IList<DrareDorDeviceModel>> DiscoverDevices(bool isUpnpSelected, bool isOnvifSelected, Action<DrareDorDeviceModel> deviceFoundCallback, CancellationTokenSource cts = null);
        /// <summary>
        /// This IP-range overload returns a bare Task, so no discovered devices come back to the
        /// caller from it.
        /// </summary>
        Task DiscoverDevices(DiscoverByIpRangeModel discoverByIpRangeModel);
        /// <summary>
        /// This overload takes hosts and a per-response callback, while the overload below takes
        /// device models and yields a string key paired with each ServiceResponse.
        /// </summary>
        Task<IList<AddDeviceResponseType>> AddDevices(IList<DiscoverSingleHostModel> hostList, Action<AddDeviceResponseType> deviceFoundCallback);
        Task<IList<DeviceSettingModel>> GetConfigAsync(ICanConfig configurable);
        Task<IList<AddDeviceResponseType>>  AddGenericDevices(IList<GenericDevice> devices);
        Task<IList<KeyValuePair<string, ServiceResponse>>> AddDevices(IList<DrareDorDeviceModel> devices);
        /// <summary>
        /// The batch form yields a list of strings, while the single-item overload below yields one
        /// ServiceResponse.
        /// </summary>
        Task<List<string>> SetConfig(IList<DeviceSettingValueModel> configurations);
        Task<ServiceResponse> SetConfig(DeviceSettingValueModel configuration);

        Task<FileInfoModel> GetFileInfo(string name);
        /// <summary>
        /// Takes an open FileStream and yields a string; GetFile and RemoveFile both work from a
        /// file id string.
        /// </summary>
        Task<string> AddFile(string name, FileStream fileStream);
        Task<bool> RemoveFile(string fileId);
        Task<MemoryStream> GetFile(string fileId);

        /// <summary>
        /// newPassword defaults to null, so callers may pass only the current password.
        /// </summary>
        Task<IList<DeviceAuthenticationResponseModel>> UpdateDeviceCredentials(IList<DeviceCredentialsModel> deviceCredentialInfo, string password, string newPassword = null);
        /// <summary>
        /// The restriction flags here and in GetAllDataStorages, and includeEdge, all default to
        /// false.
        /// </summary>
        Task<List<DrareDorAlarmInputModel>> GetAllAlarmInputs(bool restrictAggregatedDevices = false);
        Task<List<DrareDorDataStorageModel>> GetAllDataStorages(bool includeEdge = false, bool restrictAggregatedDevices = false);
        Task<bool> RenameDeviceDataStorageAsync(string deviceId, string newName);
        /// <summary>
        /// Synchronous, unlike most members here, as is ApplyDeviceCredentialsToSite.
        /// </summary>
        DrareDorDeviceCredentialsModel GetDeviceCredentials(string deviceId);
        Task MonitorSite(DrareDorSiteModel siteModel);
        Task<IList<DeviceUpdateResponseModel>> UpdateDevices(IList<DeviceSettingValueModel> deviceSettingValues);

        /// <summary>
        /// Updates all values in the device setting values list to the appropriate data source
        /// </summary>
        /// <returns>list of data source IDs</returns>
        Task<IList<string>> UpdateDataSources(IList<DeviceSettingValueModel> deviceSettingValues);
        Task<IList<string>> GetResourceIDsByTagAsync(IList<ITagModel> tagFilter);

        bool ApplyDeviceCredentialsToSite(string deviceId);
        Task<IList<DriverSettingsModel>> GetDeviceDrivers();
        Task<bool> UpdateDeviceIP(DrareDorDeviceModel localModel);
        Task<IList<DrareDorTagModel>> GetResourceTags(string resourceId);

        Task<bool> IsDiscoverySuported();
        Task<bool> IsDiscoveryByIpRangeSuported();
        Task<DiscoverModel> GetDiscoverModel();

        /// <summary>
        /// Works on the given ids only and accepts a CancellationToken.
        /// </summary>
        Task<IList<DrareDorDeviceModel>> RefreshDevices(IList<string> idList, CancellationToken cancellationToken);

        Task<ReportsModel> GetAllReportFiles();
        /// <summary>
        /// networkPassword here, and the networkPassword and Ser* service parameters of
        /// AddReportTemplate and GenerateReport, are optional and default to null.
        /// </summary>
        Task<ReportTemplateValidationStatus> UpdateReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null);
        Task<bool> RemoveReportTemplate(ReportTemplateModel reportTemplate);
        Task<ReportSchemasAndTemplatesModel> GetReportSchemasAndTemplates();
        Task<AddReportTemplateResponseModel> AddReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null, ISerReportTemplates serReportTemplates = null);
        Task<FileInfoModel> GenerateReport(ReportTemplateModel reportTemplate, string reportName, ISerReports serReports = null);
        Task<bool> RemoveReport(FileInfoModel fileInfo);
        /// <summary>
        /// Writes the report data into a caller-supplied Stream and reports the outcome as a bool.
        /// </summary>
        Task<bool> WriteReportData(FileInfoModel fileInfo, Stream outputStream);
        /// <summary>
        /// Unlike GetAllDevices, takes a CancellationTokenSource rather than a token, and both
        /// arguments are optional.
        /// </summary>
        Task<IList<DrareDorChangeModel>> GetAllChanges(Action<IList<DrareDorChangeModel>> pageCallback = null, CancellationTokenSource cancellationToken = null);
        Task<AddSiteResponseType> AddSites(DrareDorSiteModel sites);
        /// <summary>
        /// Here the page callback has no default, so callers must supply one.
        /// </summary>
        Task<IList<DrareDorSiteModel>> GetAllSites(Action<IList<DrareDorSiteModel>> pageCallback);
        Task Logout();
    }
}
