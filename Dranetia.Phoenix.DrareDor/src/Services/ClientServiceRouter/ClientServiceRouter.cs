/*
 * Routes client calls between the Serenity client service and the gRPC client service. Report
 * calls go to Serenity only when it is authenticated and its version meets SERENITY_VERSION_58.
 * DNN analytics and PTZ calls also require the device, fetched from Serenity, to be commissioned,
 * and otherwise fall back to gRPC. Some calls always go to one side, and a few return null or a
 * fixed value instead of calling Serenity when it isn't authenticated. The router keeps no state
 * beyond the two injected services, so each call makes its routing decision afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter
{
    public class ClientServiceRouter : IClientServiceRouter
    {
        private readonly ISerenityClientService _serenityClientService;
        private readonly IGrpcClientService _grpcClientService;

        /// <summary>
        /// A missing Serenity service counts as not authenticated, so every check below falls back
        /// instead of dereferencing it.
        /// </summary>
        public bool IsSerenityClientServiceAuthenticated => _serenityClientService?.IsAuthenticated ?? false;

        public ClientServiceRouter(ISerenityClientService serenityClientService, IGrpcClientService grpcClientService)
        {
            _serenityClientService = serenityClientService;
            _grpcClientService = grpcClientService;
        }

        /// <summary>
        /// Always sent to Serenity, with no authentication check, unlike GetSerDataSource and
        /// GetSituationAsync.
        /// </summary>
        public Task<bool> EditAnalyticSession(IAnalyticSession analyticSession, AnalyticBehaviorType analyticBehaviorType)
        {
            return _serenityClientService.EditAnalyticSession(analyticSession, analyticBehaviorType);
        }

        public Task<IAnalyticSession> GetAnalyticSessionAsync(string analyticSessionId)
        {
            return _serenityClientService.GetAnalyticSessionAsync(analyticSessionId);
        }

        public Task<DrareDorDataSourceModel> GetDataSource(string dataSourceId)
        {
            return _serenityClientService.GetDataSource(dataSourceId);
        }

        /// <summary>
        /// Each call first awaits a device lookup through IsSerenityClientValidForDNNAnalytics. The
        /// same defaultSeverity is passed to whichever service is chosen.
        /// </summary>
        public async Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId, int defaultSeverity = 6)
        {
            if (await IsSerenityClientValidForDNNAnalytics(deviceId))
            {
                return await _serenityClientService.GetDNNAnalyticSessionAsync(deviceId, defaultSeverity);
            }
            return await _grpcClientService.GetDNNAnalyticSessionAsync(deviceId, defaultSeverity);
        }

        /// <summary>
        /// When Serenity isn't authenticated this returns an already completed task holding null,
        /// with no gRPC fallback, so callers must handle a null data source.
        /// </summary>
        public Task<ISerDataSource> GetSerDataSource(string dataSourceId)
        {
            if (!IsSerenityClientServiceAuthenticated)
            {
                return Task.FromResult<ISerDataSource>(null);
            }
            return _serenityClientService.GetSerDataSource(dataSourceId, true);
        }

        public Task<DrareDorSituationModel> GetSituationAsync(DrareDorSituationModel situation, bool embedNotifications = false)
        {
            if (!IsSerenityClientServiceAuthenticated)
            {
                return Task.FromResult<DrareDorSituationModel>(null);
            }
            return _serenityClientService.GetSituationAsync(situation, embedNotifications);
        }

        /// <summary>
        /// Always served by gRPC, called through the IClientService interface.
        /// </summary>
        public Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = null)
        {
            return ((IClientService)_grpcClientService).GetSnapshot(device, width);
        }

        public async Task<IList<AnalyticsErrorMessage>> SaveDNNAnalyticSessionAsync(DNNAnalyticSessionModel analyticSession)
        {
            if (await IsSerenityClientValidForDNNAnalytics(analyticSession.DeviceId))
            {
                return await _serenityClientService.SaveDNNAnalyticSessionAsync(analyticSession);
            }
            // The gRPC save returns only a success flag, so it is adapted to the error-list shape
            // the Serenity path returns.
            return await ToAnalyticsErrorMessage(_grpcClientService.SaveDNNAnalyticSessionAsync(analyticSession));
        }

        /// <summary>
        /// Converts a bool task into an error list. True becomes an empty list. False becomes one
        /// Error-type message with empty text, so callers see a failure but no explanation.
        /// </summary>
        private static Task<IList<AnalyticsErrorMessage>> ToAnalyticsErrorMessage(Task<bool> value)
        {
            return value.ContinueWith<IList<AnalyticsErrorMessage>>(v =>
            {
                // Reading Result rethrows if the gRPC task faulted, so the continuation faults too
                // and the failure reaches the awaiting caller.
                if (v.Result)
                {
                    return new List<AnalyticsErrorMessage>();
                }
                return new List<AnalyticsErrorMessage>
                {
                    new AnalyticsErrorMessage(string.Empty, AnalyticErrorMessageType.Error)
                };
            });
        }

        /// <summary>
        /// When Serenity isn't authenticated, gRPC is asked. When it is authenticated, the answer
        /// is true without any query.
        /// </summary>
        public Task<bool> DoesDeviceHaveDriver(string deviceId)
        {
            if (!IsSerenityClientServiceAuthenticated)
            {
                return _grpcClientService.DoesDeviceHaveDriver(deviceId);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Always sent to Serenity, with no authentication or version check.
        /// </summary>
        public Task<ISerFeature> GetAvailableFeatureAsync(string featureName)
        {
            return _serenityClientService.GetAvailableFeatureAsync(featureName);
        }

        /// <summary>
        /// PTZ calls reuse the DNN analytics test, so they need an authenticated Serenity, a
        /// commissioned device and the minimum version.
        /// </summary>
        public async Task<IList<IPreset>> GetPtzPresets(string deviceId)
        {
            if (await IsSerenityClientValidForDNNAnalytics(deviceId))
            {
                return await _serenityClientService.GetPtzPresets(deviceId);
            }
            return await _grpcClientService.GetPtzPresets(deviceId);
        }

        public async Task<bool> TriggerPtzPreset(string deviceId, string presetId)
        {
            if (await IsSerenityClientValidForDNNAnalytics(deviceId))
            {
                return await _serenityClientService.TriggerPtzPreset(deviceId, presetId);
            }
            return await _grpcClientService.TriggerPtzPreset(deviceId, presetId);
        }

        public async Task<bool> CreatePtzPreset(string deviceId)
        {
            if (await IsSerenityClientValidForDNNAnalytics(deviceId))
            {
                return await _serenityClientService.CreatePtzPreset(deviceId);
            }
            return await _grpcClientService.CreatePtzPreset(deviceId);
        }

        /// <summary>
        /// The authentication test comes first so GetDevice is never called on an unauthenticated
        /// Serenity. A null device counts as not commissioned.
        /// </summary>
        private async Task<bool> IsSerenityClientValidForDNNAnalytics(string deviceId)
        {
            if (!IsSerenityClientServiceAuthenticated)
            {
                return false;
            }
            var device = await _serenityClientService.GetDevice(deviceId);

            return (device?.Commissioned ?? false)
                    && _serenityClientService.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_58);
        }

        /// <summary>
        /// Unlike the DNN test, this does not look up any device, so it needs no await.
        /// </summary>
        public bool IsSerenityClientValidForReports()
        {
            return IsSerenityClientServiceAuthenticated
                && _serenityClientService.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_58);
        }

        /// <summary>
        /// Both injected services can be returned as IClientService, so each report method below
        /// sends the same call to whichever side this picks.
        /// </summary>
        private IClientService GetReportsClientService()
        {
            if (!IsSerenityClientValidForReports())
            {
                return _grpcClientService;
            }
            return _serenityClientService;
        }

        /// <summary>
        /// networkPassword and serReportTemplates are passed unchanged to whichever service is
        /// chosen, including the gRPC path.
        /// </summary>
        public Task<AddReportTemplateResponseModel> AddReportTemplate(
            ReportTemplateModel reportTemplate, string networkPassword = null, ISerReportTemplates serReportTemplates = null)
        {
            return GetReportsClientService().AddReportTemplate(reportTemplate, networkPassword, serReportTemplates);
        }

        public Task<ReportTemplateValidationStatus> UpdateReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null)
        {
            return GetReportsClientService().UpdateReportTemplate(reportTemplate, networkPassword);
        }

        public Task<bool> RemoveReportTemplate(ReportTemplateModel reportTemplate)
        {
            return GetReportsClientService().RemoveReportTemplate(reportTemplate);
        }

        public Task<ReportSchemasAndTemplatesModel> GetReportSchemasAndTemplates()
        {
            return GetReportsClientService().GetReportSchemasAndTemplates();
        }

        public Task<ReportsModel> GetAllReportFiles()
        {
            return GetReportsClientService().GetAllReportFiles();
        }

        public Task<FileInfoModel> GenerateReport(
            ReportTemplateModel reportTemplate, string reportName, ISerReports serReports = null)
        {
            return GetReportsClientService().GenerateReport(reportTemplate, reportName, serReports);
        }

        public Task<bool> RemoveReport(FileInfoModel fileInfo)
        {
            return GetReportsClientService().RemoveReport(fileInfo);
        }

        public Task<bool> WriteReportData(FileInfoModel fileInfo, Stream outputStream)
        {
            return GetReportsClientService().WriteReportData(fileInfo, outputStream);
        }
    }
}
