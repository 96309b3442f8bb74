/*
 * Declares the asynchronous operations that view models use to reach service clients, covering
 * device snapshots, data sources, analytic sessions, situations, features, PTZ presets, and report
 * templates and files. Picking the client for a given system happens in implementations, not here.
 * Every member except IsSerenityClientValidForReports returns a Task, so callers await results.
 * That one synchronous bool check can be made before the report calls.
 */
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter
{
    /// <summary>
    /// Routes requests to the correct service client depending on the provided system
    /// </summary>
    public interface IClientServiceRouter
    {
        /// <summary>
        /// Width is optional. Null leaves the snapshot size to the implementation.
        /// </summary>
        Task<DrareDorSnapshotModel> GetSnapshot(ICanConfig device, int? width = null);

        Task<ISerDataSource> GetSerDataSource(string dataSourceId);

        Task<DrareDorDataSourceModel> GetDataSource(string dataSourceId);

        Task<IAnalyticSession> GetAnalyticSessionAsync(string analyticSessionId);

        Task<bool> DoesDeviceHaveDriver(string deviceId);

        Task<bool> EditAnalyticSession(IAnalyticSession analyticSession, AnalyticBehaviorType analyticBehaviorType);

        /// <summary>
        /// When no value is passed, defaultSeverity is 6. The model type returned here is the one
        /// SaveDNNAnalyticSessionAsync takes back.
        /// </summary>
        Task<DNNAnalyticSessionModel> GetDNNAnalyticSessionAsync(string deviceId, int defaultSeverity = 6);

		/// <summary>
		/// Applies all updates, creates, and deletes to all requested settings... Also handles the updates to event names and priorities.
		/// </summary>
		Task<IList<AnalyticsErrorMessage>> SaveDNNAnalyticSessionAsync(DNNAnalyticSessionModel analyticSession);

        Task<DrareDorSituationModel> GetSituationAsync(DrareDorSituationModel situation, bool embedNotifications = false);

        Task<ISerFeature> GetAvailableFeatureAsync(string featureName);

        /// <summary>
        /// Gets a list of presets for the provided devideId.
        /// </summary>
        Task<IList<IPreset>> GetPtzPresets(string deviceId);

        Task<bool> TriggerPtzPreset(string deviceId, string presetId);

        Task<bool> CreatePtzPreset(string deviceId);

        /// <summary>
        /// The network password and default report schemas both default to null, so callers may
        /// omit them.
        /// </summary>
        Task<AddReportTemplateResponseModel> AddReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null, ISerReportTemplates serDefaultReportSchemas = null);

        Task<ReportTemplateValidationStatus> UpdateReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null);

        Task<bool> RemoveReportTemplate(ReportTemplateModel templateModel);

        Task<ReportSchemasAndTemplatesModel> GetReportSchemasAndTemplates();

        Task<ReportsModel> GetAllReportFiles();

        bool IsSerenityClientValidForReports();

        Task<FileInfoModel> GenerateReport(ReportTemplateModel reportTemplate, string reportName, ISerReports serReports = null);

        Task<bool> RemoveReport(FileInfoModel fileInfo);

        /// <summary>
        /// The report data goes into a caller-supplied stream, paired with a FileInfoModel of the
        /// kind GenerateReport returns.
        /// </summary>
        Task<bool> WriteReportData(FileInfoModel fileInfo, Stream outputStream);
    }
}
