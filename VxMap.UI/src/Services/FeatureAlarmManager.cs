using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using Common.Container;
using Common.Logging;
using Common.Schedulers;
using DataTypes.Exceptions;
using Interfaces;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Timers;
using VxMap.Business.Models;
using VxMap.UI.Models;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using System.Windows;
using EsriImpl.Extensions;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Marks features as alarmed, acknowledged, locked or online from live and retroactive events.
    /// It also blinks alarmed access points and alarm inputs and can center on, or switch to, the
    /// drawing of an alarm.
    /// </summary>
    internal class FeatureAlarmManager : IDisposable
    {
        private readonly AlarmReferenceManager _referenceManager;
        private readonly IBoxFor<IMapController> _mapControllerBox;
        private readonly IBoxFor<MapModel> _mapModelBox;
        private readonly IDisposable _eventSubscription;
        private readonly IDisposable _retroactiveSubscription;
        private readonly ILogger _logger;
        private readonly SettingsModel _settings;
        private readonly MapManager _mapManager;
        private readonly ShowPopupService _showPopupService;
        private readonly System.Timers.Timer _blinkTimer;
        private readonly ConcurrentDictionary<string, EventInfo> _blinkingIcons = new ConcurrentDictionary<string, EventInfo>();
        private bool _blinkAlarm = true;

        public FeatureAlarmManager(VxMap.VxAPI.Services.EventManager eventManager, IBoxFor<IMapController> mapControllerBox, IBoxFor<MapModel> mapModelBox, SettingsManager settingsManager, ISchedulers schedulers, ILogger logger, MapManager mapManager, ShowPopupService showPopupService)
        {
            _referenceManager = new AlarmReferenceManager();
            _mapControllerBox = mapControllerBox;
            _mapModelBox = mapModelBox;

            // Only live events may center the view. Retroactive events update feature state only,
            // as their canCenterOnAlarm argument is false.
            _eventSubscription = eventManager
                .SubscribeToEvents()
                .ToObservable()
                .SelectMany(p => p)
                .ObserveOn(schedulers.UIScheduler)
                .Subscribe(evt => HandleEventForFeature(evt, true));

            _retroactiveSubscription = eventManager.RetroactiveEvents
                .ObserveOn(schedulers.UIScheduler)
                .Subscribe(evt => HandleEventForFeature(evt, false));

            _settings = settingsManager.Settings;
            _logger = logger;
            _mapManager = mapManager;
            _showPopupService = showPopupService;

            _mapManager.PropertyChanged += OnMapManagerPropertyChanged;
            // AutoReset is off and the handler restarts the timer itself, so ticks never overlap
            // even when a tick takes longer than one second.
            _blinkTimer = new Timer(1000);
            _blinkTimer.Elapsed += BlinkTimer_Elapsed;
            _blinkTimer.AutoReset = false;
            _blinkTimer.Start();
        }

        void BlinkTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                // Runs on a timer thread, so changes to the map go through the dispatcher.
                var map = _mapModelBox.Item;
                if (map == null) return;

                foreach (var item in _blinkingIcons)
                {
                    if (map.ContainsVxResource(item.Key))
                    {
                        // blink the feature by adding a red border around it.
                        var currentIconName = map.GetIconName(item.Key);
                        if (_blinkAlarm)
                        {
                            // The Contains checks keep the suffix from being added twice or
                            // removed when absent, as the icon name is read back from the map
                            // every tick.
                            if (!currentIconName.Contains("_red_border"))
                                currentIconName += "_red_border";
                        }
                        else
                        {  
                            if (currentIconName.Contains("_red_border"))
                                currentIconName = currentIconName.Replace("_red_border", "");
                        }

                        Application.Current?.Dispatcher.Invoke(() => map.UpdateVxResource(item.Key, currentIconName));
                    }
                }
            }
            finally
            {
                // The phase flips and the timer restarts in finally, so blinking keeps going even
                // after an exception.
                _blinkAlarm = !_blinkAlarm;
                _blinkTimer.Start();
            }
        }

        void OnMapManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapManager.SelectedMap))
            {
                // Reference counts belong to the map that was shown. They are cleared on a map
                // switch so alarms already present are marked again on the new map.
                _referenceManager.Clear();
            }
        }

        /// <summary>
        /// Async void because it is called from an Rx subscription. Its whole body, the icon updates
        /// included, is in the try, so every exception is caught and logged here.
        /// </summary>
        private async void HandleEventForFeature(EventInfo eventInfo, bool canCenterOnAlarm)
        {
            try
            {
                // Update the Access Point feature as it is on its own layer
                if (eventInfo.IsAccessPoint)
                {
                    var map = _mapModelBox.Item;
                    if (map == null) return;
                
                    if (map.ContainsVxResource(eventInfo.AccessPointId))
                    {
                        var iconName = await eventInfo.GetIconName();
                        await Application.Current.Dispatcher.InvokeAsync(() => map.UpdateVxResource(eventInfo.AccessPointId, iconName));
                    }
                }
                // Update the Alarm Input feature as it is on its own layer
                else if (eventInfo.IsAlarmInput)
                {
                    var map = _mapModelBox.Item;
                    if (map == null) return;
                    if (map.ContainsVxResource(eventInfo.AlarmInputId))
                    {
                        var iconName = await eventInfo.GetIconName();
                        await Application.Current.Dispatcher.InvokeAsync(() => map.UpdateVxResource(eventInfo.AlarmInputId, iconName));
                    }
                }

                var datasourceid = eventInfo.DataSourceId;

                var mapController = _mapControllerBox.Item;
                if (mapController == null)
                {
                    _logger.Log($"Can't handle feature event for {datasourceid} since map controller is null.");
                    return;
                }

                if (_mapModelBox.Item == null)
                {
                    _logger.Log($"Can't handle feature event for {datasourceid} since map model is null.");
                    return;
                }

                // Blinking is tracked by access point or alarm input id, while the alarm
                // references below use DataSourceId. An event that is neither alarmed nor
                // acknowledged leaves the blink set unchanged.
                if (eventInfo.IsAlarmed)
                {
                    if (eventInfo.IsAccessPoint)
                    {
                        _blinkingIcons.TryAdd(eventInfo.AccessPointId, eventInfo);
                    }
                    else if (eventInfo.IsAlarmInput)
                    {
                        _blinkingIcons.TryAdd(eventInfo.AlarmInputId, eventInfo);
                    }
                }
                else if (eventInfo.IsAcknowledged)
                {
                    if (eventInfo.IsAccessPoint)
                    {
                        _blinkingIcons.TryRemove(eventInfo.AccessPointId, out EventInfo _);
                    }
                    else if (eventInfo.IsAlarmInput)
                    {
                        _blinkingIcons.TryRemove(eventInfo.AlarmInputId, out EventInfo _);
                    }
                }

                if (eventInfo.IsAlarmed && eventInfo.DataSourceId != null)
                {
                    // The alarm is only handled when Add returns true, and acknowledgment only
                    // when Remove returns true. This keeps repeated events for one source from
                    // being handled more than once.
                    if (_referenceManager.Add(eventInfo.DataSourceId))
                    {
                        await HandleAlarmedFeature(eventInfo, datasourceid, canCenterOnAlarm, mapController);
                    }
                }
                else if (eventInfo.IsAcknowledged && eventInfo.DataSourceId != null)
                {
                    if (_referenceManager.Remove(eventInfo.DataSourceId))
                    {
                        _logger.Log($"Event is acknowledged. Mark feature {datasourceid} as no longer alarmed.");
                        await mapController.OnFeatureAlarmAcknowledged(datasourceid);
                    }
                }

                if (eventInfo.IsAssociatedDevicePtz() && eventInfo.IsPTZSituation())
                {
                    var isLocked = await eventInfo.IsAssociatedDeviceLocked();
                    var text = isLocked ? "Locked" : "Unlocked";

                    _logger.Log($"Event is {text}. Mark feature {datasourceid} as {text}.");

                    await mapController.OnFeatureLocked(isLocked, datasourceid);
                }

                if (eventInfo.HasStateChanged)
                {
                    await mapController.OnFeatureOnlineChanged(eventInfo.IsComingOnline, datasourceid);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
        }

        private async Task HandleAlarmedFeature(EventInfo eventInfo, string datasourceid, bool canCenterOnAlarm, IMapController mapController)
        {
            _logger.Log($"Event is alarmed. Mark feature {datasourceid} as alarmed.");

            await mapController.OnFeatureAlarm(datasourceid);

            // there's no sense in going any further as we cannot center on alarm now
            if (!canCenterOnAlarm) return;

            if (_settings.CenterOnAlarm)
            {
                await TryCenterOnAlarmedFeature(eventInfo, datasourceid, mapController);
            }
            else
            {
                _logger.Log($"Not changing map view to feature {datasourceid} since the settings disallow it.");
            }
        }

        private async Task TryCenterOnAlarmedFeature(EventInfo eventInfo, string datasourceid, IMapController mapController)
        {
            _logger.Log($"Center feature {datasourceid} on the map.");
            try
            {
                // A FeatureNotFoundException means the feature is not on the current map, so the
                // drawings that hold it are looked up instead.
                await mapController.CenterOnFeature(datasourceid);
            }
            catch (FeatureNotFoundException)
            {
                try
                {
                    // The fallback uses DataSourceIdProperty, not DataSourceId. Without that
                    // property nothing further happens.
                    if (eventInfo.HasDataSourceIdProperty)
                    {
                        var changedFeatureMapProc = new CenterOnAnotherDrawingProcess(
                            _settings,
                            _mapManager,
                            _showPopupService,
                            _logger,
                            eventInfo.DataSourceIdProperty);

                        await changedFeatureMapProc.Run();
                    }
                }
                catch (Exception ex)
                {
                    _logger.Log(ex);
                }
            }
        }

        public void Dispose()
        {
            _mapManager.PropertyChanged -= OnMapManagerPropertyChanged;
            _eventSubscription.Dispose();
            // Only the subscriptions and the handler are released here. The blink timer keeps
            // running.
            _retroactiveSubscription?.Dispose();
        }
    }
}
