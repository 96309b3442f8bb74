/*
 * Loads drawings, map drawings, access points, alarm inputs and relay outputs from the Serenity
 * system and wraps them in DrareDor models. It also updates drawing images and motion settings,
 * resolves display names for rule triggers and their resource refs, and reacts to expired
 * authentication by prompting the user. Each paged loader reads the cancellation token source once
 * and feeds each item into a PageCallbackHelper that delivers batches of half DISPLAY_PAGE_SIZE
 * through the dispatcher at background priority; Done is called after the try block. Most methods
 * log and swallow exceptions, returning an empty list, false or null instead. Rule names are
 * filled by GetAllRuleDetails, which calls GetTriggerDetails, which calls UpdateResourceName for
 * each resource ref.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Recording;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Threading;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Only an UNAUTHENTICATED code is handled, and only while _isUnAuthenticated is false.
        /// Every other code, and any call that arrives while the flag is set, returns without doing
        /// anything.
        /// </summary>
        private void HandleSerenityException(SerenityException se)
        {
            if (se.Code == SerenityCode.UNAUTHENTICATED && !_isUnAuthenticated)
            {
                // The flag is set before any dialog opens, so a second unauthenticated error
                // arriving while a dialog is showing does not open another prompt.
                _isUnAuthenticated = true;
                // A null dialog result is treated like false through `?? false`. Only a true
                // result leads to the edit-site window; false or null falls through to the
                // local-network fallback below.
                if (_windowMgr.Value.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.AuthenticationExpiredTitle,
                    string.Format(PhoenixStrings.UnAuthenticateMessage, _siteManager.SelectedSite.Name),
                    new DialogButtonModel[] {
                    new DialogButtonCancel(PhoenixStrings.CancelChangesLabel),
                    new DialogButtonDefault(PhoenixStrings.NextLabel)
                    })) ?? false)
                {
                    // Offers the edit-site window so the user can sign in again. Only a Cancel
                    // result moves the selection back to the first site whose view context is
                    // LOCAL_NETWORK; any other result keeps the current site selected.
                    if (_windowMgr.Value.ShowEditVxSiteWindow(_siteManager.SelectedSite, true) ==
                        UpdateSiteResponseType.CANCEL)
                        _siteManager.SelectedSite =
                            _siteManager.MasterList.FirstOrDefault(
                                site =>
                                    site.ViewContextType ==
                                    ViewContexts.LOCAL_NETWORK);
                }
                else
                {
                    // The user declined to sign in again, so the selection moves to the first
                    // LOCAL_NETWORK site. If MasterList has no such site, FirstOrDefault yields
                    // null and SelectedSite becomes null.
                    _siteManager.SelectedSite =
                        _siteManager.MasterList.FirstOrDefault(
                            site =>
                                site.ViewContextType ==
                                ViewContexts.LOCAL_NETWORK);
                }
                // The flag is cleared only after the dialogs have returned, so a later expiration
                // can prompt the user again.
                _isUnAuthenticated = false;
            }
        }

        /// <inheritdoc />
        public async Task<IList<DrareDorDrawingModel>> GetAllDrawings(Action<IList<DrareDorDrawingModel>> pageCallback = null, IDictionary<string, string> queryParams = null)
        {
            // GetAllDrawings collects every drawing while also streaming batches to pageCallback.
            // queryParams is passed through unchanged to GetDrawingsAsync, so it can narrow the
            // server-side query.
            var drawingModels = new List<DrareDorDrawingModel>();
            // The token source is read once, so every page request in this call uses the same
            // source even if the property later returns a different one.
            var cts = SerSystemCancellationTokenSource;
            using (var pageCallbackHelper =
                new PageCallbackHelper<DrareDorDrawingModel>(_dispatcher, pageCallback,
                    DISPLAY_PAGE_SIZE / 2 /*update multiple times*/, DispatcherPriority.Background))
            {
                try
                {
                    // The lambda runs once per page. The helper accumulates models and hands them
                    // to pageCallback in batches, so the UI can fill in before all pages arrive.
                    await GetSerSystem(cts).GetDrawingsAsync(pageData =>
                    {
                        foreach (var drawing in pageData.Data)
                        {
                            // Each model gets its own FileCache built over the shared _fileIO.
                            var drawingModel = new DrareDorDrawingModel(drawing, new FileCache(_fileIO));
                            pageCallbackHelper.Add(drawingModel);
                        }

                        // The callback returns true for every page, whatever that page contains.
                        return true;
                    }, queryParams);
                }
                catch (Exception exception)
                {
                    // A failure on any page is only logged. Models already added to the helper are
                    // still returned through Done below, so the caller can receive a partial list.
                    Log.Error("Exception occurred while getting drawings async.", exception);
                }

                // Done is called outside the try, so it runs on both success and failure. The
                // using block then disposes the helper after the final batch has been taken.
                drawingModels.AddRange(pageCallbackHelper.Done());
            }
            return drawingModels;
        }

        /// <inheritdoc />
        public async Task<IList<MapDrawingModel>> GetVxMapsDrawings(Action<IList<MapDrawingModel>> pageCallback = null)
        {
            // Same flow as GetAllDrawings, but it asks for valid drawings only, takes no query
            // parameters, and converts each item with ToMapDrawingModel instead of building a
            // DrareDorDrawingModel.
            var drawingModels = new List<MapDrawingModel>();
            var cts = SerSystemCancellationTokenSource;
            using (var pageCallbackHelper =
                new PageCallbackHelper<MapDrawingModel>(_dispatcher, pageCallback,
                    DISPLAY_PAGE_SIZE / 2 /*update multiple times*/, DispatcherPriority.Background))
            {
                try
                {
                    await GetSerSystem(cts).GetValidDrawingsAsync(pageData =>
                    {
                        foreach (var drawing in pageData.Data)
                        {
                            pageCallbackHelper.Add(drawing.ToMapDrawingModel(_fileIO));
                        }

                        return true;
                    });
                }
                catch (Exception exception)
                {
                    Log.Error("Exception occurred while getting drawings async.", exception);
                }

                drawingModels.AddRange(pageCallbackHelper.Done());
            }
            return drawingModels;
        }

        /// <inheritdoc />
        public async Task<IList<DrareDorAccessPointModel>> GetAccessPoints(Action<IList<DrareDorAccessPointModel>> pageCallback = null)
        {
            // Unlike the drawing loaders, the devices are fetched in one call rather than through
            // a page callback. Access points are then collected device by device.
            var accessPointModels = new List<DrareDorAccessPointModel>();
            var cts = SerSystemCancellationTokenSource;
            using (var pageCallbackHelper =
                new PageCallbackHelper<DrareDorAccessPointModel>(_dispatcher, pageCallback,
                    DISPLAY_PAGE_SIZE / 2 /*update multiple times*/, DispatcherPriority.Background))
            {
                try
                {
                    // SystemId is null when no site is selected, and that null is then passed into
                    // every device model.
                    var siteId = _siteManager.SelectedSite?.SystemId;
                    // The request is limited to AccessControl devices and passes DISPLAY_PAGE_SIZE
                    // as its size argument.
                    var deviceObjects = await (GetSerSystem(cts)).GetDevicesAsync(null, DeviceType.AccessControl, default(DeviceEmbedOptions), null, DISPLAY_PAGE_SIZE);
                    // The loop awaits one access-point request per device, then one device lookup
                    // per access point, all in sequence. For example, 3 devices with 4 points each
                    // make 3 + 12 awaited calls after the device query.
                    foreach (var device in deviceObjects)
                    {
                        var channels = await device.GetAccessPointsAsync();
                        foreach (var channel in channels)
                            pageCallbackHelper.Add(new DrareDorAccessPointModel(channel, new DrareDorDeviceModel(siteId, await channel.GetDevice())));
                    }
                }
                catch (Exception exception)
                {
                    Log.Error("Exception occurred while getting drawings async.", exception);
                }
                // Access points gathered before any failure are still returned.
                accessPointModels.AddRange(pageCallbackHelper.Done());
            }
            return accessPointModels;
        }

        /// <summary>
        /// GetAlarmInputs builds models page by page and returns the helper's result directly from
        /// inside the using block.
        /// </summary>
        public async Task<IList<DrareDorAlarmInputModel>> GetAlarmInputs(Action<IList<DrareDorAlarmInputModel>> pageCallback = null)
        {
            var cts = SerSystemCancellationTokenSource;

            using (var pageCallbackHelper =
                new PageCallbackHelper<DrareDorAlarmInputModel>(_dispatcher, pageCallback,
                    DISPLAY_PAGE_SIZE / 2 /*update multiple times*/, DispatcherPriority.Background))
            {
                try
                {
                    // The site ID is read once, before paging starts, so every device model in
                    // this call uses the same ID.
                    string siteId = _siteManager.SelectedSite?.SystemId;
                    await GetSerSystem(cts).GetSerAlarmInputs(false, page =>
                    {
                        foreach (var alarmInput in page.Data)
                        {
                            DrareDorDeviceModel device = null;
                            // A device model is created only when the alarm input carries an
                            // embedded device. Otherwise the model is built with a null device.
                            if (alarmInput.EmbeddedDevice != null)
                            {
                                device = new DrareDorDeviceModel(siteId, alarmInput.EmbeddedDevice);
                            }

                            var memberModel = new DrareDorAlarmInputModel(alarmInput, device);
                            pageCallbackHelper.Add(memberModel);
                        }
                        return true;
                    });
                }
                catch (Exception exception)
                {
                    Log.Error("Exception occured while getting alarm inputs async.", exception);
                }
                // Done runs whether or not paging threw, so inputs collected before a failure are
                // still returned.
                return pageCallbackHelper.Done();
            }
        }

        /// <inheritdoc />
        public async Task<bool> UpdateDrawingImage(DrareDorDrawingModel model, string imagePath)
        {
            // result stays false when the drawing is not found, when SetImage reports failure, or
            // when any call throws.
            var result = false;
            try
            {
                var cts = SerSystemCancellationTokenSource;
                // The server query filters by name. More than one drawing can match a name, so the
                // ID check on the next line picks the exact one.
                var parms = new Dictionary<string, string> { { "name", model.Name } };
                ISerDrawing drawing = (await (GetSerSystem(cts)).GetDrawingsAsync(null, parms)).FirstOrDefault(d => d.ID == model.ID);
                if (drawing != null)
                {
                    var response = await drawing.SetImage(imagePath);
                    // The outcome comes from the response's IsSuccess, not from whether the call
                    // returned.
                    result = response.IsSuccess;
                }
            }
            catch (Exception serEx)
            {
                Log.DebugException("Threw while executing UpdateDrawingImage", serEx);
            }
            return result;
        }

        /// <summary>
        /// AddNewDrawing returns the created drawing, or null if any step throws.
        /// </summary>
        public async Task<ISerDrawing> AddNewDrawing(string newDrawingName, string provider)
        {
            ISerDrawing drawing = null;
            try
            {
                var cts = SerSystemCancellationTokenSource;
                // An empty drawings collection is fetched first, and the new drawing is added
                // through it with the given name and provider.
                drawing = await (
                        await GetSerSystem(cts).GetEmptyDrawingsCollection()).AddDrawing(new SerNewDrawing
                        { Name = newDrawingName, Provider = provider });
            }
            catch (Exception serEx)
            {
                Log.DebugException("Threw while executing AddNewDrawing", serEx);
            }
            return drawing;
        }

        /// <inheritdoc />
        public async Task<bool> UpdateMotionConfiguration(string dataSourceId, DrareDorConfigMotionModel configMotion)
        {
            // An empty ID or a missing model returns false without contacting the server.
            if (string.IsNullOrEmpty(dataSourceId) || configMotion == null)
                return false;

            try
            {
                var serConfigMotion = await (await GetSerDataSource(dataSourceId, true))?.GetConfigMotionAsync();
                if (serConfigMotion != null)
                {
                    // When both mode and sensitivity already match, nothing is saved and the
                    // method reports success. For example, server Mode equal to the model's Mode
                    // with Sensitivity 40 against ContrastSensitivity 40 returns true with no
                    // request.
                    if (serConfigMotion.Mode == configMotion.Mode &&
                        serConfigMotion.Sensitivity == configMotion.ContrastSensitivity)
                    {
                        Log.Debug($"No changes needed to { serConfigMotion }");
                        return true;
                    }

                    serConfigMotion.Mode = configMotion.Mode;
                    // A ContrastSensitivity of 0 is sent as a null sensitivity; any other value is
                    // sent as is.
                    serConfigMotion.Sensitivity = configMotion.ContrastSensitivity == 0 ? (int?)null : configMotion.ContrastSensitivity;
                    // The save result becomes the return value, so a rejected save returns false.
                    return await serConfigMotion.SaveAsync();
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }

            // Reached when the motion configuration is null or an exception was caught.
            return false;
        }

        /// <summary>
        /// The ref's Type string picks which lookup runs, using an exact, case-sensitive match. The
        /// return value is true when the type is recognized and the lookup finishes, even if the
        /// name ends up null.
        /// </summary>
        private async Task<bool> UpdateResourceName(ResourceRefModel resourceRef)
        {
            if(resourceRef == null)
                return false;

            try
            {
                if (resourceRef.Type.Equals("Device"))
                {
                    var device = await GetDevice(resourceRef.Id);
                    // For each non-tag type, a missing resource sets Name to null, while a
                    // resource found with no name falls back to its Id.
                    resourceRef.Name = device == null ? null : device.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("AccessPoint"))
                {
                    var accessPoint = await GetAccessPoint(resourceRef.Id);
                    resourceRef.Name = accessPoint == null ? null : accessPoint.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("AlarmInput"))
                {
                    var alarmInput = await GetAlarmInputInternal(resourceRef.Id);
                    resourceRef.Name = alarmInput == null ? null : alarmInput.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("DataSource"))
                {
                    var dataSource = await GetDataSource(resourceRef.Id);
                    resourceRef.Name = dataSource == null ? null : dataSource.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("DataStorage"))
                {
                    var dataStorage = await GetDataStorage(resourceRef.Id);
                    resourceRef.Name = dataStorage == null ? null : dataStorage.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("Monitor"))
                {
                    var dataStorage = await GetMonitor(resourceRef.Id);
                    resourceRef.Name = dataStorage == null ? null : dataStorage.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("RelayOutput"))
                {
                    var dataStorage = await GetRelayOutput(resourceRef.Id);
                    resourceRef.Name = dataStorage == null ? null : dataStorage.Name ?? resourceRef.Id;
                }
                else if (resourceRef.Type.Equals("Tag"))
                {
                    var tag = await GetTagAsync(resourceRef.Id);
                    // Tags have no Id fallback: the name is the tag's name, or null when the tag
                    // or its name is missing.
                    resourceRef.Name = tag?.Name;
                }
                else
                {
                    // An unrecognized type leaves Name untouched and reports false.
                    return false;
                }

                return true;
            }
            catch (Exception serEx)
            {
                // Any exception, including one from a null Type, is logged and gives false.
                Log.DebugException("UpdateResourceName exception:", serEx);
            }

            return false;
        }

        private async Task GetTriggerDetails(RuleTriggerModel trigger)
        {
            // A null trigger or a null situation type leaves the trigger unchanged.
            string situationType = trigger?.SituationType;
            if(situationType == null)
                return;

            try
            {

                var situationModel = await GetSituationAsync(situationType);

                if (situationModel != null)
                {
                    // When the trigger's type string equals the situation's Name, the
                    // user-friendly name is shown; otherwise the Name itself is used. For example,
                    // type "X" with Name "X" displays the friendly name.
                    if (situationType.Equals(situationModel.Name))
                    {
                        trigger.SituationName = situationModel.UserFriendlyName;
                    }
                    else
                    {
                        trigger.SituationName = situationModel.Name;
                    }

                    // Missing source-device and opposite-event values become empty strings rather
                    // than null.
                    trigger.SourceDeviceId = situationModel.SourceDeviceId ?? string.Empty;
                    trigger.OppositeSituationType = situationModel.OppositeEventType ?? string.Empty;
                }
                else
                {
                    // An unknown situation clears the display name, but the resource refs below
                    // are still processed.
                    trigger.SituationName = null;
                }


                // Refs are renamed one at a time. UpdateResourceName catches its own errors, so
                // one failing ref does not stop the rest.
                foreach (var resourceRef in trigger.ResourceRefs)
                {
                    await UpdateResourceName(resourceRef);
                }
            }
            catch (Exception serEx)
            {
                Log.DebugException("GetTriggerDetails exception:", serEx);
            }
        }

        /// <summary>
        /// Triggers are resolved first, then responses, all awaited in sequence.
        /// </summary>
        private async Task GetAllRuleDetails(DrareDorRuleModel ruleModel)
        {
            if(ruleModel == null)
                return;

            foreach(var trigger in ruleModel.Triggers)
            {
                await GetTriggerDetails(trigger);
            }

            foreach (var response in ruleModel.Responses)
            {
                // deal with recording response to ensure recording triggers (type) are updated for the UI
                if (response is RuleResponseCustomScriptModel recordingResponseAsCustom &&
                    recordingResponseAsCustom.CategoryType == CategoryType.Recording)
                {
                    // Only a recording response whose stop condition is a specified trigger has a
                    // trigger model to resolve.
                    if (recordingResponseAsCustom.StopRecordingTriggerType == StopRecordingTriggerType.SpecifiedTrigger)
                    {
                        var triggerModel = recordingResponseAsCustom.StopRecordingTriggerModel;
                        if (triggerModel != null)
                        {
                            if (triggerModel.SourceType == Tabs.Rules.Triggers.EventSourceType.AnySource)
                            {
                                // For a trigger on any source of the event, existing resource refs are cleared
                                // first, so GetTriggerDetails has no stale refs to rename. A null
                                // list is allowed here but would throw in the foreach inside
                                // GetTriggerDetails, where it is caught and logged.
                                triggerModel.ResourceRefs?.Clear();
                            }

                            await GetTriggerDetails(triggerModel);
                        }
                    }
                }
                else if (response is RuleResponseGenerateEventModel generateEventResponse)
                {
                    // Generate-event responses get their situation model looked up by type. The
                    // model is null when the lookup finds nothing.
                    generateEventResponse.SituationModel = await GetSituationAsync(generateEventResponse.SituationType);
                }
            }
        }

        /// <summary>
        /// The lookup runs through Task.Run on a thread-pool thread. Any exception is logged and
        /// turned into a null result, which UpdateResourceName then records as a null name.
        /// </summary>
        private async Task<ISerRelayOutput> GetRelayOutput(string relayOutputId)
        {
            return await Task.Run(async () =>
            {
                var cts = SerSystemCancellationTokenSource;
                try
                {
                    return await (GetSerSystem(cts)).GetSerRelayOutputAsync(relayOutputId, false);
                }
                catch (Exception exception)
                {
                    Log.Error("Exception occurred while getting the RelayOutput.", exception);
                }
                return null;

            });
        }

        /// <summary>
        /// Same pattern as GetRelayOutput: a thread-pool lookup that returns null on any exception.
        /// </summary>
        private async Task<ISerMonitor> GetMonitor(string monitorId)
        {
            return await Task.Run(async () =>
            {
                var cts = SerSystemCancellationTokenSource;
                try
                {
                    return await (GetSerSystem(cts)).GetSerMonitorAsync(monitorId);
                }
                catch (Exception exception)
                {
                    Log.Error("Exception occurred while getting the Monitor.", exception);
                }
                return null;

            });
        }

        /// <inheritdoc />
        public async Task<IList<DrareDorRelayOutputModel>> GetRelayOutputsAsync()
        {
            // All relays come back in one call with no paging or page callback.
            var cts = SerSystemCancellationTokenSource;
            var relayOutputCollection = new List<DrareDorRelayOutputModel>();
            try
            {
                var relayList = await (GetSerSystem(cts)).GetSerRelayOutputs();
                foreach (var relay in relayList.Relays)
                {
                    DrareDorDeviceModel device = null;
                    if (relay.EmbeddedDevice != null)
                    {
                        // A device model is built only for relays that carry an embedded device,
                        // using the selected site's ID.
                        device = new DrareDorDeviceModel(_siteManager.SelectedSite.SystemId, relay.EmbeddedDevice);
                    }
                    relayOutputCollection.Add(new DrareDorRelayOutputModel(relay, device));
                }
            }
            catch (Exception exception)
            {
                // Relays added before an exception remain in the returned list.
                Log.Error("Exception occurred while getting all relay outputs.", exception);
            }
            return relayOutputCollection;
        }

        public async Task<SerResourceRels> GetVideoRels(string dataSourceId)
        {
            // The result starts as an empty SerResourceRels, so callers get an empty object rather
            // than null when the data source is missing or the request fails.
            SerResourceRels videoRels = new SerResourceRels();
            try
            {
                var source = await GetSerDataSource(dataSourceId, false);
                if (source != null)
                    videoRels = await source.GetVideoRels();
            }
            catch (Exception exception)
            {
                Log.Error("Exception occurred while getting video_rels. ", exception);
            }
            return videoRels;
        }
    }
}
