/*
 * Saves one camera's DNN analytics session to a Serenity data source, and reads the PTZ presets of
 * a device. SaveDNNAnalyticSessionAsync first fetches the data source and its config list. It then
 * turns the session into existing configs and behaviors, each paired with a flag, plus new
 * behaviors grouped under existing or new configs. It deletes what the session no longer holds,
 * saves flagged items and creates new ones, in that order. CreateNewBehaviorsInTheSystem serves
 * both creation paths, and GetConfigName only builds text for a log line. Failures are collected
 * as AnalyticsErrorMessage entries rather than thrown, while GetPtzPresets lets
 * ActionNotSupportedException through to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using static Dranetia.Phoenix.Common.Extensions.StringExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.DrareDor.Services
{
	public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Saves one camera's analytics session and returns one readable error per failed step; an
        /// empty list means every step succeeded. A missing data source or config resource yields a
        /// single AnalyticsError and nothing is changed. Exceptions are logged and swallowed, and
        /// the list then holds the errors collected before the throw plus one Unknown, which the
        /// editor shows as "saving failed".
        /// </summary>
        public async Task<IList<AnalyticsErrorMessage>> SaveDNNAnalyticSessionAsync(
            DNNAnalyticSessionModel analyticSession)
        {
            // Shared by every step below and by the catch block, so errors gathered before an
            // exception are still returned alongside the Unknown entry.
            var analyticErrors = new List<AnalyticsErrorMessage>();

            try
            {
                var dataSource = await GetSerDataSource(analyticSession.DataSourceId, true);
                if (dataSource == null)
                {
                    Log.Error($"Error during saving analytic configuration. Failed to find data source with id {analyticSession.DataSourceId}");
                    analyticErrors.Add(new AnalyticsErrorMessage(string.Empty, AnalyticErrorMessageType.AnalyticsError));
                    return analyticErrors;
                }
                // Fetched once; every deletion below walks this resource's AnalyticConfigs as it
                // was at this point, and new configs are created through it.
                var configListResource = await dataSource.GetAnalyticConfigsAsync();
                if (configListResource == null)
                {
                    Log.Error($"Error during saving analytic configuration. Failed to find analytic configs resource for data source with id {analyticSession.DataSourceId}");
                    analyticErrors.Add(new AnalyticsErrorMessage(string.Empty, AnalyticErrorMessageType.AnalyticsError));
                    return analyticErrors;
                }

                // The keys of configs are the existing configs the session keeps, and they alone
                // decide which server configs survive; their flags decide which of them are saved
                // further down.
                var configs = analyticSession.ToSerAnalyticConfigs(configListResource);
                var newConfigs = analyticSession.ToSerNewAnalyticConfigs(configListResource);
                // Behaviors are derived against the kept configs' keys. New behaviors come in two
                // groups: those keyed by an existing config, and those keyed by a new config that
                // must be created first.
                var behaviors = analyticSession.ToSerAnalyticBehaviors(configs.Keys.ToList());
                var newbehaviorsWithExistingConfig = analyticSession.ToSerNewAnalyticBehaviors(configs.Keys.ToList());
                var newbehaviorsWithNewConfig = analyticSession.ToSerNewAnalyticBehaviors(newConfigs);

                // With no kept configs, every config on the server is deleted; otherwise only
                // those whose Id matches no key. Example: the server has A, B and C, configs holds
                // A and C, so only B is deleted. A failed delete is recorded and the loop goes on.
                if (!configs.Any())
                {
                    await configListResource.AnalyticConfigs.ForEachAsync(async c =>
                    {
                        var success = await c.DeleteAsync();
                        if (!success)
                        {
                            Log.Error($"Error during saving analytic configuration. Unable to delete config {c.Id}");
                            analyticErrors.Add(new AnalyticsErrorMessage(c.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.FailedToDeleteConfig));
                        }
                    });
                }
                else
                {
                    foreach (var config in configListResource.AnalyticConfigs)
                    {
                        if (configs.Any(c => c.Key.Id.Equals(config.Id))) continue;

                        var success = await config.DeleteAsync();
                        if (!success)
                        {
                            Log.Error($"Error during saving analytic configuration. Unable to delete config {config.Id}");
                            analyticErrors.Add(new AnalyticsErrorMessage(config.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.FailedToDeleteConfig));
                        }
                    }
                }

                // With no behaviors to keep, every behavior of every config in the resource is
                // deleted. Otherwise only behaviors under kept configs are checked, and any whose
                // Id is not among the behavior keys is deleted; behaviors of configs dropped above
                // are not looked at here.
                if (!behaviors.Any())
                {
                    var currentBehaviors = configListResource.AnalyticConfigs.SelectMany(c => c.AnalyticBehaviors);

                    foreach (var behavior in currentBehaviors)
                    {
                        var success = await behavior.DeleteAsync();
                        if (!success)
                        {
                            Log.Error($"Error during saving analytic configuration. Unable to delete behavior {behavior.Name}");
                            // Line crossing behaviors report as line errors, and any other
                            // behavior type reports as an ROI error.
                            analyticErrors.Add(new AnalyticsErrorMessage(behavior.Name,
                                behavior.BehaviorType == AnalyticBehaviorType.LineCrossing
                                    ? AnalyticErrorMessageType.FailedToDeleteLine
                                    : AnalyticErrorMessageType.FailedToDeleteRoi));
                        }
                    }
                }
                else
                {
                    var behaviorsToDelete = configListResource.AnalyticConfigs
                        .Where(c => configs.Any(config => config.Key.Id.Equals(c.Id)))
                        .SelectMany(c => c.AnalyticBehaviors);

                    foreach (var behavior in behaviorsToDelete)
                    {
                        if (behaviors.Any(b => b.Key.Id.Equals(behavior.Id))) continue;

                        var success = await behavior.DeleteAsync();
                        if (!success)
                        {
                            Log.Error($"Error during saving analytic configuration. Unable to delete behavior {behavior.Name}");
                            analyticErrors.Add(new AnalyticsErrorMessage(behavior.Name,
                                behavior.BehaviorType == AnalyticBehaviorType.LineCrossing
                                    ? AnalyticErrorMessageType.FailedToDeleteLine
                                    : AnalyticErrorMessageType.FailedToDeleteRoi));
                        }
                    }
                }

                // Saves run after all deletions and only for entries flagged true, so a kept but
                // unflagged config is left untouched. A failed save is logged and recorded under
                // the preset name, and the remaining saves still run.
                await configs.Where(c => c.Value).Select(c => c.Key).ForEachAsync(async c =>
                {
                    var response = await c.SaveAsync();
                    if (!response.IsSuccess)
                    {
                        Log.Error($"Error during saving analytic configuration. {response.Message}");
                        analyticErrors.Add(new AnalyticsErrorMessage(c.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.FailedToUpdateConfig));
                    }
                });

                // Same rule for behaviors: only entries whose flag is true are saved, and a
                // failure is recorded as a line or ROI update error by behavior type.
                await behaviors.Where(b => b.Value == true).Select(b => b.Key).ForEachAsync(async b =>
                {
                    var response = await b.SaveAsync();
                    if (!response.IsSuccess)
                    {
                        Log.Error($"Error during saving analytic configuration. {response.Message}");
                        analyticErrors.Add(new AnalyticsErrorMessage(b.Name,
                            b.BehaviorType == AnalyticBehaviorType.LineCrossing
                                ? AnalyticErrorMessageType.FailedToUpdateLine
                                : AnalyticErrorMessageType.FailedToUpdateRoi));
                    }
                });

                // Behaviors on existing configs are created before the add-config permission
                // check, so they stay in place even when that check ends the method early.
                foreach (var pair in newbehaviorsWithExistingConfig)
                {
                    analyticErrors.AddRange(await CreateNewBehaviorsInTheSystem(pair.Key, pair.Value));
                }

                // Without permission to add configs, no new config or its behaviors is created.
                // Each pending new config adds one AddConfigNotPermitted entry, and the method
                // returns with all earlier deletions, saves and creations already applied.
                if (!configListResource.HasAddAnalyticConfigPermission)
                {
                    Log.Error("Error during saving analytic configuration. Don't have permission to add new analytic configuration");

                    foreach (var pair in newbehaviorsWithNewConfig)
                    {
                        analyticErrors.Add(new AnalyticsErrorMessage(pair.Key.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.AddConfigNotPermitted));
                    }

                    return analyticErrors;
                }

                foreach (var pair in newbehaviorsWithNewConfig)
                {
                    // The create call yields null, a SerenityResponse carrying an error message,
                    // or the created config. Only the created config goes on to get its behaviors.
                    var response = await configListResource.CreateNewAnalyticConfig(pair.Key);
                    if (response == null)
                    {
                        Log.Error($"Error during saving analytic configuration. New analytic config {GetConfigName(pair.Key)} was successfully created but unable to find the newly created resource.");
                        analyticErrors.Add(new AnalyticsErrorMessage(pair.Key.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.FailedToUpdateConfig));
                        continue;
                    }

                    var errorResponse = response as SerenityResponse;
                    if (errorResponse != null)
                    {
                        Log.Error($"Error during saving analytic configuration. {errorResponse.Message}");
                        analyticErrors.Add(new AnalyticsErrorMessage(pair.Key.PtzPresetName ?? string.Empty, AnalyticErrorMessageType.FailedToUpdateConfig));
                        continue;
                    }

                    var newConfig = response as ISerAnalyticConfig;
                    if (newConfig == null)
                    {
                        // Any other response type is skipped without adding an error entry.
                        continue;
                    }

                    analyticErrors.AddRange(await CreateNewBehaviorsInTheSystem(newConfig, pair.Value));
                }
            }
            catch (Exception e)
            {
                // A throw ends the save at that point; steps already done on the server are not
                // undone.
                Log.Error($"Failed to save config and/or behaviors for data source {analyticSession.DataSourceId} to the Vx System", e);
                analyticErrors.Add(new AnalyticsErrorMessage(string.Empty, AnalyticErrorMessageType.Unknown));
            }

            return analyticErrors;
        }

        /// <summary>
        /// Creates each new behavior under one config and returns the errors, adding nothing to the
        /// caller's list itself. Without add-behavior permission it creates nothing and returns one
        /// NoPermissionToAddBehavior entry per behavior. A null response or a SerenityResponse
        /// counts as a failure, reported as a line or ROI update error by behavior type; any other
        /// response counts as success.
        /// </summary>
        private async Task<IList<AnalyticsErrorMessage>> CreateNewBehaviorsInTheSystem(
            ISerAnalyticConfig config,
            IList<ISerNewAnalyticBehavior> newBehaviors)
        {
            var errors = new List<AnalyticsErrorMessage>();

            if (!config.HasAddAnalyticBehaviorPermission)
            {
                Log.Error("Error during saving analytic configuration. Don't have permission to add new analytic behavior");

                foreach (var newBehavior in newBehaviors)
                {
                    errors.Add(new AnalyticsErrorMessage(newBehavior.Name, AnalyticErrorMessageType.NoPermissionToAddBehavior));
                }
                return errors;
            }

            foreach (var behavior in newBehaviors)
            {
                var response = await config.CreateNewAnalyticBehavior(behavior);
                if (response == null)
                {
                    Log.Error($"Error during saving analytic configuration. New analytic behavior {behavior.Name} was successfully created but unable to find the newly created resource.");
                    errors.Add(new AnalyticsErrorMessage(behavior.Name,
                        behavior.BehaviorType == AnalyticBehaviorType.LineCrossing
                            ? AnalyticErrorMessageType.FailedToUpdateLine
                            : AnalyticErrorMessageType.FailedToUpdateRoi));
                    continue;
                }

                var errorMessage = response as SerenityResponse;
                if (errorMessage != null)
                {
                    Log.Error($"Error during saving analytic configuration. {errorMessage.Message}");
                    errors.Add(new AnalyticsErrorMessage(behavior.Name,
                        behavior.BehaviorType == AnalyticBehaviorType.LineCrossing
                            ? AnalyticErrorMessageType.FailedToUpdateLine
                            : AnalyticErrorMessageType.FailedToUpdateRoi));
                }
            }

            return errors;
        }

        /// <summary>
        /// Builds the config description used in one log message. A config with a preset name Door
        /// gives "for preset Door". A config whose name is blank or whitespace gives its confidence
        /// instead, so MinConfidence 0.6 gives "with a minimum confidence of 0.6". A value that is
        /// neither an existing nor a new config gives an empty string.
        /// </summary>
        private string GetConfigName<T>(T analyticConfig)
        {
            var defaultConfig = "with a minimum confidence of {0}";
            var config = "for preset {0}";

            if ((analyticConfig as ISerAnalyticConfig) is ISerAnalyticConfig existingConfig)
            {
                return existingConfig.PtzPresetName.IsNullOrWhitespace()
                    ? string.Format(defaultConfig, existingConfig.MinConfidence)
                    : string.Format(config, existingConfig.PtzPresetName);
            }

            if ((analyticConfig as ISerNewAnalyticConfig) is ISerNewAnalyticConfig newConfig)
            {
                return newConfig.PtzPresetName.IsNullOrWhitespace()
                    ? string.Format(defaultConfig, newConfig.MinConfidence)
                    : string.Format(config, newConfig.PtzPresetName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the presets of the first video data source found for the device. A device with
        /// no PTZ controller, or whose controller lacks an x or y value, raises
        /// ActionNotSupportedException to the caller. Any other failure is logged and an empty list
        /// is returned, since presets are only added in the last step.
        /// </summary>
        public async Task<IList<IPreset>> GetPtzPresets(string deviceId)
        {
            IList<IPreset> presets = new List<IPreset>();

            try
            {
                var cts = SerSystemCancellationTokenSource;
                var system = GetSerSystem(cts);

                // Filters data sources by device id and the video type. If several match, only the
                // first is used. If none match, the result is null, which fails the PTZ check
                // below.
                var theSensor = (await system.GetDataSourcesByParams(new Dictionary<string, string>
                    {
                        {"device_id", deviceId},
                        {"type", "video"}
                    }))
                    .FirstOrDefault();
                if (theSensor?.HasPtzController != true)
                {
                    throw new ActionNotSupportedException("Not a PTZ device");
                }

                var sensor = theSensor == null ? null : await theSensor.GetPtzControllerFromServer();

                // A controller fetched from the server still counts as non-PTZ unless both its x
                // and y values are present.
                if (sensor == null || !sensor.x.HasValue || !sensor.y.HasValue)
                {
                    throw new ActionNotSupportedException("Not a PTZ device");
                }

                var ptzPresets = await sensor.GetPtzPresetsAsync();

                // Only the name and description of each server preset are carried over.
                presets.AddRange(ptzPresets.Items.Select(p => new DataTypes.Ptz.Preset(p.Name, p.Description, null)));
            }
            catch (ActionNotSupportedException)
            {
                // Rethrown unlogged; without this clause the general handler below would swallow
                // it and return an empty list.
                throw;
            }
            catch (Exception e)
            {
                Log.Error($"Failed to get ptz presets from the Vx System for device {deviceId}", e);
            }

            return presets;
        }
    }
}
