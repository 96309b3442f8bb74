/*
 * Wraps one ISerEvent as an observable alert for the alerts UI. Assigning SerEvent runs
 * UpdateFromSerEvent, which copies the time, alarm index, ack state, severity, suppression,
 * situation type, caption, icon and source name into notifying properties. Source and
 * SnoozeIntervals are filled lazily on first read by fire-and-forget async lookups, which assign
 * the property when they finish so bindings update then. Suppress, Unsuppress and Acknowledge post
 * to the event and update local state on success. A one-second DispatcherTimer counts
 * TimeToAutoAck down when the situation settings give a positive auto-acknowledge timeout.
 */
using GalaSoft.MvvmLight.Ioc;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Alerts.Converters;
using Dranetia.Serenity.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.UI.Alerts.Models
{
    public class EventAlertModel : SeObservableObject, IAlert
    {
        /// <summary>
        /// Keys looked up in the event's Properties dictionary for the alarm index, an export name
        /// and an alarm name.
        /// </summary>
        private const string ALARM_INDEX = "alarm_index";
        private const string PROPERTIES_KEY_EXPORT_NAME = "export_name";
        private const string PROPERTIES_KEY_ALARM_NAME = "alarm_name";

        /// <summary>
        /// Ack states that count as needing acknowledgement; Contains compares them exactly and
        /// case-sensitively.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> _needsAcknowledgementFilter =
            new System.Collections.ObjectModel.ReadOnlyCollection<string>(
                new List<string>(new string[] {
                "ack_needed", "silenced" }));

        private static readonly SituationTypeToDisplayStringConverter _situationTypeToDisplayStringConverter = new SituationTypeToDisplayStringConverter();
        private static readonly SituationTypeToImageSourceConverter _situationTypeToImageSourceConverter = new SituationTypeToImageSourceConverter();
        /// <summary>
        /// Bounds for TimeToAutoAck, where -1 means no countdown is running or the timeout has
        /// passed.
        /// </summary>
        private static readonly int _maxAutoAckSeconds = 3600;
        private static readonly int _minAutoAckSeconds = -1;
        private bool _isSingleItemExpanded;
        private readonly string _workstationId;
        private ISerEvent _serEvent;
        private string _sourceDeviceName;
        private DateTime _timestamp;
        /// <summary>
        /// Set before the first lazy lookup starts, so each of the two lazy properties starts at
        /// most one lookup per instance.
        /// </summary>
        private bool _retrieveSourceDeviceNameAttempted;
        private int _severity;
        private List<SnoozeInterval> _snoozeIntervals;
        private bool _retrieveSnoozeIntervalsAttempted;
        private bool _snoozed;
        private bool _acknowledged;
        private bool _needsAcknowledgement;
        private bool _suppressed;
        private string _ackState;

        private string _situationType;
        private string _caption;
        private string _alarmIndex;
        private ImageSource _icon;
        private List<ISerDataSource> _associatedDataSources;
        private readonly SituationTypeSettingsModel _situationTypeSettings;

        private readonly DispatcherTimer _autoAckTimer;
        /// <summary>
        /// Stays -1 unless the constructor starts a countdown.
        /// </summary>
        private int _timeToAutoAck = -1;
        private bool _isViewExpanded;

        public EventAlertModel(ISerEvent serEvent, SituationTypeSettingsModel situationTypeSettings, string workstationId)
        {
            _situationTypeSettings = situationTypeSettings;

            // Assigned before the timer setup because the remaining-time calculation below reads
            // Timestamp, which UpdateFromSerEvent fills in.
            SerEvent = serEvent;

            _workstationId = workstationId;

            // No timer without settings, a positive timeout and a running WPF Application; in
            // those cases _autoAckTimer stays null and TimeToAutoAck stays -1.
            if (situationTypeSettings != null
                && _situationTypeSettings.AutoAckTimeout > 0 && Application.Current != null)
            {
                var elapsedTime = DateTime.UtcNow - Timestamp;
                // Remaining seconds measured from the event time: a timeout of 300 on an event 120
                // seconds old gives 180, and an event 400 seconds old gives -100, which the setter
                // clamps to -1.
                TimeToAutoAck = (_situationTypeSettings.AutoAckTimeout - (int)elapsedTime.TotalSeconds);

                // Ticks every second on the application dispatcher, so UpdateAlertTimeToAutoAck
                // runs on the UI thread.
                _autoAckTimer = new DispatcherTimer(
                    new TimeSpan(0, 0, 1),
                    DispatcherPriority.Normal,
                    UpdateAlertTimeToAutoAck,
                    Application.Current.Dispatcher);
                _autoAckTimer.Start();
            }
        }

        public ISerEvent SerEvent
        {
            set
            {
                // The update runs only for a different reference and before Set stores the new
                // event. While it runs, the SerEvent getter still returns the old event, so the
                // update helpers take the event as a parameter.
                if (_serEvent != value)
                {
                    UpdateFromSerEvent(value);
                }
                Set(ref _serEvent, value);
            }
            get
            {
                return _serEvent;
            }
        }

        public string Source
        {
            set
            {
                // Trims the assigned name; a null value stays null.
                Set(ref _sourceDeviceName, value?.Trim());
            }
            get
            {
                // The first read with no name starts an async lookup and returns the current,
                // possibly empty, value at once. Bindings pick up the name when the lookup assigns
                // Source.
                if (!_retrieveSourceDeviceNameAttempted && string.IsNullOrEmpty(_sourceDeviceName))
                {
                    _retrieveSourceDeviceNameAttempted = true;
                    SetSourceFromEvent();
                }
                return _sourceDeviceName;
            }
        }

        /// <summary>
        /// Order of precedence: the export name for deleted exports, the alarm_name property for
        /// alarm events, then the embedded device name. Device "Door 3 " with AlarmIndex "2"
        /// becomes "Door 3-2". When none of these applies, Source keeps its old value.
        /// </summary>
        private void SetSourceNameFromSerEvent(ISerEvent serEvent)
        {
            if (TrySetExportNameAsSource(serEvent)
                || TrySetAlarmNameAsSource(serEvent))
            {
                return;
            }

            if (serEvent.EmbeddedDevice != null)
            {
                Source = string.IsNullOrWhiteSpace(AlarmIndex)
                    ? serEvent.EmbeddedDevice.Name
                    : $"{serEvent.EmbeddedDevice.Name?.Trim()}-{AlarmIndex}";
            }
        }

        private bool TrySetExportNameAsSource(ISerEvent serEvent)
        {
            // Returns true even when the property is not a string, which leaves Source null and
            // skips the later fallbacks.
            if (serEvent.Situation_Type.Equals("system/export_deleted"))
            {
                Source = serEvent.Properties[PROPERTIES_KEY_EXPORT_NAME] as string;
                return true;
            }
            return false;
        }

        private bool TrySetAlarmNameAsSource(ISerEvent serEvent)
        {
            if (serEvent.Situation_Type.Equals("system/alarm_active")
                || serEvent.Situation_Type.Equals("system/alarm_inactive"))
            {
                // An alarm event without the alarm_name key returns false, so callers fall back to
                // device names.
                if (serEvent.Properties.TryGetValue(PROPERTIES_KEY_ALARM_NAME, out object value))
                {
                    Source = value.ToString();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// async void, so the catch is the only place its failures surface; they are logged at
        /// debug level. This path skips the export-name case and goes from alarm name straight to
        /// the device lookup.
        /// </summary>
        private async void SetSourceFromEvent()
        {
            try
            {
                if (TrySetAlarmNameAsSource(SerEvent))
                {
                    return;
                }
                await RetrieveSourceDeviceName();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Fallback chain: device name with any alarm index suffix, then the source device ID, then
        /// the friendly user name, then an empty string. The empty string still ends the lazy
        /// retries because the attempt flag is already set.
        /// </summary>
        private async Task RetrieveSourceDeviceName()
        {
            var device = await SerEvent.GetSourceDeviceAsync();
            if (device != null)
            {
                Source = string.IsNullOrWhiteSpace(AlarmIndex)
                    ? device.Name
                    : $"{device.Name?.Trim()}-{AlarmIndex}";
            }
            else if (SourceID.HasValue())
            {
                Source = SourceID;
            }
            else if (FriendlySourceUser.HasValue())
            {
                Source = FriendlySourceUser;
            }
            else
            {
                Source = string.Empty;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                // Raises a change only when the ticks differ.
                if (DateTime.Compare(_timestamp, value) != 0)
                {
                    _timestamp = value;
                    RaisePropertyChanged(() => Timestamp);
                }
            }
        }

        public string SituationType
        {
            get
            {
                return _situationType;
            }
            set
            {
                if (!string.Equals(_situationType, value))
                {
                    _situationType = value;
                    NotifyPropertyChanged(nameof(SituationType));
                }
            }
        }

        public bool IsSingleItemExpanded
        {
            get
            {
                return _isSingleItemExpanded;
            }
            set
            {
                // Expansion is accepted only while CanExpand, which is NeedsAcknowledgement, is
                // true; otherwise false is stored whatever was asked.
                if (CanExpand)
                {
                    Set(ref _isSingleItemExpanded, value);
                }
                else
                {
                    Set(ref _isSingleItemExpanded, false);
                }
            }
        }

        public string AlarmIndex
        {
            get
            {
                return _alarmIndex;
            }
            set
            {
                Set(ref _alarmIndex, value);
            }
        }

        private void UpdateFromSerEvent(ISerEvent serEvent)
        {
            // TryParse uses the current culture. A string with a zone or offset is parsed to local
            // time and converted back to UTC, and one with no zone is treated as local. On failure
            // Timestamp keeps its previous value, which is DateTime.MinValue on the first event.
            if (DateTime.TryParse(serEvent.Time, out DateTime tmpDt))
            {
                Timestamp = tmpDt.ToUniversalTime();
            }
            else
            {
                Log.DebugFormat1("AlertModel failed to parse SerEvent.Time: {0}", serEvent.Time);
            }

            // Runs before SetSourceNameFromSerEvent so the source name gets the current alarm
            // index suffix.
            SetAlarmIndex(serEvent);
            AckState = serEvent.Ack_State;
            Severity = serEvent.Severity;
            NeedsAcknowledgement = IsAckNeeded(serEvent);
            // Matches only the exact "silenced" state; a silenced event also counts as needing
            // acknowledgement under IsAckNeeded.
            IsSuppressed = string.Equals(serEvent.Ack_State, "silenced");

            // Caption and icon are recomputed only when the situation type changes. SituationType
            // is set first because GetEventDisplayName reads it.
            if (!string.Equals(SituationType, serEvent.Situation_Type))
            {
                SituationType = serEvent.Situation_Type;
                Caption = GetEventDisplayName();
                Icon = (ImageSource)_situationTypeToImageSourceConverter.Convert(SituationType, typeof(ImageSource), null, System.Globalization.CultureInfo.CurrentUICulture);
            }
            SetSourceNameFromSerEvent(serEvent);
        }

        /// <summary>
        /// A configured settings name takes precedence over the event's situation type. Each passes
        /// through the display-string converter, and an empty result falls back to the raw settings
        /// name or to the text after the first '/'. "system/alarm_active" with no converter text
        /// gives "alarm_active", and a type with no '/' is returned whole because IndexOf gives -1.
        /// </summary>
        public string GetEventDisplayName()
        {
            string displayString = null;
            if (SituationTypeSettings == null || !SituationTypeSettings.Name.HasValue())
            {
                displayString = (string)_situationTypeToDisplayStringConverter.Convert(SituationType, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
                if (displayString.IsNullOrEmpty())
                {
                    displayString = SituationType.Substring(SituationType.IndexOf("/") + 1);
                }
            }
            else if (SituationTypeSettings != null && SituationTypeSettings.Name.HasValue())
            {
                displayString = (string)_situationTypeToDisplayStringConverter.Convert(SituationTypeSettings.Name, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
                if (displayString.IsNullOrEmpty())
                {
                    displayString = SituationTypeSettings.Name;
                }
            }

            return displayString;
        }

        public static bool IsAckNeeded(ISerEvent serEvent)
        {
            // A null Ack_State gives false.
            return _needsAcknowledgementFilter.Contains(serEvent.Ack_State);
        }

        public static string KeyProvider(EventAlertModel model)
        {
            return KeyProvider(model.SerEvent);
        }

        /// <summary>
        /// The key is the event ID, so a replacement event with the same ID maps to the same alert.
        /// </summary>
        public static string KeyProvider(ISerEvent serEvent)
        {
            return serEvent.ID;
        }

        public bool NeedsAcknowledgement
        {
            get
            {
                return _needsAcknowledgement;
            }
            set
            {
                if (_needsAcknowledgement != value)
                {
                    _needsAcknowledgement = value;
                    NotifyPropertyChanged(nameof(NeedsAcknowledgement));
                    // CanExpand is derived from this flag, so its binding needs the extra
                    // notification.
                    RaisePropertyChanged(nameof(CanExpand));
                }
            }
        }

        public bool IsSuppressed
        {
            get
            {
                return _suppressed;
            }
            set
            {
                if (_suppressed != value)
                {
                    _suppressed = value;
                    NotifyPropertyChanged(nameof(IsSuppressed));
                }
            }
        }

        public int Severity
        {
            get
            {
                return _severity;
            }
            set
            {
                if (_severity != value)
                {
                    _severity = value;
                    RaisePropertyChanged(() => Severity);
                }
            }
        }

        public List<SnoozeInterval> SnoozeIntervals
        {
            get
            {
                // Same lazy pattern as Source: one lookup per instance, and the first read returns
                // null until it completes.
                if (!_retrieveSnoozeIntervalsAttempted && _snoozeIntervals == null)
                {
                    _retrieveSnoozeIntervalsAttempted = true;
                    RetrieveSnoozeIntervals();
                }
                return _snoozeIntervals;
            }
            set
            {
                if (_snoozeIntervals != value)
                {
                    _snoozeIntervals = value;
                    RaisePropertyChanged(() => SnoozeIntervals);
                    // IsSnoozeVisible reads the field directly, so it needs its own notification
                    // and never starts a lookup itself.
                    RaisePropertyChanged(() => IsSnoozeVisible);
                }
            }
        }

        /// <summary>
        /// Intervals from the event's own situation take priority and keep their order. Settings
        /// intervals are used only when no situation or interval list comes back, and they are
        /// sorted ascending.
        /// </summary>
        private async void RetrieveSnoozeIntervals()
        {
            try
            {
                var situation = await SerEvent.GetSituationAsync();
                if (situation != null && situation.SnoozeIntervals != null)
                {
                    List<SnoozeInterval> tmpList = new List<SnoozeInterval>();
                    foreach (var interval in situation.SnoozeIntervals)
                    {
                        tmpList.Add(new SnoozeInterval(interval));
                    }
                    // An empty interval list from the situation becomes null, which hides snoozing
                    // and does not fall back to the settings intervals.
                    SnoozeIntervals = tmpList.Count > 0 ? tmpList : null;
                }
                else if (_situationTypeSettings?.SerSituation?.SnoozeIntervals?.Count > 0)
                {
                  SnoozeIntervals = _situationTypeSettings?.SerSituation?.SnoozeIntervals
                  .OrderBy(interval => interval)
                  .Select(interval => new SnoozeInterval(interval))
                  .ToList();
                }
                else
                {
                    Log.Info("Unable to retrieve situation from the event.");
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        public bool IsSnoozed
        {
            get
            {
                return _snoozed;
            }
            set
            {
                if (_snoozed != value)
                {
                    _snoozed = value;
                    RaisePropertyChanged(() => IsSnoozed);
                }
            }
        }

        public int TimeToAutoAck
        {
            get { return _timeToAutoAck; }
            private set
            {
                if (_timeToAutoAck != value)
                {
                    // Clamp bounds the stored value to -1..3600.
                    _timeToAutoAck = value.Clamp(_minAutoAckSeconds, _maxAutoAckSeconds);
                    RaisePropertyChanged(() => TimeToAutoAck);
                }
            }
        }

        public string GetKey()
        {
            return KeyProvider(this);
        }

        public async Task<bool> Suppress()
        {
            // On success, any returned event replaces SerEvent, which reruns UpdateFromSerEvent
            // and refreshes AckState, IsSuppressed and NeedsAcknowledgement. Failure leaves all
            // state unchanged.
            var result = await (SerEvent.SilenceAsync(3600));
            if (result.Success)
            {
                if (result.UpdatedEvent != null)
                {
                    SerEvent = result.UpdatedEvent;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> Unsuppress()
        {
            // Same flow as Suppress, passing 0 to SilenceAsync.
            var result = await (SerEvent.SilenceAsync(0));
            if (result.Success)
            {
                if (result.UpdatedEvent != null)
                {
                    SerEvent = result.UpdatedEvent;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> Acknowledge()
        {
            // The workstation ID is written onto the event before posting, and it stays there
            // whether or not the post succeeds.
            SerEvent.Ack_Client_Id = _workstationId;
            EventPostResult result = await SerEvent.AcknowledgeAsync();
            if (result.Success)
            {
                // Only IsAcknowledged changes on success; SerEvent and AckState are not refreshed
                // here.
                IsAcknowledged = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsAcknowledged
        {
            get
            {
                return _acknowledged;
            }
            set
            {
                if (_acknowledged != value)
                {
                    _acknowledged = value;
                    RaisePropertyChanged(() => IsAcknowledged);
                }
            }
        }

        public string AckState
        {
            get
            {
                return _ackState;
            }
            set
            {
                if (!string.Equals(_ackState, value))
                {
                    _ackState = value;
                    NotifyPropertyChanged(nameof(AckState));
                }
            }
        }

        /// <summary>
        /// Returns the cached list once one exists. Otherwise it tries the data source named in the
        /// event properties, then all associated sources filtered to cameras, with a null result
        /// becoming an empty list.
        /// </summary>
        public async Task<List<ISerDataSource>> GetAssociatedDataSources()
        {
            if (AssociatedDataSources != null)
            {
                return AssociatedDataSources;
            }

            var dataSource = await SerEvent.GetDataSourceFromProperties();

            if (dataSource != null)
            {
                AssociatedDataSources = new List<ISerDataSource>();
                AssociatedDataSources.Add(dataSource);
            }
            else
            {
                var serSources = await SerEvent.GetAllAssociatedDataSources();

                AssociatedDataSources = serSources?
                    .Where(ds => ds.DataSourceType == DataSourceType.Camera)
                    .ToList() ?? new List<ISerDataSource>();
            }

            // An empty list is cached as well, so later calls return it without retrying or
            // logging again.
            if (AssociatedDataSources.Count == 0)
            {
                Log.Warn($"Error retrieving device associated with event: Event ID is {SerEvent.ID}, Source Device ID is {SerEvent.Source_Device_ID}");
            }

            return AssociatedDataSources;
        }

        public List<ISerDataSource> AssociatedDataSources
        {
            get
            {
                return _associatedDataSources;
            }
            private set
            {
                _associatedDataSources = value;
            }
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (!string.Equals(_caption, value))
                {
                    _caption = value;
                    NotifyPropertyChanged(nameof(Caption));
                }
            }
        }

        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    NotifyPropertyChanged(nameof(Icon));
                }
            }
        }

        public string SourceID
        {
            get { return SerEvent?.Source_Device_ID; }
        }

        public string FriendlySourceUser
        {
            get
            {
                string user = SerEvent?.Source_User_Name;

                if (user.HasValue())
                {
                    // Strips the "@local" part only when its '@' is the first '@' in the name and
                    // not at position 0. "operator@local" becomes "operator", "op@localhost"
                    // becomes "op", and "a@b@local" and "@local" are left unchanged.
                    int localAccountIndex = user?.LastIndexOf("@local", StringComparison.OrdinalIgnoreCase) ?? -1;
                    if (localAccountIndex > 0 && user.IndexOf('@') == localAccountIndex)
                    {
                        user = user.Remove(localAccountIndex);
                    }
                }

                return user;
            }
        }

        public bool IsAudible
        {
            get
            {
                // False when there is no event.
                return SerEvent?.Audible_Notify ?? false;
            }
        }

        public bool IsSnoozeVisible
        {
            get
            {
                // True only when at least one interval is loaded; reading this never starts the
                // snooze lookup.
                return _snoozeIntervals?.Count > 0;
            }
        }


        public SituationTypeSettingsModel SituationTypeSettings
        {
            get { return _situationTypeSettings; }
        }

        public bool CanExpand
        {
            get { return NeedsAcknowledgement; }
        }

        public bool PopupBanner
        {
            // Defaults to true when no settings or situation are available.
            get { return SituationTypeSettings?.SerSituation?.PopupBanner ?? true; }
        }

        public bool IsViewExpanded
        {
            get { return _isViewExpanded; }
            set { Set(ref _isViewExpanded, value); }
        }

        /// <summary>
        /// Each tick compares the current UTC time with Timestamp plus the timeout. Past that point
        /// it sets -1 and stops the timer; otherwise it decrements the value computed in the
        /// constructor by one.
        /// </summary>
        private void UpdateAlertTimeToAutoAck(object sender, EventArgs e)
        {
            var nowInUTC = DateTime.UtcNow;
            var timeOut = Timestamp.AddSeconds(SituationTypeSettings.AutoAckTimeout);
            if (nowInUTC > timeOut)
            {
                TimeToAutoAck = -1;
                _autoAckTimer.Stop();
            }
            else
            {
                TimeToAutoAck--;
            }
        }

        private void SetAlarmIndex(ISerEvent serEvent)
        {
            object value = null;
            // The index is set only when the property exists and is not null. A replacement event
            // without an alarm_index keeps the previous AlarmIndex.
            if (serEvent?.Properties?.TryGetValue(ALARM_INDEX, out value) == true && value != null)
            {
                // The stored value is converted with ToString, so an integer 2 becomes "2".
                AlarmIndex = value.ToString();
            }
        }
    }
}
