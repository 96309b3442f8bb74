/*
 * Holds one rule response (relay activation, bookmark, video display, PTZ preset or pattern,
 * custom script, or external notification) as an observable object that Json.NET serializes. The
 * copy constructor starts from a NewResponse and copies only the fields that belong to the
 * source's ResponseType, then sets CategoryType and fills in defaults. Every property setter goes
 * through Set, and several also raise change notifications for derived properties such as
 * DisplayName, Description and BookmarkLockTotalSeconds. The ShouldSerialize methods leave out
 * unset times, preset numbers, relay lists and deactivation times, and the preset name and preset
 * number clear each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;

namespace Dranetia.Phoenix.DrareDor.Models
{
	/// <summary>
	/// Marking the class DataContract makes Json.NET opt-in, so only members carrying JsonProperty
	/// are written; CategoryType, ScriptData and other unattributed properties stay out of the
	/// JSON.
	/// </summary>
	[DataContract]
	public class RuleResponseModel : SeObservableObject
	{
		/// <summary>
		/// Sentinel for an unset pre- or post-event time. Both getters return it when nothing is
		/// stored, and the ShouldSerialize checks compare against it.
		/// </summary>
		public const int INVALID_INT = -1;
		/// <summary>
		/// Applied to both times when lock recording is switched on while neither time is set,
		/// which gives a 20-second total.
		/// </summary>
		private const int DEFAULT_PRE_POST_EVENT_TIME = 10;
		/// <summary>
		/// Null means no time has been chosen yet; the DeactivateRelayTime getter then reports the
		/// 5-second default.
		/// </summary>
		private TimeSpan? _deactivateRelayTime;
		private readonly TimeSpan _defaultDeactivateRelayTime = TimeSpan.FromSeconds(5);
		private List<string> _emailRecipientList = new List<string>();
		private List<string> _smsRecipientList = new List<string>();
		private CategoryType _categoryType;
		private string _customScriptData;
		private string _dataSourceID;
		private int _displayNumber;
		private string _monitorID;
		private PresetValueType _presetValueType = PresetValueType.Number;
		private string _ptzPatternName;
		private string _ptzPresetName;
		private bool _sendEmail;
		private bool _appendEventNameToEmail;
		private bool _appendEventSourceToEmail;
		private bool _sendSms;
		private bool _appendEventNameToSms;
		private bool _appendEventSourceToSms;
		private int? _postEventTime;
		private int? _preEventTime;
		private int? _ptzPresetNumber;
		private RelayDeactivationType _relayDeactivationType = RelayDeactivationType.Timed;
		private RelayTargetType _relayTargetType;
		private RelayToggleType _relayToggleType;
		private List<string> _selectedRelaySources = new List<string>();
		private RuleResponseType _responseType;
		private string _scriptData;
		private TimeUnitType _selectedTimeUnitType;
		private SourceTargetType _sourceTargetType;
		private string _title;
		private bool _isLockRecordingEnabled;
		private string _note;
		private PatternValueType _patternValueType;
		private string _emailSubject;
		private string _emailMessage;
		private string _smsMessage;
		private PtzActionType _ptzActionType;

		public enum RuleResponseType
		{
			CustomScript,
			Bookmark,
			DisplayVideo,
			GoToPreset,
			StartPattern,
			StopPattern,
			/// <summary>
			/// Marks a response whose kind has not been chosen yet: Description returns an empty
			/// string for it, and DisplayName falls back to the generic "new" label.
			/// </summary>
			NewResponse,
			ActivateRelays,
			SendNotification
		}

		public RuleResponseModel()
		{
			ResponseType = RuleResponseType.NewResponse;
		}

		/// <summary>
		/// Copies only the settings that matter for other's ResponseType, so a bookmark title on a
		/// relay response, for example, is not carried over. A null other yields a blank
		/// NewResponse, because no case in the switch matches that type.
		/// </summary>
		public RuleResponseModel(RuleResponseModel other) : this()
		{
			if (other != null)
			{
				ScriptData = other.ScriptData;
				ResponseType = other.ResponseType;
				DataSourceID = other.DataSourceID;
				DisplayNumber = other.DisplayNumber;
				// The source target is derived from whether other has a data source ID: a null or
				// empty ID means the event trigger itself is the source.
				SourceTargetType =
					string.IsNullOrEmpty(DataSourceID) ? SourceTargetType.EventTrigger : SourceTargetType.SelectedCamera;
			}

			if (SourceTargetType == SourceTargetType.EventTrigger)
			{
				// Normalises an empty ID copied from other to null, so NullValueHandling.Ignore
				// leaves data_source_id out of the JSON.
				DataSourceID = null;
			}

			switch (ResponseType)
			{
				case RuleResponseType.ActivateRelays:
					CategoryType = CategoryType.ActivateRelays;
					RelayDeactivationType = other?.RelayDeactivationType ?? RelayDeactivationType.Timed;
					DeactivateRelayTime = other?.DeactivateRelayTime ?? _defaultDeactivateRelayTime;
					RelayToggleType = other?.RelayToggleType ?? RelayToggleType.Activate;
					SelectedRelaySources = other?.SelectedRelaySources;
					// The target follows the copied list: two sources give SelectedRelays, while a
					// null or empty list gives None.
					RelayTargetType = (SelectedRelaySources?.Count ?? 0) > 0
						? RelayTargetType.SelectedRelays
						: RelayTargetType.None;
					break;
				case RuleResponseType.CustomScript:
					CategoryType = CategoryType.CustomScript;
					DataSourceID = null;
					// Prefers the dedicated script field and falls back to ScriptData when it is
					// null or empty.
					CustomScriptData = !string.IsNullOrEmpty(other?.CustomScriptData)
						? other?.CustomScriptData
						: other?.ScriptData;
					break;
				case RuleResponseType.Bookmark:
					CategoryType = CategoryType.BookmarkRecording;
					Note = other?.Note;
					// Missing times fall back to the -1 sentinel.
					PostEventTime = other?.PostEventTime ?? -1;
					PreEventTime = other?.PreEventTime ?? -1;
					Title = other?.Title;
					// This is set after both times so the setter sees them. With pre 5 and post -1
					// the flag becomes true, and the setter's 10-second defaults do not apply
					// because only one of the two times is unset.
					IsLockRecordingEnabled = PreEventTime > -1 || PostEventTime > -1;
					break;
				case RuleResponseType.DisplayVideo:
					CategoryType = CategoryType.DisplayVideo;
					MonitorID = other?.MonitorID;
					break;
				case RuleResponseType.GoToPreset:
					CategoryType = CategoryType.PtzPresetPattern;
					PtzActionType = PtzActionType.GoToPreset;
					// Other's stored values are reused only when its declared PresetValueType
					// matches a valid value of that kind. Failing that, the order is a valid
					// number, then a valid name, then the number with 1 as the fallback. For
					// example, type Name with a blank name and number 3 ends up as Number 3.
					bool hasPresetValueType = other != null && other.PresetValueType == PresetValueType.Number;
					bool hasPresetName = other != null && other.PresetValueType == PresetValueType.Name;
					bool hasValidPresetNumber = other != null && other.PtzPresetNumber >= 1;
					// Comparing with false makes a null other or a null name count as invalid,
					// because the lifted comparison is false when the left side is null.
					bool hasValidPresetName = other?.PtzPresetName?.IsNullOrWhitespace() == false;
					bool shouldUseHistory = false;
					if (other != null)
					{
						shouldUseHistory |= hasPresetName && hasValidPresetName;
						shouldUseHistory |= hasPresetValueType && hasValidPresetNumber;
						if (shouldUseHistory)
						{
							PresetValueType = other.PresetValueType;
							switch (PresetValueType)
							{
								case PresetValueType.Name:
									PtzPresetName = other.PtzPresetName;
									break;
								case PresetValueType.Number:
									// Assigning a non-null number clears PtzPresetName through
									// PtzPresetNumberChanged, so only one identifier survives the
									// copy.
									PtzPresetNumber = other.PtzPresetNumber;
									break;
							}
						}
					}

					if (shouldUseHistory)
					{
						break;
					}

					if (hasValidPresetNumber)
					{
						PresetValueType = PresetValueType.Number;
						PtzPresetNumber = other.PtzPresetNumber;
						break;
					}

					if (hasValidPresetName)
					{
						PresetValueType = PresetValueType.Name;
						PtzPresetName = other.PtzPresetName;
						break;
					}

					PresetValueType = PresetValueType.Number;
					// Other's number is taken as it stands even if it is below 1: a stored 0 stays
					// 0, and ShouldSerializePtzPresetNumber then omits it.
					PtzPresetNumber = other?.PtzPresetNumber ?? 1;
					break;
				case RuleResponseType.SendNotification:
					CategoryType = CategoryType.ExternalNotification;
					// Email and SMS are copied independently. A channel that is off keeps the
					// fresh empty recipient list and default message and flag values.
					if (other?.SendEmail == true)
					{
						SendEmail = true;
						EmailRecipientList = other?.EmailRecipientList;
						EmailSubject = other?.EmailSubject;
						EmailMessage = other?.EmailMessage;
						AppendEventNameToEmail = other?.AppendEventNameToEmail ?? false;
						AppendEventSourceToEmail = other?.AppendEventSourceToEmail ?? false;
					}

					if (other?.SendSms == true)
					{
						SendSms = true;
						SmsRecipientList = other?.SmsRecipientList;
						SmsMessage = other?.SmsMessage;
						AppendEventNameToSms = other?.AppendEventNameToSms ?? false;
						AppendEventSourceToSms = other?.AppendEventSourceToSms ?? false;
					}

					break;
				case RuleResponseType.StartPattern:
					CategoryType = CategoryType.PtzPresetPattern;
					PtzActionType = PtzActionType.StartPattern;
					PtzPatternName = other?.PtzPatternName;
					// Patterns are always addressed by name here, whatever other held.
					PatternValueType = PatternValueType.Name;
					break;
				case RuleResponseType.StopPattern:
					CategoryType = CategoryType.PtzPresetPattern;
					// Stopping a pattern needs no settings beyond its category and action.
					PtzActionType = PtzActionType.StopPattern;
					break;
			}
		}

		/// <summary>
		/// Both time setters raise this property's change notification, so a bound total refreshes
		/// when either time changes. With the enable defaults the total is 10 + 10 = 20.
		/// </summary>
		public int BookmarkLockTotalSeconds => PreEventTime + PostEventTime;

		public CategoryType CategoryType
		{
			get => _categoryType;
			set => Set(ref _categoryType, value, nameof(CategoryType));
		}

		public string CustomScriptData
		{
			get => _customScriptData;
			set => Set(ref _customScriptData, value, nameof(CustomScriptData));
		}

		[JsonProperty("data_source_id", NullValueHandling = NullValueHandling.Ignore)]
		public string DataSourceID
		{
			get => _dataSourceID;
			set => Set(ref _dataSourceID, value, nameof(DataSourceID));
		}

		[JsonProperty("deactivate_relay_time", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan DeactivateRelayTime
		{
			// Never empty on read: with nothing stored, the getter returns the 5-second default.
			// The setter always stores the value it is given.
			get => _deactivateRelayTime ?? _defaultDeactivateRelayTime;
			set => Set(ref _deactivateRelayTime, value, nameof(DeactivateRelayTime));
		}

		/// <summary>
		/// CustomScript, SendNotification and NewResponse have no description and return an empty
		/// string. The ResponseType setter raises this property's change notification.
		/// </summary>
		public string Description
		{
			get
			{
				switch (ResponseType)
				{
					case RuleResponseType.ActivateRelays:
						return PhoenixStrings.ResponseTypeActivateRelaysDescription;
					case RuleResponseType.Bookmark:
						return PhoenixStrings.ResponseTypeBookmarkDescription;
					case RuleResponseType.DisplayVideo:
						return PhoenixStrings.ResponseTypeDisplayVideoDescription;
					case RuleResponseType.GoToPreset:
					case RuleResponseType.StartPattern:
					case RuleResponseType.StopPattern:
						return PhoenixStrings.ResponseTypePresetPatternDescription;
					default:
						return string.Empty;
				}
			}
		}

		public string DisplayName
		{
			get
			{
				string displayName;
				switch (ResponseType)
				{
					case RuleResponseType.ActivateRelays:
						displayName = PhoenixStrings.ResponseTypeActivateRelays;
						break;
					case RuleResponseType.CustomScript:
						displayName = PhoenixStrings.ResponseTypeCustomScript;
						break;
					case RuleResponseType.Bookmark:
						displayName = PhoenixStrings.ResponseTypeBookmarkRecording;
						break;
					case RuleResponseType.DisplayVideo:
						displayName = PhoenixStrings.ResponseTypeDisplayVideo;
						break;
					case RuleResponseType.GoToPreset:
						displayName = PhoenixStrings.ResponseTypePreset;
						break;
					case RuleResponseType.SendNotification:
						displayName = PhoenixStrings.ResponseTypeSendNotification;
						break;
					case RuleResponseType.StartPattern:
					case RuleResponseType.StopPattern:
						displayName = PhoenixStrings.ResponseTypePattern;
						break;
					default:
						displayName = PhoenixStrings.ResponseTypeNew;
						break;
				}

				// A DisplayNumber of 0 means unnumbered; 2 turns the label into "<label> (2)".
				if (DisplayNumber != 0)
				{
					displayName = $"{displayName} ({DisplayNumber})";
				}

				return displayName;
			}
		}

		public int DisplayNumber
		{
			get => _displayNumber;
			set
			{
				Set(ref _displayNumber, value, nameof(DisplayNumber));
				// Raised after the number is stored, so bindings re-read the label with the new
				// number.
				RaisePropertyChanged(() => DisplayName);
			}
		}

		[JsonProperty("send_email", NullValueHandling = NullValueHandling.Ignore)]
		public bool SendEmail
		{
			get => _sendEmail;
			set => Set(ref _sendEmail, value, nameof(SendEmail));
		}

		[JsonProperty("email_recipient_list", NullValueHandling = NullValueHandling.Ignore)]
		public List<string> EmailRecipientList
		{
			get => _emailRecipientList;
			set => Set(ref _emailRecipientList, value, nameof(EmailRecipientList));
		}

		[JsonProperty("email_message", NullValueHandling = NullValueHandling.Ignore)]
		public string EmailMessage
		{
			get => _emailMessage;
			set => Set(ref _emailMessage, value, nameof(EmailMessage));
		}

		[JsonProperty("email_subject", NullValueHandling = NullValueHandling.Ignore)]
		public string EmailSubject
		{
			get => _emailSubject;
			set => Set(ref _emailSubject, value, nameof(EmailSubject));
		}

		[JsonProperty("append_event_name_email", NullValueHandling = NullValueHandling.Ignore)]
		public bool AppendEventNameToEmail
		{
			get => _appendEventNameToEmail;
			set => Set(ref _appendEventNameToEmail, value, nameof(AppendEventNameToEmail));
		}

		[JsonProperty("append_event_source_email", NullValueHandling = NullValueHandling.Ignore)]
		public bool AppendEventSourceToEmail
		{
			get => _appendEventSourceToEmail;
			set => Set(ref _appendEventSourceToEmail, value, nameof(AppendEventSourceToEmail));
		}

		[JsonProperty("send_sms", NullValueHandling = NullValueHandling.Ignore)]
		public bool SendSms
		{
			get => _sendSms;
			set => Set(ref _sendSms, value, nameof(SendSms));
		}

		[JsonProperty("sms_recipient_list", NullValueHandling = NullValueHandling.Ignore)]
		public List<string> SmsRecipientList
		{
			get => _smsRecipientList;
			set => Set(ref _smsRecipientList, value, nameof(SmsRecipientList));
		}

		[JsonProperty("sms_message", NullValueHandling = NullValueHandling.Ignore)]
		public string SmsMessage
		{
			get => _smsMessage;
			set => Set(ref _smsMessage, value, nameof(SmsMessage));
		}

		[JsonProperty("append_event_name_sms", NullValueHandling = NullValueHandling.Ignore)]
		public bool AppendEventNameToSms
		{
			get => _appendEventNameToSms;
			set => Set(ref _appendEventNameToSms, value, nameof(AppendEventNameToSms));
		}

		[JsonProperty("append_event_source_sms", NullValueHandling = NullValueHandling.Ignore)]
		public bool AppendEventSourceToSms
		{
			get => _appendEventSourceToSms;
			set => Set(ref _appendEventSourceToSms, value, nameof(AppendEventSourceToSms));
		}

		public bool IsLockRecordingEnabled
		{
			get => _isLockRecordingEnabled;
			set
			{
				// Switching the lock on while both times are unset seeds each time with 10 seconds
				// before the flag is stored. Switching it off leaves the times as they are.
				if (value.Equals(true))
				{
					if (PreEventTime <= -1 && PostEventTime <= -1)
					{
						PreEventTime = DEFAULT_PRE_POST_EVENT_TIME;
						PostEventTime = DEFAULT_PRE_POST_EVENT_TIME;
					}
				}

				Set(ref _isLockRecordingEnabled, value, nameof(IsLockRecordingEnabled));
			}
		}

		[JsonProperty("monitor_id", NullValueHandling = NullValueHandling.Ignore)]
		public string MonitorID
		{
			get => _monitorID;
			set => Set(ref _monitorID, value, nameof(MonitorID));
		}

		[JsonProperty("note", NullValueHandling = NullValueHandling.Ignore)]
		public string Note
		{
			get => _note;
			set => Set(ref _note, value, nameof(Note));
		}

		public PatternValueType PatternValueType
		{
			get => _patternValueType;
			set => Set(ref _patternValueType, value, nameof(PatternValueType));
		}

		[JsonProperty("post_event_time", NullValueHandling = NullValueHandling.Ignore)]
		public int PostEventTime
		{
			// An unset time is stored as null and reads as -1. Assigning -1 stores -1, which still
			// reads and serializes the same way as unset.
			get => _postEventTime ?? -1;
			set
			{
				Set(ref _postEventTime, value, nameof(PostEventTime));
				RaisePropertyChanged(() => BookmarkLockTotalSeconds);
			}
		}

		/// <summary>
		/// Json.NET calls this by naming convention; post_event_time is written only when it is 0
		/// or more.
		/// </summary>
		public bool ShouldSerializePostEventTime()
		{
			return PostEventTime > INVALID_INT;
		}

		[JsonProperty("pre_event_time", NullValueHandling = NullValueHandling.Ignore)]
		public int PreEventTime
		{
			get => _preEventTime ?? -1;
			set
			{
				Set(ref _preEventTime, value, nameof(PreEventTime));
				RaisePropertyChanged(() => BookmarkLockTotalSeconds);
			}
		}

		public bool ShouldSerializePreEventTime()
		{
			return PreEventTime > INVALID_INT;
		}

		public PresetValueType PresetValueType
		{
			get => _presetValueType;
			set => Set(ref _presetValueType, value, nameof(PresetValueType));
		}

		public PtzActionType PtzActionType
		{
			get => _ptzActionType;
			set => Set(ref _ptzActionType, value, nameof(PtzActionType));
		}

		[JsonProperty("pattern_name", NullValueHandling = NullValueHandling.Ignore)]
		public string PtzPatternName
		{
			get => _ptzPatternName;
			set => Set(ref _ptzPatternName, value, nameof(PtzPatternName));
		}

		/// <summary>
		/// Lowest preset number that is written to JSON.
		/// </summary>
		private const int DEFAULT_PTZ_PRESET_NUMBER = 1;

		[JsonProperty("preset_name", NullValueHandling = NullValueHandling.Ignore)]
		public string PtzPresetName
		{
			get => _ptzPresetName;
			set
			{
				// The clearing hook runs only when Set reports that the stored value changed.
				if (Set(ref _ptzPresetName, value, nameof(PtzPresetName)))
				{
					PtzPresetNameChanged();
				}
			}
		}

		private void PtzPresetNameChanged()
		{
			// A preset is identified by either name or number, never both. Setting a name drops
			// the number; clearing the name to null keeps it.
			if (PtzPresetName != null)
			{
				PtzPresetNumber = default(int?);
			}
		}

		[JsonProperty("preset_number", NullValueHandling = NullValueHandling.Ignore)]
		public int? PtzPresetNumber
		{
			get => _ptzPresetNumber;
			set
			{
				if (Set(ref _ptzPresetNumber, value, nameof(PtzPresetNumber)))
				{
					PtzPresetNumberChanged();
				}
			}
		}

		/// <summary>
		/// Mirrors PtzPresetNameChanged: setting a number drops the name, while clearing the number
		/// to null keeps the name.
		/// </summary>
		private void PtzPresetNumberChanged()
		{
			if (PtzPresetNumber != null)
			{
				PtzPresetName = null;
			}
		}
		public bool ShouldSerializePtzPresetNumber()
		{
			// Only preset numbers of 1 or more are written, so null and 0 are left out.
			return PtzPresetNumber != null && PtzPresetNumber >= DEFAULT_PTZ_PRESET_NUMBER;
		}

		/// <summary>
		/// Enum values are non-nullable, so this field is always written.
		/// </summary>
		[JsonProperty("relay_deactivation_type")]
		public RelayDeactivationType RelayDeactivationType
		{
			get => _relayDeactivationType;
			set => Set(ref _relayDeactivationType, value, nameof(RelayDeactivationType));
		}

		public RelayTargetType RelayTargetType
		{
			get => _relayTargetType;
			set => Set(ref _relayTargetType, value, nameof(RelayTargetType));
		}

		[JsonProperty("relay_toggle_type")]
		public RelayToggleType RelayToggleType
		{
			get => _relayToggleType;
			set => Set(ref _relayToggleType, value, nameof(RelayToggleType));
		}

		/// <summary>
		/// Serialized as action_type. The setter also raises the change notification for
		/// Description, which depends on this type.
		/// </summary>
		[JsonProperty("action_type")]
		public RuleResponseType ResponseType
		{
			get => _responseType;
			set
			{
				Set(ref _responseType, value, nameof(ResponseType));
				RaisePropertyChanged(() => Description);
			}
		}

		public string ScriptData
		{
			get => _scriptData;
			set => Set(ref _scriptData, value, nameof(ScriptData));
		}

		public SourceTargetType SourceTargetType
		{
			get => _sourceTargetType;
			set => Set(ref _sourceTargetType, value, nameof(SourceTargetType));
		}

		[JsonProperty("selected_relay_sources", NullValueHandling = NullValueHandling.Ignore)]
		public List<string> SelectedRelaySources
		{
			get => _selectedRelaySources;
			set => Set(ref _selectedRelaySources, value, nameof(SelectedRelaySources));
		}

		public bool ShouldSerializeSelectedRelaySources()
		{
			// Relay sources are written only when the target is SelectedRelays and at least one
			// source is listed.
			return RelayTargetType == RelayTargetType.SelectedRelays && (SelectedRelaySources?.Count ?? 0) > 0;
		}

		/// <summary>
		/// Exposes the deactivation time in whole seconds, capped at 60. The getter also writes
		/// back a stored time above 60, so reading 90 seconds stores and returns 60. The int cast
		/// truncates, so 4.7 seconds reads as 4.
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
			// Values above 60 are capped, so assigning 75 stores 60 seconds.
			set => DeactivateRelayTime = TimeSpan.FromSeconds(value > 60 ? 60 : value);
		}

		public bool ShouldSerializeDeactivateRelayTime()
		{
			// The deactivation time is written only for timed deactivation.
			return RelayDeactivationType == RelayDeactivationType.Timed;
		}

		/// <summary>
		/// The unit is pinned to Seconds: the getter always returns it, and the setter ignores the
		/// value it is given and stores Seconds.
		/// </summary>
		public TimeUnitType SelectedTimeUnitType
		{
			get => TimeUnitType.Seconds;
			set => Set(ref _selectedTimeUnitType, TimeUnitType.Seconds, nameof(SelectedTimeUnitType));
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title
		{
			get => _title;
			set => Set(ref _title, value, nameof(Title));
		}
	}
}
