/*
 * Holds the settings of one rule response (relay activation, bookmark, preset, pattern, video
 * display, notification, recording or a free script) as a bindable model and turns them into
 * script text. The copy constructor rebuilds a model from another by dispatching on ResponseType
 * to a Copy helper, which sets the matching CategoryType and copies only that type's fields.
 * GenerateScriptText writes a JSON dump of the model between a begin and an end marker comment,
 * around the action lines built by GenerateScriptActions, so the settings travel with the script.
 * Several setters keep related fields in step, such as preset name versus preset number, and
 * pre/post times versus lock recording. Equality compares the generated action text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Dranetia.Phoenix.Common.Extensions;


namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// With DataContract on the class, Json.NET serializes only members marked with JsonProperty or
    /// DataMember. CategoryType, ScriptData, CustomScriptData, SourceTargetType, PresetValueType,
    /// IsLockRecordingEnabled and the other unmarked properties are therefore absent from the JSON
    /// header written by GenerateScriptText.
    /// </summary>
    [DataContract]
    public class RuleResponseCustomScriptModel : SeObservableObject, IRuleResponse, IEquatable<RuleResponseCustomScriptModel>
    {
        /// <summary>
        /// Seconds added to PostEventTime before a clip is locked. With PostEventTime 10, the
        /// bookmark script sleeps 15 seconds before calling lockClip.
        /// </summary>
        private const int ADDITIONAL_SLEEP_TIME = 5;
        /// <summary>
        /// The begin marker precedes the JSON settings on the same line; the end marker closes the
        /// block after the action lines.
        /// </summary>
        public const string SCRIPT_ACTION_DEF_BEGIN = "// ACTION_DEF=";
        public const string SCRIPT_ACTION_DEF_END = "// END_ACTION_DEF";
        public const string SCRIPT_ACTION_DEF_BODY = @"(\{.*?\}*$)";
        private const string SCRIPT_DATASOURCE_LINE = "dataSourceId = \"{0}\"";
        private const string SCRIPT_SLEEP_LINE = "actions.sleep({0})";
        /// <summary>
        /// {0} and {1} receive the quoted title and note, and {2} and {3} receive the seconds
        /// before and after eventTime that the locked clip covers.
        /// </summary>
        private const string SCRIPT_LOCK_CLIP_LINE = "actions.lockClip(dataSourceId, {0}, {1}, eventTime.minusSeconds({2}), eventTime.plusSeconds({3}))";
        /// <summary>
        /// The data source is sent only when the lookup written from SCRIPT_GET_MONITOR_ID produced
        /// a monitor ID.
        /// </summary>
        private const string SCRIPT_SEND_DATASOURCE_TO_MONITOR_LINE = "if(monitorId) { actions.sendDataSourceToMonitor(dataSourceId, monitorId, null, null) }";
        private const string SCRIPT_SET_BOOKMARK_LINE = "actions.setBookmark(dataSourceId, {0}, {1}, eventTime)";
        private const string SCRIPT_STOP_PATTERN_LINE = "actions.stopPatterns(dataSourceId)";
        private const string SCRIPT_TRIGGER_PATTERN_LINE = "actions.triggerPattern(dataSourceId, {0})";
        private const string SCRIPT_TRIGGER_PRESET_LINE = "actions.triggerPreset(dataSourceId, {0})";
        private const string SCRIPT_EVENT_DATASOURCE = "dataSourceId = actions.getAssociatedDataSourceIds(eventSourceReference).find()";
        private const string SCRIPT_GET_MONITOR_ID = "monitorId = actions.getMonitorIdByNumber({0})";
        /// <summary>
        /// Doubled braces come out of string.Format as single braces, so the result is a closure
        /// literal. For example, {0}=true gives "relayList.forEach({ relay -&gt;
        /// actions.triggerRelay(relay, true) });".
        /// </summary>
        private const string SCRIPT_ACTIVATE_RELAY_LINE = "relayList.forEach({{ relay -> actions.triggerRelay(relay, {0}) }});";
        private const string SCRIPT_RELAY_LIST_LINE = "relayList = {0}";
        private const string SCRIPT_RELAY_LIST_BY_DEVICE_LINE = "relayList = actions.getRelaysOnDevice(sourceDeviceId)";
        /// <summary>
        /// {2} receives the recipients joined with a quote, comma, space and quote, so each one
        /// becomes its own string element inside the surrounding quotes and brackets.
        /// </summary>
        private const string SCRIPT_SEND_EMAIL_LINE = "actions.sendEmail({0}, {1}, [\"{2}\"].toSet())";
        private const string SCRIPT_SEND_SMS_LINE = "actions.sendSms({0}, [\"{1}\"].toSet())";
        /// <summary>
        /// These placeholders are appended literally to notification messages when the append flags
        /// are set.
        /// </summary>
        private const string SCRIPT_EVENT_NAME_VARIABLE = "{vx_EventName}";
        private const string SCRIPT_EVENT_SOURCE_VARIABLE = "{vx_EventSource}";

        /// <summary>
        /// Sentinel for an unset pre or post event time. The getters return it when the backing
        /// value is null, and the ShouldSerialize methods omit any time that is not above it.
        /// </summary>
        public const int INVALID_INT = -1;
        private const int DEFAULT_PTZ_PRESET_NUMBER = 1;
        private const int DEFAULT_PRE_POST_EVENT_TIME = 10;

        /// <summary>
        /// Getter-only list. CopyRecordingData appends to it instead of replacing it.
        /// </summary>
        [JsonProperty("selected_tags")]
        public List<string> SelectedTags { get; } = new List<string>();

        [JsonProperty("selected_datasource_ids")]
        public List<string> SelectedDataSourceIds { get; } = new List<string>();

        private CategoryType _categoryType;
        private string _customScriptData;
        private string _dataSourceID;
        /// <summary>
        /// Holds the data source ID saved when SourceTargetType leaves SelectedCamera, so that
        /// switching back can restore it.
        /// </summary>
        private string _oldDataSourceID;
        /// <summary>
        /// Fallback value that DeactivateRelayTime returns while _deactivateRelayTime is still
        /// null.
        /// </summary>
        private readonly TimeSpan _defaultDeactivateRelayTime = TimeSpan.FromSeconds(5);
        private TimeSpan? _deactivateRelayTime;
        private int _displayNumber;
        private bool _sendEmail;
        private List<string> _emailRecipientList = new List<string>();
        private string _emailMessage;
        private string _emailSubject;
        private bool _appendEventNameToEmail;
        private bool _appendEventSourceToEmail;
        private bool _sendSms;
        private List<string> _smsRecipientList = new List<string>();
        private string _smsMessage;
        private bool _appendEventNameToSms;
        private bool _appendEventSourceToSms;
        private bool _isLockRecordingEnabled;
        private string _monitorID;
        private string _note;
        private PatternValueType _patternValueType;
        private int? _postEventTime;
        private int? _preEventTime;
        private PresetValueType _presetValueType = PresetValueType.Number;
        private PtzActionType _ptzActionType;
        private string _ptzPatternName;
        private string _ptzPresetName;
        /// <summary>
        /// Starts at 1, matching the Number default of _presetValueType, so a new model already
        /// targets preset 1.
        /// </summary>
        private int? _ptzPresetNumber = DEFAULT_PTZ_PRESET_NUMBER;
        private RelayDeactivationType _relayDeactivationType = RelayDeactivationType.Timed;
        private RelayTargetType _relayTargetType;
        private RelayToggleType _relayToggleType;
        private RuleResponseType _responseType;
        private string _scriptData;
        private SourceTargetType _sourceTargetType;
        private string _title;
        private List<string> _selectedRelaySources = new List<string>();
        private bool _isRuleResponseInactive;
        private StartRecordingType _startRecordingType;
        private RecordingFrameRate _recordingFrameRate;
        private StopRecordingTriggerType _stopRecordingTriggerType;
        private RuleTriggerModel _stopRecordingTriggerModel;

        public RuleResponseCustomScriptModel()
        {
            // Default state of a new model. The other fields keep their initializers, such as a
            // Number preset type with preset 1 and Timed relay deactivation.
            ResponseType = RuleResponseType.NewResponse;
        }

        /// <summary>
        /// Copy constructor used by Clone. A null source leaves the defaults set by the
        /// parameterless constructor, including ResponseType NewResponse.
        /// </summary>
        public RuleResponseCustomScriptModel(RuleResponseCustomScriptModel other)
            : this()
        {
            if (other == null)
            {
                return;
            }

            IsRuleResponseInactive = other.IsRuleResponseInactive;
            ScriptData = other.ScriptData;
            ResponseType = other.ResponseType;
            DisplayNumber = other.DisplayNumber;
            // The target is inferred from the source's DataSourceID. "cam7" gives SelectedCamera
            // and keeps "cam7"; a null or empty ID gives EventTrigger and a null DataSourceID.
            // DataSourceID is assigned after SourceTargetType, so whatever the SourceTargetType
            // setter restored or cleared is overwritten explicitly.
            SourceTargetType = string.IsNullOrEmpty(other.DataSourceID)
                ? SourceTargetType.EventTrigger
                : SourceTargetType.SelectedCamera;
            DataSourceID = SourceTargetType == SourceTargetType.SelectedCamera ? other.DataSourceID : null;
            // Each helper sets CategoryType first, which can apply category defaults through
            // OnCategoryTypeSet, and then overwrites them with the source's values. A type with no
            // case, such as NewResponse, copies nothing beyond the common fields above.
            switch (ResponseType)
            {
                case RuleResponseType.ActivateRelays:
                    CopyActivateRelayData(other);
                    break;
                case RuleResponseType.CustomScript:
                    CopyCustomScriptData(other);
                    break;
                case RuleResponseType.Bookmark:
                    CopyBookmarkData(other);
                    break;
                case RuleResponseType.DisplayVideo:
                    CopyDisplayVideoData(other);
                    break;
                case RuleResponseType.GoToPreset:
                    CopyGoToPresetData(other);
                    break;
                case RuleResponseType.SendNotification:
                    CopySendNotificationData(other);
                    break;
                case RuleResponseType.StartPattern:
                    CopyStartPatternData(other);
                    break;
                case RuleResponseType.StopPattern:
                    CopyStopPatternData();
                    break;
                case RuleResponseType.Recording:
                    CopyRecordingData(other);
                    break;
            }
        }

        /// <summary>
        /// When true, GenerateScriptActions returns an empty string, so the response produces no
        /// actions.
        /// </summary>
        [JsonProperty("rule_response_inactive", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsRuleResponseInactive
        {
            get
            {
                return _isRuleResponseInactive;
            }
            set
            {
                Set(ref _isRuleResponseInactive, value, nameof(IsRuleResponseInactive));
            }
        }

        /// <summary>
        /// Recomputed from StopRecordingTriggerType; that property's setter announces this one's
        /// change.
        /// </summary>
        public bool IsNextOppositeEvent
        {
            get
            {
                return StopRecordingTriggerType == StopRecordingTriggerType.NextOppositeEvent;
            }
        }

        /// <summary>
        /// Sum of the two times: pre 5 and post 30 give 35. With both unset the sum is -2, because
        /// each getter returns -1.
        /// </summary>
        public int BookmarkLockTotalSeconds => PreEventTime + PostEventTime;

        public CategoryType CategoryType
        {
            get
            {
                return _categoryType;
            }

            set
            {
                // OnCategoryTypeSet runs only when Set returns true, so assigning the same
                // category again does not reapply its defaults.
                if (Set(ref _categoryType, value, nameof(CategoryType)))
                {
                    OnCategoryTypeSet();
                }
            }
        }

        public string CustomScriptData
        {
            get
            {
                return _customScriptData;
            }

            set
            {
                Set(ref _customScriptData, value, nameof(CustomScriptData));
            }
        }

        [JsonProperty("data_source_id", NullValueHandling = NullValueHandling.Ignore)]
        public string DataSourceID
        {
            get
            {
                return _dataSourceID;
            }

            set
            {
                Set(ref _dataSourceID, value, nameof(DataSourceID));
            }
        }

        [JsonProperty("deactivate_relay_time", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan DeactivateRelayTime
        {
            get
            {
                // Always returns a value: the stored time, or 5 seconds while none has been
                // stored.
                return _deactivateRelayTime ?? _defaultDeactivateRelayTime;
            }

            set
            {
                Set(ref _deactivateRelayTime, value, nameof(DeactivateRelayTime));
            }
        }

        /// <summary>
        /// Localized type label, followed by the display number when it is not zero. A Bookmark
        /// response with DisplayNumber 2 reads "&lt;bookmark label&gt; (2)". StartPattern and
        /// StopPattern share one label, and any other type shows the new-response label.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string typeName;
                switch (ResponseType)
                {
                    case RuleResponseType.ActivateRelays:
                        typeName = PhoenixStrings.ResponseTypeActivateRelays;
                        break;
                    case RuleResponseType.CustomScript:
                        typeName = PhoenixStrings.ResponseTypeCustomScript;
                        break;
                    case RuleResponseType.Bookmark:
                        typeName = PhoenixStrings.ResponseTypeBookmarkRecording;
                        break;
                    case RuleResponseType.DisplayVideo:
                        typeName = PhoenixStrings.ResponseTypeDisplayVideo;
                        break;
                    case RuleResponseType.GoToPreset:
                        typeName = PhoenixStrings.ResponseTypePreset;
                        break;
                    case RuleResponseType.SendNotification:
                        typeName = PhoenixStrings.ResponseTypeSendNotification;
                        break;
                    case RuleResponseType.StartPattern:
                    case RuleResponseType.StopPattern:
                        typeName = PhoenixStrings.ResponseTypePattern;
                        break;
                    case RuleResponseType.Recording:
                        typeName = PhoenixStrings.ResponsesCategoryTypeRecordingText;
                        break;
                    default:
                        typeName = PhoenixStrings.ResponseTypeNew;
                        break;
                }

                if (DisplayNumber != 0)
                {
                    typeName = $"{typeName} ({DisplayNumber})";
                }

                return typeName;
            }
        }

        public int DisplayNumber
        {
            get
            {
                return _displayNumber;
            }

            set
            {
                Set(ref _displayNumber, value, nameof(DisplayNumber));
                // DisplayName is derived from DisplayNumber, so its change is raised here too.
                RaisePropertyChanged(() => DisplayName);
            }
        }

        [JsonProperty("send_email", NullValueHandling = NullValueHandling.Ignore)]
        public bool SendEmail
        {
            get
            {
                return _sendEmail;
            }

            set
            {
                Set(ref _sendEmail, value, nameof(SendEmail));
            }
        }

        [JsonProperty("email_recipient_list", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> EmailRecipientList
        {
            get
            {
                return _emailRecipientList;
            }

            set
            {
                Set(ref _emailRecipientList, value, nameof(EmailRecipientList));
            }
        }

        [JsonProperty("email_message", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailMessage
        {
            get
            {
                return _emailMessage;
            }

            set
            {
                Set(ref _emailMessage, value, nameof(EmailMessage));
            }
        }

        [JsonProperty("email_subject", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailSubject
        {
            get
            {
                return _emailSubject;
            }

            set
            {
                Set(ref _emailSubject, value, nameof(EmailSubject));
            }
        }

        [JsonProperty("append_event_name_email", NullValueHandling = NullValueHandling.Ignore)]
        public bool AppendEventNameToEmail
        {
            get
            {
                return _appendEventNameToEmail;
            }

            set
            {
                Set(ref _appendEventNameToEmail, value, nameof(AppendEventNameToEmail));
            }
        }

        [JsonProperty("append_event_source_email", NullValueHandling = NullValueHandling.Ignore)]
        public bool AppendEventSourceToEmail
        {
            get
            {
                return _appendEventSourceToEmail;
            }

            set
            {
                Set(ref _appendEventSourceToEmail, value, nameof(AppendEventSourceToEmail));
            }
        }

        [JsonProperty("send_sms", NullValueHandling = NullValueHandling.Ignore)]
        public bool SendSms
        {
            get
            {
                return _sendSms;
            }

            set
            {
                Set(ref _sendSms, value, nameof(SendSms));
            }
        }

        [JsonProperty("sms_recipient_list", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> SmsRecipientList
        {
            get
            {
                return _smsRecipientList;
            }

            set
            {
                Set(ref _smsRecipientList, value, nameof(SmsRecipientList));
            }
        }

        [JsonProperty("sms_message", NullValueHandling = NullValueHandling.Ignore)]
        public string SmsMessage
        {
            get
            {
                return _smsMessage;
            }

            set
            {
                Set(ref _smsMessage, value, nameof(SmsMessage));
            }
        }

        [JsonProperty("append_event_name_sms", NullValueHandling = NullValueHandling.Ignore)]
        public bool AppendEventNameToSms
        {
            get
            {
                return _appendEventNameToSms;
            }

            set
            {
                Set(ref _appendEventNameToSms, value, nameof(AppendEventNameToSms));
            }
        }

        [JsonProperty("append_event_source_sms", NullValueHandling = NullValueHandling.Ignore)]
        public bool AppendEventSourceToSms
        {
            get
            {
                return _appendEventSourceToSms;
            }

            set
            {
                Set(ref _appendEventSourceToSms, value, nameof(AppendEventSourceToSms));
            }
        }

        /// <summary>
        /// Not serialized. CopyBookmarkData derives it from the stored pre and post times.
        /// </summary>
        public bool IsLockRecordingEnabled
        {
            get
            {
                return _isLockRecordingEnabled;
            }

            set
            {
                //default 10s time for pre and post event, If we select locked recording
                if (value.Equals(true) && PreEventTime <= INVALID_INT && PostEventTime <= INVALID_INT)
                {
                    PreEventTime = DEFAULT_PRE_POST_EVENT_TIME;
                    PostEventTime = DEFAULT_PRE_POST_EVENT_TIME;
                }

                if (value.Equals(false) && PreEventTime > INVALID_INT && PostEventTime > INVALID_INT)
                {
                    PreEventTime = INVALID_INT;
                    PostEventTime = INVALID_INT;
                }

                Set(ref _isLockRecordingEnabled, value, nameof(IsLockRecordingEnabled));
            }
        }

        [JsonProperty("monitor_id", NullValueHandling = NullValueHandling.Ignore)]
        public string MonitorID
        {
            get
            {
                return _monitorID;
            }

            set
            {
                Set(ref _monitorID, value, nameof(MonitorID));
            }
        }

        [JsonProperty("note", NullValueHandling = NullValueHandling.Ignore)]
        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                Set(ref _note, value, nameof(Note));
            }
        }

        public PatternValueType PatternValueType
        {
            get
            {
                return _patternValueType;
            }

            set
            {
                Set(ref _patternValueType, value, nameof(PatternValueType));
            }
        }

        [JsonProperty("post_event_time", NullValueHandling = NullValueHandling.Ignore)]
        public int PostEventTime
        {
            get
            {
                // A null backing value reads as -1. Assigning -1 stores -1 rather than null, and
                // ShouldSerializePostEventTime still omits it.
                return _postEventTime ?? INVALID_INT;
            }

            set
            {
                Set(ref _postEventTime, value, nameof(PostEventTime));
                // Keeps bindings to the derived total current whenever either time changes.
                RaisePropertyChanged(() => BookmarkLockTotalSeconds);
            }
        }

        [JsonProperty("pre_event_time", NullValueHandling = NullValueHandling.Ignore)]
        public int PreEventTime
        {
            get
            {
                // Same sentinel rule as PostEventTime: null reads as -1.
                return _preEventTime ?? INVALID_INT;
            }

            set
            {
                Set(ref _preEventTime, value, nameof(PreEventTime));
                RaisePropertyChanged(() => BookmarkLockTotalSeconds);
            }
        }

        public PresetValueType PresetValueType
        {
            get
            {
                return _presetValueType;
            }

            set
            {
                // PresetValueTypeChanged runs only when Set returns true, so reassigning the
                // current kind keeps the name and number as they are.
                if (Set(ref _presetValueType, value, nameof(PresetValueType)))
                {
                    PresetValueTypeChanged(value);
                }
            }
        }

        /// <summary>
        /// Makes the name and number match the chosen kind. Number clears the name and defaults a
        /// missing number to 1; Name clears the number.
        /// </summary>
        private void PresetValueTypeChanged(PresetValueType type)
        {
            if (type == PresetValueType.Number)
            {
                PtzPresetName = null;

                if (PtzPresetNumber == null)
                {
                    PtzPresetNumber = DEFAULT_PTZ_PRESET_NUMBER;
                }
            }
            else
            {
                PtzPresetNumber = null;
            }
        }

        public PtzActionType PtzActionType
        {
            get
            {
                return _ptzActionType;
            }

            set
            {
                Set(ref _ptzActionType, value, nameof(PtzActionType));
            }
        }

        [JsonProperty("pattern_name", NullValueHandling = NullValueHandling.Ignore)]
        public string PtzPatternName
        {
            get
            {
                return _ptzPatternName;
            }

            set
            {
                Set(ref _ptzPatternName, value, nameof(PtzPatternName));
            }
        }

        [JsonProperty("preset_name", NullValueHandling = NullValueHandling.Ignore)]
        public string PtzPresetName
        {
            get
            {
                return _ptzPresetName;
            }

            set
            {
                // A non-null name clears the number through PtzPresetNameChanged.
                if (Set(ref _ptzPresetName, value, nameof(PtzPresetName)))
                {
                    PtzPresetNameChanged(value);
                }
            }
        }

        /// <summary>
        /// Name and number exclude each other. A non-null name clears the number, which triggers
        /// PtzPresetNumberChanged(null); that call does nothing, so the chain stops after one step.
        /// A null name leaves the number alone.
        /// </summary>
        private void PtzPresetNameChanged(string name)
        {
            if (name != null)
            {
                PtzPresetNumber = null;
            }
        }

        [JsonProperty("preset_number", NullValueHandling = NullValueHandling.Ignore)]
        public int? PtzPresetNumber
        {
            get
            {
                return _ptzPresetNumber;
            }

            set
            {
                if (Set(ref _ptzPresetNumber, value, nameof(PtzPresetNumber)))
                {
                    PtzPresetNumberChanged(value);
                }
            }
        }

        /// <summary>
        /// Mirror of PtzPresetNameChanged: a non-null number clears the name, and a null number
        /// leaves it.
        /// </summary>
        private void PtzPresetNumberChanged(int? number)
        {
            if (number != null)
            {
                PtzPresetName = null;
            }
        }

        [JsonProperty("relay_deactivation_type")]
        public RelayDeactivationType RelayDeactivationType
        {
            get
            {
                return _relayDeactivationType;
            }

            set
            {
                Set(ref _relayDeactivationType, value, nameof(RelayDeactivationType));
            }
        }

        public RelayTargetType RelayTargetType
        {
            get
            {
                return _relayTargetType;
            }

            set
            {
                Set(ref _relayTargetType, value, nameof(RelayTargetType));
            }
        }

        [JsonProperty("relay_toggle_type")]
        public RelayToggleType RelayToggleType
        {
            get
            {
                return _relayToggleType;
            }

            set
            {
                Set(ref _relayToggleType, value, nameof(RelayToggleType));
            }
        }

        /// <summary>
        /// Serialized as action_type. It drives the copy dispatch, DisplayName and which action
        /// lines GenerateScriptActions emits.
        /// </summary>
        [JsonProperty("action_type")]
        public RuleResponseType ResponseType
        {
            get
            {
                return _responseType;
            }

            set
            {
                Set(ref _responseType, value, nameof(ResponseType));
            }
        }

        /// <summary>
        /// Read by CopyCustomScriptData as a fallback when CustomScriptData is empty.
        /// </summary>
        public string ScriptData
        {
            get
            {
                return _scriptData;
            }

            set
            {
                Set(ref _scriptData, value, nameof(ScriptData));
            }
        }

        public SourceTargetType SourceTargetType
        {
            get
            {
                return _sourceTargetType;
            }

            set
            {
                if (Set(ref _sourceTargetType, value, nameof(SourceTargetType)))
                {
                    SourceTargetTypeChanged(value);
                }
            }
        }

        /// <summary>
        /// With DataSourceID "cam7", switching to EventTrigger saves "cam7" and clears the ID, and
        /// switching back to SelectedCamera restores "cam7". If the saved ID is null or empty,
        /// switching back leaves DataSourceID as it is.
        /// </summary>
        private void SourceTargetTypeChanged(SourceTargetType type)
        {
            if (type != SourceTargetType.SelectedCamera)
            {
                _oldDataSourceID = DataSourceID;
                DataSourceID = null;
            }
            else
            {
                if (!string.IsNullOrEmpty(_oldDataSourceID))
                {
                    DataSourceID = _oldDataSourceID;
                }
            }
        }

        [JsonProperty("selected_relay_sources", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> SelectedRelaySources
        {
            get
            {
                return _selectedRelaySources;
            }

            set
            {
                Set(ref _selectedRelaySources, value, nameof(SelectedRelaySources));
            }
        }

        /// <summary>
        /// Relay deactivation time in whole seconds, capped at 60. The getter writes the cap back
        /// into DeactivateRelayTime when a larger value is stored, so reading it can raise a
        /// change. A stored 90 seconds reads as 60, and 7.8 seconds reads as 7 because the cast
        /// truncates.
        /// </summary>
        public int SelectedTime
        {
            get
            {
                if (DeactivateRelayTime.TotalSeconds > 60)
                {
                    DeactivateRelayTime = TimeSpan.FromSeconds(60);
                }

                return (int)DeactivateRelayTime.TotalSeconds;
            }

            set
            {
                // Writing 75 stores 60 seconds; values up to 60 are stored unchanged.
                DeactivateRelayTime = TimeSpan.FromSeconds(value > 60 ? 60 : value);
            }
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                Set(ref _title, value, nameof(Title));
            }
        }

        [JsonProperty(PropertyName = "start_recording_type", NullValueHandling = NullValueHandling.Ignore)]
        public StartRecordingType StartRecordingType
        {
            get
            {
                return _startRecordingType;
            }

            set
            {
                Set(ref _startRecordingType, value, nameof(StartRecordingType));
            }
        }


        [JsonProperty(PropertyName = "stop_recording_trigger_type", NullValueHandling = NullValueHandling.Ignore)]
        public StopRecordingTriggerType StopRecordingTriggerType
        {
            get
            {
                return _stopRecordingTriggerType;
            }

            set
            {
                // IsNextOppositeEvent is derived from this property, so its change is announced
                // only when the stored trigger type actually changes.
                if (Set(ref _stopRecordingTriggerType, value, nameof(StopRecordingTriggerType)))
                {
                    NotifyPropertyChanged(nameof(IsNextOppositeEvent));
                }
            }
        }

        [JsonProperty("recording_frame_rate")]
        public RecordingFrameRate RecordingFrameRate
        {
            get
            {
                return _recordingFrameRate;
            }

            set
            {
                Set(ref _recordingFrameRate, value, nameof(RecordingFrameRate));
            }
        }

        /// <summary>
        /// Used only when StopRecordingTriggerType is SpecifiedTrigger; CopyRecordingData copies it
        /// just in that case.
        /// </summary>
        [JsonProperty("stop_recording_trigger")]
        public RuleTriggerModel StopRecordingTriggerModel
        {
            get
            {
                return _stopRecordingTriggerModel;
            }

            set
            {
                Set(ref _stopRecordingTriggerModel, value, nameof(StopRecordingTriggerModel));
            }
        }

        /// <summary>
        /// Json.NET calls ShouldSerialize&lt;PropertyName&gt; methods to decide whether to write a
        /// property. An unset time of -1 is left out of the JSON.
        /// </summary>
        public bool ShouldSerializePostEventTime()
        {
            return PostEventTime > INVALID_INT;
        }

        public bool ShouldSerializePreEventTime()
        {
            return PreEventTime > INVALID_INT;
        }

        /// <summary>
        /// The number is written only when it is 1 or more; null and 0 are left out.
        /// </summary>
        public bool ShouldSerializePtzPresetNumber()
        {
            return PtzPresetNumber != null && PtzPresetNumber >= DEFAULT_PTZ_PRESET_NUMBER;
        }

        /// <summary>
        /// The relay list is written only for the SelectedRelays target with a non-empty list. A
        /// null list gives false, because the null-conditional Count comparison with 0 is false.
        /// </summary>
        public bool ShouldSerializeSelectedRelaySources()
        {
            return RelayTargetType == RelayTargetType.SelectedRelays ? SelectedRelaySources?.Count > 0 : false;
        }

        /// <summary>
        /// The deactivation time is written only for timed deactivation, even though the getter
        /// always returns a value.
        /// </summary>
        public bool ShouldSerializeDeactivateRelayTime()
        {
            return RelayDeactivationType == RelayDeactivationType.Timed;
        }

        /// <summary>
        /// Affects only Recording responses. When recording stops on the next opposite event, the
        /// inactive flag takes the argument's value, so a disabled option makes the response emit
        /// nothing. Any other stop trigger clears the flag.
        /// </summary>
        public void UpdateInactiveStatus(bool nextOppositeEventSelectionDisabled)
        {
            if (CategoryType == CategoryType.Recording)
            {
                if (StopRecordingTriggerType == StopRecordingTriggerType.NextOppositeEvent)
                {
                    if (IsRuleResponseInactive != nextOppositeEventSelectionDisabled)
                    {
                        IsRuleResponseInactive = nextOppositeEventSelectionDisabled;
                    }
                }
                else if (IsRuleResponseInactive)
                {
                    IsRuleResponseInactive = false;
                }
            }
        }

        /// <summary>
        /// Takes no source because a stop-pattern response carries nothing beyond its category and
        /// action.
        /// </summary>
        private void CopyStopPatternData()
        {
            CategoryType = CategoryType.PtzPresetPattern;
            PtzActionType = PtzActionType.StopPattern;
        }

        private void CopyStartPatternData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.PtzPresetPattern;
            PtzActionType = PtzActionType.StartPattern;
            PtzPatternName = other.PtzPatternName;
            // A copied pattern is always identified by name.
            PatternValueType = PatternValueType.Name;
        }

        /// <summary>
        /// Each channel is copied only when the source has it enabled; the other channel keeps this
        /// model's defaults.
        /// </summary>
        private void CopySendNotificationData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.ExternalNotification;

            if (other.SendEmail)
            {
                SendEmail = true;
                EmailRecipientList = other.EmailRecipientList;
                EmailSubject = other.EmailSubject;
                EmailMessage = other.EmailMessage;
                AppendEventNameToEmail = other.AppendEventNameToEmail;
                AppendEventSourceToEmail = other.AppendEventSourceToEmail;
            }

            if (other.SendSms)
            {
                SendSms = true;
                SmsRecipientList = other.SmsRecipientList;
                SmsMessage = other.SmsMessage;
                AppendEventNameToSms = other.AppendEventNameToSms;
                AppendEventSourceToSms = other.AppendEventSourceToSms;
            }
        }

        /// <summary>
        /// Picks the preset by falling back in order. A source typed Name with a blank name and
        /// number 3 takes the second branch and becomes Number 3. A Number source with a null
        /// number and name "Gate" takes the third branch and becomes Name "Gate". With neither
        /// usable and a null number, the result is Number 1. A null number compared with &gt;=
        /// gives false.
        /// </summary>
        private void CopyGoToPresetData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.PtzPresetPattern;
            PtzActionType = PtzActionType.GoToPreset;

            var validPresetValueTypeNameAndNumber = (other.PresetValueType == PresetValueType.Number
               && other.PtzPresetNumber >= DEFAULT_PTZ_PRESET_NUMBER)
               || (other.PresetValueType == PresetValueType.Name
               && !string.IsNullOrWhiteSpace(other.PtzPresetName));

            if (validPresetValueTypeNameAndNumber)
            {
                // Setting the kind first runs PresetValueTypeChanged, which may clear the other
                // field or default the number, before the chosen value is assigned.
                PresetValueType = other.PresetValueType;

                switch (PresetValueType)
                {
                    case PresetValueType.Name:
                        PtzPresetName = other.PtzPresetName;
                        break;
                    case PresetValueType.Number:
                        PtzPresetNumber = other.PtzPresetNumber;
                        break;
                }
            }
            else if (other.PtzPresetNumber >= DEFAULT_PTZ_PRESET_NUMBER)
            {
                PresetValueType = PresetValueType.Number;
                PtzPresetNumber = other.PtzPresetNumber;
            }
            else if (!string.IsNullOrWhiteSpace(other.PtzPresetName))
            {
                PresetValueType = PresetValueType.Name;
                PtzPresetName = other.PtzPresetName;
            }
            else
            {
                PresetValueType = PresetValueType.Number;
                PtzPresetNumber = other?.PtzPresetNumber ?? DEFAULT_PTZ_PRESET_NUMBER;
            }
        }

        private void CopyDisplayVideoData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.DisplayVideo;
            MonitorID = other.MonitorID;
        }

        /// <summary>
        /// The times are copied before the lock flag so its setter sees them. Lock is enabled if
        /// either time is set. With pre 5 and post -1, the flag becomes true, neither default
        /// branch in the setter runs, and both times stay as copied.
        /// </summary>
        private void CopyBookmarkData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.BookmarkRecording;
            Note = other.Note;
            PostEventTime = other.PostEventTime;
            PreEventTime = other.PreEventTime;
            Title = other.Title;
            IsLockRecordingEnabled = PreEventTime > INVALID_INT || PostEventTime > INVALID_INT;
        }

        /// <summary>
        /// Falls back to ScriptData when the source has no CustomScriptData, so a model that only
        /// has ScriptData keeps its script. DataSourceID is cleared because CustomScript actions
        /// never use it.
        /// </summary>
        private void CopyCustomScriptData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.CustomScript;
            DataSourceID = null;
            CustomScriptData = string.IsNullOrEmpty(other.CustomScriptData) ? other.ScriptData : other.CustomScriptData;
        }

        /// <summary>
        /// The relay target is inferred from the copied list: a non-empty list gives
        /// SelectedRelays, and a null or empty list gives EventTrigger.
        /// </summary>
        private void CopyActivateRelayData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.ActivateRelays;
            RelayDeactivationType = other.RelayDeactivationType;
            DeactivateRelayTime = other.DeactivateRelayTime;
            RelayToggleType = other.RelayToggleType;
            SelectedRelaySources = other.SelectedRelaySources;
            RelayTargetType = SelectedRelaySources?.Count > 0 ? RelayTargetType.SelectedRelays : RelayTargetType.EventTrigger;
        }

        /// <summary>
        /// Setting the category first can apply the 5 s / 30 s / TriggeringSource defaults, which
        /// the following lines replace with the source's values. Selected IDs and tags are appended
        /// to this instance's own lists only when recording starts from selected sources. The stop
        /// trigger is rebuilt with the RuleTriggerModel copy constructor only for SpecifiedTrigger
        /// with a non-null source trigger.
        /// </summary>
        private void CopyRecordingData(RuleResponseCustomScriptModel other)
        {
            CategoryType = CategoryType.Recording;
            PreEventTime = other.PreEventTime;
            PostEventTime = other.PostEventTime;
            StartRecordingType = other.StartRecordingType;
            StopRecordingTriggerType = other.StopRecordingTriggerType;
            RecordingFrameRate = other.RecordingFrameRate;
            if (StartRecordingType == StartRecordingType.SelectedSources)
            {
                SelectedDataSourceIds.AddRange(other.SelectedDataSourceIds);
                SelectedTags.AddRange(other.SelectedTags);
            }
           
            if (StopRecordingTriggerType == StopRecordingTriggerType.SpecifiedTrigger && other.StopRecordingTriggerModel != null)
            {
                StopRecordingTriggerModel = new RuleTriggerModel(other.StopRecordingTriggerModel);
            }
        }

        /// <summary>
        /// Only the Recording category gets defaults: 5 seconds before the event, 30 seconds after,
        /// and recording from the triggering source.
        /// </summary>
        private void OnCategoryTypeSet()
        {
            //Record Category Specific Data
            if (CategoryType == CategoryType.Recording)
            {
                PreEventTime = 5;
                PostEventTime = 30;
                StartRecordingType = StartRecordingType.TriggeringSource;
            }
        }

        /// <summary>
        /// Output layout: the begin marker with the settings as single-line JSON, then the action
        /// lines, then the end marker followed by an extra blank line.
        /// </summary>
        public string GenerateScriptText()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(SCRIPT_ACTION_DEF_BEGIN + JsonConvert.SerializeObject(this));
            sb.Append(GenerateScriptActions());
            sb.AppendLine(SCRIPT_ACTION_DEF_END + Environment.NewLine);

            return sb.ToString();
        }

        public string GenerateScriptActions()
        {
            StringBuilder sb = new StringBuilder();
            // An inactive response contributes no lines, though GenerateScriptText still writes
            // its markers and JSON.
            if (IsRuleResponseInactive) { return sb.ToString(); }
            // Every type except these four starts with a data source line. A selected camera
            // "cam7" gives dataSourceId = "cam7"; otherwise the ID is looked up from the event
            // source. NewResponse also falls into this branch and gets only that line.
            if (ResponseType != RuleResponseType.CustomScript
                && ResponseType != RuleResponseType.ActivateRelays
                && ResponseType != RuleResponseType.SendNotification
                && ResponseType != RuleResponseType.Recording)
            {
                sb.AppendLine(SourceTargetType == SourceTargetType.SelectedCamera ? string.Format(SCRIPT_DATASOURCE_LINE, DataSourceID) : SCRIPT_EVENT_DATASOURCE);
            }

            switch (ResponseType)
            {
                case RuleResponseType.ActivateRelays:
                    // With sources r1 and r2, the line reads relayList = ["r1", "r2"].toSet(). Any
                    // other target, or an empty selection, uses every relay on the source device.
                    if (RelayTargetType == RelayTargetType.SelectedRelays && SelectedRelaySources.Count > 0)
                    {
                        string relayStr = $"[\"{string.Join("\", \"", SelectedRelaySources)}\"].toSet()";
                        sb.AppendLine(string.Format(SCRIPT_RELAY_LIST_LINE, relayStr));
                    }
                    else
                    {
                        sb.AppendLine(SCRIPT_RELAY_LIST_BY_DEVICE_LINE);
                    }
                    // The flag is true for Activate and false otherwise; bool.ToString yields
                    // "True" or "False", which is lowercased for the script.
                    sb.AppendLine(string.Format(SCRIPT_ACTIVATE_RELAY_LINE, (RelayToggleType == RelayToggleType.Activate).ToString().ToLowerInvariant()));
                    // Timed deactivation waits and then sends the opposite state. With 5 seconds
                    // and Activate, the script triggers true, sleeps 5, then triggers false.
                    if (RelayDeactivationType == RelayDeactivationType.Timed)
                    {
                        sb.AppendLine(string.Format(SCRIPT_SLEEP_LINE, DeactivateRelayTime.TotalSeconds));
                        sb.AppendLine(string.Format(SCRIPT_ACTIVATE_RELAY_LINE, (RelayToggleType != RelayToggleType.Activate).ToString().ToLowerInvariant()));
                    }
                    break;
                case RuleResponseType.Bookmark:
                    if (IsLockRecordingEnabled)
                    {
                        // The lock waits out the post-event window plus 5 seconds. With pre 10 and
                        // post 10, the script sleeps 15 and then locks from 10 seconds before to
                        // 10 seconds after eventTime.
                        sb.AppendLine(string.Format(SCRIPT_SLEEP_LINE, PostEventTime + ADDITIONAL_SLEEP_TIME));
                        // JsonConvert.ToString turns title and note into quoted, escaped string
                        // literals.
                        sb.AppendLine(string.Format(SCRIPT_LOCK_CLIP_LINE, JsonConvert.ToString(Title), JsonConvert.ToString(Note), PreEventTime, PostEventTime));
                    }
                    else
                    {
                        // Without locking, only a bookmark at eventTime is set, and the times are
                        // not used.
                        sb.AppendLine(string.Format(SCRIPT_SET_BOOKMARK_LINE, JsonConvert.ToString(Title), JsonConvert.ToString(Note)));
                    }
                    break;
                case RuleResponseType.CustomScript:
                    // The custom script is inserted verbatim after any preceding lines.
                    sb.AppendLine(CustomScriptData);
                    break;
                case RuleResponseType.DisplayVideo:
                    sb.AppendLine(string.Format(SCRIPT_GET_MONITOR_ID, MonitorID));
                    sb.AppendLine(SCRIPT_SEND_DATASOURCE_TO_MONITOR_LINE);
                    break;
                case RuleResponseType.GoToPreset:
                    // A missing number falls back to 1. For the Name kind, the name is written as
                    // a quoted literal instead, for example "Gate".
                    var presetValue = PtzPresetNumber ?? DEFAULT_PTZ_PRESET_NUMBER;
                    var presetLineValue = PresetValueType == PresetValueType.Number ? presetValue.ToString() : JsonConvert.ToString(PtzPresetName);
                    sb.AppendLine(string.Format(SCRIPT_TRIGGER_PRESET_LINE, presetLineValue));
                    break;
                case RuleResponseType.SendNotification:
                    // Messages become triple-quoted script strings in which every backslash and
                    // dollar sign gets a backslash in front, since $& stands for the matched
                    // character. "Cost $5" becomes """Cost \$5""", and a null message becomes an
                    // empty string.
                    var groovyEscapeChars = @"[\\\$]";
                    var groovyReplacePattern = @"\$&";
                    string convertToGroovyString(string message)
                    {
                        return "\"\"\"" + Regex.Replace(message ?? "", groovyEscapeChars, groovyReplacePattern) + "\"\"\"";
                    }

                    if (SendEmail)
                    {
                        var message = EmailMessage;
                        if (AppendEventNameToEmail)
                        {
                            // Each enabled append adds a new line with a localized label followed
                            // by the literal placeholder; the event name comes before the event
                            // source.
                            message += Environment.NewLine + PhoenixStrings.NotificationEventNameLabel + SCRIPT_EVENT_NAME_VARIABLE;
                        }
                        if (AppendEventSourceToEmail)
                        {
                            message += Environment.NewLine + PhoenixStrings.NotificationEventSourceLabel + SCRIPT_EVENT_SOURCE_VARIABLE;
                        }
                        // The subject is a JSON-quoted literal, the body is the triple-quoted
                        // message, and the recipients fill the quoted list inside the set literal.
                        sb.AppendLine(string.Format(SCRIPT_SEND_EMAIL_LINE, JsonConvert.ToString(EmailSubject), convertToGroovyString(message), string.Join("\", \"", EmailRecipientList.ToArray())));
                    }

                    if (SendSms)
                    {
                        var message = SmsMessage;
                        if (AppendEventNameToSms)
                        {
                            message += Environment.NewLine + PhoenixStrings.NotificationEventNameLabel + SCRIPT_EVENT_NAME_VARIABLE;
                        }
                        if (AppendEventSourceToSms)
                        {
                            message += Environment.NewLine + PhoenixStrings.NotificationEventSourceLabel + SCRIPT_EVENT_SOURCE_VARIABLE;
                        }
                        // SMS uses the same message building as email but has no subject argument.
                        sb.AppendLine(string.Format(SCRIPT_SEND_SMS_LINE, convertToGroovyString(message), string.Join("\", \"", SmsRecipientList.ToArray())));
                    }
                    break;
                case RuleResponseType.StartPattern:
                    sb.AppendLine(string.Format(SCRIPT_TRIGGER_PATTERN_LINE, JsonConvert.ToString(PtzPatternName)));
                    break;
                case RuleResponseType.StopPattern:
                    sb.AppendLine(SCRIPT_STOP_PATTERN_LINE);
                    break;
                case RuleResponseType.Recording:
                     // Recording lines come from the GetRecordingResponseScript extension method
                     // on this model.
                     sb.AppendLine(this.GetRecordingResponseScript());
                    break;

            }
            return sb.ToString();
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone carries only the fields of the current
        /// ResponseType, with target, category and preset kind re-derived.
        /// </summary>
        public IRuleResponse Clone()
        {
            return new RuleResponseCustomScriptModel(this);
        }

        public IRuleResponse Duplicate()
        {
            return Clone();
        }

        /// <summary>
        /// Equality is based on the emitted actions. Two models whose settings differ but whose
        /// action lines match are equal, and any two inactive models compare equal, since both
        /// produce an empty string.
        /// </summary>
        public bool Equals(RuleResponseCustomScriptModel other)
        {
            if (other == null)
            {
                return false;
            }

            return GenerateScriptActions() == other.GenerateScriptActions();
        }

        /// <summary>
        /// Always reports the settings as valid.
        /// </summary>
        public bool AreSettingsValid()
        {
            return true;
        }
    }
}
