/*
 * Turns Serenity notifier events into EventInfo objects and publishes them on two Rx subjects: one
 * for live events, and one for retroactive events fetched on demand. SubscribeToEvents attaches
 * handlers to two notifiers taken from the system model. Every received event goes through
 * OnVxEvent into HandleVxEvent, which resolves an access point, an alarm input or the event's data
 * sources and emits one EventInfo per target. GetRetroactiveEvents feeds past events through the
 * same handler onto RetroactiveEvents. The _subscribed flag makes subscription happen once and
 * lets Dispose skip unsubscription when nothing was attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Common.Logging;
using VxMap.VxAPI.Extensions;
using VxMap.VxAPI.Models;
using Dranetia.Serenity.Interfaces;

namespace VxMap.VxAPI.Services
{
    public class EventManager : IDisposable
    {
        /// <summary>
        /// Upper bound on how long Dispose blocks while waiting for UnsubscribeFromEvents to
        /// finish.
        /// </summary>
        private static readonly TimeSpan UNSUBSCRIBE_TIMEOUT = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Situation type names for door and alarm states; each one also appears in
        /// REQUIRED_SITUATIONS, so events of these types pass the plus-sites filter.
        /// </summary>
        public static readonly string AccessDoorClosed = "system/access_door_closed";
        public static readonly string AccessDoorForced = "system/access_door_forced";
        public static readonly string AccessDoorLocked = "system/access_door_locked";
        public static readonly string AccessDoorOpened = "system/access_door_opened";
        public static readonly string AccessDoorPropped = "system/access_door_propped";
        public static readonly string AccessDoorUnlocked = "system/access_door_unlocked";
        public static readonly string AccessDoorUnknown = "system/access_door_unknown";
        public static readonly string AccessDoorFaulted = "system/access_door_faulted";
        public static readonly string AccessDenied = "system/access_denied";
        public static readonly string AccessGranted = "system/access_granted";
        public static readonly string AlarmActive = "system/alarm_active";
        public static readonly string AlarmInactive = "system/alarm_inactive";
        public static readonly string AlarmFaulted = "system/alarm_faulted";
        public static readonly string AlarmUnknown = "system/alarm_unknown";


        /// <summary>
        /// Matched by exact string comparison against the repository's situations in
        /// GetRequiredSituations; the plus-sites notifier forwards only events whose type matches
        /// one of the situations found that way.
        /// </summary>
        private static readonly string[] REQUIRED_SITUATIONS = {
            "system/ptz_lock",
            "system/ptz_unlock",
            "system/data_source_online",
            "system/data_source_offline",
            AccessDoorClosed,
            AccessDoorForced,
            AccessDoorLocked,
            AccessDoorOpened,
            AccessDoorPropped,
            AccessDoorUnlocked,
            AccessDoorUnknown,
            AccessDoorFaulted,
            AccessDenied,
            AccessGranted,
            AlarmActive,
            AlarmInactive,
            AlarmUnknown,
            AlarmFaulted
        };

        private readonly ILogger _logger;
        private readonly SystemModel _system;
        private readonly VxRepository _repository;

        /// <summary>
        /// Live events, handed out by SubscribeToEvents and disposed in Dispose.
        /// </summary>
        private readonly Subject<EventInfo> _eventObservable;
        /// <summary>
        /// Retroactive events, kept on their own subject so replayed history does not reach live
        /// subscribers.
        /// </summary>
        private readonly Subject<EventInfo> _retroactiveObservable;
        private readonly ISerRepository _serRepository;

        // Shouldn't go back any further than the retention policy (varies by type). This will keep event calls from
        // returning 413 Request too large errors.
        private readonly DateTime _searchDateStartTime = new DateTime(2013, 1, 1, 1, 1, 1, 1, DateTimeKind.Utc);

        internal EventManager(ILogger logger, SystemModel systemModel, VxRepository repository, ISerRepository serRepository)
        {
            _logger = logger;
            _system = systemModel;
            _repository = repository;
            _eventObservable = new Subject<EventInfo>();
            _retroactiveObservable = new Subject<EventInfo>();
            _serRepository = serRepository;
        }

        public IObservable<EventInfo> RetroactiveEvents => _retroactiveObservable;

        /// <summary>
        /// Past events go through the same handler as live ones. A Subject does not replay, so
        /// callers must subscribe to RetroactiveEvents before calling this. Each event is handled
        /// without awaiting, so the returned task can finish before every EventInfo has been
        /// emitted.
        /// </summary>
        public async Task GetRetroactiveEvents()
        {
            await _system.Get();
            var retroactiveEvents = await _serRepository.Events.GetRetroactiveWebSocketEvents(500, null);
            foreach (var evt in retroactiveEvents)
            {
                OnRetroactiveVxEvent(evt);
            }
        }

        /// <summary>
        /// Returns the same live subject on every call, and handlers are attached only on the first
        /// successful run. If any step throws, the error is logged, _subscribed stays false and the
        /// subject is still returned, so a later call tries again.
        /// </summary>
        public async Task<IObservable<EventInfo>> SubscribeToEvents()
        {
            if (_subscribed)
            {
                return _eventObservable;
            }

            var system = await _system.Get();

            try
            {
                var situations = await GetRequiredSituations();
                var dsNotifier = await system.EventManager.GetSerEventNotifierAsync(true);
                // Events from this notifier are forwarded without filtering by situation type.
                dsNotifier.OnEventReceived += (o, e) => OnVxEvent(e);
                dsNotifier.SubscribeForNotifications();

                var plusSitesNotifier = await system.GetSerEventNotifierAsync(false, true);
                // Only events whose Situation_Type equals the type of one of the required
                // situations found above are handled; all others are dropped.
                plusSitesNotifier.OnEventReceived += (o, e) =>
                {
                    if (situations.Select(s => s.SituationType).Contains(e.Situation_Type))
                    {
                        OnVxEvent(e);
                    }
                };

                plusSitesNotifier.SubscribeForNotifications();
                // Set last, so the flag is true only once both notifiers have been subscribed.
                _subscribed = true;
            }
            catch (Exception e)
            {
                _logger.Log("Threw while subscribing to VxEvents.", e);
            }

            return _eventObservable;
        }

        /// <summary>
        /// Keeps SubscribeToEvents from attaching handlers twice, and lets UnsubscribeFromEvents
        /// and Dispose return early when nothing was subscribed.
        /// </summary>
        private bool _subscribed;

        public async Task UnsubscribeFromEvents()
        {
            if (!_subscribed)
            {
                return;
            }

            await _system.Get();

            try
            {
                // Clearing the flag lets the next SubscribeToEvents call attach handlers again.
                _subscribed = false;
            }
            catch (Exception e)
            {
                _logger.Log("Threw while unsubscribing to VxEvents.", e);
            }
        }

        /// <summary>
        /// Fire-and-forget: a faulted handling task is not awaited but is logged through the
        /// OnlyOnFaulted continuation.
        /// </summary>
        private void OnRetroactiveVxEvent(ISerEvent evt)
        {
            HandleVxEvent(evt, _retroactiveObservable)
                .ContinueWith(t => _logger.Log(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Exceptions thrown by HandleVxEvent, before or after its first await, are logged here, so one bad event
        /// does not escape the notifier's callback.
        /// </summary>
        private void OnVxEvent(ISerEvent evt)
        {
            try
            {
                HandleVxEvent(evt, _eventObservable)
                    .ContinueWith(t => _logger.Log(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                _logger.Log(e);
            }
        }

        /// <summary>
        /// Handles one event per call and takes the first matching case: an access point id in the
        /// properties, then an alarm input id, otherwise the linked data sources. A null event
        /// emits nothing.
        /// </summary>
        private async Task HandleVxEvent(ISerEvent serEvent, Subject<EventInfo> subject)
        {
            if (serEvent == null)
            {
                return;
            }

            if (serEvent.GetAccessPointIdFromProperties() != null)
            {
                var accessPoint = await serEvent.GetAccessPointFromProperties();
                var eventInfo = new EventInfo(serEvent);
                eventInfo.SetAccessPoint(accessPoint);
                subject.OnNext(eventInfo);
            }
            else if (serEvent.GetAlarmInputIdFromProperties() != null)
            {
                var alarmInput = await serEvent.GetAlarmInputFromProperties();
                var eventInfo = new EventInfo(serEvent);
                eventInfo.SetAlarmInput(alarmInput);
                subject.OnNext(eventInfo);
            }
            else
            {
                // For backwards compatibility, we create another vxevent for each linked datasource of a vx event.
                // Vx maintains the "fire and forget" model for vx events, so the system sends a single event for
                // a specific alarm/event at a single site. This allows us to process the linked datasources and
                // report these to c4 without the system explicitly passing us the alarm/controller for each datasource.
                var eventInfo = new EventInfo(serEvent);
                // This informs us of the location of the events so we can send events to correct server.
                // The system only guarentees the very first datasource will be correct, and other datasources
                // on the same site may not be correct (depends on view). The system recommends using this for displays.
                var dataSources = await GetDataSources(eventInfo);

                // Data sources numbered 0 are skipped. For example, with 3 data sources of which
                // one is numbered 0, this logs "3 DataSources and 2 have numbers" and emits two
                // EventInfo objects, each carrying one data source.
                var numbered = dataSources.Where(d => d.Number != 0);
                _logger.Log($"For event {serEvent.Situation_Type} there are {dataSources.Count} DataSources and {numbered.Count()} have numbers.");
                foreach (var eventInfoPerDatasource in numbered.Select(dataSource =>
                {
                    var newEventInfo = new EventInfo(serEvent);
                    newEventInfo.SetDataSource(dataSource);
                    return newEventInfo;
                }))
                {
                    subject.OnNext(eventInfoPerDatasource);
                }
            }
        }

        /// <summary>
        /// Keeps the repository's situations whose SituationType appears in REQUIRED_SITUATIONS; a
        /// required name the repository does not know simply yields no entry.
        /// </summary>
        private async Task<IEnumerable<ISerSituation>> GetRequiredSituations()
        {
            var allSituations = await _repository.GetSituations();
            return allSituations.Where(s => REQUIRED_SITUATIONS.Any(r => r == s.SituationType));
        }

        /// <summary>
        /// A direct data source id property takes precedence over linked data sources. Ids that
        /// resolve to null are logged and skipped. The result is an empty list when neither is
        /// present or when nothing resolves.
        /// </summary>
        private async Task<List<ISerDataSource>> GetDataSources(EventInfo eventInfo)
        {
            var dataSources = new List<ISerDataSource>();
            if (eventInfo.HasDataSourceIdProperty)
            {
                var ds = await _repository.GetDataSource(eventInfo.DataSourceIdProperty);
                if (ds != null)
                {
                    dataSources.Add(ds);
                }
                else
                {
                    _logger.Log($"Found a null datasource.");
                }
            }
            else if (await eventInfo.HasLinkedDataSources())
            {
                var linkedDataSourceIds = await eventInfo.LinkedDataSourceIds();
                foreach (var id in linkedDataSourceIds)
                {
                    var ds = await _repository.GetDataSource(id);
                    if (ds != null)
                    {
                        dataSources.Add(ds);
                    }
                    else
                    {
                        _logger.Log($"Found a null datasource.");
                    }
                }

                // Warns only when the event listed no linked ids at all, not when every listed id
                // failed to resolve.
                if (!linkedDataSourceIds.Any())
                {
                    _logger.Log($"Ought to have found at least one datasource but found none.");
                }
            }
            else
            {
                _logger.Log($"No datasources found for this event");
            }

            return dataSources;
        }

        /// <summary>
        /// Blocks for at most UNSUBSCRIBE_TIMEOUT; a timeout is logged and disposal continues. When
        /// the manager was never subscribed, it returns before touching the subject.
        /// </summary>
        public void Dispose()
        {
            if (!_subscribed)
            {
                return;
            }

            if (!UnsubscribeFromEvents().Wait(UNSUBSCRIBE_TIMEOUT))
            {
                _logger.Log($"Event unsubscription timed out. {UNSUBSCRIBE_TIMEOUT}");
            }

            _eventObservable.Dispose();
        }
    }
}
