/*
 * Wraps remote calls to the connected system for device IP updates, resource tags, data source
 * counts, access points, alarm inputs, client events, device replacement, license features,
 * situations and reports. Most methods get the system object from GetSerSystem with the shared
 * SerSystemCancellationTokenSource, run the remote call inside try/catch, log any failure and
 * return a fallback such as false, null, zero, INVALID or an empty model instead of throwing.
 * Argument checks sit before the try blocks, so those exceptions do reach callers. Reports follow
 * a chain: GetReportSchemasAndTemplates yields the ISerReportTemplates container that
 * AddReportTemplate needs, GetAllReportFiles yields the ISerReports container that GenerateReport
 * needs, and RemoveReport and WriteReportData need a FileInfoModel that carries its SerReport.
 */
using Newtonsoft.Json.Linq;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using pbTools = Dranetia.Phoenix.DrareDor;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Looks the device up by localModel.ID and changes it only when exactly one device matches
        /// and its Ip differs, returning the save result. Not being authenticated or an exception
        /// gives false.
        /// </summary>
        public async Task<bool> UpdateDeviceIP(DrareDorDeviceModel localModel)
        {

            var cts = SerSystemCancellationTokenSource;

            try
            {
                if (IsAuthenticated)
                {
                    var sysDevices = await GetSerSystem(cts)
                        .GetDevicesAsync(localModel.ID, null, default(DeviceEmbedOptions), null, DISPLAY_PAGE_SIZE);
                    // A null result counts as zero. For example, zero or two matches skip the
                    // update and fall through to return true.
                    if ((sysDevices?.Count ?? 0) == 1)
                    {
                        var systemDevice = sysDevices[0];
                        // When the IPs are already equal, nothing is saved and the method returns
                        // true.
                        if (systemDevice.Ip != localModel.IPAddress)
                        {
                            systemDevice.Ip = localModel.IPAddress;

                            var saveResult = await systemDevice.SaveAsync();

                            return saveResult;

                        }
                    }
                    // Also reached when no single device matched, so true does not prove an update
                    // was made.
                    return true;
                }
                else
                {
                    //login not set
                    Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite?.Address + ".");
                }


            }
            catch (Exception e)
            {
                Log.Error($"Exception occurred while updating IP address for device {localModel.Name}", e);
            }
            return false;
        }


        /// <summary>
        /// Has no try/catch, so remote errors reach the caller. Each remote tag is wrapped in a
        /// DrareDorTagModel in the order returned.
        /// </summary>
        public async Task<IList<DrareDorTagModel>> GetResourceTags(string resourceId)
        {

            var cts = SerSystemCancellationTokenSource;
            var serTags = await GetSerSystem(cts).GetResourceTags(resourceId);
            var pTags = new List<DrareDorTagModel>();

            foreach (var serTag in serTags)
            {
                pTags.Add(new DrareDorTagModel(serTag));
            }

            return pTags;
        }

        /// <summary>
        /// On failure this returns 0, which callers cannot tell apart from a real count of zero.
        /// </summary>
        public async Task<int> GetDataSourcesCountAsync(Dictionary<string, string> filterParams = null, bool includeAggregatedSources = false)
        {
            int dataSourcesCount = 0;

            try
            {
                var cts = SerSystemCancellationTokenSource;
                dataSourcesCount = await GetSerSystem(cts).GetDataSourcesCountAsync(filterParams, includeAggregatedSources);
            }
            catch (Exception e)
            {
                Log.Error("Exception occurred while getting all data source count.", e);
            }

            return dataSourcesCount;
        }
        /// <summary>
        /// A null or blank id throws ArgumentNullException before the try, so it reaches the
        /// caller. Remote errors are logged and give null.
        /// </summary>
        public async Task<DrareDorAccessPointModel> GetAccessPoint(string accessPointId)
        {
            if (string.IsNullOrWhiteSpace(accessPointId))
            {
                throw new ArgumentNullException(nameof(accessPointId));
            }

            try
            {
                var cts = SerSystemCancellationTokenSource;
                var serAccessPoint = await GetSerSystem(cts).GetAccessPointAsync(accessPointId, true);
                var embeddedDevice = serAccessPoint.EmbeddedDevice;
                // The device model takes the selected site's SystemId, which is null when no site
                // is selected.
                var device = new DrareDorDeviceModel(_siteManager.SelectedSite?.SystemId, embeddedDevice);
                return new DrareDorAccessPointModel(serAccessPoint, device);
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting access point", ex);
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetAccessPoint, but the model is built with null as its second argument.
        /// </summary>
        public async Task<DrareDorAlarmInputModel> GetAlarmInput(string alarmInputId)
        {
            if (string.IsNullOrWhiteSpace(alarmInputId))
            {
                throw new ArgumentNullException(nameof(alarmInputId));
            }

            try
            {
                var cts = SerSystemCancellationTokenSource;
                var serAccessPoint = await GetSerSystem(cts).GetSerAlarmInputAsync(alarmInputId, true);
                return new DrareDorAlarmInputModel(serAccessPoint, null);
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting alarm input", ex);
            }

            return null;
        }

        /// <summary>
        /// Uses the client's cached system instead of GetSerSystem. Returns false when no system is
        /// cached or the call throws, and logs exceptions only at debug level.
        /// </summary>
        public async Task<bool> SendClientEvent2(string situationType)
        {
            try
            {
                ISerSystem system = _serenityClient?.CachedSystem;

                if (system != null)
                {
                    return await system.EventManager.AddClientEvent2(new SerNewEvent()
                    {
                        SituationType = situationType,
                        SourceDeviceID = GetClientInfo(),
                        SourceUserName = system.UserName,
                        Time = DateTime.Now,
                    });
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return false;
        }


        /// <summary>
        /// Uses a new CancellationTokenSource instead of the shared one and catches nothing, so
        /// lookup and replace errors reach the caller.
        /// </summary>
        public async Task ReplaceDevice(string oldDeviceId, string newDeviceId)
        {
            var cts = new CancellationTokenSource();
            var oldDevice = (await GetSerSystem(cts).GetDevicesAsync(oldDeviceId, null, default(DeviceEmbedOptions), null, DISPLAY_PAGE_SIZE))?.FirstOrDefault();
            // Both a null result and an empty list end up here, since FirstOrDefault gives null
            // for an empty list.
            if (oldDevice == null)
            {
                throw new DeviceNotFoundException(oldDeviceId);
            }
            await oldDevice.Replace(newDeviceId);
        }

        /// <summary>
        /// Returns the first license feature whose name matches exactly (ordinal, case-sensitive)
        /// and whose Available count is above zero. It gives null when the license or its features
        /// are null, when nothing matches, or when an exception occurs.
        /// </summary>
        public async Task<ISerFeature> GetAvailableFeatureAsync(string featureName)
        {

            var cts = SerSystemCancellationTokenSource;
            try
            {


                var license = await GetSerSystem(cts).GetLicenseAsync();
                return license?.Features?.FirstOrDefault((feature) =>
                {
                    return string.Equals(feature.Name, featureName)
                        && (feature.ToModel().Available ?? 1) > 0;
                });

            }
            catch (Exception e)
            {
                Log.DebugException(e);
                return null;
            }
        }

        /// <summary>
        /// The order of checks matters. Audio is deleted when the situation is not audible or no
        /// source is given. A file on disk wins over the binary. A path that does not exist, with
        /// no binary, leaves the existing audio as it is and only logs a warning.
        /// </summary>
        private async Task AddOrUpdateSituationAudio(ISerSituation situation, string customAudioFileLocation, ISerByteArray customAudioBinary)
        {
            //If situation doesn't make any sound, make sure there doesn't exist an audio file already, otherwise
            //remove the old audio file
            if (!situation.AudibleNotify || (string.IsNullOrWhiteSpace(customAudioFileLocation) && customAudioBinary == null))
            {
                await situation.DeleteAudioAsync();
            }
            else if (File.Exists(customAudioFileLocation))
            {
                await situation.SetAudioAsync(customAudioFileLocation);
            }
            else if (customAudioBinary != null)
            {
                await situation.SetAudioAsync(customAudioBinary);
            }
            else
            {
                Log.Warn("Custom audio file does not exist, standard chime will be used.");
            }
        }

        /// <summary>
        /// Copies every editable field from the model onto the remote situation and then saves
        /// once. It returns the save result, and exceptions reach the caller.
        /// </summary>
        private async Task<bool> EditSituation(ISerSituation serSituation, DrareDorSituationModel situation)
        {
            serSituation.AckNeeded = situation.AckNeeded;
            serSituation.AudibleLoopDelay = situation.AudibleLoopDelay;
            serSituation.AudibleNotify = situation.AudibleNotify;
            serSituation.AudiblePlayCount = situation.AudiblePlayCount;
            serSituation.AutoAck = situation.AutoAck;
            serSituation.ExpandBanner = situation.ExpandBanner;
            serSituation.PopupBanner = situation.PopupBanner;
            serSituation.Log = situation.Log;
            serSituation.Name = situation.Name;
            serSituation.Notify = situation.Notify;
            serSituation.Severity = situation.Severity;
            // The model's EventType and OppositeEventType map to the remote SituationType fields.
            serSituation.SituationType = situation.EventType;
            serSituation.OppositeSituationType = situation.OppositeEventType;
            serSituation.SnoozeIntervals = situation.SnoozeIntervals;
            serSituation.SourceDeviceId = situation.SourceDeviceId;
            serSituation.WindowsEventLogging = situation.WindowsEventLogging;

            return await serSituation.SaveAsync();
        }
        /// <summary>
        /// VALID only when the template has a remote object and its save succeeds. A missing remote
        /// object, a failed save or an exception gives INVALID.
        /// </summary>
        public async Task<ReportTemplateValidationStatus> UpdateReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null)
        {
            try
            {
                var serReportTemplate = reportTemplate.SerReportTemplate;
                if (serReportTemplate != null)
                {
                    // Applies the model's values and the optional network password to the remote
                    // object before it is saved.
                    serReportTemplate.UpdateFromReportTemplateModel(reportTemplate, networkPassword);
                    var response = await serReportTemplate.SaveAsync();
                    if (response)
                    {
                        return ReportTemplateValidationStatus.VALID;
                    }
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return ReportTemplateValidationStatus.INVALID;
        }

        /// <summary>
        /// Returns false when the template has no remote object or the delete throws.
        /// </summary>
        public async Task<bool> RemoveReportTemplate(ReportTemplateModel reportTemplate)
        {
            try
            {
                var serReportTemplate = reportTemplate.SerReportTemplate;
                if (serReportTemplate != null)
                {
                    return await serReportTemplate.DeleteAsync();
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return false;
        }

        /// <summary>
        /// Converts each available report template into a schema tagged with the selected site's
        /// SystemId. Any failure gives an empty list, never null.
        /// </summary>
        public async Task<IList<ReportSchemaModel>> GetReportSchemas()
        {
            var cts = SerSystemCancellationTokenSource;
            try
            {
                return (await GetSerSystem(cts).GetAvailableReportTemplatesAsync()).
                    Select((rt) => rt.ToReportSchemaModel(_siteManager.SelectedSite?.SystemId)).
                ToList();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return new List<ReportSchemaModel>();
        }

        /// <summary>
        /// Always returns a model. If a step throws partway through, the fields assigned before the
        /// failure keep their values and later ones stay unset.
        /// </summary>
        public async Task<ReportSchemasAndTemplatesModel> GetReportSchemasAndTemplates()
        {
            var siteId = _siteManager.SelectedSite?.SystemId;
            ReportSchemasAndTemplatesModel result = new ReportSchemasAndTemplatesModel();
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serReportTemplates = await GetSerSystem(cts).GetReportTemplatesAsync(null);
                // The container is kept so it can later be passed to AddReportTemplate.
                result.SerReportTemplates = serReportTemplates;
                result.ReportSchemas = serReportTemplates.AvailableReportTemplates.Select(
                    (rt) => rt.ToReportSchemaModel(siteId)).ToList();
                // Runs after ReportSchemas is built because each template conversion receives the
                // schema list.
                result.ReportTemplates = serReportTemplates.ReportTemplates.Select((rt) => rt.ToReportTemplateModel(siteId, result.ReportSchemas)).ToList();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            return result;
        }
        /// <summary>
        /// Needs the ISerReportTemplates container from GetReportSchemasAndTemplates. Without it,
        /// the result stays INVALID and no remote call is made.
        /// </summary>
        public async Task<AddReportTemplateResponseModel> AddReportTemplate(ReportTemplateModel reportTemplate, string networkPassword = null, ISerReportTemplates serReportTemplates = null)
        {
            AddReportTemplateResponseModel result = new AddReportTemplateResponseModel() { Status = ReportTemplateValidationStatus.INVALID };

            try
            {
                if (serReportTemplates != null)
                {
                    var newReportTemplate = reportTemplate.ToSerNewReportTemplate(networkPassword);
                    var response = await serReportTemplates.AddReportTemplateAsync(newReportTemplate);
                    if (response.IsSuccess)
                    {
                        result.Status = ReportTemplateValidationStatus.VALID;
                        // TemplateId and SerReportTemplate are null if the returned resource is
                        // not an ISerReportTemplate, even though Status is already VALID.
                        result.TemplateId = (response.AssociatedResource as ISerReportTemplate)?.Id;
                        result.SerReportTemplate = response.AssociatedResource as ISerReportTemplate;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
            return result;
        }

        /// <summary>
        /// SerReports is assigned after the mapping, so an exception in either step leaves both
        /// properties as the constructor set them.
        /// </summary>
        public async Task<ReportsModel> GetAllReportFiles()
        {
            ReportsModel result = new ReportsModel();
            var cts = SerSystemCancellationTokenSource;
            try
            {
                var serReports = await GetSerSystem(cts).GetReportsAsync();
                result.Reports = serReports.Reports.Select((r) => r.ToFileInfoModel(_siteManager.SelectedSite?.SystemId)).ToList();
                result.SerReports = serReports;
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            return result;
        }

        /// <summary>
        /// A missing ISerReports container throws MissingFieldException before the try, so the
        /// caller sees it. The container normally comes from GetAllReportFiles.
        /// </summary>
        public async Task<FileInfoModel> GenerateReport(ReportTemplateModel reportTemplate, string reportName, ISerReports serReports = null)
        {

            if (serReports == null)
            {
                throw new MissingFieldException();
            }
            try
            {
                // The new report is requested by name and by the template's TemplateId, and the
                // associated resource is cast to ISerReport.
                var result = (await serReports.AddReportAsync(new SerNewReport()
                {
                    Name = reportName,
                    TemplateId = reportTemplate.TemplateId
                })).AssociatedResource as ISerReport;

                // Null when the returned resource is not an ISerReport, and also null when the add
                // throws.
                return result?.ToFileInfoModel(_siteManager.SelectedSite?.SystemId);
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
            return null;
        }

        /// <summary>
        /// Needs a FileInfoModel with its SerReport attached and throws MissingFieldException
        /// otherwise. Delete errors are logged as warnings and give false.
        /// </summary>
        public async Task<bool> RemoveReport(FileInfoModel fileInfo)
        {
            var report = fileInfo?.SerReport;

            if (report == null)
            {
                throw new MissingFieldException();
            }

            try
            {
                return (await report.DeleteAsync());
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
            return false;
        }

        /// <summary>
        /// Writes the report data into the caller's stream and does not close or dispose it here.
        /// An exception leaves success false and is logged as a warning.
        /// </summary>
        public async Task<bool> WriteReportData(FileInfoModel fileInfo, Stream outputStream)
        {
            var report = fileInfo?.SerReport;
            if (report == null)
            {
                throw new MissingFieldException();
            }

            bool success = false;
            try
            {

                success = await report.WriteDataAsync(outputStream);
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }

            return success;
        }
    }
}
